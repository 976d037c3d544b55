/*
 * Plays the result screen after a run and writes the returned result values into the save data.
 * AddBuff adds buff rows one at a time. After each row it adds that row's percentage to a running
 * total and rewrites the salary, company growth and buff-total texts, coloured by getBuffColor. It
 * then fires a UI trigger and starts EXEGageUp by name. EXEGageUp copies values from jo_ResultData
 * into saveData and animates the company and character fill bars. It also handles rank or fame
 * gains, animates a subordinate's bar and may open popups. All steps reach tf_ResultNew's children
 * by fixed index, so reordering that hierarchy breaks every text and bar update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public partial class GoToWorkManager : MonoBehaviour
{
    /// <summary>
    /// Returns a six-digit RRGGBB hex string without the leading '#'. Callers insert it after "#"
    /// in rich-text color tags. The colour fades from white through orange to red as the buff total
    /// rises.
    /// </summary>
    private string getBuffColor(float fl_BuffSum)
    {
        // 255 formats as "FF", so the red channel is constant.
        string st_R = string.Format("{0:X}", 255);

        // Green and blue fall along two linear pieces that meet at 50: 255-1.84*50 = 163 and
        // 255-4.54*50 = 28, so the colour is continuous there. Past 50 both channels reach 0 at
        // 100 (163/3.26 = 50 and 28/0.56 = 50) and are clamped. A total of 100 or more gives
        // FF0000. Example: 25 gives G 209 and B 141.5, which truncates to 141, so the result is
        // FFD18D.
        float fl_ValueG = (fl_BuffSum < 50) ? (255 - 1.84f * fl_BuffSum) : ((163-3.26f*(fl_BuffSum-50) < 0) ? 0 : (163 - 3.26f * (fl_BuffSum - 50)));
        float fl_ValueB = (fl_BuffSum < 50) ? (255 - 4.54f * fl_BuffSum) : ((28-0.56f*(fl_BuffSum-50) < 0) ? 0 : (28 - 0.56f * (fl_BuffSum - 50)));

        string st_G = string.Format("{0:X}", (int)fl_ValueG);
        string st_B = string.Format("{0:X}", (int)fl_ValueB);

        // "{0:X}" drops leading zeros, so a single hex digit is padded to two. A channel value of
        // 5 becomes "05", which keeps the string at six characters.
        return st_R + ((st_G.Length > 1) ? st_G : "0" + st_G) + ((st_B.Length > 1) ? st_B : "0" + st_B);
    }

    /// <summary>
    /// Waits three seconds, then loads the "Main" scene, replacing the current one.
    /// </summary>
    IEnumerator FailFinish()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Reveals each buff row with a one-second pause. It then adds the row's percentage to
    /// fl_BuffSum and refreshes child 5 (salary), child 10 (growth) and child 6 (buff total), then
    /// pauses 0.1 seconds. Later rows build on earlier totals, so the stage order sets which totals
    /// the player sees along the way.
    /// </summary>
    IEnumerator AddBuff()
    {
        yield return new WaitForSeconds(3.3f);

        // Percentage points, not a fraction. Every display step below divides by 100 or adds 100
        // itself.
        float fl_BuffSum = 0;
        tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
        // Growth is shown as a number only when the company's it_ComSort is not -1. Otherwise a
        // fixed message replaces it. The shown value is fl_ComGrow*(100+sum): fl_ComGrow 0.5 with
        // sum 30 shows 65.00%.
        if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
        {
            tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
        }
        else
        {
            tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
        }

        // Each row is a fresh copy of oj_BuffItem parented under tf_ResultNew. Only the booster
        // row below has its position set in code.
        GameObject go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
       
        int it_ComboRank = 0;
        int it_ComboGageSum = 0;
        // Rank k needs a cumulative gauge of 5*(1+2+...+k), so the thresholds are 5, 15, 30, 50
        // and 75. The rank is capped at 5. Example: fl_ComboGage 40 passes 30 but not 50, so the
        // rank is 3 and the grade is "A".
        while ((it_ComboGageSum + (it_ComboRank+1)*5) <= fl_ComboGage && it_ComboRank < 5)
        {
            it_ComboRank++;
            it_ComboGageSum += it_ComboRank*5;
        }
        string st_ComboRank = "D";
        switch (it_ComboRank)
        {
            case 0:
                st_ComboRank = "D";
                break;
            case 1:
                st_ComboRank = "C";
                break;
            case 2:
                st_ComboRank = "B";
                break;
            case 3:
                st_ComboRank = "A";
                break;
            case 4:
                st_ComboRank = "S";
                break;
            case 5:
                st_ComboRank = "SS";
                break;
        }

        // The displayed grade comes from the local gauge. The added percentage is fl_ComboBoost
        // from the result data, so the two are not tied together here.
        go_BuffItem.GetComponent<Text>().text = st_ComboRank+"등급 "+ it_Combo + " 콤보 +" + Util.getFloatNumber((float)jo_ResultData["fl_ComboBoost"], 1) + "%";
        yield return new WaitForSeconds(1f);
        fl_BuffSum += (float)jo_ResultData["fl_ComboBoost"];

        // Salary is lg_ComMoney*(1+sum/100), truncated to long. For example, 1000 with a sum of 25
        // gives 1250 before unit formatting.
        tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)( (long)jo_ResultData["lg_ComMoney"] * (1+fl_BuffSum*0.01f) )) + " 만원</color>";
        if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
        {
            tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
        }
        else
        {
            tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
        }
        tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
        yield return new WaitForSeconds(0.1f);

        // An index of -1 means no company. That case skips the career, special, cooperation and
        // booster rows but still goes through the conqueror and event stages below.
        if ((int)jo_ResultData["it_ComIdx"] != -1)
        {
            go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
            // Shows the career level sum as both the label and the bonus. The same integer is
            // added as percentage points.
            go_BuffItem.GetComponent<Text>().text = "마왕군 경력 합 " + jo_ResultData["it_ComChrLevelSum"] + " +" + (int)jo_ResultData["it_ComChrLevelSum"] + "%";
            yield return new WaitForSeconds(1f);
            fl_BuffSum += (int)jo_ResultData["it_ComChrLevelSum"];

            tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)((long)jo_ResultData["lg_ComMoney"] * (1 + fl_BuffSum * 0.01f))) + " 만원</color>";
            if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
            }
            else
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
            }
            tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
            yield return new WaitForSeconds(0.1f);

            go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
            go_BuffItem.GetComponent<Text>().text = "마왕군 특수 버프 합 " + (int)jo_ResultData["it_ComChrBuff"] + "%";
            yield return new WaitForSeconds(1f);
            fl_BuffSum += (int)jo_ResultData["it_ComChrBuff"];

            tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)((long)jo_ResultData["lg_ComMoney"] * (1 + fl_BuffSum * 0.01f))) + " 만원</color>";
            if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
            }
            else
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
            }
            tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
            yield return new WaitForSeconds(0.1f);

            go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
            // The label shows it_CooperationFame, but the amount added is it_CooperationBoost.
            go_BuffItem.GetComponent<Text>().text = "협력 마왕 명성 " + jo_ResultData["it_CooperationFame"] + " +" + (int)jo_ResultData["it_CooperationBoost"] + "%";
            yield return new WaitForSeconds(1f);
            fl_BuffSum += (int)jo_ResultData["it_CooperationBoost"];

            tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)((long)jo_ResultData["lg_ComMoney"] * (1 + fl_BuffSum * 0.01f))) + " 만원</color>";
            if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
            }
            else
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
            }
            tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
            yield return new WaitForSeconds(0.1f);

            // The booster adds a flat 100 points only when the flag equals exactly 1. Its row is
            // placed at a fixed anchored position.
            if ((int)jo_ResultData["it_ComBoost"] == 1)
            {
                go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
                go_BuffItem.GetComponent<Text>().text = "회사 부스터  +100%";
                go_BuffItem.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(1000, -255);
                yield return new WaitForSeconds(1f);
                fl_BuffSum += 100;

                tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)((long)jo_ResultData["lg_ComMoney"] * (1 + fl_BuffSum * 0.01f))) + " 만원</color>";
                if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
                {
                    tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
                }
                else
                {
                    tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
                }
                tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
                yield return new WaitForSeconds(0.1f);
            }
        }

        // The conqueror and event stages appear only when their value is non-zero, so a zero buff
        // adds no row and no pause.
        if ((int)jo_ResultData["it_RuleTheWorldBuff"] != 0)
        {
            go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
            go_BuffItem.GetComponent<Text>().text = "정복자 버프  +" + (int)jo_ResultData["it_RuleTheWorldBuff"] + "%";
            yield return new WaitForSeconds(1f);
            fl_BuffSum += (int)jo_ResultData["it_RuleTheWorldBuff"];

            tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)((long)jo_ResultData["lg_ComMoney"] * (1 + fl_BuffSum * 0.01f))) + " 만원</color>";
            if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
            }
            else
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
            }
            tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
            yield return new WaitForSeconds(0.1f);
        }

        if ((int)jo_ResultData["it_EventBuff"] != 0)
        {
            go_BuffItem = Instantiate(oj_BuffItem, tf_ResultNew) as GameObject;
            go_BuffItem.GetComponent<Text>().text = "이벤트 버프  +" + (int)jo_ResultData["it_EventBuff"] + "%";
            yield return new WaitForSeconds(1f);
            fl_BuffSum += (int)jo_ResultData["it_EventBuff"];

            tf_ResultNew.GetChild(5).GetComponent<Text>().text = "총 월급 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getUnitNumber((long)((long)jo_ResultData["lg_ComMoney"] * (1 + fl_BuffSum * 0.01f))) + " 만원</color>";
            if (saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComSort != -1)
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "회사 성장 <color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(((float)jo_ResultData["fl_ComGrow"] * (100 + fl_BuffSum)), 2) + "%</color>";
            }
            else
            {
                tf_ResultNew.GetChild(10).GetComponent<Text>().text = "마왕이 세운 회사만 성장 가능";
            }
            tf_ResultNew.GetChild(6).GetComponent<Text>().text = "월급 및 회사 성장 버프\r\n<size=80><color=#" + getBuffColor(fl_BuffSum) + ">" + Util.getFloatNumber(fl_BuffSum, 1) + "%</color></size>";
            yield return new WaitForSeconds(0.1f);
        }

        // The result panel animation is triggered before the gauge step begins. EXEGageUp is
        // started by string name, so it can also be stopped by that name.
        am_UI.SetTrigger("UIResultNewFinish");

        StartCoroutine("EXEGageUp");
    }

    /// <summary>
    /// Times the purchase sound and then the coin effect: 3.2 seconds in, then 0.6 seconds later.
    /// </summary>
    IEnumerator PVEWin()
    {
        yield return new WaitForSeconds(3.2f);
        audioControl.SubPlayEffectSound(Params.AudioClip.Purchase);
        yield return new WaitForSeconds(0.6f);
        audioControl.SubPlayEffectSound(Params.AudioClip.CoinRain);
        go_Coin.SetActive(true);
    }

    IEnumerator EXEGageUp()
    {
        // Set when a rank or fame gain is applied. It suppresses the confirm trigger and coin
        // effect at the end of this method.
        bool bl_LevelUp = false;
        yield return new WaitForSeconds(1f);
        // Every save-data update and bar animation requires it_Result to be 1. Any other result
        // skips straight to the confirm step.
        if ((int)jo_ResultData["it_Result"] == 1)
        {
            saveData.getUserData().it_UserComRunCount = (int)jo_ResultData["it_UserComRunCount"];

            // The bars' current fills are the starting points of the animation below.
            float fl_ComCurrentEXE = tf_ResultNew.GetChild(3).GetChild(0).GetComponent<Image>().fillAmount;
            float fl_ChrCurrentEXE = tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount;
            float fl_ChrNextEXE = 0;
            float fl_ComNextEXE = 0;

            // The king's bar targets full when the result reports a level-up. Otherwise it targets
            // EXE/MaxEXE, with a float cast so the division is not integer-truncated.
            fl_ChrNextEXE = ((int)jo_ResultData["it_UserDevilkingLevelUp"] == 1) ? 1 : ((float)saveData.getUserDevilkingData().it_UserDevilkingEXE / saveData.getUserDevilkingData().it_UserDevilkingMaxEXE);
            // With no company, the company bar's target stays 0.
            if ((int)jo_ResultData["it_ComIdx"] != -1)
            {
                fl_ComNextEXE = (float)saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).lg_ComCurrentSize / saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).lg_ComMaxSize;
            }

            // The step count is 0.5/fixedDeltaTime + 1. With fixedDeltaTime 0.02 that is 26 steps,
            // i = 0..25, each i moving 0.04 of the gap. The last step lands on the target, and the
            // run lasts about half a second.
            for (int i = 0; i < (int)(0.5f / Time.fixedDeltaTime) + 1; i++)
            {
                tf_ResultNew.GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = fl_ComCurrentEXE + (fl_ComNextEXE - fl_ComCurrentEXE) * Time.fixedDeltaTime * 2f * i;
                tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = fl_ChrCurrentEXE + (fl_ChrNextEXE - fl_ChrCurrentEXE) * Time.fixedDeltaTime * 2f * i;
                yield return new WaitForSeconds(Time.fixedDeltaTime);
            }
            // Snaps both bars to their exact targets in case truncating the step count left the
            // last step short.
            tf_ResultNew.GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = fl_ComNextEXE;
            tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = fl_ChrNextEXE;

            // When rank is 5 and EXE is exactly 800, the company list is replaced with an empty
            // JSON array.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800)
            {
                saveData.setComList("[]");
            }

            JToken jt_UserDevilkingRank;
            JToken jt_UserDevilkingFame;
            // A rank gain takes priority over a fame gain when both keys are present. The keys are
            // looked up again below because the short-circuit || leaves the second out variable
            // unassigned.
            if (jo_ResultData.TryGetValue("it_UserDevilkingRank", out jt_UserDevilkingRank) || jo_ResultData.TryGetValue("it_UserDevilkingFame", out jt_UserDevilkingFame))
            {
                bl_LevelUp = true;
                if (jo_ResultData.TryGetValue("it_UserDevilkingRank", out jt_UserDevilkingRank))
                {
                    saveData.getUserDevilkingData().it_UserDevilkingRank = (int)jt_UserDevilkingRank;
                    saveData.getUserDevilkingData().it_UserDevilkingMaxEXE = (int)jo_ResultData["it_UserDevilkingMaxEXE"];
                    // RankUp is started by name. After a short wait the king's bar is emptied and
                    // relabelled with the new rank.
                    StartCoroutine("RankUp");
                    yield return new WaitForSeconds(0.05f);
                    tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = 0;
                    tf_ResultNew.GetChild(4).GetChild(1).GetComponent<Text>().text = Params.getUserDevilkingRank(saveData.getUserDevilkingData().it_UserDevilkingRank);					

                    // The skin value follows rank: -1 gives 1000, 0 gives 1001, 1 or 2 gives 1002,
                    // 3 gives 1003, and anything above 3 gives 1004.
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

                    // The rank branch copies the new stats from the result data, replacing the
                    // saved ones.
                    saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed = (int)jo_ResultData["it_UserDevilkingMaxSpeed"];
                    saveData.getUserDevilkingData().it_UserDevilkingAccel = (int)jo_ResultData["it_UserDevilkingAccel"];
                    saveData.getUserDevilkingData().it_UserDevilkingMana = (int)jo_ResultData["it_UserDevilkingMana"];
                    saveData.getUserDevilkingData().it_UserDevilkingAvoid = (int)jo_ResultData["it_UserDevilkingAvoid"];
                }
                else if(jo_ResultData.TryGetValue("it_UserDevilkingFame", out jt_UserDevilkingFame))
                {
                    // Fame gain empties the bar and shows the level-up panel. The panel shows the
                    // it_LevelUpDevilGold amount and the sprite for the new fame level, loaded
                    // through Params.getComPath.
                    saveData.getUserDevilkingData().it_UserDevilkingFame = (int)jt_UserDevilkingFame;
                    saveData.getUserDevilkingData().it_UserDevilkingMaxEXE = (int)jo_ResultData["it_UserDevilkingMaxEXE"];
                    yield return new WaitForSeconds(0.05f);
                    tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = 0;
                    tf_ResultNew.GetChild(4).GetChild(1).GetComponent<Text>().text = "명성" + saveData.getUserDevilkingData().it_UserDevilkingFame;

                    audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
                    audioControl.setSubLoop(false);
                    go_LevelUp.SetActive(true);
                    go_LevelUp.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "마계석 " + (int)jo_ResultData["it_LevelUpDevilGold"] + "개";
                    go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(saveData.getUserDevilkingData().it_UserDevilkingFame), typeof(Sprite)) as Sprite;
                    go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "회사 레벨 " + saveData.getUserDevilkingData().it_UserDevilkingFame + " 개방!";
                    go_LevelUpFlower.SetActive(true);
                    // Passing true also plays the particle systems on child objects.
                    go_LevelUpFlower.GetComponent<ParticleSystem>().Play(true);
                }
            }
            // Gives the rank or fame effects time to show before the subordinate bar starts.
            yield return new WaitForSeconds(0.8f);

            if ((int)jo_ResultData["it_UserChrIdx"] != -1)
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]);
                //부하 EXE 계산
                System.TimeSpan ts_TimeDiff = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                // Each full three hours (10,800,000 ms) since the last refresh removes 100 EXE.
                // The int cast floors the count, so seven hours removes 200.
                int it_ReduceExe = (int)(ts_TimeDiff.TotalMilliseconds / 10800000) * 100;

                int it_UserChrLevel = userChrData.it_UserChrLevel;
                int it_UserChrExe = userChrData.it_UserChrExe - it_ReduceExe;

                if (it_UserChrExe < 0)
                {
                    // Levels 1, 4 and 8 act as floors. Negative EXE there clamps to 0 instead of
                    // dropping a level.
                    if (it_UserChrLevel == 1 || it_UserChrLevel == 4 || it_UserChrLevel == 8)
                    {
                        it_UserChrExe = 0;
                    }
                }

                // Otherwise the character drops a level and gains that lower level's capacity of
                // level*400. Example: level 3 with EXE 50 minus 300 gives -250. That becomes level
                // 2 with -250+800 = 550, a fill of 550/800. Level 1 being a floor stops the loop
                // before level 0.
                while (it_UserChrExe < 0)
                {
                    it_UserChrLevel--;
                    it_UserChrExe = it_UserChrExe + it_UserChrLevel * 400;

                    if (it_UserChrExe < 0)
                    {
                        if (it_UserChrLevel == 1 || it_UserChrLevel == 4 || it_UserChrLevel == 8)
                        {
                            it_UserChrExe = 0;
                        }
                    }
                }
                // This decayed local value is the animation's start. The saved data is then
                // overwritten with the EXE and refresh time the result data reports.
                tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = (float)it_UserChrExe / (it_UserChrLevel * 400);
                tf_ResultNew.GetChild(4).GetChild(1).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)(saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_ChrIdx)) + " 경력 " + it_UserChrLevel;

                fl_ChrCurrentEXE = tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount;

                saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrExe = (int)jo_ResultData["it_UserChrExe"];
                saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).dt_UserChrRefreshTime = (string)jo_ResultData["dt_UserChrRefreshTime"];

                JToken jt_UserChrLevel;
                // A new level from the result data makes the bar target full. It is then emptied
                // and relabelled after the animation. Otherwise the target is EXE/(level*400) from
                // the updated save data.
                if (jo_ResultData.TryGetValue("it_UserChrLevel", out jt_UserChrLevel))
                {
                    saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrLevel = (int)jt_UserChrLevel;
                    fl_ChrNextEXE = 1;
                }
                else
                {
                    fl_ChrNextEXE = ((float)saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrExe / (saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrLevel * 400));
                }

                // Same half-second step animation as the earlier bars, applied to the
                // subordinate's bar only.
                for (int i = 0; i < (int)(0.5f / Time.fixedDeltaTime) + 1; i++)
                {
                    tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = fl_ChrCurrentEXE + (fl_ChrNextEXE - fl_ChrCurrentEXE) * Time.fixedDeltaTime * 2f * i;
                    yield return new WaitForSeconds(Time.fixedDeltaTime);
                }
                tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = fl_ChrNextEXE;

                if (jo_ResultData.TryGetValue("it_UserChrLevel", out jt_UserChrLevel))
                {
                    yield return new WaitForSeconds(0.05f);
                    tf_ResultNew.GetChild(4).GetChild(0).GetComponent<Image>().fillAmount = 0;
                    tf_ResultNew.GetChild(4).GetChild(1).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)(saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_ChrIdx)) + " 경력 " + saveData.getUserChrDataByUserChrIdx((int)jo_ResultData["it_UserChrIdx"]).it_UserChrLevel;
                }
            }

            // The max-growth popup opens only at rank -1, when the company bar went from not full
            // to full in this run and the company's level is not 30.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 && fl_ComCurrentEXE != 1 && fl_ComNextEXE == 1 && saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).it_ComLevel != 30)
            {
                GameObject go_popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "성장 완료", "<size=50>회사 이름 : " + saveData.getComDataByComIdx((int)jo_ResultData["it_ComIdx"]).st_ComName + "</size>\r\n회사의 성장이 최대치가 됐어요!", "확인");
            }

            JToken jt_ShopIdx;
            // A returned shop index grants that skin. Index 1502 also opens a popup built with
            // PopupControl.Mode.NoClose rather than Mode.All.
            if (jo_ResultData.TryGetValue("it_ShopIdx",out jt_ShopIdx))
            {
                int it_ShopIdx = (int)jt_ShopIdx;
                saveData.addSkin(it_ShopIdx);

                if (it_ShopIdx == 1502)
                {
                    GameObject go_popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "이스터 에그 ", "돔페리뇽의 이스터에그 스킨을 얻었어요!", "확인");
                }
            }
        }
        // With no rank or fame gain, including every result other than 1, the screen confirms
        // here. It then plays the purchase sound and, after 0.6 seconds, the coin rain, the same
        // sequence PVEWin uses.
        if (!bl_LevelUp)
        {
            am_UI.SetTrigger("UIResultNewConfirm");
            audioControl.SubPlayEffectSound(Params.AudioClip.Purchase);
            yield return new WaitForSeconds(0.6f);
            audioControl.SubPlayEffectSound(Params.AudioClip.CoinRain);
            go_Coin.SetActive(true);
        }
    }
}
