/*
 * Handles the server's replies for the character-management screen, choosing a branch by the
 * request name it is given. Each branch parses the JSON body and compares Header.Code with the
 * WWWHelper constants. On success it writes the returned values into saveData and then refreshes
 * the screen through SetChrData and related calls. On failure it shows a popup or dialog. A
 * character index of -1 selects the devil king record, and any other value is cast to
 * Params.ChrSort. Three branches pass the parsed reply to coroutines that finish the animation.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ChrManager : MonoBehaviour {
    /// <summary>
    /// st_Url is a request name matched by exact string, not a full address, and a name that
    /// matches no branch is ignored. Every branch calls JObject.Parse on downloadHandler.text.
    /// Within a branch, a Header.Code that no condition tests leaves saveData and the UI untouched.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest) {
        // On OK the three character-management notification counters are set to 0 in local data.
        // Any other code keeps them as they were.
        if (st_Url == "NotifChrManage") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getNotifData().it_NotifChrRefreshCount = 0;
                saveData.getNotifData().it_NotifChrReinforceCount = 0;
                saveData.getNotifData().it_NotifChrPresentCount = 0;
            }
        } else if (st_Url == "NotifWeapon") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getNotifData().st_NotifWeaponList = string.Empty;
            }
        } else if (st_Url == "ChrInitialize_v2") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                // An index of -1 addresses the devil king's data. Any other value is cast to
                // Params.ChrSort and selects that character's record.
                if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                    // The reinforce count comes from the server, while the four added stats are
                    // set back to 0 here instead of being read from the reply.
                    saveData.getUserDevilkingData().it_UserDevilkingReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                    saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed = 0;
                    saveData.getUserDevilkingData().it_UserDevilkingAddAccel = 0;
                    saveData.getUserDevilkingData().it_UserDevilkingAddMana = 0;
                    saveData.getUserDevilkingData().it_UserDevilkingAddAvoid = 0;
                } else {
                    // Each of these five lines reads it_ChrIdx again and looks up the record
                    // again, but all of them write into the same character's data.
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddMaxSpeed = 0;
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddAccel = 0;
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddMana = 0;
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddAvoid = 0;
                }
                saveData.setUserShopCount((Params.ShopSort)(int)jo_Receive["Data"]["it_ShopIdx"], (int)jo_Receive["Data"]["it_ShopCount"]);
                // These three refresh calls run only after every saveData write above, so they see
                // the reset values.
                SetChrData();
                SetReinforceInitialData();
                SetReinforceData();
                // Concatenating with string.Empty turns the int count into display text; a count
                // of 3 shows as "3".
                tx_Initialize.text = saveData.getUserShopCount(Params.ShopSort.MemoryInitialize) + string.Empty;
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                if (jo_Receive["Header"]["Message"].ToString() == "UserShop Not Exists") {
                    saveData.setUserShopCount(Params.ShopSort.MemoryInitialize, 0);
                    tx_Initialize.text = saveData.getUserShopCount(Params.ShopSort.MemoryInitialize) + string.Empty;
                    // Popups are built from the Resources prefab at Prefabs/UIs/Popup and handed
                    // the transform of the object named "UI" through setData.
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "초기화 불가", "강화 초기화 아이템이\r\n부족합니다", "상점으로 이동");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                        OnClickShop();
                    });
                }
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.FULL) {
                if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                    saveData.getUserDevilkingData().it_UserDevilkingReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                } else {
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                }
                SetChrData();

                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "초기화 불가", "강화가 한번도 되지 않은\r\n캐릭터 입니다", "확인");
            }
        } else if (st_Url == "ChrReinforce_v2") {
            // This tutorial release runs before the body is parsed and whatever code comes back.
            // It applies when the devil king is rank 1, the tutorial step is 1 and go_Block is
            // active. It then moves bt_ReinforceSend back under tf_Origin and hides the block.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && go_Block.activeSelf && saveData.getUserData().it_UserTutorialWatch == 1) {
                bt_ReinforceSend.transform.SetParent(tf_Origin);
                go_Block.SetActive(false);
            }

            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            // it_ReinforceSuccess equal to 1 applies the new count and all four added stats. Any
            // other value updates only the reinforce count.
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                if ((int)jo_Receive["Data"]["it_ReinforceSuccess"] == 1) {
                    // The same -1 rule picks the devil king record or the character record, and
                    // the four stat fields are copied one to one from the reply.
                    if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                        saveData.getUserDevilkingData().it_UserDevilkingReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                        saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed = (int)jo_Receive["Data"]["it_AddMaxSpeed"];
                        saveData.getUserDevilkingData().it_UserDevilkingAddAccel = (int)jo_Receive["Data"]["it_AddAccel"];
                        saveData.getUserDevilkingData().it_UserDevilkingAddMana = (int)jo_Receive["Data"]["it_AddMana"];
                        saveData.getUserDevilkingData().it_UserDevilkingAddAvoid = (int)jo_Receive["Data"]["it_AddAvoid"];
                    } else {
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddMaxSpeed = (int)jo_Receive["Data"]["it_AddMaxSpeed"];
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddAccel = (int)jo_Receive["Data"]["it_AddAccel"];
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddMana = (int)jo_Receive["Data"]["it_AddMana"];
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrAddAvoid = (int)jo_Receive["Data"]["it_AddAvoid"];
                    }
                } else {
                    // On a failed roll the server still sends the updated reinforce count, which
                    // is stored so that the remaining tries stay in step with the server.
                    if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                        saveData.getUserDevilkingData().it_UserDevilkingReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                    } else {
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrReinforceCount = (int)jo_Receive["Data"]["it_ReinforceCount"];
                    }
                }

                // it_ShopIdx is present in only some replies. TryGetValue skips the shop-count
                // write when the key is missing, while it_ShopCount is read only when the key is
                // found.
                if (((JObject)jo_Receive["Data"]).TryGetValue("it_ShopIdx", out JToken jt_ShopIdx)) {
                    saveData.setUserShopCount((Params.ShopSort)(int)jt_ShopIdx, (int)jo_Receive["Data"]["it_ShopCount"]);
                }
                // Money is held as a long, so the JSON value is cast with (long) and not (int).
                saveData.getUserData().lg_UserMoney = (long)jo_Receive["Data"]["lg_UserMoney"];

                // Both labels show the same Reinforce shop count, and they are updated here before
                // the result coroutine starts.
                tx_Reinforce.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + string.Empty;
                tx_ShopReinforceCount.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + string.Empty;

                // ReinforceFinish receives the whole parsed reply. All saveData writes for this
                // reply are already done when it starts.
                StartCoroutine(ReinforceFinish(jo_Receive));
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                if (jo_Receive["Header"]["Message"].ToString() == "ReinforceCount Not Exists") {
                    if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                        // This reply uses the key it_UserChrReinforceCount for both the devil king
                        // and characters, not the it_ReinforceCount key read on OK.
                        saveData.getUserDevilkingData().it_UserDevilkingReinforceCount = (int)jo_Receive["Data"]["it_UserChrReinforceCount"];
                    } else {
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrReinforceCount = (int)jo_Receive["Data"]["it_UserChrReinforceCount"];
                    }
                    SetChrData();

                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "강화 불가", "강화 횟수가\r\n남지 않았습니다", "확인");
                } else if (jo_Receive["Header"]["Message"].ToString() == "UserShop Not Exists") {
                    // The missing shop item is recorded as a count of 0, and both reinforce labels
                    // are redrawn before the popup that offers a way to the shop.
                    saveData.setUserShopCount(Params.ShopSort.Reinforce, 0);
                    tx_Reinforce.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + string.Empty;
                    tx_ShopReinforceCount.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + string.Empty;

                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "강화 불가", "강화 확률 증가 아이템이\r\n부족합니다", "상점으로 이동");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                        OnClickShop();
                    });
                } else if (jo_Receive["Header"]["Message"].ToString() == "Money Not Exists") {
                    // Money is synced first, so the popup text shows the server's figure run
                    // through Util.getUnitNumber, with a fixed unit suffix appended.
                    saveData.getUserData().lg_UserMoney = (long)jo_Receive["Data"]["lg_UserMoney"];
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "강화 불가", "돈이 부족하네요\r\n현재 내 재산 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원", "확인");
                }
            }
        } else if (st_Url == "ChrBuffReceive") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                eventSystem.enabled = true;
                bt_Close.interactable = true;

                // The popup text is fixed, so showing it before the saveData writes below changes
                // nothing in what it displays.
                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "특수 버프", "버프를 1개 받아서\r\n쌓아두었습니다!", "확인");

                // Besides the buff count, the reply carries level, experience and two time values.
                // The time values are stored as raw strings through a (string) cast.
                saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrBuffCount = (int)jo_Receive["Data"]["it_UserChrBuffCount"];
                saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).dt_UserChrBuffTime = (string)jo_Receive["Data"]["dt_UserChrBuffTime"];
                saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrLevel = (int)jo_Receive["Data"]["it_UserChrLevel"];
                saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrExe = (int)jo_Receive["Data"]["it_UserChrExe"];
                saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).dt_UserChrRefreshTime = (string)jo_Receive["Data"]["dt_UserChrRefreshTime"];

                // it_UserTimeMachineCount is optional. When it is present it replaces the local
                // TimeMachineTicket shop count.
                if (((JObject)jo_Receive["Data"]).TryGetValue("it_UserTimeMachineCount", out JToken jt_UserTimeMachineCount)) {
                    saveData.setUserShopCount(Params.ShopSort.TimeMachineTicket, (int)jt_UserTimeMachineCount);
                }

                SetChrData();
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.LACK) {
                eventSystem.enabled = true;
                bt_Close.interactable = true;

                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "특수 버프", "아직 버프를 받을 수 있는\r\n시간이 아니에요", "확인");
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                eventSystem.enabled = true;
                bt_Close.interactable = true;

                // it_TimeMachineUse gives the reason. A value of 1 sets the ticket count to 0, a
                // value of 2 clears dt_UserADFreeFinishTime to an empty string, and any other
                // value shows nothing.
                if ((int)jo_Receive["Data"]["it_TimeMachineUse"] == 1) {
                    saveData.setUserShopCount(Params.ShopSort.TimeMachineTicket, 0);
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "특수 버프", "타임머신 티켓이 부족해요!", "확인");
                } else if ((int)jo_Receive["Data"]["it_TimeMachineUse"] == 2) {
                    saveData.getUserData().dt_UserADFreeFinishTime = string.Empty;
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "특수 버프", "광고 프리패스 기간이\r\n종료되었습니다", "확인");
                }
            }
        } else if (st_Url == "SkinSelect") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                    saveData.getUserDevilkingData().it_UserDevilkingSkinIdx = (int)jo_Receive["Data"]["it_SkinIdx"];
                } else {
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrSkinIdx = (int)jo_Receive["Data"]["it_SkinIdx"];
                }

                // The ChrTimer coroutine is started by name, and only while ct_ChrTimer is null.
                if (ct_ChrTimer == null) {
                    StartCoroutine("ChrTimer");
                }

                // This shows the buff time text, the skin button, the main-select button and both
                // side objects, and hides the initialize button. The Active animation trigger
                // fires only when bl_BuffActive is true.
                tx_BuffTime.gameObject.SetActive(true);
                if (bl_BuffActive) {
                    tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
                }
                bt_Skin.gameObject.SetActive(true);
                bt_Initialize.gameObject.SetActive(false);
                bt_UserChrMain.gameObject.SetActive(true);
                go_Left.SetActive(true);
                go_Right.SetActive(true);
                // SetChrData runs before the SkinFinish trigger, so the refreshed character data
                // is in place when the animator moves on.
                SetChrData();
                am_Chr.SetTrigger("SkinFinish");
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "스킨 없음", "해당 스킨이 확인되지 않습니다\r\n게임을 다시 시작합니다", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    SceneManager.LoadScene("Loading");
                });
            }
        } else if (st_Url == "ChrMainSelect") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getUserData().it_UserChrMain = (int)jo_Receive["Data"]["it_ChrIdx"];
                // The button stays clickable only while the character on screen differs from the
                // new main. For example, with main 2 and it_ChrIdx 2 it is disabled, and with
                // it_ChrIdx 3 it is enabled.
                bt_UserChrMain.interactable = saveData.getUserData().it_UserChrMain != it_ChrIdx;
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "캐릭터 없음", "해당 캐릭터가 확인되지 않습니다\r\n게임을 다시 시작합니다", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    SceneManager.LoadScene("Loading");
                });
            }
        } else if (st_Url == "SkinBuy") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                saveData.getUserData().it_UserDevilGold = (int)jo_Receive["Data"]["it_UserDevilGold"];
                saveData.getUserData().it_UserSkinPiece = (int)jo_Receive["Data"]["it_UserSkinPiece"];
                // The new skin is recorded by its shop index, and SkinState runs only after both
                // currency values and the skin list are updated.
                saveData.addSkin((int)jo_Receive["Data"]["it_ShopIdx"]);
                // Children 3 and 4 of go_DevilGold hold the skin piece and devil gold texts. Both
                // are prefixed with "x " and shortened by Util.getUnitNumber.
                go_DevilGold.transform.GetChild(3).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserSkinPiece);
                go_DevilGold.transform.GetChild(4).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);

                SkinState();

                // Certain shop indices open a story dialog, each with its own DialogSort and index
                // number. The checks are separate ifs on distinct values, so at most one of them
                // fires for a given reply.
                if ((int)jo_Receive["Data"]["it_ShopIdx"] == 1105) {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Dracula, true, 5);
                }
                if ((int)jo_Receive["Data"]["it_ShopIdx"] == 1302) {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Zombie, true, 3);
                }
                if ((int)jo_Receive["Data"]["it_ShopIdx"] == 1010) {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Devilking, true, 0);
                }
                if ((int)jo_Receive["Data"]["it_ShopIdx"] == 1202) {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.HumanFriend, true, 3);
                }
                if ((int)jo_Receive["Data"]["it_ShopIdx"] == 1402) {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Butler, true, 3);
                }
                if ((int)jo_Receive["Data"]["it_ShopIdx"] == 1403) {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Butler, true, 4);
                }
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.LACK) {
                if (((JObject)jo_Receive["Data"]).TryGetValue("it_UserDevilGold", out JToken jt_UserDevilGold)) {
                    saveData.getUserData().it_UserDevilGold = (int)jo_Receive["Data"]["it_UserDevilGold"];
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "마계석 부족", "스킨을 구매할 마계석이 부족합니다\r\n마계석을 구입하러 이동하시겠어요?", "확인");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                        // The shop is created from oj_Shop and OnClickChange is called on it.
                        // setOnShopItemChange redraws the same two currency texts whenever the
                        // shop reports a change.
                        GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
                        go_Shop.GetComponent<ShopControl>().OnClickChange();
                        go_Shop.GetComponent<ShopControl>().setOnShopItemChange(() => {
                            go_DevilGold.transform.GetChild(3).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserSkinPiece);
                            go_DevilGold.transform.GetChild(4).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                        });
                    });
                } else {
                    saveData.getUserData().it_UserSkinPiece = (int)jo_Receive["Data"]["it_UserSkinPiece"];
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "스킨 조각", "스킨을 구매할 스킨 조각이 부족합니다", "확인");
                }
            }
        } else if (st_Url == "ChrActive_v2") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);

            // New character data in Data.jo_UserChrData is added to saveData before Header.Code is
            // checked. It is added whenever the key exists, even on failure codes.
            if (jo_Receive.TryGetValue("Data", out JToken data) && ((JObject)data).TryGetValue("jo_UserChrData", out JToken jt_UserChrData)) {
                saveData.addUserChrData(jt_UserChrData.ToString());
            }

            // This tutorial release needs devil king rank 2, an EXE of exactly 600, tutorial step
            // 6 and an active go_Block. It returns bt_FirstActive to tf_Origin and hides the
            // block.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && saveData.getUserData().it_UserTutorialWatch == 6) {
                bt_FirstActive.transform.SetParent(tf_Origin);
                go_Block.SetActive(false);
            }

            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                // it_UserTutorialWatch is optional in this reply and is written only when present.
                if (((JObject)jo_Receive["Data"]).TryGetValue("it_UserTutorialWatch", out JToken jt_UserTutorialWatch)) {
                    saveData.getUserData().it_UserTutorialWatch = (int)jt_UserTutorialWatch;
                }

                // it_ChrActiveIdx values 0, 1 and 2 set flags Active1, Active2 and Active3 to 1.
                // Any other value sets no flag, but it_UserChrActive is still copied afterwards.
                if ((int)jo_Receive["Data"]["it_ChrActiveIdx"] == 0) {
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive1 = 1;
                } else if ((int)jo_Receive["Data"]["it_ChrActiveIdx"] == 1) {
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive2 = 1;
                } else if ((int)jo_Receive["Data"]["it_ChrActiveIdx"] == 2) {
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive3 = 1;
                }
                saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive = (int)jo_Receive["Data"]["it_UserChrActive"];
                SetChrData();

                // it_ActiveIdx starts at -1 and rises by one for each flag that is set. With
                // Active1 and Active3 set it ends at 1, and that number is passed to the dialog.
                // With no flag set it stays at -1.
                int it_ActiveIdx = -1;
                if (saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive1 == 1) {
                    it_ActiveIdx++;
                }
                if (saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive2 == 1) {
                    it_ActiveIdx++;
                }
                if (saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive3 == 1) {
                    it_ActiveIdx++;
                }

                // it_UserChrActive equal to 1 marks the character as fully recruited. dialogSort
                // stays AsmodeusQuiz when the index matches none of the listed characters.
                if (saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrActive == 1) {
                    DialogControl.DialogSort dialogSort = DialogControl.DialogSort.AsmodeusQuiz;
                    if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Dracula) {
                        dialogSort = DialogControl.DialogSort.Dracula;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.HumanFriend) {
                        dialogSort = DialogControl.DialogSort.HumanFriend;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Zombie) {
                        dialogSort = DialogControl.DialogSort.Zombie;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Butler) {
                        dialogSort = DialogControl.DialogSort.Butler;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Domperignon) {
                        dialogSort = DialogControl.DialogSort.Domperignon;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Dragon) {
                        dialogSort = DialogControl.DialogSort.Dragon;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Asmodeus) {
                        dialogSort = DialogControl.DialogSort.Asmodeus;
                    }

                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    // The callback runs after the dialog. It shows the recruit popup, plays the
                    // go_Flower particles and the ItemGet sound.
                    go_Dialog.GetComponent<DialogControl>().SetData(dialogSort, true, it_ActiveIdx, () => {
                        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "영입 완료", Params.getChrName((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]) + "\r\n마왕군으로 영입하였습니다!", "확인");
                        go_Flower.SetActive(true);
                        go_Flower.GetComponent<ParticleSystem>().Play();
                        audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);

                        // For Dracula only, bt_SecondActive goes back under tf_Origin and bt_Close
                        // moves under go_Block, and the block is switched on if it was hidden. The
                        // PlayerPrefs key DraculaActive is then set to 1.
                        if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Dracula) {
                            bt_SecondActive.transform.SetParent(tf_Origin);
                            bt_Close.transform.SetParent(go_Block.transform);
                            if (!go_Block.activeSelf) {
                                go_Block.SetActive(true);
                            }

                            PlayerPrefs.SetInt("DraculaActive", 1);
                        }
                    });
                } else {
                    // This path covers a finished mission step without full recruitment. It picks
                    // the dialog the same way, then plays the sound and shows a completion popup
                    // after the dialog.
                    DialogControl.DialogSort dialogSort = DialogControl.DialogSort.AsmodeusQuiz;
                    if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Dracula) {
                        dialogSort = DialogControl.DialogSort.Dracula;
                    }
                    if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.HumanFriend) {
                        dialogSort = DialogControl.DialogSort.HumanFriend;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Zombie) {
                        dialogSort = DialogControl.DialogSort.Zombie;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Butler) {
                        dialogSort = DialogControl.DialogSort.Butler;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Domperignon) {
                        dialogSort = DialogControl.DialogSort.Domperignon;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Dragon) {
                        dialogSort = DialogControl.DialogSort.Dragon;
                    } else if ((int)jo_Receive["Data"]["it_ChrIdx"] == (int)Params.ChrSort.Asmodeus) {
                        dialogSort = DialogControl.DialogSort.Asmodeus;
                    }

                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(dialogSort, true, it_ActiveIdx, () => {
                        audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);

                        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "달성 완료", "영입 미션 달성!", "확인");
                    });
                }
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.LACK) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부족", "영입 미션을 달성하기엔\r\n부족합니다.", "확인");
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "없는 목록", "존재하지 않는 영입 미션입니다.", "확인");
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.ALREADY) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "이미 달성", "이미 달성한 영입 미션입니다.", "확인");
            }
        } else if (st_Url == "TutorialWatch") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getUserData().it_UserTutorialWatch = (int)jo_Receive["Data"]["it_UserTutorialWatch"];
            }
        } else if (st_Url == "WeaponSelect") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                if ((int)jo_Receive["Data"]["it_ChrIdx"] == -1) {
                    saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx = (int)jo_Receive["Data"]["it_WeaponIdx"];
                } else {
                    saveData.getUserChrDataByChrIdx((Params.ChrSort)(int)jo_Receive["Data"]["it_ChrIdx"]).it_UserChrWeaponIdx = (int)jo_Receive["Data"]["it_WeaponIdx"];
                }
                // it_WeaponSelect records which holder has the weapon: a character index, or -1
                // for the devil king. The decompose branch later uses this value to unequip.
                saveData.getWeaponData((int)jo_Receive["Data"]["it_WeaponIdx"]).it_WeaponSelect = (int)jo_Receive["Data"]["it_ChrIdx"];

                // it_RemoveWeaponIdx of -1 means no weapon was removed. Any other value is deleted
                // from saveData.
                if ((int)jo_Receive["Data"]["it_RemoveWeaponIdx"] != -1) {
                    saveData.removeWeaponData((int)jo_Receive["Data"]["it_RemoveWeaponIdx"]);
                }

                SetChrData();
                // SetChrData runs before the Finish trigger on the weapon-select animator, and
                // only after the holder and the weapon record both point at each other.
                go_WeaponSelect.GetComponent<Animator>().SetTrigger("Finish");

                tf_Weapon.SetParent(tf_ChrStat);
                go_NotifWeapon.SetActive(false);
                if (saveData.getNotifData().st_NotifWeaponList.Length > 0) {
                    wwwHelper.post("NotifWeapon", null, true, null);
                }
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "미확인", "해당 무기가 확인되지 않습니다.", "확인");
            }
        } else if (st_Url == "WeaponReinforce") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                StartCoroutine(WeaponReinforceFinish(jo_Receive));
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.LACK) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부족", "재료 또는 재산이 부족합니다.", "확인");
                setWeaponDialog();
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.ALREADY) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "최대치", "이미 강화가 최대치입니다.", "확인");
                setWeaponDialog();
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "미확인", "해당 무기가 확인되지 않습니다.", "확인");
                setWeaponDialog();
            }
        } else if (st_Url == "WeaponCompose") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                StartCoroutine(WeaponComposeFinish(jo_Receive));
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.LACK) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부족", "재료 또는 재산이 부족합니다.", "확인");
                setWeaponDialog();
            }
        } else if (st_Url == "WeaponDecompose") {
            JObject jo_Receive = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.OK) {
                if (saveData.getWeaponData((int)jo_Receive["Data"]["it_WeaponIdx"]).it_WeaponSelect != -2) {
                    if (saveData.getWeaponData((int)jo_Receive["Data"]["it_WeaponIdx"]).it_WeaponSelect == -1) {
                        saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx = -1;
                    } else {
                        saveData.getUserChrDataByChrIdx((Params.ChrSort)saveData.getWeaponData((int)jo_Receive["Data"]["it_WeaponIdx"]).it_WeaponSelect).it_UserChrWeaponIdx = -1;
                    }
                }

                saveData.removeWeaponData((int)jo_Receive["Data"]["it_WeaponIdx"]);
                // The material list is replaced with the ja_UserMaterialList array from the reply,
                // passed to setMaterialList as a JSON string.
                saveData.setMaterialList(jo_Receive["Data"]["ja_UserMaterialList"].ToString());

                // The weapon dialog, the weapon list and the character view are redrawn in this
                // order after the weapon is gone.
                setWeaponDialog();
                setWeaponList();
                SetChrData();
            } else if (jo_Receive["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "미확인", "해당 무기가 확인되지 않습니다.", "확인");
                setWeaponDialog();
            }
        }
    }
}
