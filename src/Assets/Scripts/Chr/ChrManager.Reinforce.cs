/*
 * Runs the reinforce (upgrade) screen and the switch into skin mode, either for the devil king,
 * chosen when it_ChrIdx is -1, or for the character whose Params.ChrSort index it_ChrIdx holds.
 * SetReinforceInitialData labels the three option buttons, and SetReinforceData fills the detail
 * panel for the option in it_ReinforceSort. OnClickReinforce checks the remaining count and the
 * shop item, then posts the request through wwwHelper only after the popup is confirmed. These
 * methods share it_ChrIdx, it_ReinforceSort and bl_ShopReinforceUse and read saveData, so those
 * fields need their values before a panel is refreshed.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ChrManager : MonoBehaviour
{
    /// <summary>
    /// Labels the three option buttons with cost and base rate. The cost is base *
    /// 3^(reinforcements already done), with base 200, 400 or 800, so each reinforcement triples
    /// the price of every option.
    /// </summary>
    public void SetReinforceInitialData()
    {
        // The devil king has a fixed maximum of 5, so the exponent is 5 minus the remaining count.
        if (it_ChrIdx == -1)
        {
            // Example: with 3 reinforcements left the exponent is 5 - 3 = 2, so the costs are
            // 200*9 = 1800, 400*9 = 3600 and 800*9 = 7200, before Util.getUnitNumber formats them.
            // Math.Pow returns a double, which is cast to long.
            tf_ReinforceSelect.GetChild(0).GetChild(0).GetComponent<Text>().text = "비용 " + Util.getUnitNumber((long)(200 * Math.Pow(3, 5 - saveData.getUserDevilkingData().it_UserDevilkingReinforceCount))) + " 만원";
            tf_ReinforceSelect.GetChild(0).GetChild(1).GetComponent<Text>().text = "확률 80%";

            tf_ReinforceSelect.GetChild(1).GetChild(0).GetComponent<Text>().text = "비용 " + Util.getUnitNumber((long)(400 * Math.Pow(3, 5 - saveData.getUserDevilkingData().it_UserDevilkingReinforceCount))) + " 만원";
            tf_ReinforceSelect.GetChild(1).GetChild(1).GetComponent<Text>().text = "확률 40%";

            tf_ReinforceSelect.GetChild(2).GetChild(0).GetComponent<Text>().text = "비용 " + Util.getUnitNumber((long)(800 * Math.Pow(3, 5 - saveData.getUserDevilkingData().it_UserDevilkingReinforceCount))) + " 만원";
            tf_ReinforceSelect.GetChild(2).GetChild(1).GetComponent<Text>().text = "확률 20%";
        }
        else
        {
            // A character uses its own it_ChrMaxReinforceCount instead of the fixed 5. Example: a
            // maximum of 4 with 4 left gives 3^0, so the first reinforcement costs 200.
            tf_ReinforceSelect.GetChild(0).GetChild(0).GetComponent<Text>().text = "비용 " + Util.getUnitNumber((long)(200 * Math.Pow(3, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxReinforceCount - saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount))) + " 만원";
            tf_ReinforceSelect.GetChild(0).GetChild(1).GetComponent<Text>().text = "확률 80%";

            tf_ReinforceSelect.GetChild(1).GetChild(0).GetComponent<Text>().text = "비용 " + Util.getUnitNumber((long)(400 * Math.Pow(3, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxReinforceCount - saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount))) + " 만원";
            tf_ReinforceSelect.GetChild(1).GetChild(1).GetComponent<Text>().text = "확률 40%";

            tf_ReinforceSelect.GetChild(2).GetChild(0).GetComponent<Text>().text = "비용 " + Util.getUnitNumber((long)(800 * Math.Pow(3, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxReinforceCount - saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount))) + " 만원";
            tf_ReinforceSelect.GetChild(2).GetChild(1).GetComponent<Text>().text = "확률 20%";
        }
    }

    /// <summary>
    /// Fills the detail panel for the option in it_ReinforceSort (0, 1 or 2). It sets the title,
    /// success rate, cost and tint for that option, then fills each stat's current value with the
    /// gain it would add.
    /// </summary>
    public void SetReinforceData()
    {
        // Rows are indexed by reinforce sort. Columns 0 to 3 hold the gains for max speed, accel,
        // mana and avoid, in the same order as bottom rows 0 to 3.
        int[][] it_ReinforceValue = Params.getChrReinforce(it_ChrIdx);

        Transform tf_Top = go_ReinforceDetail.transform.GetChild(0).GetChild(0);
        Transform tf_Bottom = go_ReinforceDetail.transform.GetChild(0).GetChild(1);

        // Shows the player's current money next to the cost, in the same unit format as the cost
        // label.
        tf_Top.GetChild(1).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원";

        // Each sort sets its own title, rate, cost base and color. A sort other than 0, 1 or 2
        // leaves these labels as they were.
        if (it_ReinforceSort == 0)
        {
            tf_Top.GetChild(0).GetComponent<Text>().text = "일반\r\n강화";
            // Using the shop item raises the shown rate: 80% becomes 100% here, 40% becomes 80%
            // and 20% becomes 40% in the branches below.
            if (bl_ShopReinforceUse)
            {
                tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().text = "100%\r\n";
            }
            else
            {
                tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().text = "80%\r\n";
            }
            // Same cost formula as SetReinforceInitialData. If the formula changes in one method
            // it must change in the other, or the button and the panel will show different prices.
            if (it_ChrIdx == -1)
                tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(200 * Math.Pow(3, 5 - saveData.getUserDevilkingData().it_UserDevilkingReinforceCount))) + " 만원";
            else
                tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(200 * Math.Pow(3, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxReinforceCount - saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount))) + " 만원";

            // Tints the title, rate, cost and all four gain labels, so the whole panel takes this
            // option's color.
            tf_Top.GetChild(0).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
            tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
            tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
            tf_Bottom.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
            tf_Bottom.GetChild(1).GetChild(1).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
            tf_Bottom.GetChild(2).GetChild(1).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
            tf_Bottom.GetChild(3).GetChild(1).GetComponent<Text>().color = new Color32(255, 204, 76, 255);
        }
        else if (it_ReinforceSort == 1)
        {
            // Super option: the cost base doubles to 400 and the rates are halved compared with
            // the normal option.
            tf_Top.GetChild(0).GetComponent<Text>().text = "슈퍼\r\n강화";
            if (bl_ShopReinforceUse)
            {
                tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().text = "80%\r\n";
            }
            else
            {
                tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().text = "40%\r\n";
            }
            if (it_ChrIdx == -1)
                tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(400 * Math.Pow(3, 5 - saveData.getUserDevilkingData().it_UserDevilkingReinforceCount))) + " 만원";
            else
                tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(400 * Math.Pow(3, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxReinforceCount - saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount))) + " 만원";

            tf_Top.GetChild(0).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
            tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
            tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
            tf_Bottom.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
            tf_Bottom.GetChild(1).GetChild(1).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
            tf_Bottom.GetChild(2).GetChild(1).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
            tf_Bottom.GetChild(3).GetChild(1).GetComponent<Text>().color = new Color32(0, 228, 194, 255);
        }
        else if (it_ReinforceSort == 2)
        {
            // Hyper option: the cost base is 800 and the rates are halved again.
            tf_Top.GetChild(0).GetComponent<Text>().text = "하이퍼\r\n강화";
            if (bl_ShopReinforceUse)
            {
                tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().text = "40%\r\n";
            }
            else
            {
                tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().text = "20%\r\n";
            }
            if (it_ChrIdx == -1)
                tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(800 * Math.Pow(3, 5 - saveData.getUserDevilkingData().it_UserDevilkingReinforceCount))) + " 만원";
            else
                tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(800 * Math.Pow(3, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxReinforceCount - saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount))) + " 만원";

            tf_Top.GetChild(0).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
            tf_Top.GetChild(3).GetChild(0).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
            tf_Top.GetChild(2).GetChild(0).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
            tf_Bottom.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
            tf_Bottom.GetChild(1).GetChild(1).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
            tf_Bottom.GetChild(2).GetChild(1).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
            tf_Bottom.GetChild(3).GetChild(1).GetComponent<Text>().color = new Color32(254, 139, 139, 255);
        }

        // Each current stat is shown as base plus the amount already added; the label beside it
        // shows the gain this option would add.
        if (it_ChrIdx == -1)
        {
            tf_Bottom.GetChild(0).GetChild(0).GetComponent<Text>().text = (saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed + saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed) + "";
            tf_Bottom.GetChild(0).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][0];

            tf_Bottom.GetChild(1).GetChild(0).GetComponent<Text>().text = (saveData.getUserDevilkingData().it_UserDevilkingAccel + saveData.getUserDevilkingData().it_UserDevilkingAddAccel) + "";
            tf_Bottom.GetChild(1).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][1];

            tf_Bottom.GetChild(2).GetChild(0).GetComponent<Text>().text = (saveData.getUserDevilkingData().it_UserDevilkingMana + saveData.getUserDevilkingData().it_UserDevilkingAddMana) + "";
            tf_Bottom.GetChild(2).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][2];

            tf_Bottom.GetChild(3).GetChild(0).GetComponent<Text>().text = (saveData.getUserDevilkingData().it_UserDevilkingAvoid + saveData.getUserDevilkingData().it_UserDevilkingAddAvoid) + "";
            tf_Bottom.GetChild(3).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][3];

            // Remaining reinforcement count, colored through a Unity rich-text color tag inside
            // the label.
            tf_Bottom.GetChild(4).GetComponent<Text>().text = "남은 강화 횟수<color=#FE3500FF> " + saveData.getUserDevilkingData().it_UserDevilkingReinforceCount + "</color>";
        }
        else
        {
            tf_Bottom.GetChild(0).GetChild(0).GetComponent<Text>().text = (saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMaxSpeed + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddMaxSpeed) + "";
            tf_Bottom.GetChild(0).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][0];

            tf_Bottom.GetChild(1).GetChild(0).GetComponent<Text>().text = (saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrAccel + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddAccel) + "";
            tf_Bottom.GetChild(1).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][1];

            tf_Bottom.GetChild(2).GetChild(0).GetComponent<Text>().text = (saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrMana + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddMana) + "";
            tf_Bottom.GetChild(2).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][2];

            tf_Bottom.GetChild(3).GetChild(0).GetComponent<Text>().text = (saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrAvoid + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddAvoid) + "";
            tf_Bottom.GetChild(3).GetChild(1).GetComponent<Text>().text = "+" + it_ReinforceValue[it_ReinforceSort][3];

            tf_Bottom.GetChild(4).GetComponent<Text>().text = "남은 강화 횟수<color=#FE3500FF> " + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount + "</color>";
        }
    }

    /// <summary>
    /// Creates a popup and fills it according to which check fails first. A server request is built
    /// only in the confirm branch.
    /// </summary>
    public void OnClickReinforce()
    {
        audioControl.PlayButtonClick();

        // The popup is created before the checks, so every branch configures this one instance
        // instead of creating its own.
        GameObject go_Temp = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;

        // && binds tighter than ||, so this reads as "devil king with zero left" or "character
        // with zero left". Each side checks the count that belongs to the selected target.
        if (it_ChrIdx == -1 && saveData.getUserDevilkingData().it_UserDevilkingReinforceCount == 0 || it_ChrIdx != -1 && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrReinforceCount == 0)
        {
            // 강화 횟수가 0일 때
            go_Temp.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform
                , "강화 불가", "강화 횟수가\r\n남지 않았습니다", "확인");
        }
        else if (bl_ShopReinforceUse && saveData.getUserShopCount(Params.ShopSort.Reinforce) == 0)
        {
            // 강화 확률 증가 아이템 사용 중 아이템이 부족할 때
            go_Temp.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform
                , "강화 불가", "강화 확률 증가 아이템이\r\n부족합니다", "상점으로 이동");
            // Confirming this popup goes to the shop instead of reinforcing.
            go_Temp.GetComponent<PopupControl>().setOnClickAction(() => OnClickShop());
        }
        else
        {
            go_Temp.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform
                , "강화", "해당 마왕군을 강화하겠습니까?", "확인");
            // The request is sent only when the player confirms. It carries the field values at
            // the moment the button is pressed, because the lambda reads the fields when it runs.
            go_Temp.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                WWWForm param = new WWWForm();
                param.AddField("it_ReinforceSort", it_ReinforceSort + "");
                // The shop-item flag is sent as "1" or "0" rather than as a boolean string.
                param.AddField("it_ShopItemUse", bl_ShopReinforceUse ? "1" : "0");
                param.AddField("it_ChrIdx", it_ChrIdx + "");

                wwwHelper.post("ChrReinforce_v2", null, true, param);
            });
        }
    }
    
    /// <summary>
    /// Switches the character view into skin mode. It stops the buff timer, hides the normal
    /// buttons, shows the skin currencies and navigation arrows, then picks the starting skin index
    /// for SkinState.
    /// </summary>
    public void OnClickSkinActive()
    {
        audioControl.PlayButtonClick();

        // Disables tapping the current character while skin mode is open.
        im_ChrNow.GetComponent<Button>().interactable = false;

        // Clears the stored timer reference and stops the coroutine by name, then hides the buff
        // time label it drove.
        ct_ChrTimer = null;
        StopCoroutine("ChrTimer");
        tx_BuffTime.gameObject.SetActive(false);

        bt_Skin.gameObject.SetActive(false);
        bt_Initialize.gameObject.SetActive(false);
        // The main-character button is hidden only when the devil king's rank is -1.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
        {
            bt_UserChrMain.gameObject.SetActive(false);
        }
        
        // Shows the skin piece and devil gold counts that are spent in skin mode.
        go_DevilGold.transform.GetChild(3).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserSkinPiece);
        go_DevilGold.transform.GetChild(4).GetComponent<Text>().text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);

        go_Left.SetActive(true);
        go_Right.SetActive(true);
        am_Chr.SetTrigger("SkinActive");

        // For the devil king, a rank of -1 starts at the saved skin index. Otherwise the rank sets
        // the start: rank 0 gives 1, any other rank below 3 gives 2, rank 3 gives 3, and higher
        // ranks give 4.
        if (it_ChrIdx == -1)
        {
            if(saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                it_SkinIdx = saveData.getUserDevilkingData().it_UserDevilkingSkinIdx;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                it_SkinIdx = 0;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0)
            {
                it_SkinIdx = 1;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank < 3)
            {
                it_SkinIdx = 2;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3)
            {
                it_SkinIdx = 3;
            }
            else
            {
                it_SkinIdx = 4;
            }
        }
        else
        {
            // A character simply starts at its saved skin index.
            it_SkinIdx = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrSkinIdx;
        }
        SkinState();
    }
}
