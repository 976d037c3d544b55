/*
 * Shows the result of an area investment and animates the fame (level) bar. setData fills the
 * labels from SaveData and the JObject result, then stores the new experience and fires the
 * Animator "Result" trigger. AddFame starts a coroutine that moves the bar to its new ratio over
 * about one second. If the result holds "it_UserDevilkingFame", the coroutine copies the level-up
 * stats into SaveData and opens the level-up popup; otherwise it fires "Next". setData must run
 * before AddFame, because the coroutine reads jo_Data and audioControl.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuleTheWorldAreaControl : MonoBehaviour
{
    // UI 게임 오브젝트
    public GameObject go_LevelUp, go_LevelUpFlower;

    public Text tx_ApprovalAdd;
    public Text tx_UserDevilkingFame;
    public Text tx_UserDevilkingFameMoney;
    public Text tx_ApprovalMoney;
    public Text tx_AddFame;
    public Text tx_NewPosition;
    public Text tx_AddShopItem;

    public Image im_UserDevilkingEXE;
    public Image im_AddShopItem;

    public Button bt_AreaClose;
    public Button bt_Approval;
    public Button bt_ApprovalChange;

    public EventSystem eventSystem;

    /// <summary>
    /// Kept from setData so IncreaseFame can read the level-up fields later.
    /// </summary>
    private JObject jo_Data;
    private AudioControl audioControl;

    void Start()
    {
        
    }
    void Update()
    {
        
    }

    public void setData(AudioControl audioControl, JObject jo_Data)
    {
        this.audioControl = audioControl;
        this.jo_Data = jo_Data;

        SaveData saveData = SaveData.Instance();

        // 마왕 명성
        tx_UserDevilkingFame.text = "마왕 명성 " + saveData.getUserDevilkingData().it_UserDevilkingFame;
        // 마왕 명성 투자 금액
        tx_UserDevilkingFameMoney.text = "다음 명성까지 필요 투자 금액 " + Util.getUnitNumber((saveData.getUserDevilkingData().it_UserDevilkingMaxEXE - saveData.getUserDevilkingData().it_UserDevilkingEXE) * 2) + "만원";
        // 마왕 명성 이미지 채우기
        im_UserDevilkingEXE.fillAmount = (float)saveData.
                                         getUserDevilkingData().it_UserDevilkingEXE /
                                         (float)saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
        // 총 투자 금액
        tx_ApprovalMoney.text = "총 투자 금액 " + Util.getUnitNumber(((long)jo_Data["lg_ApprovalMoney"])) + " 만원";
        // 증가 마왕 명성
        float fl_GetFame = ((float)jo_Data["fl_AddUserDevilkingEXE"]) * 100.0f;
        // Below 1% the precision argument is 2, otherwise 1. For example, 0.0042 becomes 0.42 and
        // uses 2, while 0.035 becomes 3.5 and uses 1.
        tx_AddFame.text = "마왕 명성 증가  <color=#eba93f>" + ((fl_GetFame < 1.0f) ? Util.getFloatNumber(fl_GetFame, 2) : Util.getFloatNumber(fl_GetFame, 1)) + "%</color>";
        // 구역 및 점유율 text
        switch ((int)jo_Data["it_Area"])
        {
            // Each area case sets its name and then jumps to default, which appends the share
            // text. An area value that matches no case skips the name, so += appends to whatever
            // the label already held.
            case (int)Params.RuleTheWorldArea.Asia:
                {
                    // 아시아
                    tx_NewPosition.text = "아시아";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            case (int)Params.RuleTheWorldArea.Europe:
                {
                    // 유럽
                    tx_NewPosition.text = "유럽";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            case (int)Params.RuleTheWorldArea.Africa:
                {
                    // 아프리카
                    tx_NewPosition.text = "아프리카";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            case (int)Params.RuleTheWorldArea.MiddlEast:
                {
                    // 중동
                    tx_NewPosition.text = "중동";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            case (int)Params.RuleTheWorldArea.NorthAmerica:
                {
                    // 북아메리카
                    tx_NewPosition.text = "북아메리카";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            case (int)Params.RuleTheWorldArea.SouthAmerica:
                {
                    // 남아메리카
                    tx_NewPosition.text = "남아메리카";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            case (int)Params.RuleTheWorldArea.Oceania:
                {
                    // 오세아니아
                    tx_NewPosition.text = "오세아니아";
                    // break를 하지 않아 의도적으로 그 다음에 걸리게 만들기
                    goto default;
                }
            default:
                {
                    // A share of 0.125 is shown as 12.5 with precision 1.
                    tx_NewPosition.text += " 점유율 상위 " + Util.getFloatNumber((float)jo_Data["fl_MyAreaPosition"] * 100, 1) + "%";
                    break;
                }
        }
        // Any change greater than -1 uses precision 2, so gains such as 0.05 (5) also get 2. Only
        // drops of 1% or more use 1.
        float fl_AreaPositionChange = ((float)jo_Data["fl_MyAreaPositionChange"]) * 100.0f;
        // 점유율 변화
        tx_AddShopItem.text = "점유율 변화 " + ((fl_AreaPositionChange > -1.0f) ? Util.getFloatNumber(fl_AreaPositionChange, 2) : Util.getFloatNumber(fl_AreaPositionChange, 1)) + "%";
        // 획득한 상점 아이템
        if ((int)jo_Data["it_AddShopIdx"] != -1)
        {
            // An index of -1 means no reward. Any other value is cast to ShopSort to look up both
            // the name and the sprite path.
            tx_AddShopItem.text += "\r\n투자 보상 <color=#eba93f>" +
                              Params.getShopName((Params.ShopSort)((int)jo_Data["it_AddShopIdx"])
                              ) + "</color>";
            im_AddShopItem.sprite = Resources.Load(Params.getShopPath((Params.ShopSort)((int)jo_Data["it_AddShopIdx"])), typeof(Sprite)) as Sprite;
        }
        else
        {
            tx_AddShopItem.text += "\r\n투자 보상 <color=#eba93f>없음</color>";
            im_AddShopItem.sprite = Resources.Load("Images/UIs/Icons/ShopNone", typeof(Sprite)) as Sprite;
        }

        // Storing the new experience here makes the bar start from the old ratio, and IncreaseFame
        // reads this value as its target.
        saveData.getUserDevilkingData().it_UserDevilkingEXE = (int)jo_Data["it_UserDevilkingEXE"];

        GetComponent<Animator>().SetTrigger("Result");
    }

    public void AddFame()
    {
        // Started by name, so the coroutine runs on this component and stops if the object is
        // deactivated.
        StartCoroutine("IncreaseFame");
    }

    private IEnumerator IncreaseFame()
    {
        SaveData saveData = SaveData.Instance();

        float fl_NextExE = 0.0f;
        // 명성 값이 있는 경우 레벨업
        JToken jt_UserDevilkingFame;
        // With a level-up the bar fills completely. Otherwise the target is the updated EXE/max
        // ratio saved in setData.
        if (jo_Data.TryGetValue("it_UserDevilkingFame", out jt_UserDevilkingFame)) fl_NextExE = 1f;
        else fl_NextExE = (float)saveData.getUserDevilkingData().it_UserDevilkingEXE /
                               (float)saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
        // The bar moves by a fixed step on each iteration, and there are (int)(1/dt)+1 iterations.
        // With dt 0.02 and a move from 0.3 to 0.8, that gives 51 steps of 0.01.
        float fl_EXEGap = (fl_NextExE - im_UserDevilkingEXE.fillAmount) * Time.fixedDeltaTime;
        for (int i = 0; i < (int)(1.0f / Time.fixedDeltaTime) + 1; i++)
        {
            // Waiting one fixed-timestep per iteration makes the whole fill take roughly one
            // second of scaled time.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            im_UserDevilkingEXE.fillAmount += fl_EXEGap;
        }

        // 레벨업
        if (jo_Data.TryGetValue("it_UserDevilkingFame", out jt_UserDevilkingFame))
        {
            // Applies the level-up values from the result. The bar is reset to 0, but EXE keeps
            // the value stored in setData.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            saveData.getUserDevilkingData().it_UserDevilkingFame = (int)jt_UserDevilkingFame;
            saveData.getUserDevilkingData().it_UserDevilkingMaxEXE = (int)jo_Data["it_UserDevilkingMaxEXE"];
            saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed = (int)jo_Data["it_UserDevilkingMaxSpeed"];
            saveData.getUserDevilkingData().it_UserDevilkingAccel = (int)jo_Data["it_UserDevilkingAccel"];
            saveData.getUserDevilkingData().it_UserDevilkingMana = (int)jo_Data["it_UserDevilkingMana"];
            saveData.getUserDevilkingData().it_UserDevilkingAvoid = (int)jo_Data["it_UserDevilkingAvoid"];
            tx_UserDevilkingFame.text = "마왕 명성 " + saveData.getUserDevilkingData().it_UserDevilkingFame;
            im_UserDevilkingEXE.fillAmount = 0f;
            // 마계석
            saveData.getUserData().it_UserDevilGold = (int)jo_Data["it_UserDevilGold"];

            audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
            // Turns off looping on the sub audio channel so the level-up sound plays once.
            audioControl.setSubLoop(false);
            go_LevelUp.SetActive(true);

            // These child paths depend on the popup's hierarchy order. The first child's first
            // grandchild holds the gold text, and the first child's second child holds the company
            // image and its label.
            go_LevelUp.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "마계석 " + (int)jo_Data["it_LevelUpDevilGold"] + "개";
            // The image is chosen by the fame level that was just saved.
            go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(SaveData.Instance().getUserDevilkingData().it_UserDevilkingFame), typeof(Sprite)) as Sprite;
            // 레벨 오픈
            go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "회사 레벨 " +
                                                                                                 SaveData.Instance().getUserDevilkingData().it_UserDevilkingFame + " 개방!";
            // Plays the particle effect with its child systems included.
            go_LevelUpFlower.SetActive(true);
            go_LevelUpFlower.GetComponent<ParticleSystem>().Play(true);
        }
        else GetComponent<Animator>().SetTrigger("Next");

        // Recomputed after a possible level-up, so the new max experience is used.
        tx_UserDevilkingFameMoney.text = "다음 명성까지 필요 투자 금액 " + Util.getUnitNumber((saveData.getUserDevilkingData().it_UserDevilkingMaxEXE - saveData.getUserDevilkingData().it_UserDevilkingEXE) * 2) + "만원";
        // Re-enables UI input once the bar animation and any level-up handling have finished.
        eventSystem.enabled = true;
    }

    /// <summary>
    /// Closes the popup and advances the result animation. The path without a level-up fires the
    /// same "Next" trigger directly in IncreaseFame.
    /// </summary>
    public void OnClickLevelUpConfirm()
    {
        go_LevelUp.GetComponent<Animator>().SetTrigger("Finish");
        GetComponent<Animator>().SetTrigger("Next");
    }

    public void CloseResult()
    {
        // A static flag read by RuleTheWorldManager. It is set together with re-showing the
        // investment buttons and unlocking the close button.
        RuleTheWorldManager.bl_Back = true;
        tx_ApprovalAdd.gameObject.SetActive(true);
        bt_Approval.gameObject.SetActive(true);
        bt_ApprovalChange.gameObject.SetActive(true);
        bt_AreaClose.interactable = true;
        audioControl.PlayButtonClick();
        // The "Close" animation runs before the panel is deactivated.
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        // Deactivating the object also stops any running IncreaseFame coroutine.
        gameObject.SetActive(false);
    }
}
