/*
 * Handles the server's replies to three requests of the commute mode: a quiz answer, a run result
 * and a competitive (PVE) race result. Each reply is parsed as JSON with a "Header" holding a
 * status code and message and a "Data" object. The request name picks the branch, and the status
 * code picks between applying the data and showing a popup. On success the data is copied into the
 * shared saveData store and the result UI is filled by walking fixed child indices of tf_ResultNew
 * and tf_PVEResult, then an animator trigger fires on am_UI. Error popups on the result branches
 * send the player back to the "Loading" scene, while quiz popups end the quiz through dc_Quiz.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public partial class GoToWorkManager : MonoBehaviour
{
    /// <summary>
    /// st_Url is compared against plain request names, so a name matching none of them falls
    /// through every branch and the parsed reply is not used.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        // The body is parsed before the request name is checked, so every reply routed here must
        // be a JSON object; a body that is not valid JSON makes JObject.Parse throw before any
        // branch runs.
        JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);

        // Quiz reply: each of the three recognized codes shows a popup whose action ends the quiz;
        // any other code leaves the quiz open with no popup.
        if (st_Url == "QuizAnswer")
        {
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // it_QuizRewardSort picks one reward: 0 to 3 each add one unit of a shop item, and
                // 4 adds money by it_QuizRewardCount. Any other value grants nothing locally and
                // leaves st_Reward empty, so the popup message is blank.
                int it_QuizRewardSort = (int)jo_Receive["Data"]["it_QuizRewardSort"];
                string st_Reward = string.Empty;

                if (it_QuizRewardSort == 0)
                {
                    // The new total is not read from the reply, so the local shop count is read,
                    // raised by one and written back.
                    saveData.setUserShopCount(Params.ShopSort.Reinforce, saveData.getUserShopCount(Params.ShopSort.Reinforce) + 1);
                    st_Reward = Params.getShopName(Params.ShopSort.Reinforce) + " 획득!";
                }
                else if (it_QuizRewardSort == 1)
                {
                    saveData.setUserShopCount(Params.ShopSort.MemoryInitialize, saveData.getUserShopCount(Params.ShopSort.MemoryInitialize) + 1);
                    st_Reward = Params.getShopName(Params.ShopSort.MemoryInitialize) + " 획득!";
                }
                else if (it_QuizRewardSort == 2)
                {
                    saveData.setUserShopCount(Params.ShopSort.ComBoost, saveData.getUserShopCount(Params.ShopSort.ComBoost) + 1);
                    st_Reward = Params.getShopName(Params.ShopSort.ComBoost) + " 획득!";
                }
                else if (it_QuizRewardSort == 3)
                {
                    saveData.setUserShopCount(Params.ShopSort.FatigueRecovery, saveData.getUserShopCount(Params.ShopSort.FatigueRecovery) + 1);
                    st_Reward = Params.getShopName(Params.ShopSort.FatigueRecovery) + " 획득!";
                }
                else if(it_QuizRewardSort == 4)
                {
                    // Money is added to the local total rather than replaced. The same count is
                    // shown in the popup, formatted by Util.getUnitNumber with the 만원
                    // (ten-thousand won) label.
                    saveData.getUserData().lg_UserMoney += (int)jo_Receive["Data"]["it_QuizRewardCount"];
                    st_Reward = "추가 재산 " + Util.getUnitNumber((int)jo_Receive["Data"]["it_QuizRewardCount"]) + " 만원 획득!";
                }

                // Unlike the reward, the quiz count is overwritten with the server's value, so the
                // local counter follows the server.
                saveData.getUserData().it_UserQuizCount = (int)jo_Receive["Data"]["it_UserQuizCount"];

                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                // The popup prefab is loaded from Resources each time and placed under the scene
                // object found by the name "UI". setData receives the mode, title, message and
                // button label, and setOnClickAction then registers the follow-up.
                GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(
                    PopupControl.Mode.NoClose,
                    GameObject.Find("UI").transform,
                    "퀴즈",
                    st_Reward,
                    "확인");
                // The registered action calls dc_Quiz.FinishQuiz, so the quiz is ended through the
                // popup rather than directly in this method.
                popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        dc_Quiz.FinishQuiz();
                    });
            }
            else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.ALREADY)
            {
                // ALREADY: the quiz was already answered. Nothing is granted or changed locally,
                // and the popup ends the quiz the same way.
                GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(
                    PopupControl.Mode.NoClose,
                    GameObject.Find("UI").transform,
                    "퀴즈",
                    "이미 퀴즈를 맞추셨어요!",
                    "확인");
                popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    dc_Quiz.FinishQuiz();
                });
            }
            else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                // NOT_EXISTS: the quiz has expired ("이미 지난 퀴즈입니다"). As above, only a popup is
                // shown and no local data changes.
                GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(
                    PopupControl.Mode.NoClose,
                    GameObject.Find("UI").transform,
                    "퀴즈",
                    "이미 지난 퀴즈입니다",
                    "확인");
                popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    dc_Quiz.FinishQuiz();
                });
            }
        }
        else if (st_Url == "GoToWorkResult_v2")
        {
            // The title is set before the code check, so it reads "출근 결과" (commute result) even
            // when an error popup follows.
            tx_GameName.text = "출근 결과";
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // jo_ResultData is a field, so the Data object stays available after this method
                // returns. Later reads in this branch mix jo_ResultData and jo_Receive["Data"],
                // which refer to the same object.
                jo_ResultData = jo_Receive["Data"] as JObject;

                tf_ResultNew.gameObject.SetActive(true);
                // An it_Result of 1 takes the success path that applies rewards. Any other value
                // takes the failure path, which changes no saved data.
                if ((int)jo_ResultData["it_Result"] == 1) 
                {
                    // The daily-mission reset fields are applied only when the server includes
                    // dt_UserDailyMissionTime. The run and combo mission counters below are read
                    // every time.
                    if (((JObject)jo_Receive["Data"]).TryGetValue("dt_UserDailyMissionTime", out JToken value))
                    {
                        saveData.getUserData().dt_UserDailyMissionTime = (string)value;
                        saveData.getUserData().it_UserDailyMissionPVE = (int)jo_Receive["Data"]["it_UserDailyMissionPVE"];
                        saveData.getUserData().it_UserDailyMissionRuleTheWorld = (int)jo_Receive["Data"]["it_UserDailyMissionRuleTheWorld"];
                        saveData.getUserData().it_UserDailyMissionInsentive = (int)jo_Receive["Data"]["it_UserDailyMissionInsentive"];
                        saveData.getUserData().it_UserDailyMissionIdx = (int)jo_Receive["Data"]["it_UserDailyMissionIdx"];
                    }
                    saveData.getUserData().it_UserDailyMissionRun = (int)jo_Receive["Data"]["it_UserDailyMissionRun"];
                    saveData.getUserData().it_UserDailyMissionCombo = (int)jo_Receive["Data"]["it_UserDailyMissionCombo"];
                    saveData.getUserData().it_UserDomperignonCount = (int)jo_Receive["Data"]["it_UserDomperignonCount"];
                    // Each character listed in ja_UserChrBuffCountList gets its buff count
                    // overwritten. The array is read without a presence check, and each
                    // it_UserChrIdx must resolve through getUserChrDataByUserChrIdx.
                    JArray ja_UserChrBuffCountList = jo_Receive["Data"]["ja_UserChrBuffCountList"] as JArray;
                    for (int i = 0; i < ja_UserChrBuffCountList.Count; i++)
                    {
                        saveData.getUserChrDataByUserChrIdx((int)ja_UserChrBuffCountList[i]["it_UserChrIdx"]).it_UserChrBuffCount = (int)ja_UserChrBuffCountList[i]["it_UserChrBuffCount"];
                    }

                    // Success styling uses a teal tint, the success icon, the "출근 성공" text and the
                    // normal frame; the failure branch swaps these for the fail assets.
                    im_ResultText.color = new Color(0f, 0.8274f, 0.6549f);
                    im_ResultText.sprite = Resources.Load("Images/UIs/Icons/ResultSuccess", typeof(Sprite)) as Sprite;
                    tx_Result.text = "출근 성공";
                    im_Result.sprite = Resources.Load("Images/UIs/Background/ResultFrame", typeof(Sprite)) as Sprite;

                    // The base audio is stopped before the success effect plays.
                    audioControl.StopBase();
                    audioControl.SubPlayEffectSound(Params.AudioClip.Success);

                    // The rank rises while fl_ComboGage reaches a cumulative threshold built from
                    // steps of 5, 10, 15, 20 and 25, so ranks 1 to 5 need 5, 15, 30, 50 and 75.
                    // The it_ComboRank < 5 guard caps the rank at 5. For a gauge of 40, the checks
                    // pass at 5, 15 and 30 and fail at 50, giving rank 3.
                    int it_ComboRank = 0;
                    for (int it_ComboGageSum = 0; fl_ComboGage >= it_ComboGageSum + (it_ComboRank + 1) * 5 && it_ComboRank < 5; it_ComboRank++)
                    {
                        it_ComboGageSum += (it_ComboRank + 1) * 5;
                    }
                    string st_ComboRank = "D";
                    // Ranks 0 to 5 map to D, C, B, A, S and SS, and each case tints the rank text;
                    // S and SS share one color. st_ComboRank starts as "D" so it has a value even
                    // if no case matches.
                    switch (it_ComboRank)
                    {
                        case 0:
                            st_ComboRank = "D";
                            tf_ResultNew.GetChild(2).GetComponent<Text>().color = new Color32(113, 140, 0, 255);
                            break;
                        case 1:
                            st_ComboRank = "C";
                            tf_ResultNew.GetChild(2).GetComponent<Text>().color = new Color32(254, 160, 0, 255);
                            break;
                        case 2:
                            st_ComboRank = "B";
                            tf_ResultNew.GetChild(2).GetComponent<Text>().color = new Color32(255, 85, 0, 255);
                            break;
                        case 3:
                            st_ComboRank = "A";
                            tf_ResultNew.GetChild(2).GetComponent<Text>().color = new Color32(238, 15, 0, 255);
                            break;
                        case 4:
                            st_ComboRank = "S";
                            tf_ResultNew.GetChild(2).GetComponent<Text>().color = new Color32(255, 3, 126, 255);
                            break;
                        case 5:
                            st_ComboRank = "SS";
                            tf_ResultNew.GetChild(2).GetComponent<Text>().color = new Color32(255, 3, 126, 255);
                            break;
                    }

                    // Rich-text size tags enlarge the rank and the combo count.
                    // it_UserGoToWorkHard == 1 selects "하드" (hard), and any other value selects
                    // "일반" (normal). fl_LeftTime is shown with one decimal.
                    tf_ResultNew.GetChild(2).GetComponent<Text>().text = "<size=150>" + st_ComboRank + "</size> 랭크 "
                        + "<size=80>" + it_Combo + "</size> 콤보 "
                        + ((int)jo_ResultData["it_UserGoToWorkHard"] == 1 ? "하드" : "일반") + "모드"
                        + "\r\n 남은 시간 " + Util.getFloatNumber((float)jo_ResultData["fl_LeftTime"], 1) + "초";
                    // Money amounts arrive as long values and are formatted by Util.getUnitNumber
                    // with the 만원 label.
                    tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 " + Util.getUnitNumber((long)jo_ResultData["lg_ComMoney"]) + " 만원";
                    tf_ResultNew.GetChild(7).GetComponent<Text>().text = "보너스 스테이지 " + "<color=#FEA000>" + "+" + Util.getUnitNumber((long)jo_ResultData["lg_UserBonusMoney"]) + " 만원" + "</color>";

                    // A company with an it_ComSort of -1 cannot grow. Its growth line is replaced
                    // by a notice that only companies founded by the demon king can grow, and its
                    // size and pay are not updated further down.
                    if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
                    {
                        tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 " + Util.getFloatNumber((float)jo_ResultData["fl_ComGrow"] * 100f, 2) + "%";
                    }
                    else
                    {
                        tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
                    }
                    // Demon-king growth is this run's added EXE divided by the max EXE, shown as a
                    // percentage with four decimals. The float cast makes the division
                    // non-truncating, so 30 added of 6000 max gives 0.005 × 100 = 0.5.
                    tf_ResultNew.GetChild(11).GetComponent<Text>().text = "마왕 성장 " + Util.getFloatNumber((int)jo_ResultData["it_AddUserDevilkingEXE"] / (float)jo_ResultData["it_DevilkingMaxEXE"] * 100f, 4) + "%";

                    tf_ResultNew.GetChild(8).GetComponent<Text>().text = "남은 시간 "
                        + "<color=#FEA000>" + "+" + Util.getUnitNumber((long)jo_ResultData["lg_LeftTimeMoney"]) + " 만원" + "</color>";
                    // Only the length of ja_UserGetItemList is used here; the items themselves are
                    // not read in this method.
                    tf_ResultNew.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text = "<color=#FEA000>" + "x" + (jo_Receive["Data"]["ja_UserGetItemList"] as JArray).Count + "개" + "</color>";

                    JToken jt_Value;
                    // Material and weapon lists are replaced as a whole, as JSON text handed to
                    // saveData, and only when the reply carries them. A weapon list must come with
                    // st_NotifWeaponList, which is read in the same branch.
                    if (jo_ResultData.TryGetValue("ja_UserMaterialList", out jt_Value))
                    {
                        saveData.setMaterialList(jo_Receive["Data"]["ja_UserMaterialList"].ToString());
                    }
                    if (jo_ResultData.TryGetValue("ja_WeaponList", out jt_Value))
                    {
                        saveData.setWeaponList(jo_Receive["Data"]["ja_WeaponList"].ToString());
                        saveData.getNotifData().st_NotifWeaponList = jo_Receive["Data"]["st_NotifWeaponList"].ToString();
                    }

                    // These totals are overwritten with the server's values rather than adjusted
                    // locally.
                    saveData.getUserData().lg_UserMoney = (long)jo_ResultData["lg_UserMoney"];
                    saveData.getUserData().it_UserSkinPiece = (int)jo_ResultData["it_UserSkinPiece"];
                    saveData.getUserData().it_UserPVETicket = (int)jo_ResultData["it_UserPVETicket"];
                    saveData.getUserData().it_UserDevilGold = (int)jo_ResultData["it_UserDevilGold"];

                    if (jo_ResultData.TryGetValue("it_UserDevilkingUsableSkillIdx", out jt_Value))
                    {
                        saveData.getUserDevilkingData().it_UserDevilkingUsableSkillIdx = (int)jt_Value;
                    }
                    // A ranked demon king (rank not -1) gets company image 7, a fixed company
                    // title and the rank name under the bar. Otherwise the card shows the played
                    // company's level image, the level and the fame value. In both cases the EXE
                    // bar uses the EXE still stored locally.
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
                    {
                        tf_ResultNew.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(7), typeof(Sprite)) as Sprite;
                        tf_ResultNew.GetChild(3).GetChild(1).GetComponent<Text>().text = "돔페리뇽의 회사";
                        tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = (float)saveData.getUserDevilkingData().it_UserDevilkingEXE / (float)saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
                        tf_ResultNew.GetChild(4).GetChild(1).GetComponent<Text>().text = Params.getUserDevilkingRank(saveData.getUserDevilkingData().it_UserDevilkingRank);
                    }
                    else
                    {
                        tf_ResultNew.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComLevel), typeof(Sprite)) as Sprite;
                        tf_ResultNew.GetChild(3).GetChild(1).GetComponent<Text>().text = "회사 레벨 " + saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComLevel;
                        tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = (float)saveData.getUserDevilkingData().it_UserDevilkingEXE / (float)saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
                        tf_ResultNew.GetChild(4).GetChild(1).GetComponent<Text>().text = "명성 " + saveData.getUserDevilkingData().it_UserDevilkingFame;
                    }
                    // This overwrite must stay after the fill-amount lines above. Those lines read
                    // the EXE from before the run, so the bar shows the old value; moving this
                    // line earlier would make the bar show the new EXE.
                    saveData.getUserDevilkingData().it_UserDevilkingEXE = (int)jo_ResultData["it_UserDevilkingEXE"];

                    // The same ordering applies to the company bar: it reads lg_ComCurrentSize
                    // before the assignment below stores the server's new size.
                    tf_ResultNew.GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = (float)saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).lg_ComCurrentSize / (float)saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).lg_ComMaxSize;                    

                    // Only growable companies (it_ComSort not -1) take the new size and pay, while
                    // the play count below is updated for every company.
                    if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
                    {
                        saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).lg_ComCurrentSize = (long)jo_ResultData["lg_ComCurrentSize"];
                        saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).lg_ComPay = (long)jo_ResultData["lg_ComPay"];
                    }

                    saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComPlayCount = (int)jo_ResultData["it_ComPlayCount"];
                    // A character index of -1 means the demon king ran instead of a character. A
                    // character run sets the animator skin from that character's chr and skin
                    // indices and stores its run count.
                    if ((int)jo_Receive["Data"]["it_UserChrIdx"] != -1)
                    {
                        tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", Params.getSkinIdx(saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_ChrIdx, saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrSkinIdx));
                        saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrRunCount = (int)jo_ResultData["it_UserChrRunCount"];
                    }
                    else
                    {
                        // For a ranked demon king the skin id follows the rank: 0 gives 1001, 1
                        // and 2 give 1002, 3 gives 1003, and higher ranks give 1004. An unranked
                        // demon king uses its own skin through Params.getSkinIdx with a chr index
                        // of -1.
                        if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
                        {
                            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                            {
                                tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", 1000);
                            }
                            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0)
                            {
                                tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", 1001);
                            }
                            else if (saveData.getUserDevilkingData().it_UserDevilkingRank < 3)
                            {
                                tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", 1002);
                            }
                            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3)
                            {
                                tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", 1003);
                            }
                            else
                            {
                                tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", 1004);
                            }
                        }
                        else
                        {
                            tf_ResultNew.GetChild(1).GetComponent<Animator>().SetInteger("it_ChrSkin", Params.getSkinIdx(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx));
                        }

                    }
                    // The tutorial flag, a caught character's active state and the time-machine
                    // ticket count are applied only when sent. The active value is read from
                    // it_CatchUserChrActive without a check, so it must accompany
                    // it_CatchUserChrIdx.
                    if (jo_ResultData.TryGetValue("it_UserTutorialWatch", out jt_Value))
                    {
                        saveData.getUserData().it_UserTutorialWatch = (int)jt_Value;
                    }
                    if (jo_ResultData.TryGetValue("it_CatchUserChrIdx", out jt_Value))
                    {
                        saveData.getUserChrDataByUserChrIdx((int)jt_Value).it_UserChrActive = (int)jo_ResultData["it_CatchUserChrActive"];
                    }
                    if (jo_ResultData.TryGetValue("it_UserTimeMachineCount", out jt_Value))
                    {
                        saveData.setUserShopCount(Params.ShopSort.TimeMachineTicket, (int)jt_Value);
                    }
                    // StartCoroutine with a string finds the coroutine by name on this
                    // MonoBehaviour, so renaming AddBuff requires changing this string too.
                    am_UI.SetTrigger("UIResultNew");
                    StartCoroutine("AddBuff");
                }
                else
                {
                    // Failure uses a red tint, the fail icon and the fail frame, and changes no
                    // saved data. FailFinish is started by name in the same way.
                    im_ResultText.color = new Color(0.9686f, 0.2392f, 0.0156f);
                    im_ResultText.sprite = Resources.Load("Images/UIs/Icons/ResultFail", typeof(Sprite)) as Sprite;
                    im_Result.sprite = Resources.Load("Images/UIs/Background/ResultFrameFail", typeof(Sprite)) as Sprite;

                    audioControl.StopBase();
                    audioControl.SubPlayEffectSound(Params.AudioClip.Fail);

                    am_UI.SetTrigger("UIResultNewFail");
                    StartCoroutine("FailFinish");
                }
            }
            else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                // NOT_EXISTS is split by exact message text. A missing time-machine ticket and a
                // missing company both restart through the Loading scene, and any other message
                // shows nothing.
                if (jo_Receive["Header"]["Message"].ToString() == "TimeMachineTicket Not Exists")
                {
                    GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    popup.GetComponent<PopupControl>().setData(
                        PopupControl.Mode.NoClose,
                        GameObject.Find("UI").transform,
                        "아이템 없음",
                        "타임머신 아이템이 확인되지 않습니다" + "\r\n" +
                        "게임을 다시 시작합니다",
                        "확인");
                    popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        SceneManager.LoadScene("Loading");
                    });
                }
                else if (jo_Receive["Header"]["Message"].ToString() == "Com Not Exists")
                {
                    GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    popup.GetComponent<PopupControl>().setData(
                        PopupControl.Mode.NoClose,
                        GameObject.Find("UI").transform,
                        "회사 없음",
                        "회사가 확인되지 않습니다" + "\r\n" +
                        "게임을 다시 시작합니다",
                        "확인");
                    popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        SceneManager.LoadScene("Loading");
                    });
                }
            }
            else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.ERROR)
            {
                // ERROR marks an unverified run ("확인되지 않은 달리기"). The popup action reloads the
                // Loading scene, and nothing from the run's data is applied.
                GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(
                    PopupControl.Mode.NoClose,
                    GameObject.Find("UI").transform,
                    "잘못된 데이터",
                    "확인되지 않은 달리기 입니다" + "\r\n" +
                    "게임을 다시 시작합니다",
                    "확인");
                popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    SceneManager.LoadScene("Loading");
                });
            }
        }
        else if (st_Url == "GoToPVEResult")
        {
            // The screen switches to the PVE layout before the code check, so the panel and title
            // change even when an error popup follows.
            tx_GameName.text = "경쟁 결과";
            go_PVEResult.SetActive(true);
            go_ResultGage.SetActive(false);
        
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // This mirrors the commute branch with the roles swapped: the PVE mission counter
                // is always updated, while the run, combo and other mission fields are updated
                // only with a new dt_UserDailyMissionTime.
                if (((JObject)jo_Receive["Data"]).TryGetValue("dt_UserDailyMissionTime", out JToken value))
                {
                    saveData.getUserData().dt_UserDailyMissionTime = (string)value;
                    saveData.getUserData().it_UserDailyMissionRun = (int)jo_Receive["Data"]["it_UserDailyMissionRun"];
                    saveData.getUserData().it_UserDailyMissionCombo = (int)jo_Receive["Data"]["it_UserDailyMissionCombo"];
                    saveData.getUserData().it_UserDailyMissionRuleTheWorld = (int)jo_Receive["Data"]["it_UserDailyMissionRuleTheWorld"];
                    saveData.getUserData().it_UserDailyMissionInsentive = (int)jo_Receive["Data"]["it_UserDailyMissionInsentive"];
                    saveData.getUserData().it_UserDailyMissionIdx = (int)jo_Receive["Data"]["it_UserDailyMissionIdx"];
                }
                saveData.getUserData().it_UserDailyMissionPVE = (int)jo_Receive["Data"]["it_UserDailyMissionPVE"];

                im_ResultText.color = new Color(0f, 0.8274f, 0.6549f);
                im_ResultText.sprite = Resources.Load("Images/UIs/Icons/ResultFinish", typeof(Sprite)) as Sprite;
                saveData.getUserData().dt_UserPVETime = (string)jo_Receive["Data"]["dt_UserPVETime"];
                saveData.getUserData().db_UserDevilPoint = (double)jo_Receive["Data"]["db_UserDevilPoint"];
                saveData.getUserData().it_UserDevilRank = (int)jo_Receive["Data"]["it_UserDevilRank"];
                // The per-character rank list is indexed at it_ChrIdx + 1, so a chr index of -1
                // lands in slot 0 and character 0 in slot 1.
                saveData.getUserData().ja_UserChrRankList[(int)jo_Receive["Data"]["it_ChrIdx"] + 1].db_UserChrDevilPoint = (double)jo_Receive["Data"]["db_UserChrDevilPoint"];
                saveData.getUserData().ja_UserChrRankList[(int)jo_Receive["Data"]["it_ChrIdx"] + 1].it_UserChrDevilRank = (int)jo_Receive["Data"]["it_UserChrDevilRank"];

                // ja_UserPVERankList is an array of places, each an array of racers on that place,
                // so tied racers share a place. it_RacerIdx counts racers across all places and
                // picks card 1 + it_RacerIdx, because child 0 is the marker moved below. For
                // [[A],[B,C],[D]], A fills card 1 showing 1, B and C fill cards 2 and 3 both
                // showing 2, and D fills card 4 showing 3.
                JArray ja_UserPVERankList = jo_Receive["Data"]["ja_UserPVERankList"] as JArray;
                int it_RacerIdx = 0;
                for (int y = 0; y < ja_UserPVERankList.Count; y++)
                {
                    JArray ja_UserPVERankElList = ja_UserPVERankList[y] as JArray;
                    for (int i = 0; i < ja_UserPVERankElList.Count; i++)
                    {
                        JObject jo_El = ja_UserPVERankElList[i] as JObject;
                        int it_UserIdx = (int)jo_El["it_UserIdx"];
                        // Money is set from the reply inside the loop, before the total-money line
                        // after the loop reads it. With an empty ranking list this assignment
                        // never runs, and the total shows the previous money.
                        saveData.getUserData().lg_UserMoney = (long)jo_Receive["Data"]["lg_UserMoney"];

                        // The player's own entry is recognized by user index and drawn from local
                        // data and stageData.it_UserChrIdx; every other racer comes from
                        // stageData.getYourData.
                        if (it_UserIdx == saveData.getUserData().it_UserIdx)
                        {
                            // The same skin rules as the commute result apply: -1 means the demon
                            // king raced, ranked demon kings map rank to ids 1001 to 1004, and
                            // unranked ones use their own skin.
                            if(stageData.it_UserChrIdx == -1)
                            {
                                if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
                                {
                                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1000);
                                    }
                                    else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1001);
                                    }
                                    else if (saveData.getUserDevilkingData().it_UserDevilkingRank < 3)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1002);
                                    }
                                    else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1003);
                                    }
                                    else
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1004);
                                    }
                                }
                                else
                                {
                                    tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", Params.getSkinIdx(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx));
                                }
                            }
                            else
                            {
                                tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", Params.getSkinIdx(saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx));

                            }                            
                            // The card label is the name, then the PVE distance with three
                            // decimals in a smaller font.
                            tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserDevilkingData().st_UserDevilkingName + "\r\n<size=25>" + Util.getFloatNumber((float)jo_El["fl_UserPVEDistance"], 3) + "m</size>";
                        }
                        else
                        {
                            // Opponents follow the same skin rules, using the rank, chr and skin
                            // fields held in YourData.
                            YourData you = stageData.getYourData(it_UserIdx);
                            if (you.it_YourChrIdx == -1)
                            {
                                if (you.it_YourDevilkingRank != -1)
                                {
                                    if (you.it_YourDevilkingRank == -1)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1000);
                                    }
                                    else if (you.it_YourDevilkingRank == 0)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1001);
                                    }
                                    else if (you.it_YourDevilkingRank < 3)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1002);
                                    }
                                    else if (you.it_YourDevilkingRank == 3)
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1003);
                                    }
                                    else
                                    {
                                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", 1004);
                                    }
                                }
                                else
                                {
                                    tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", Params.getSkinIdx(-1, you.it_YourSkinIdx));
                                }
                            }
                            else
                            {
                                tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetComponent<Animator>().SetInteger("it_ChrSkin", Params.getSkinIdx(you.it_YourChrIdx, you.it_YourSkinIdx));
                            }
                            tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetChild(0).GetChild(0).GetComponent<Text>().text = you.st_YourDevilkingName + "\r\n<size=25>" + Util.getFloatNumber((float)jo_El["fl_UserPVEDistance"], 3) + "m</size>";
                        }
                        // The place number shown is y + 1, taken from the outer index, so tied
                        // racers show the same number.
                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(1 + it_RacerIdx).GetChild(1).GetComponent<Text>().text = (y + 1) + "";
                        it_RacerIdx++;
                    }
                }
                // it_Result is the player's 0-based place. The highlight color and text go to card
                // it_Result + 1, which is the card filled by the (it_Result + 1)-th racer in list
                // order.
                tf_PVEResult.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = (int)jo_Receive["Data"]["it_Result"] + 1 +"등";
                tf_PVEResult.GetChild(0).GetChild(0).GetChild((int)jo_Receive["Data"]["it_Result"] + 1).GetChild(1).GetComponent<Text>().color = new Color32(254, 176, 48, 255);
                tf_PVEResult.GetChild(0).GetChild(0).GetChild((int)jo_Receive["Data"]["it_Result"] + 1).GetChild(1).GetComponent<Text>().text = (int)jo_Receive["Data"]["it_Result"] + 1 + "등";
                tf_PVEResult.GetChild(0).GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text = "총 재산 " + "<color=#FEB030FF>" + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원</color>";
                // Prizes are derived from lg_UserGoToPVEMoney: first place gets all of it, second
                // 4/5, third 2/5, fourth 1/5 and fifth nothing. Division comes first and
                // truncates, so 1003 gives 800, 400 and 200. These lines are display only. The
                // marker at child 0 moves over the top three cards and is hidden for fourth and
                // fifth.
                switch ((int)jo_Receive["Data"]["it_Result"])
                {
                    case 0:
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "1등 상금 " + "<color=#B60400FF>" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"]) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = "재산 " + "<color=#FEB030FF>"+"+" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"]) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 69.6f, 0);
                        break;
                    case 1:
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "2등 상금 " + "<color=#B60400FF>" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"] / 5 * 4) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = "재산 " + "<color=#FEB030FF>" + "+" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"] / 5 * 4) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-149.53f, -9.7f, 0);
                        break;
                    case 2:
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "3등 상금 " + "<color=#B60400FF>" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"] / 5 * 2) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = "재산 " + "<color=#FEB030FF>" + "+" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"] / 5 * 2) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(146.96f, -36.20001f, 0);
                        break;
                    case 3:
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "4등 상금 " + "<color=#B60400FF>" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"] / 5) + " 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = "재산 " + "<color=#FEB030FF>" + "+" + Util.getUnitNumber((long)jo_Receive["Data"]["lg_UserGoToPVEMoney"] / 5) + " 만원</color>" ;
                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        break;
                    case 4:
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "5등 상금 " + "<color=#B60400FF>" +"0 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = "재산 " + "<color=#FEB030FF>" + "+0 만원</color>";
                        tf_PVEResult.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        break;
                }
                // Places 1 to 3 (it_Result 0 to 2) play the win animation and success sound; lower
                // places play the lose ones.
                if ((int)jo_Receive["Data"]["it_Result"] < 3)
                {
                    am_UI.SetTrigger("UIPVEResultWin");
                    audioControl.StopBase();
                    audioControl.SubPlayEffectSound(Params.AudioClip.Success);
                }
                else
                {
                    am_UI.SetTrigger("UIPVEResultLose");
                    audioControl.StopBase();
                    audioControl.SubPlayEffectSound(Params.AudioClip.Fail);
                }
            }
            else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.ERROR)
            {
                // An unverified race restarts through the Loading scene. Any other code on this
                // branch leaves only the panel change made above.
                GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(
                    PopupControl.Mode.NoClose,
                    GameObject.Find("UI").transform,
                    "잘못된 데이터",
                    "확인되지 않은 경쟁 입니다" + "\r\n" +
                    "게임을 다시 시작합니다",
                    "확인");
                popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    SceneManager.LoadScene("Loading");
                });
            }
        }
    }
}
