/*
 * Runs the company-management screen. It shows one of four company positions at a time in
 * tf_CurrentCom, lets the player step between them, and turns button presses into server requests
 * whose replies update SaveData and redraw the panel. Start subscribes OnHttpRequest to the shared
 * WWWHelper, draws the current position with setCurrentCom, and begins the once-a-second ComTimer
 * loop that keeps countdowns and derived character levels current. Most actions open a popup, post
 * a form to an endpoint, and wait for OnHttpRequest to apply the result, usually ending in
 * setCurrentCom. The fields it_Area, it_ComChr and it_SelectComIdx carry a choice from the handler
 * that opens a panel to the handler that confirms it, so those two handlers must run in that
 * order.
 */
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// None of the public fields are assigned in this class, so every one of them must be wired to
/// scene objects before Awake runs. A missing reference fails at its first use, not at load.
/// </summary>
public class ComEditManager : MonoBehaviour
{

    /// <summary>
    /// tx_ComBoostCount and tx_ComMoveCount show how many of each shop item the player owns.
    /// tx_Area belongs to the found-company panel and tx_MoveArea to the move panel. Both area
    /// labels are written together by the arrow handlers, because it_Area is shared by the two
    /// panels.
    /// </summary>
    public Text tx_ComBoostCount, tx_ComMoveCount, tx_Area, tx_MoveArea, tx_MoveCurrentArea;

    /// <summary>
    /// tf_CurrentCom and tf_NextCom share one child layout that the code reaches only by index.
    /// Child 0 is the company image with three star children, 1 the title, 2 and 3 the staff slots,
    /// 4 the boost countdown, 5 the level, 6 the value bar, 7 the cooperation friend, 8 the boost
    /// indicator, 9 the boost button, 11 the upgrade or found button, 12 the incentive button and
    /// 13 the move button. Reordering these children breaks every lookup. tf_Com holds the Animator
    /// that receives the Left and Right triggers.
    /// </summary>
    public Transform tf_Com, tf_CurrentCom, tf_NextCom, tf_UI;

    public RectTransform rt_Background;

    /// <summary>
    /// go_Block is the tutorial overlay. Tutorial steps show it and then choose which button stays
    /// visible on it. go_ComMake and go_ComMove are the found-company and move-company panels, and
    /// their four arrow objects are hidden at the ends of the area range.
    /// </summary>
    public GameObject go_ChrSelect, go_Left, go_Right, go_MoveAreaLeft, go_MoveAreaRight, go_ComMake, go_ComMove, go_Coin, go_Block, go_AreaLeft, go_AreaRight, go_ComMakeClose, go_CaptureOn, go_LevelUp;

    public Button bt_ComBoost, bt_Function, bt_Back, bt_ComMake, bt_Chr1Select;

    public InputField if_ComName;

    public ParticleSystem ps_LeveUpFlower;

    /// <summary>
    /// Holds the SaveData singleton, taken in Start. Every read of companies, characters, money and
    /// shop counts goes through it, and the response handlers write server results back into it.
    /// </summary>
    SaveData saveData;

    /// <summary>
    /// Holds the shared WWWHelper singleton. Requests are sent with post(endpoint, ...), and
    /// replies come back through the OnHttpRequest event using the same endpoint name as st_Url.
    /// </summary>
    WWWHelper wwwHelper;

    /// <summary>
    /// it_ComPos is the company position on screen. OnClickLeft and OnClickRight keep it between 0
    /// and 3, and it starts at 0. it_Area is the area index chosen in the found or move panel. The
    /// arrow handlers treat 0 and 6 as the two ends of its range.
    /// </summary>
    int it_ComPos, it_Area;

    JObject jo_CooperationList;

    /// <summary>
    /// it_SelectComIdx is the company index captured when the staff panel opens, and it stays -1
    /// until ChrSelect runs. it_ComChr is the slot (1 or 2) being edited. ComChrSet reads both
    /// values, so ChrSelect must run first.
    /// </summary>
    int it_SelectComIdx = -1, it_ComChr;

    AudioControl audioControl = null;

    Object oj_Shop, oj_Coin;

    /// <summary>
    /// bl_ComBoostNotif is set in Start from the pending boost notification count. It controls the
    /// badge on the boost button and whether NotifComManage is posted. bl_ComMoveNotif is
    /// initialised to false and is read in the same places.
    /// </summary>
    bool bl_ComBoostNotif, bl_ComMoveNotif = false;

    public EventSystem eventSystem;

    bool bl_ADMobSuccess;

    ADsControl adsControl;

    void Awake()
    {
        // The ad controller is created under the scene object named UI when the scene loads.
        // ShowAD depends on adsControl being assigned here, so Awake must finish before any
        // incentive popup can offer an ad.
        GameObject go_ADs = Instantiate(Resources.Load<GameObject>(Params.st_ADsControl), GameObject.Find("UI").transform);
        adsControl = go_ADs.GetComponent<ADsControl>();
        // The callbacks are passed by position. The first two switch bt_Back off and back on, so
        // the player cannot leave the scene while it is off.
        adsControl.Initialize(ADsControl.ADSort.Incentive, () =>
        {
            bt_Back.interactable = false;
        },
        () =>
        {
            bt_Back.interactable = true;
        },
        (bool bl_Finish) =>
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            WWWForm f = new WWWForm();
            f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
            f.AddField("it_TimeMachineUse", 0);
            wwwHelper.post("ComInsentive_v3", null, true, f);
        },
        () =>
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "대기 중인 광고가 모두 소진되었습니다\r\n인센티브를 바로 받습니다", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
                WWWForm f = new WWWForm();
                f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
                f.AddField("it_TimeMachineUse", 0);
                wwwHelper.post("ComInsentive_v3", null, true, f);
            });
        }
        );
    }

    void Start()
    {
        // Both prefabs are loaded once here and instantiated on each use, by OnClickShop and by
        // CoinControl.
        oj_Coin = Resources.Load("Prefabs/UIs/Coin");
        oj_Shop = Resources.Load("Prefabs/UIs/Shop");
        // Instantiate names a copy of the Audio prefab "Audio(Clone)", so this Find reuses an
        // audio object kept from an earlier scene. Only when none exists is a new one created and
        // marked to survive scene loads. This keeps a single music player across scenes.
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null)
        {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
        {
            audioControl = go_Audio.GetComponent<AudioControl>();
        }
        // The main theme is started only if it is not already the current clip. Returning from
        // another scene that already plays it therefore does not restart it.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Main)
        {
            audioControl.PlayBGM(Params.AudioClip.Main);
        }
        // SaveData and WWWHelper are taken here, in Start, not in Awake. The ad callbacks built in
        // Awake read these fields only when they fire, which is after Start.
        saveData = SaveData.Instance();
        bl_ComBoostNotif = saveData.getNotifData().it_NotifComBoostCount > 0;
        wwwHelper = WWWHelper.Instance;
        // The subscription is removed in OnDestroy. Every request this screen posts is answered
        // through this handler.
        wwwHelper.OnHttpRequest += OnHttpRequest;
        // The panel is drawn once before the timer starts. ComTimer waits a full second before its
        // first update, so this call supplies the first frame's state.
        setCurrentCom();
        // Started by name, so the loop can later be stopped with StopCoroutine("ComTimer").
        StartCoroutine("ComTimer");
        tx_ComBoostCount.text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
        tx_ComMoveCount.text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
        // The tutorial branches are exclusive. Rank 2 with 0 EXE and watch step 2 shows the State2
        // dialog and reports step 2 through TutorialWatch. Rank 5 with 800 EXE and watch step 15
        // shows State15, then leaves the block overlay with only the found-company button. A
        // stored DraculaActive key leaves the overlay with only the first staff-slot button, which
        // ChrSelect handles.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 2)
        {
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 6, () =>
            {
                WWWForm f = new WWWForm();
                f.AddField("it_UserTutorialWatch", 2);
                wwwHelper.post("TutorialWatch", null, true, f);
            });
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800 && saveData.getUserData().it_UserTutorialWatch == 15)
        {
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 16, () =>
            {
                go_Block.SetActive(true);
                bt_ComMake.gameObject.SetActive(true);
                bt_Chr1Select.gameObject.SetActive(false);
            });
        }
        else if (PlayerPrefs.HasKey("DraculaActive"))
        {
            go_Block.SetActive(true);
            bt_ComMake.gameObject.SetActive(false);
            bt_Chr1Select.gameObject.SetActive(true);
        }
        // Either flag triggers NotifComManage. A successful reply sets the stored boost
        // notification count to 0, so the badge is not raised again on the next visit.
        if (bl_ComBoostNotif || bl_ComMoveNotif)
        {
            wwwHelper.post("NotifComManage", null, true, null);
        }
        // Child 2 of the boost button (child 9) and of the move button (child 13) is the
        // notification badge. It is set on both panels so a preview slid in from the side shows
        // the same badge.
        tf_CurrentCom.GetChild(9).GetChild(2).gameObject.SetActive(bl_ComBoostNotif);
        tf_NextCom.GetChild(9).GetChild(2).gameObject.SetActive(bl_ComBoostNotif);
        tf_CurrentCom.GetChild(13).GetChild(2).gameObject.SetActive(bl_ComMoveNotif);
        tf_NextCom.GetChild(13).GetChild(2).gameObject.SetActive(bl_ComMoveNotif);
        // A stored value of 1 requests fresh cooperation data. The CooperationData handler deletes
        // the key and redraws, so the fetch happens once per flag.
        if (PlayerPrefs.GetInt("it_CooperationRefresh") == 1)
        {
            wwwHelper.post("CooperationData", null, true, null);
        }

    }

    void OnDestroy()
    {
        // Start subscribed this component to a singleton's event. Without this removal, replies
        // arriving after the scene unloads would still call into this destroyed component.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    void Update()
    {
        // Input.GetKey is true on every frame the key is held, so this returns to the Main scene
        // from Android's back button without going through the button click sound.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Main");
        }
    }

    /// <summary>
    /// Repeats every second for as long as the component is active. It refreshes the countdowns and
    /// the derived character levels on tf_CurrentCom only, and tf_NextCom is left alone. It also
    /// re-enables the boost and incentive buttons once their windows end, which setCurrentCom does
    /// not do by itself between redraws.
    /// </summary>
    IEnumerator ComTimer()
    {
        yield return new WaitForSeconds(1);
        // When the position has no company, nothing is updated but the loop still restarts at the
        // end.
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            // A boost counts as active from dt_ComBoostTime up to one hour later. The countdown
            // updates only while the button is disabled, which setCurrentCom does for an active
            // boost. Once the hour passes, the else branch clears the text, hides indicator 8 and
            // enables the button.
            if (!tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable && Util.getParsedDate(comData.dt_ComBoostTime) <= Util.NowTime() && Util.getParsedDate(comData.dt_ComBoostTime) + System.TimeSpan.FromHours(1) >= Util.NowTime())
            {
                tf_CurrentCom.GetChild(4).GetChild(0).GetComponent<Text>().text = "남은 시간\r\n" + Util.getRemainTime(Util.getParsedDate(comData.dt_ComBoostTime) + System.TimeSpan.FromHours(1));
            }
            else
            {
                tf_CurrentCom.GetChild(4).GetChild(0).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(8).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable = true;
            }
            // The incentive cool-down starts at 30 minutes. Each slot that holds a Dragon with
            // buff count above 0 subtracts Params.getChrBuffCount for that character's level. If
            // that call returned 5, the window would become 25 minutes. The same calculation is
            // repeated in setCurrentCom, setNextCom and OnClickInsentive.
            int it_ComRefreshMin = 30;
            if (comData.it_ComChr1 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount > 0)
            {
                it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrLevel);
            }
            if (comData.it_ComChr2 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount > 0)
            {
                it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrLevel);
            }
            // The countdown shows only while the button is disabled and the window is still
            // running. Otherwise the text is cleared, the button is enabled and child 1 (the ready
            // mark) is shown.
            if (!tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable && Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin) >= Util.NowTime())
            {
                tf_CurrentCom.GetChild(12).GetChild(0).GetComponent<Text>().text = "남은 시간\r\n" + Util.getRemainTime(Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin));
                tf_CurrentCom.GetChild(12).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                tf_CurrentCom.GetChild(12).GetChild(0).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = true;
                tf_CurrentCom.GetChild(12).GetChild(1).gameObject.SetActive(true);
            }
            // Derives the displayed level of the slot 1 character from elapsed time, without
            // changing the saved data. The same steps appear for slot 2 and again in setCurrentCom
            // and setNextCom, so a change to the formula has to be made in all six copies.
            if (comData.it_ComChr1 != -1)
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1);
                System.TimeSpan ts_Time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                // 10,800,000 ms is three hours, so the character loses 100 EXE per three hours, in
                // proportion and truncated. After 4.5 hours, 16,200,000 / 10,800,000 × 100 = 150.
                int it_DownExe = (int)(ts_Time.TotalMilliseconds / 10800000 * 100);
                int it_UserChrLevel2 = userChrData.it_UserChrLevel;
                int it_UserChrExe2 = userChrData.it_UserChrExe - it_DownExe;
                // Levels 1, 4 and 8 act as floors. A negative result at one of those levels is
                // clamped to 0 and the level stays. For example, level 4 with 100 EXE and 300 lost
                // becomes level 4 with 0 EXE.
                if (it_UserChrExe2 < 0)
                {
                    if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                    {
                        it_UserChrExe2 = 0;
                    }
                }
                // Each pass drops one level and credits that lower level's span of level × 400
                // EXE. Example: level 5 with 50 EXE and 500 lost gives -450. Level 4 adds 1,600,
                // giving 1,150, and the label shows level 4. Level 9 with 100 EXE and 4,000 lost
                // reaches -700 at level 8, which clamps to 0.
                while (it_UserChrExe2 < 0)
                {
                    it_UserChrLevel2--;
                    it_UserChrExe2 += it_UserChrLevel2 * 400;
                    if (it_UserChrExe2 < 0)
                    {
                        if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                        {
                            it_UserChrExe2 = 0;
                        }
                    }
                }
                // The same derived level feeds the career label, the extra boost percentage (one
                // percent per level) and the buff description returned by Params.getChrBuffCom.
                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "경력 " + it_UserChrLevel2;
                tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text = "추가 부스터 " + it_UserChrLevel2 + "%";
                tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text = Params.getChrBuffCom((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx, it_UserChrLevel2);
            }
            if (comData.it_ComChr2 != -1)
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2);
                System.TimeSpan ts_Time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                int it_DownExe = (int)(ts_Time.TotalMilliseconds / 10800000 * 100);
                int it_UserChrLevel2 = userChrData.it_UserChrLevel;
                int it_UserChrExe2 = userChrData.it_UserChrExe - it_DownExe;
                if (it_UserChrExe2 < 0)
                {
                    if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                    {
                        it_UserChrExe2 = 0;
                    }
                }
                while (it_UserChrExe2 < 0)
                {
                    it_UserChrLevel2--;
                    it_UserChrExe2 += it_UserChrLevel2 * 400;
                    if (it_UserChrExe2 < 0)
                    {
                        if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                        {
                            it_UserChrExe2 = 0;
                        }
                    }
                }
                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "경력 " + it_UserChrLevel2;
                tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text = "추가 부스터 " + it_UserChrLevel2 + "%";
                tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text = Params.getChrBuffCom((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx, it_UserChrLevel2);
            }
        }
        // Each pass starts a fresh ComTimer, giving a once-a-second chain. Every other
        // StartCoroutine("ComTimer") call starts another chain of its own.
        StartCoroutine("ComTimer");
    }

    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// The shop is parented to rt_Background. Its change callback refreshes only the two header
    /// counters. The counts inside tf_CurrentCom wait for the next setCurrentCom.
    /// </summary>
    public void OnClickShop()
    {
        audioControl.PlayButtonClick();
        GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
        go_Shop.GetComponent<ShopControl>().setParent(rt_Background);
        go_Shop.GetComponent<ShopControl>().setOnShopItemChange(() =>
        {
            tx_ComBoostCount.text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
            tx_ComMoveCount.text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
        });
    }

    /// <summary>
    /// With no boost item left, the popup offers the shop. Otherwise comData is captured when the
    /// popup opens, so confirming boosts that company even if the carousel has moved meanwhile. The
    /// popup text says boosts do not stack. The request only sends the company index.
    /// </summary>
    public void OnClickUseComBoost()
    {
        audioControl.PlayButtonClick();
        if (saveData.getUserShopCount(Params.ShopSort.ComBoost) < 1)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부스터 부족", "회사 부스터가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                OnClickShop();
            });
        }
        else
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부스터 적용", "<size=60>" + comData.st_ComName + "</size>\r\n회사 부스터를 적용하여\r\n회사를 빨리 성장 시킬건가요?\r\n<size=35>(회사 부스터는 중첩되지 않습니다)</size>", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                WWWForm f = new WWWForm();
                f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
                wwwHelper.post("ComBoost", null, true, f);
            });
        }
    }

    /// <summary>
    /// Checks run in order. A company with it_ComSort -1 cannot be moved at all. With no move item
    /// left the shop is offered. Only then does the move panel open.
    /// </summary>
    public void OnClickUseComMove()
    {
        audioControl.PlayButtonClick();
        SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
        if (comData.it_ComSort == -1)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사이전 실패", "마왕이 설립한 회사만\r\n회사 이전이 가능해요\r\n<size=35>(회사 설립은 대표부터 가능)</size>", "확인");
        }
        else if (saveData.getUserShopCount(Params.ShopSort.ComMove) < 1)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "회사이전 부족", "회사 이전 아이템이 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                OnClickShop();
            });
        }
        else
        {
            // The panel starts from the company's current area. Both move arrows are shown first,
            // and the Asia or Oceania case then hides the arrow that would leave the range. The
            // found panel's arrows are not touched here.
            go_ComMove.SetActive(true);
            go_MoveAreaLeft.SetActive(true);
            go_MoveAreaRight.SetActive(true);
            it_Area = comData.it_ComArea;
            switch (it_Area)
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    go_MoveAreaLeft.SetActive(false);
                    tx_MoveCurrentArea.text = "아시아";
                    tx_MoveArea.text = "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tx_MoveCurrentArea.text = "유럽";
                    tx_MoveArea.text = "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tx_MoveCurrentArea.text = "아프리카";
                    tx_MoveArea.text = "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tx_MoveCurrentArea.text = "중동";
                    tx_MoveArea.text = "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tx_MoveCurrentArea.text = "북아메리카";
                    tx_MoveArea.text = "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tx_MoveCurrentArea.text = "남아메리카";
                    tx_MoveArea.text = "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    go_MoveAreaRight.SetActive(false);
                    tx_MoveCurrentArea.text = "오세아니아";
                    tx_MoveArea.text = "오세아니아";
                    break;
            }
        }
    }

    /// <summary>
    /// Only a position that has a company offers the jump to the Friend scene, where cooperation
    /// friends are chosen. On an empty position the click only plays the sound.
    /// </summary>
    public void OnClickCooperation()
    {
        audioControl.PlayButtonClick();
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "협력 친구", "협력 친구는 친구목록에서 가능합니다\r\n친구목록으로 이동하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                SceneManager.LoadScene("Friend");
            });
        }
    }

    /// <summary>
    /// Redraws every child of tf_CurrentCom from SaveData for it_ComPos. It is called after nearly
    /// every server reply, and by FinishChange after a slide. An occupied position gets full
    /// details and enabled controls. An empty one is dimmed and only the found-company button is
    /// left enabled.
    /// </summary>
    public void setCurrentCom()
    {
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            bt_ComBoost.interactable = true;
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            tf_CurrentCom.GetChild(2).GetComponent<Button>().interactable = true;
            tf_CurrentCom.GetChild(3).GetComponent<Button>().interactable = true;
            tf_CurrentCom.GetChild(7).GetComponent<Button>().interactable = true;
            // bt_Function is enabled only when the company value has reached its maximum, for
            // example 2,000 of 2,000. This check happens on the occupied branch only.
            bt_Function.interactable = comData.lg_ComCurrentSize == comData.lg_ComMaxSize;
            tf_CurrentCom.GetChild(0).GetComponent<Image>().color = Color.white;
            // With rank -1 the building sprite follows the company level. Every other rank shows
            // the sprite returned by Params.getComPath(7).
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                tf_CurrentCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(comData.it_ComLevel), typeof(Sprite)) as Sprite;
            }
            else
            {
                tf_CurrentCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(7), typeof(Sprite)) as Sprite;
            }
            // Star i shows when i ≤ (level − 1) % 3, so the stars cycle through one, two and
            // three. Level 1 shows one star, level 3 shows three, and level 4 shows one again.
            for (int i = 0; i < 3; i++)
            {
                tf_CurrentCom.GetChild(0).GetChild(i).gameObject.SetActive(i <= (comData.it_ComLevel - 1) % 3);
            }
            tf_CurrentCom.GetChild(5).gameObject.SetActive(true);
            // Builds rich text of the form "[<color>area</color>] name". An area value that
            // matches no case leaves the brackets empty.
            tf_CurrentCom.GetChild(1).GetComponent<Text>().text = "[<color=#FEB030FF>";
            switch (comData.it_ComArea)
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "오세아니아";
                    break;
            }
            tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "</color>] ";
            tf_CurrentCom.GetChild(1).GetComponent<Text>().text += comData.st_ComName;
            // An empty slot (-1) shows the not-selected frame, a blank icon, a white placeholder
            // label and empty buff texts. The filled branch below resets every one of these
            // elements, so switching between companies leaves nothing stale.
            if (comData.it_ComChr1 == -1)
            {
                tf_CurrentCom.GetChild(2).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(2).GetChild(1).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";
                tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1);
                // Same elapsed-time level derivation as in ComTimer. The result is shown only, and
                // the stored level and EXE are unchanged.
                System.TimeSpan ts_Time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                int it_DownExe = (int)(ts_Time.TotalMilliseconds / 10800000 * 100);
                int it_UserChrLevel2 = userChrData.it_UserChrLevel;
                int it_UserChrExe2 = userChrData.it_UserChrExe - it_DownExe;
                if (it_UserChrExe2 < 0)
                {
                    if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                    {
                        it_UserChrExe2 = 0;
                    }
                }
                while (it_UserChrExe2 < 0)
                {
                    it_UserChrLevel2--;
                    it_UserChrExe2 += it_UserChrLevel2 * 400;
                    if (it_UserChrExe2 < 0)
                    {
                        if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                        {
                            it_UserChrExe2 = 0;
                        }
                    }
                }
                tf_CurrentCom.GetChild(2).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;
                // The icon path combines the character index and the equipped skin index. Each
                // getUserChrDataByUserChrIdx call looks the same record up again.
                tf_CurrentCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "경력 " + it_UserChrLevel2;
                tf_CurrentCom.GetChild(2).GetChild(1).gameObject.SetActive(true);
                // Child 1 of the slot is the badge showing how many buffs the character has left.
                // Its count also decides whether a Dragon shortens the incentive cool-down.
                tf_CurrentCom.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty + saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount;
                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx);
                tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text = "추가 부스터 " + it_UserChrLevel2 + "%";
                tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text = Params.getChrBuffCom((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx, it_UserChrLevel2);
            }
            if (comData.it_ComChr2 == -1)
            {
                tf_CurrentCom.GetChild(3).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(3).GetChild(1).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";
                tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2);
                System.TimeSpan ts_Time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                int it_DownExe = (int)(ts_Time.TotalMilliseconds / 10800000 * 100);
                int it_UserChrLevel2 = userChrData.it_UserChrLevel;
                int it_UserChrExe2 = userChrData.it_UserChrExe - it_DownExe;
                if (it_UserChrExe2 < 0)
                {
                    if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                    {
                        it_UserChrExe2 = 0;
                    }
                }
                while (it_UserChrExe2 < 0)
                {
                    it_UserChrLevel2--;
                    it_UserChrExe2 += it_UserChrLevel2 * 400;
                    if (it_UserChrExe2 < 0)
                    {
                        if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                        {
                            it_UserChrExe2 = 0;
                        }
                    }
                }
                tf_CurrentCom.GetChild(3).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(true);
                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "경력 " + it_UserChrLevel2;
                tf_CurrentCom.GetChild(3).GetChild(1).gameObject.SetActive(true);
                tf_CurrentCom.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty + saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount;
                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx);
                tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text = "추가 부스터 " + it_UserChrLevel2 + "%";
                tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text = Params.getChrBuffCom((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx, it_UserChrLevel2);
            }
            // An active boost, which lasts one hour from dt_ComBoostTime, shows the countdown and
            // indicator 8 and disables the boost button. ComTimer re-enables the button when the
            // hour ends.
            System.DateTime dt_ComBoostTime = Util.getParsedDate(comData.dt_ComBoostTime);
            if (dt_ComBoostTime <= Util.NowTime() && dt_ComBoostTime + System.TimeSpan.FromHours(1) >= Util.NowTime())
            {
                tf_CurrentCom.GetChild(4).gameObject.SetActive(true);
                tf_CurrentCom.GetChild(4).GetChild(0).GetComponent<Text>().text = "남은 시간\r\n" + Util.getRemainTime(Util.getParsedDate(comData.dt_ComBoostTime) + System.TimeSpan.FromHours(1));
                tf_CurrentCom.GetChild(8).gameObject.SetActive(true);
                tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable = false;
            }
            else
            {
                tf_CurrentCom.GetChild(4).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(8).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable = true;
            }
            tf_CurrentCom.GetChild(5).GetComponent<Text>().text = "회사 레벨 " + comData.it_ComLevel;
            // Companies with it_ComSort -1 show a note instead of their value. The bar below is
            // still filled from current / max. A company at 500 of 2,000 shows a quarter-full bar.
            if (comData.it_ComSort == -1)
            {
                tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().text = "마왕의 회사일 때만 회사 가치가 올라요";
            }
            else
            {
                tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().text = "회사 가치 현재 " + Util.getUnitNumber(comData.lg_ComCurrentSize) + " / 최대 " + Util.getUnitNumber(comData.lg_ComMaxSize) + " 만원";
            }
            tf_CurrentCom.GetChild(6).GetChild(0).GetComponent<Image>().fillAmount = (float)comData.lg_ComCurrentSize / comData.lg_ComMaxSize;
            // With a cooperation friend recorded for this company index, the friend's fame and
            // name are shown. The icon is chosen from the player's own rank. Without one, the slot
            // shows the not-selected placeholder.
            if (saveData.getCooperationData(comData.it_ComIdx) != null)
            {
                int it_UserDevilkingFame = saveData.getCooperationData(comData.it_ComIdx).it_UserDevilkingFame;
                tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getDevilkingIconPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(true);
                tf_CurrentCom.GetChild(7).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "명성 " + it_UserDevilkingFame;
                tf_CurrentCom.GetChild(7).GetChild(1).GetComponent<Text>().color = Color.black;
                tf_CurrentCom.GetChild(7).GetChild(1).GetComponent<Text>().text = saveData.getCooperationData(comData.it_ComIdx).st_UserDevilkingName;
                tf_CurrentCom.GetChild(7).GetChild(2).GetComponent<Text>().text = "추가 부스터";
                // The bonus is twice the fame gap plus 20, clamped to 1–40. A friend at fame 15
                // with the player at 10 gives 30%. At 25 against 10 it would be 50, capped to 40.
                // At 0 against 15 it would be -10, raised to 1.
                int it_Buff = ((it_UserDevilkingFame - saveData.getUserDevilkingData().it_UserDevilkingFame) * 2) + 20;
                if (it_Buff > 40)
                {
                    it_Buff = 40;
                }
                else if (it_Buff < 1)
                {
                    it_Buff = 1;
                }
                tf_CurrentCom.GetChild(7).GetChild(3).GetComponent<Text>().text = it_Buff + "%";
            }
            else
            {
                tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(false);
                tf_CurrentCom.GetChild(7).GetChild(1).GetComponent<Text>().color = Color.white;
                tf_CurrentCom.GetChild(7).GetChild(1).GetComponent<Text>().text = "협력 친구\r\n\r\n선택 전";
                tf_CurrentCom.GetChild(7).GetChild(2).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(7).GetChild(3).GetComponent<Text>().text = string.Empty;
            }
            // The item counts shown on the boost and move buttons are refreshed on each redraw,
            // since OnClickShop updates only the header texts.
            tf_CurrentCom.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
            tf_CurrentCom.GetChild(10).GetComponent<Button>().interactable = true;
            tf_CurrentCom.GetChild(11).GetChild(0).GetComponent<Text>().text = "회사 업그레이드";
            // Same cool-down calculation as ComTimer. Here it decides the incentive button's
            // initial state, while ComTimer keeps it current afterwards.
            int it_ComRefreshMin = 30;
            if (comData.it_ComChr1 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount > 0)
            {
                it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrLevel);
            }
            if (comData.it_ComChr2 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount > 0)
            {
                it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrLevel);
            }
            // Ready means the refresh time plus the window is at or before now. The button is then
            // enabled and child 1 is shown, otherwise the remaining time is displayed.
            if (Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin) <= Util.NowTime())
            {
                tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = true;
                tf_CurrentCom.GetChild(12).GetChild(0).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(12).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = false;
                tf_CurrentCom.GetChild(12).GetChild(0).GetComponent<Text>().text = "남은 시간\r\n" + Util.getRemainTime(Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin));
                tf_CurrentCom.GetChild(12).GetChild(1).gameObject.SetActive(false);
            }
            tf_CurrentCom.GetChild(13).GetComponent<Button>().interactable = true;
            tf_CurrentCom.GetChild(13).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
            tf_CurrentCom.GetChild(13).GetChild(2).gameObject.SetActive(bl_ComMoveNotif);
        }
        else
        {
            // Empty position: the building is drawn with the sprite for level 0, tinted to 30%
            // grey. Staff, value, friend, boost, incentive and move controls are all cleared and
            // disabled. Child 11 is enabled and relabelled for founding, which OnClickFunction
            // turns into the found panel.
            bt_ComBoost.interactable = false;
            tf_CurrentCom.GetChild(0).GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            tf_CurrentCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(0), typeof(Sprite)) as Sprite;
            for (int i = 0; i < 3; i++)
            {
                tf_CurrentCom.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            tf_CurrentCom.GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(2).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(2).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(2).GetChild(1).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(3).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(3).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(3).GetChild(1).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(4).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(5).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(6).GetChild(0).GetComponent<Image>().fillAmount = 0;
            tf_CurrentCom.GetChild(7).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(7).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(7).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(7).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
            tf_CurrentCom.GetChild(8).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(10).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(11).GetComponent<Button>().interactable = true;
            tf_CurrentCom.GetChild(11).GetChild(0).GetComponent<Text>().text = "회사 설립";
            tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(12).GetChild(0).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(12).GetChild(1).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(13).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(13).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
        }
    }

    /// <summary>
    /// Fills tf_NextCom with the company at it_ComPos + it_Direction, the preview that slides in.
    /// OnClickLeft and OnClickRight call it before changing it_ComPos, so the sum is the
    /// destination. It mirrors setCurrentCom but sets no Button.interactable states, and it shows
    /// incentive readiness by swapping the button sprite.
    /// </summary>
    public void setNextCom(int it_Direction)
    {
        if (saveData.hasComDataByComPos(it_ComPos + it_Direction))
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos + it_Direction);
            tf_NextCom.GetChild(0).GetComponent<Image>().color = Color.white;
            // Same sprite rule as the current panel. Rank -1 follows the level, every other rank
            // uses Params.getComPath(7).
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                tf_NextCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(comData.it_ComLevel), typeof(Sprite)) as Sprite;
            }
            else
            {
                tf_NextCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(7), typeof(Sprite)) as Sprite;
            }
            // Star rule shared with setCurrentCom: one to three stars cycling with the level,
            // (level − 1) % 3.
            for (int i = 0; i < 3; i++)
            {
                tf_NextCom.GetChild(0).GetChild(i).gameObject.SetActive(i <= (comData.it_ComLevel - 1) % 3);
            }
            tf_NextCom.GetChild(1).GetComponent<Text>().text = "[<color=#FEB030FF>";
            switch (comData.it_ComArea)
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "오세아니아";
                    break;
            }
            tf_NextCom.GetChild(1).GetComponent<Text>().text += "</color>] ";
            tf_NextCom.GetChild(1).GetComponent<Text>().text += comData.st_ComName;
            if (comData.it_ComChr1 == -1)
            {
                tf_NextCom.GetChild(2).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
                tf_NextCom.GetChild(2).GetChild(1).gameObject.SetActive(false);
                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";
                tf_NextCom.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty;
                tf_NextCom.GetChild(2).GetChild(4).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                // Same elapsed-time level derivation as in setCurrentCom. It must match, or the
                // slide would show one level in the preview and another after FinishChange
                // redraws.
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1);
                System.TimeSpan ts_Time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                int it_DownExe = (int)(ts_Time.TotalMilliseconds / 10800000 * 100);
                int it_UserChrLevel2 = userChrData.it_UserChrLevel;
                int it_UserChrExe2 = userChrData.it_UserChrExe - it_DownExe;
                if (it_UserChrExe2 < 0)
                {
                    if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                    {
                        it_UserChrExe2 = 0;
                    }
                }
                while (it_UserChrExe2 < 0)
                {
                    it_UserChrLevel2--;
                    it_UserChrExe2 += it_UserChrLevel2 * 400;
                    if (it_UserChrExe2 < 0)
                    {
                        if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                        {
                            it_UserChrExe2 = 0;
                        }
                    }
                }
                tf_NextCom.GetChild(2).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
                tf_NextCom.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "경력 " + it_UserChrLevel2;
                tf_NextCom.GetChild(2).GetChild(1).gameObject.SetActive(true);
                tf_NextCom.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty + saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount;
                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx);
                tf_NextCom.GetChild(2).GetChild(3).GetComponent<Text>().text = "추가 부스터 " + it_UserChrLevel2 + "%";
                tf_NextCom.GetChild(2).GetChild(4).GetComponent<Text>().text = Params.getChrBuffCom((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx, it_UserChrLevel2);
            }
            if (comData.it_ComChr2 == -1)
            {
                tf_NextCom.GetChild(3).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
                tf_NextCom.GetChild(3).GetChild(1).gameObject.SetActive(false);
                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";
                tf_NextCom.GetChild(3).GetChild(3).GetComponent<Text>().text = string.Empty;
                tf_NextCom.GetChild(3).GetChild(4).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2);
                System.TimeSpan ts_Time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                int it_DownExe = (int)(ts_Time.TotalMilliseconds / 10800000 * 100);
                int it_UserChrLevel2 = userChrData.it_UserChrLevel;
                int it_UserChrExe2 = userChrData.it_UserChrExe - it_DownExe;
                if (it_UserChrExe2 < 0)
                {
                    if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                    {
                        it_UserChrExe2 = 0;
                    }
                }
                while (it_UserChrExe2 < 0)
                {
                    it_UserChrLevel2--;
                    it_UserChrExe2 += it_UserChrLevel2 * 400;
                    if (it_UserChrExe2 < 0)
                    {
                        if (it_UserChrLevel2 == 1 || it_UserChrLevel2 == 4 || it_UserChrLevel2 == 8)
                        {
                            it_UserChrExe2 = 0;
                        }
                    }
                }
                tf_NextCom.GetChild(3).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(true);
                tf_NextCom.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "경력 " + it_UserChrLevel2;
                tf_NextCom.GetChild(3).GetChild(1).gameObject.SetActive(true);
                tf_NextCom.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty + saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount;
                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx);
                tf_NextCom.GetChild(3).GetChild(3).GetComponent<Text>().text = "추가 부스터 " + it_UserChrLevel2 + "%";
                tf_NextCom.GetChild(3).GetChild(4).GetComponent<Text>().text = Params.getChrBuffCom((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx, it_UserChrLevel2);
            }
            // The boost window shows its countdown and indicator here too. There is no boost
            // button state to change in the preview.
            System.DateTime dt_ComBoostTime = Util.getParsedDate(comData.dt_ComBoostTime);
            if (dt_ComBoostTime <= Util.NowTime() && dt_ComBoostTime + System.TimeSpan.FromHours(1) >= Util.NowTime())
            {
                tf_NextCom.GetChild(4).gameObject.SetActive(true);
                tf_NextCom.GetChild(4).GetChild(0).GetComponent<Text>().text = "남은 시간\r\n" + Util.getRemainTime(Util.getParsedDate(comData.dt_ComBoostTime) + System.TimeSpan.FromHours(1));
                tf_NextCom.GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                tf_NextCom.GetChild(4).gameObject.SetActive(false);
                tf_NextCom.GetChild(8).gameObject.SetActive(false);
            }
            tf_NextCom.GetChild(5).GetComponent<Text>().text = "회사 레벨 " + comData.it_ComLevel;
            if (comData.it_ComSort == -1)
            {
                tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().text = "마왕의 회사일 때만 회사 가치가 올라요";
            }
            else
            {
                tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().text = "회사 가치 현재 " + Util.getUnitNumber(comData.lg_ComCurrentSize) + " / 최대 " + Util.getUnitNumber(comData.lg_ComMaxSize) + " 만원";
            }
            tf_NextCom.GetChild(6).GetChild(0).GetComponent<Image>().fillAmount = (float)comData.lg_ComCurrentSize / comData.lg_ComMaxSize;
            if (saveData.getCooperationData(comData.it_ComIdx) != null)
            {
                int it_UserDevilkingFame = saveData.getCooperationData(comData.it_ComIdx).it_UserDevilkingFame;
                tf_NextCom.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getDevilkingIconPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(true);
                tf_NextCom.GetChild(7).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "명성 " + it_UserDevilkingFame;
                tf_NextCom.GetChild(7).GetChild(1).GetComponent<Text>().color = Color.black;
                tf_NextCom.GetChild(7).GetChild(1).GetComponent<Text>().text = saveData.getCooperationData(comData.it_ComIdx).st_UserDevilkingName;
                tf_NextCom.GetChild(7).GetChild(2).GetComponent<Text>().text = "추가 부스터";
                // Same 1–40 clamped fame-gap bonus as in setCurrentCom. Fame 12 against 10 gives
                // 24%.
                int it_Buff = ((it_UserDevilkingFame - saveData.getUserDevilkingData().it_UserDevilkingFame) * 2) + 20;
                if (it_Buff > 40)
                {
                    it_Buff = 40;
                }
                else if (it_Buff < 1)
                {
                    it_Buff = 1;
                }
                tf_NextCom.GetChild(7).GetChild(3).GetComponent<Text>().text = it_Buff + "%";
            }
            else
            {
                tf_NextCom.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(false);
                tf_NextCom.GetChild(7).GetChild(1).GetComponent<Text>().color = Color.white;
                tf_NextCom.GetChild(7).GetChild(1).GetComponent<Text>().text = "협력 친구\r\n\r\n선택 전";
                tf_NextCom.GetChild(7).GetChild(2).GetComponent<Text>().text = string.Empty;
                tf_NextCom.GetChild(7).GetChild(3).GetComponent<Text>().text = string.Empty;
            }
            tf_NextCom.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
            tf_NextCom.GetChild(11).GetChild(0).GetComponent<Text>().text = "회사 업그레이드";
            // Same 30-minute base with Dragon reductions. The readiness result picks between the
            // active and disabled incentive sprites, not an interactable state.
            int it_ComRefreshMin = 30;
            if (comData.it_ComChr1 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount > 0)
            {
                it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrLevel);
            }
            if (comData.it_ComChr2 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount > 0)
            {
                it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrLevel);
            }
            if (Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin) <= Util.NowTime())
            {
                tf_NextCom.GetChild(12).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Button/InsentiveActive", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(12).GetChild(0).GetComponent<Text>().text = string.Empty;
            }
            else
            {
                tf_NextCom.GetChild(12).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Button/InsentiveDisable", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(12).GetChild(0).GetComponent<Text>().text = "남은 시간\r\n" + Util.getRemainTime(Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin));
            }
            tf_NextCom.GetChild(13).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
            tf_NextCom.GetChild(13).GetChild(2).gameObject.SetActive(bl_ComMoveNotif);
        }
        else
        {
            // Empty destination: mirrors the empty branch of setCurrentCom, apart from button
            // states, with a dimmed level-0 building, cleared texts, the disabled incentive sprite
            // and the found-company label.
            tf_NextCom.GetChild(0).GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            tf_NextCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(0), typeof(Sprite)) as Sprite;
            for (int i = 0; i < 3; i++)
            {
                tf_NextCom.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            tf_NextCom.GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(2).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_NextCom.GetChild(2).GetChild(1).gameObject.SetActive(false);
            tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(2).GetChild(4).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(3).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_NextCom.GetChild(3).GetChild(1).gameObject.SetActive(false);
            tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(3).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(3).GetChild(4).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(4).gameObject.SetActive(false);
            tf_NextCom.GetChild(5).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(6).GetChild(0).GetComponent<Image>().fillAmount = 0;
            tf_NextCom.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_NextCom.GetChild(7).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(7).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(7).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(8).gameObject.SetActive(false);
            tf_NextCom.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
            tf_NextCom.GetChild(11).GetChild(0).GetComponent<Text>().text = "회사 설립";
            tf_NextCom.GetChild(12).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Button/InsentiveDisable", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(12).GetChild(0).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(13).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
        }
    }

    /// <summary>
    /// Three outcomes. During an ad-free period the incentive is requested at once with
    /// it_TimeMachineUse 2. When the cool-down has passed, a popup offers an ad or a time machine
    /// ticket. Before that, nothing happens apart from the click sound.
    /// </summary>
    public void OnClickInsentive()
    {
        audioControl.PlayButtonClick();
        SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
        // The period counts as active up to and including dt_UserADFreeFinishTime. If the server
        // answers NOT_EXISTS for mode 2, the handler clears this time and shows that the pass has
        // ended.
        if (Util.NowTime() <= Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime))
        {
            WWWForm f = new WWWForm();
            f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
            f.AddField("it_TimeMachineUse", 2);
            wwwHelper.post("ComInsentive_v3", null, true, f);
            return;
        }
        int it_ComRefreshMin = 30;
        if (comData.it_ComChr1 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount > 0)
        {
            it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrLevel);
        }
        if (comData.it_ComChr2 != -1 && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx == (int)Params.ChrSort.Dragon && saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount > 0)
        {
            it_ComRefreshMin -= Params.getChrBuffCount(Params.ChrSort.Dragon, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrLevel);
        }
        // Uses the same window calculation as the display, so a click arrives only after the
        // countdown has reached zero.
        if (Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(it_ComRefreshMin) <= Util.NowTime())
        {
            // The button is disabled while the popup is open. The close callback enables it again.
            tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = false;
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            // The AD-mode popup takes two actions. The first shows an ad, whose outcome arrives
            // through the callbacks registered in Awake. The second spends a ticket.
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.AD, GameObject.Find("UI").transform, "인센티브", "광고를 보고 인센티브를 받을까요?\r\n<size=35>(마왕의 회사일 때만 회사 가치가 올라요)</size>", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                ShowAD();
            });
            go_Popup.GetComponent<PopupControl>().setOnClickAction2(() =>
            {
                // The ticket path posts mode 1 only when the local count is above zero. Otherwise
                // it offers the shop. If the server finds no ticket, the reply handler sets the
                // local count to 0.
                if (saveData.getUserShopCount(Params.ShopSort.TimeMachineTicket) > 0)
                {
                    WWWForm f = new WWWForm();
                    f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
                    f.AddField("it_TimeMachineUse", 1);
                    wwwHelper.post("ComInsentive_v3", null, true, f);
                }
                else
                {
                    GameObject go_Popup2 = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup2.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "인센티브", "타임머신 티켓이 부족해요\r\n상점으로 이동하시겠습니까?", "확인");
                    go_Popup2.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        OnClickShop();
                    });
                }
            });
            go_Popup.GetComponent<PopupControl>().setOnClickClose(() =>
            {
                tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = true;
            });
        }
    }

    /// <summary>
    /// Only starts the ad. Granting the incentive, or the fallback popup when no ad is available,
    /// comes from the callbacks passed to Initialize in Awake.
    /// </summary>
    void ShowAD()
    {
        adsControl.Show();
    }

    /// <summary>
    /// The capture button is hidden while the capture UI is open and shown again from its close
    /// callback.
    /// </summary>
    public void OnClickCapture()
    {
        audioControl.PlayButtonClick();
        go_CaptureOn.SetActive(false);
        GameObject go_Capture = Instantiate(Resources.Load("Prefabs/UIs/Capture")) as GameObject;
        go_Capture.GetComponent<CaptureControl>().setOnClose(() =>
        {
            go_CaptureOn.SetActive(true);
        });

    }

    /// <summary>
    /// One handler serves both upgrading and founding. Rank -1, or the tutorial state of rank 5
    /// with exactly 800 EXE, may act. Other ranks get a popup naming their rank. Any tutorial
    /// overlay is dismissed first so the popups can be reached.
    /// </summary>
    public void OnClickFunction()
    {
        if (go_Block.activeSelf)
        {
            go_Block.SetActive(false);
            go_ComMakeClose.SetActive(false);
        }
        audioControl.PlayButtonClick();
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 || (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800))
        {
            if (saveData.hasComDataByComPos(it_ComPos))
            {
                SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
                // Upgrade checks run money first, then fame. The new level must not exceed the
                // player's fame, so upgrading a level 9 company needs fame 10 or more. Passing
                // both opens a confirmation that posts ComUpgrade.
                if (comData.lg_ComUpgradeMoney > saveData.getUserData().lg_UserMoney)
                {
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "업그레이드", "현재 가지고 있는 재산이 부족해요ㅜ\r\n내 재산 : " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원" + "\r\n업그레이드 비용 : " + Util.getUnitNumber(comData.lg_ComUpgradeMoney) + " 만원", "확인");
                }
                else if (comData.it_ComLevel + 1 > saveData.getUserDevilkingData().it_UserDevilkingFame)
                {
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "업그레이드", "마왕 명성보다 높은 레벨의 회사로\r\n업그레이드 할 수 없어요\r\n내 명성 : " + saveData.getUserDevilkingData().it_UserDevilkingFame + "\r\n세계정복으로 이동하시겠습니까?", "투자하고 명성 올리기");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        SceneManager.LoadScene("RuleTheWorld");
                    });
                }
                else
                {
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "업그레이드", "<size=50>회사 이름 : " + comData.st_ComName + "</size>" + "\r\n업그레이드 비용 : " + Util.getUnitNumber(comData.lg_ComUpgradeMoney) + " 만원", "확인");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        WWWForm f = new WWWForm();
                        f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
                        wwwHelper.post("ComUpgrade", null, true, f);
                    });
                }
            }
            else
            {
                // Opening the found panel resets the name field and sets it_Area to 0 with the
                // Asia label. It does not reset the arrow objects, which keep whatever state they
                // were left in. In the rank 5 / 800 EXE tutorial state the panel control at child
                // 0/1 is made non-interactable, and in every other case it is interactable.
                if_ComName.text = string.Empty;
                it_Area = 0;
                tx_Area.text = "아시아";
                go_ComMake.SetActive(true);
                go_ComMake.transform.GetChild(0).GetChild(1).GetComponent<Button>().interactable = !(saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800);
            }
        }
        else
        {
            if (saveData.hasComDataByComPos(it_ComPos))
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "설립 불가", "회사 업그레이드는 대표부터 가능해요!\r\n내 직급 : " + Params.getUserDevilkingRank(saveData.getUserDevilkingData().it_UserDevilkingRank), "확인");
            }
            else
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "설립 불가", "회사 설립은 대표부터 가능해요!\r\n내 직급 : " + Params.getUserDevilkingRank(saveData.getUserDevilkingData().it_UserDevilkingRank), "확인");
            }
        }
    }

    /// <summary>
    /// Sale checks in order: the company must not have it_ComSort -1, its current value must be
    /// above 0, and the player must own more than one company. Only then does the confirmation post
    /// ComSell. The server can still refuse with FAIL.
    /// </summary>
    public void OnClickComSell()
    {
        audioControl.PlayButtonClick();
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            if (comData.it_ComSort == -1)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "매각 실패", "마왕이 설립한 회사만 매각 가능해요\r\n<size=35>(회사 설립은 대표부터 가능)</size>", "확인");
            }
            else if (comData.lg_ComCurrentSize == 0)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "매각 실패", "회사 규모가 0인 회사는\r\n매각할 수 없습니다!", "확인");
            }
            else if (saveData.getComList().Length > 1)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "회사 매각", "회사 이름 : " + comData.st_ComName + "\r\n회사 가치 : " + Util.getUnitNumber(comData.lg_ComCurrentSize) + " 만원" + "\r\n회사를 매각하시겠습니까?", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    WWWForm f = new WWWForm();
                    f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
                    wwwHelper.post("ComSell", null, true, f);
                });
            }
            else
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "매각 실패", "마지막 회사는 매각할 수 없습니다", "확인");
            }
        }
    }

    /// <summary>
    /// it_Area changes only while above 0. Landing on 0 hides both left arrows (found and move
    /// panels). Any other result re-shows both right arrows, since the value has left the right
    /// end. Moving right from 4 to 5, then left, gives 4 with both arrow pairs visible.
    /// </summary>
    public void OnClickAreaLeft()
    {
        audioControl.PlayButtonClick();
        if (it_Area != 0)
        {
            it_Area--;
            if (it_Area == 0)
            {
                go_AreaLeft.SetActive(false);
                go_MoveAreaLeft.SetActive(false);
            }
            else if (it_Area != 6)
            {
                go_AreaRight.SetActive(true);
                go_MoveAreaRight.SetActive(true);
            }
            // Both labels are written because it_Area is shared. Whichever panel is open shows the
            // choice, and the other label is reset when its panel opens.
            switch (it_Area)
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tx_Area.text = "아시아";
                    tx_MoveArea.text = "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tx_Area.text = "유럽";
                    tx_MoveArea.text = "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tx_Area.text = "아프리카";
                    tx_MoveArea.text = "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tx_Area.text = "중동";
                    tx_MoveArea.text = "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tx_Area.text = "북아메리카";
                    tx_MoveArea.text = "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tx_Area.text = "남아메리카";
                    tx_MoveArea.text = "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tx_Area.text = "오세아니아";
                    tx_MoveArea.text = "오세아니아";
                    break;
            }
        }
    }

    /// <summary>
    /// Mirror of OnClickAreaLeft. It changes it_Area only below 6, hides the right arrows on
    /// reaching 6, and re-shows the left arrows otherwise.
    /// </summary>
    public void OnClickAreaRight()
    {
        audioControl.PlayButtonClick();
        if (it_Area != 6)
        {
            it_Area++;
            if (it_Area == 6)
            {
                go_AreaRight.SetActive(false);
                go_MoveAreaRight.SetActive(false);
            }
            else if (it_Area != 0)
            {
                go_AreaLeft.SetActive(true);
                go_MoveAreaLeft.SetActive(true);
            }
            switch (it_Area)
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tx_Area.text = "아시아";
                    tx_MoveArea.text = "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tx_Area.text = "유럽";
                    tx_MoveArea.text = "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tx_Area.text = "아프리카";
                    tx_MoveArea.text = "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tx_Area.text = "중동";
                    tx_MoveArea.text = "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tx_Area.text = "북아메리카";
                    tx_MoveArea.text = "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tx_Area.text = "남아메리카";
                    tx_MoveArea.text = "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tx_Area.text = "오세아니아";
                    tx_MoveArea.text = "오세아니아";
                    break;
            }
        }
    }

    /// <summary>
    /// Validation order: an empty name, then more than 8 characters (string.Length counts UTF-16
    /// units, so each Hangul syllable counts as one), then, for rank -1 only, less than 3,000
    /// money. The form sends the current position, the chosen area, sort 0 and the name.
    /// </summary>
    public void OnClickComMake()
    {
        audioControl.PlayButtonClick();
        if (if_ComName.text.Length == 0)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사 이름", "설립할 회사 이름을 입력해 주세요", "확인");
        }
        else if (if_ComName.text.Length > 8)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사 이름", "설립할 회사 이름이 너무 길어요!\r\n최대 8글자까지 가능합니다", "확인");

        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 && saveData.getUserData().lg_UserMoney < 3000)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "재산 부족", "회사 설립을 위한 돈이 부족합니다\r\n회사 설립 비용 3,000 만원", "확인");
        }
        else
        {
            WWWForm f = new WWWForm();
            f.AddField("it_ComPos", it_ComPos + string.Empty);
            f.AddField("it_ComArea", it_Area + string.Empty);
            f.AddField("it_ComSort", 0);
            f.AddField("st_ComName", if_ComName.text + string.Empty);
            wwwHelper.post("ComMake", null, true, f);
        }
    }

    /// <summary>
    /// it_Area was seeded from the company's area in OnClickUseComMove, so confirming without using
    /// the arrows is rejected. Only a changed area posts ComMove.
    /// </summary>
    public void OnClickComMove()
    {
        audioControl.PlayButtonClick();
        SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
        if (it_Area == comData.it_ComArea)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사 지역", "새로운 지역을 선택해주세요", "확인");
        }
        else
        {
            WWWForm f = new WWWForm();
            f.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
            f.AddField("it_ComArea", it_Area + string.Empty);
            wwwHelper.post("ComMove", null, true, f);
        }
    }

    /// <summary>
    /// Both close handlers only fire the Finish trigger. Hiding the panel is left to the animation,
    /// and the shared fields keep their values.
    /// </summary>
    public void OnClickComMoveClose()
    {
        audioControl.PlayButtonClick();
        go_ComMove.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickComMakeClose()
    {
        audioControl.PlayButtonClick();
        go_ComMake.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Opens the staff picker for slot it_ComChr. It first consumes the DraculaActive tutorial
    /// flag: the key is removed, and the dialog's callback sets ChrBuff, which later re-raises the
    /// overlay. The panel opens only when the position has a company. It records the slot and
    /// company index for ComChrSet.
    /// </summary>
    public void ChrSelect(int it_ComChr)
    {
        if (PlayerPrefs.HasKey("DraculaActive"))
        {
            PlayerPrefs.DeleteKey("DraculaActive");
            go_Block.SetActive(false);
            bt_Chr1Select.gameObject.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Dracula, true, 3, () =>
            {
                PlayerPrefs.SetInt("ChrBuff", 1);
            });
        }
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            audioControl.PlayButtonClick();
            go_ChrSelect.SetActive(true);
            this.it_ComChr = it_ComChr;
            Transform tf_UserChrList = go_ChrSelect.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0);
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            it_SelectComIdx = comData.it_ComIdx;
            // bl_ComChrOpen says whether the edited slot is empty. Characters placed nowhere can
            // join only an empty slot.
            bool bl_ComChrOpen = it_ComChr == 1 ? saveData.getComDataByComPos(it_ComPos).it_ComChr1 == -1 : saveData.getComDataByComPos(it_ComPos).it_ComChr2 == -1;
            // Row i of the list stands for Params.ChrSort value i, so the list children must
            // follow the enum order. Owned characters marked active show their stats, and all
            // other rows show placeholders and cannot be picked.
            for (int i = 0; i < tf_UserChrList.childCount; i++)
            {
                Params.ChrSort chrSort = (Params.ChrSort)i;
                if (saveData.hasUserChrDataByChrIdx(chrSort) && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive == 1)
                {
                    tf_UserChrList.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(i, saveData.getUserChrDataByChrIdx(chrSort).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    tf_UserChrList.GetChild(i).GetChild(2).GetComponent<Text>().text = Params.getChrName(chrSort);
                    tf_UserChrList.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>().text = saveData.getUserChrDataByChrIdx(chrSort).it_UserChrLevel + string.Empty;
                    // Speed and acceleration are the base value plus the character's added value.
                    // Fury and luck add the equipped weapon's values only when getWeaponData finds
                    // that weapon.
                    tf_UserChrList.GetChild(i).GetChild(4).GetChild(0).GetComponent<Text>().text = (saveData.getUserChrDataByChrIdx(chrSort).it_ChrMaxSpeed + saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed) + string.Empty;
                    tf_UserChrList.GetChild(i).GetChild(5).GetChild(0).GetComponent<Text>().text = (saveData.getUserChrDataByChrIdx(chrSort).it_ChrAccel + saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddAccel) + string.Empty;
                    if (saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx) == null)
                    {
                        tf_UserChrList.GetChild(i).GetChild(6).GetChild(0).GetComponent<Text>().text = string.Empty + (saveData.getUserChrDataByChrIdx(chrSort).it_ChrFury);
                        tf_UserChrList.GetChild(i).GetChild(7).GetChild(0).GetComponent<Text>().text = string.Empty + (saveData.getUserChrDataByChrIdx(chrSort).it_ChrLucky);
                    }
                    else
                    {
                        tf_UserChrList.GetChild(i).GetChild(6).GetChild(0).GetComponent<Text>().text = string.Empty + (saveData.getUserChrDataByChrIdx(chrSort).it_ChrFury + saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx).it_WeaponFury);
                        tf_UserChrList.GetChild(i).GetChild(7).GetChild(0).GetComponent<Text>().text = string.Empty + (saveData.getUserChrDataByChrIdx(chrSort).it_ChrLucky + saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx).it_WeaponLucky);
                    }
                    // Scans positions 0 to 3. Every existing company first resets the row to a
                    // plain enabled select. A match then sets the final state and breaks: the
                    // current slot offers removal, the other slot of this company is a blocked
                    // colleague, another company's slot is blocked. Without a match, the row keeps
                    // whatever the last company scanned left.
                    for (int j = 0; j <= 3; j++)
                    {
                        if (saveData.hasComDataByComPos(j))
                        {
                            SaveData.ComData comData2 = saveData.getComDataByComPos(j);
                            int it_ChrIdx1 = saveData.hasUserChrDataByUserChrIdx(comData2.it_ComChr1) ? saveData.getUserChrDataByUserChrIdx(comData2.it_ComChr1).it_ChrIdx : -1;
                            int it_ChrIdx2 = saveData.hasUserChrDataByUserChrIdx(comData2.it_ComChr2) ? saveData.getUserChrDataByUserChrIdx(comData2.it_ComChr2).it_ChrIdx : -1;
                            tf_UserChrList.GetChild(i).GetChild(1).gameObject.SetActive(false);
                            tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = true;
                            tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "선택";
                            if (comData.it_ComIdx == comData2.it_ComIdx)
                            {
                                tf_UserChrList.GetChild(i).GetChild(1).gameObject.SetActive(true);
                                if (it_ComChr == 1 && it_ChrIdx1 == i || it_ComChr == 2 && it_ChrIdx2 == i)
                                {
                                    tf_UserChrList.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = "현재 선택";
                                    tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = true;
                                    tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "회사에서 빼기";
                                    break;
                                }
                                else if (it_ComChr == 1 && it_ChrIdx2 == i || it_ComChr == 2 && it_ChrIdx1 == i)
                                {
                                    tf_UserChrList.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = "회사 동료";
                                    tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = false;
                                    tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "선택 불가";
                                    break;
                                }
                            }
                            else
                            {
                                if (it_ChrIdx1 == i || it_ChrIdx2 == i)
                                {
                                    tf_UserChrList.GetChild(i).GetChild(1).gameObject.SetActive(true);
                                    tf_UserChrList.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = "다른 회사";
                                    tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = false;
                                    tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "선택 불가";
                                    break;
                                }
                                tf_UserChrList.GetChild(i).GetChild(1).gameObject.SetActive(false);
                                if (bl_ComChrOpen)
                                {
                                    tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = true;
                                    tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "회사 입사";
                                }
                                else
                                {
                                    tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = false;
                                    tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "선택 불가";
                                }
                            }
                        }
                    }
                }
                else
                {
                    tf_UserChrList.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                    tf_UserChrList.GetChild(i).GetChild(1).gameObject.SetActive(false);
                    tf_UserChrList.GetChild(i).GetChild(2).GetComponent<Text>().text = "???";
                    tf_UserChrList.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>().text = "-";
                    tf_UserChrList.GetChild(i).GetChild(4).GetChild(0).GetComponent<Text>().text = "-";
                    tf_UserChrList.GetChild(i).GetChild(5).GetChild(0).GetComponent<Text>().text = "-";
                    tf_UserChrList.GetChild(i).GetChild(6).GetChild(0).GetComponent<Text>().text = "-";
                    tf_UserChrList.GetChild(i).GetChild(7).GetChild(0).GetComponent<Text>().text = "-";
                    tf_UserChrList.GetChild(i).GetChild(8).GetComponent<Button>().interactable = false;
                    tf_UserChrList.GetChild(i).GetChild(8).GetChild(0).GetComponent<Text>().text = "선택 불가";
                }
            }
        }
    }

    /// <summary>
    /// it_ChrIdx is the row index, so a Params.ChrSort value. If that character already fills the
    /// edited slot, the click removes it for a severance fee. Otherwise the owned character is
    /// assigned. Both requests use it_SelectComIdx and it_ComChr recorded by ChrSelect.
    /// </summary>
    public void ComChrSet(int it_ChrIdx)
    {
        audioControl.PlayButtonClick();
        SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
        Params.ChrSort chrSort = (Params.ChrSort)it_ChrIdx;
        int it_ComChrIdx1 = saveData.hasUserChrDataByUserChrIdx(comData.it_ComChr1) ? saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx : -1;
        int it_ComChrIdx2 = saveData.hasUserChrDataByUserChrIdx(comData.it_ComChr2) ? saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx : -1;
        if ((it_ComChr == 1 && it_ComChrIdx1 == it_ChrIdx) || (it_ComChr == 2 && it_ComChrIdx2 == it_ChrIdx))
        {
            // The fee is 3% of current value with integer division. A company worth 10,050 costs
            // 301. Removal needs money strictly above the fee, so money equal to it is refused.
            long lg_Price = 3 * comData.lg_ComCurrentSize / 100;
            if (saveData.getUserData().lg_UserMoney > lg_Price)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "퇴직금", "마왕군에게 퇴직금을 주어야 해요~!\r\n퇴직금 " + Util.getUnitNumber(lg_Price) + "만원", "퇴직금 주기");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    WWWForm f = new WWWForm();
                    f.AddField("it_ComIdx", it_SelectComIdx + string.Empty);
                    f.AddField("it_ComChr", it_ComChr + string.Empty);
                    // Sends -1 as the character index to mean an empty slot, matching the -1 the
                    // display code treats as empty.
                    f.AddField("it_UserChrIdx", -1);
                    wwwHelper.post("ComChrSet", null, true, f);
                });
            }
            else
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "퇴직금 부족", "마왕군에게 퇴직금을 줄\r\n재산이 부족하네요...\r\n현재 재산 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원" + "\r\n퇴직금 " + Util.getUnitNumber(lg_Price) + "만원", "확인");
            }
        }
        else
        {
            if (saveData.hasUserChrDataByChrIdx(chrSort))
            {
                WWWForm f = new WWWForm();
                f.AddField("it_ComIdx", it_SelectComIdx + string.Empty);
                f.AddField("it_ComChr", it_ComChr + string.Empty);
                f.AddField("it_UserChrIdx", saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrIdx + string.Empty);
                wwwHelper.post("ComChrSet", null, true, f);
            }
        }
    }

    /// <summary>
    /// Locks both arrows and all of the current panel's buttons so nothing acts on the wrong
    /// company during the slide. It fills the preview, then moves it_ComPos and starts the
    /// animation. FinishChange re-enables the arrows and redraws, which restores the panel's
    /// buttons.
    /// </summary>
    public void OnClickLeft()
    {
        audioControl.PlayButtonClick();
        if (it_ComPos != 0)
        {
            go_Left.GetComponent<Button>().interactable = false;
            go_Right.GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(2).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(3).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(7).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(10).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(11).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(13).GetComponent<Button>().interactable = false;
            setNextCom(-1);
            it_ComPos--;
            tf_Com.GetComponent<Animator>().SetTrigger("Left");
        }
    }

    /// <summary>
    /// Same as OnClickLeft in the other direction. The position cannot pass 3.
    /// </summary>
    public void OnClickRight()
    {
        audioControl.PlayButtonClick();
        if (it_ComPos != 3)
        {
            go_Left.GetComponent<Button>().interactable = false;
            go_Right.GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(2).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(3).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(7).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(10).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(11).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(12).GetComponent<Button>().interactable = false;
            tf_CurrentCom.GetChild(13).GetComponent<Button>().interactable = false;
            setNextCom(1);
            it_ComPos++;
            tf_Com.GetComponent<Animator>().SetTrigger("Right");
        }
    }

    /// <summary>
    /// Hides the arrow at an end (position 0 or 3), re-enables both arrows, and redraws
    /// tf_CurrentCom for the new position.
    /// </summary>
    public void FinishChange()
    {
        if (it_ComPos == 0)
        {
            go_Left.SetActive(false);
            go_Right.SetActive(true);
        }
        else if (it_ComPos == 3)
        {
            go_Left.SetActive(true);
            go_Right.SetActive(false);
        }
        else
        {
            go_Left.SetActive(true);
            go_Right.SetActive(true);
        }
        go_Left.GetComponent<Button>().interactable = true;
        go_Right.GetComponent<Button>().interactable = true;
        setCurrentCom();
    }

    /// <summary>
    /// Closing through this handler plays the Finish animation. If the ChrBuff tutorial key is set,
    /// it raises the block overlay and moves bt_Back onto it, so the back button stays reachable
    /// above the overlay.
    /// </summary>
    public void ChrSelectClose()
    {
        audioControl.PlayButtonClick();
        go_ChrSelect.GetComponent<Animator>().SetTrigger("Finish");
        if (PlayerPrefs.HasKey("ChrBuff"))
        {
            go_Block.SetActive(true);
            bt_Back.transform.SetParent(go_Block.transform);
        }
    }

    /// <summary>
    /// Closes the level-up panel opened by the ComMake tutorial reply and continues with the
    /// State16 dialog.
    /// </summary>
    public void OnClickLevelUpConfirm()
    {
        go_LevelUp.GetComponent<Animator>().SetTrigger("Finish");
        GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State16, false, 0, null);
    }

    /// <summary>
    /// Handles every reply for this screen, matched by endpoint name. Each reply body is parsed as
    /// JSON with Header.Code (compared with WWWHelper constants), an optional Header.Message and a
    /// Data object. Most branches write the result into SaveData and then call setCurrentCom so the
    /// panel matches.
    /// </summary>
    void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        if (st_Url == "TutorialWatch")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserTutorialWatch = (int)jo_Result["Data"]["it_UserTutorialWatch"];
            }
        }
        else if (st_Url == "CooperationData")
        {
            // Does not check Header.Code. It deletes the refresh flag, replaces the cooperation
            // list and redraws so the friend slot reflects the new data.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            PlayerPrefs.DeleteKey("it_CooperationRefresh");
            saveData.setCooperationList(jo_Result["Data"]["ja_CooperationList"].ToString());
            setCurrentCom();
        }
        else if (st_Url == "CooperationList")
        {
            // Stores the cooperation list, enables bt_Function and the right arrow, redraws, and
            // starts another ComTimer chain. The rank 5 / watch step 7 tutorial dialog and the
            // notification post are triggered from here too.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                jo_CooperationList = (JObject)jo_Result["Data"]["jo_CooperationList"];
                bt_Function.interactable = true;
                go_Right.SetActive(true);
                setCurrentCom();
                StartCoroutine("ComTimer");
                if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserData().it_UserTutorialWatch == 7)
                {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State7, false, 2, null);
                }
                if (bl_ComBoostNotif || bl_ComMoveNotif)
                {
                    wwwHelper.post("NotifComManage", null, true, null);
                }
            }
        }
        else if (st_Url == "NotifComManage")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getNotifData().it_NotifComBoostCount = 0;
            }
        }
        else if (st_Url == "ComMake")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // On success the found panel is swapped for its closing object. The optional
                // it_UserTutorialWatch field marks the tutorial founding: the server then also
                // returns the new rank, EXE, max EXE and devil gold, and the level-up panel with
                // its reward text is shown.
                go_ComMakeClose.SetActive(true);
                go_ComMake.SetActive(false);
                if (((JObject)jo_Result["Data"]).TryGetValue("it_UserTutorialWatch", out JToken jt_UserTutorialWatch))
                {
                    saveData.getUserData().it_UserTutorialWatch = (int)jt_UserTutorialWatch;
                    saveData.getUserDevilkingData().it_UserDevilkingRank = (int)jo_Result["Data"]["it_UserDevilkingRank"];
                    saveData.getUserDevilkingData().it_UserDevilkingEXE = (int)jo_Result["Data"]["it_UserDevilkingEXE"];
                    saveData.getUserDevilkingData().it_UserDevilkingMaxEXE = (int)jo_Result["Data"]["it_UserDevilkingMaxEXE"];
                    saveData.getUserData().it_UserDevilGold = (int)jo_Result["Data"]["it_UserDevilGold"];
                    audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
                    audioControl.setSubLoop(false);
                    go_LevelUp.SetActive(true);
                    go_LevelUp.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "마계석 " + (int)jo_Result["Data"]["it_LevelUpDevilGold"] + "개";
                    go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/RuleTheWorld", typeof(Sprite)) as Sprite;
                    go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "세계정복 개방!";
                    ps_LeveUpFlower.Play(true);
                }
                // The company list is replaced as a whole from the reply, not patched, so the new
                // company picks up whatever values the server assigned before setCurrentCom draws
                // it.
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
                saveData.setComList(jo_Result["Data"]["ja_ComList"].ToString());
                setCurrentCom();
                saveData.getUserData().it_UserComCount++;
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.FULL)
            {
                saveData.setComList(jo_Result["Data"]["ja_ComList"].ToString());
                setCurrentCom();
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사 동기화", "설립한 회사가 이미 최대치입니다", "확인");
            }
        }
        else if (st_Url == "ComSell")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // A successful sale removes the company, updates money and the highest level sold,
                // redraws the now empty position and plays the coin effect. NOT_EXISTS removes a
                // company the server no longer has. FAIL is the server's last-company refusal.
                saveData.removeComData((int)jo_Result["Data"]["it_ComIdx"]);
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
                saveData.getUserData().it_UserComSellMaxLevel = (int)jo_Result["Data"]["it_UserComSellMaxLevel"];
                setCurrentCom();
                StartCoroutine("CoinControl");
                saveData.getUserData().it_UserComSellCount++;
            }
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                saveData.removeComData((int)jo_Result["Data"]["it_ComIdx"]);
                setCurrentCom();
            }
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.FAIL)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "매각 실패", "마지막 회사는 매각할 수 없습니다", "확인");
            }
        }
        else if (st_Url == "ComUpgrade")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Each field is written through a fresh lookup by it_ComIdx. The play count is
                // reset to 0 on upgrade, and money is replaced by the server's figure.
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComLevel = (int)jo_Result["Data"]["it_ComLevel"];
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).lg_ComMaxSize = (long)jo_Result["Data"]["lg_ComMaxSize"];
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).lg_ComCurrentSize = (long)jo_Result["Data"]["lg_ComCurrentSize"];
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).lg_ComPay = (long)jo_Result["Data"]["lg_ComPay"];
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).lg_ComUpgradeMoney = (long)jo_Result["Data"]["lg_ComUpgradeMoney"];
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComPlayCount = 0;
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
                setCurrentCom();
                audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
                ps_LeveUpFlower.Play();
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "업그레이드", "업그레이드 완료!\r\n회사 레벨 " + saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComLevel, "확인");
                // it_UserComLevel30Count grows only when a company lands exactly on level 30. The
                // max-level record rises only when exceeded.
                if (saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComLevel == 30)
                {
                    saveData.getUserData().it_UserComLevel30Count++;
                }
                if (saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComLevel > saveData.getUserData().it_UserComMaxLevel)
                {
                    saveData.getUserData().it_UserComMaxLevel = saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComLevel;
                }
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS && jo_Result["Header"]["Message"].ToString() == "Com Not Exists")
            {
                saveData.removeComData((int)jo_Result["Data"]["it_ComIdx"]);
                setCurrentCom();
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS && jo_Result["Header"]["Message"].ToString() == "Money Not Exists")
            {
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "재산 부족", "회사를 업그레이드 시키기 위한\r\n재산이 부족합니다\r\n현재 재산 : " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + " 만원", "확인");
            }
        }
        else if (st_Url == "ComBoost")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // The server returns the new boost start time and the remaining item count. Both
                // are stored, and the redraw then shows the one-hour countdown.
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).dt_ComBoostTime = (string)jo_Result["Data"]["dt_ComBoostTime"];
                saveData.setUserShopCount(Params.ShopSort.ComBoost, (int)jo_Result["Data"]["it_ShopCount"]);
                tx_ComBoostCount.text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
                setCurrentCom();
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                if (jo_Result["Header"]["Message"].ToString() == "Com Not Exists")
                {
                    saveData.removeComData((int)jo_Result["Data"]["it_ComIdx"]);
                    setCurrentCom();
                }
                else if (jo_Result["Header"]["Message"].ToString() == "UserShop Not Exists")
                {
                    // A reply that the item is missing sets the local count to 0, so the next
                    // click goes straight to the shop offer without another request.
                    saveData.setUserShopCount(Params.ShopSort.ComBoost, 0);
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "아이템 부족", "회사 부스터가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        OnClickShop();
                    });
                }
            }
        }
        else if (st_Url == "ComMove")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // A successful move closes the panel and stores the area and item count from the
                // server. A missing company or item is handled the same way as for ComBoost.
                go_ComMove.SetActive(false);
                saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComArea = (int)jo_Result["Data"]["it_ComArea"];
                saveData.setUserShopCount(Params.ShopSort.ComMove, (int)jo_Result["Data"]["it_ShopCount"]);
                tx_ComMoveCount.text = saveData.getUserShopCount(Params.ShopSort.ComMove) + string.Empty;
                setCurrentCom();
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                if (jo_Result["Header"]["Message"].ToString() == "Com Not Exists")
                {
                    saveData.removeComData((int)jo_Result["Data"]["it_ComIdx"]);
                    setCurrentCom();
                }
                else if (jo_Result["Header"]["Message"].ToString() == "UserShop Not Exists")
                {
                    saveData.setUserShopCount(Params.ShopSort.ComMove, 0);
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "아이템 부족", "회사 이전 아이템이 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        OnClickShop();
                    });
                }
            }
        }
        else if (st_Url == "ComChrSet")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // it_ComChrBefore is present when the character moved from another company. That
                // company's old slot is set to -1 first, so the same character is not shown in two
                // places.
                if (((JObject)jo_Result["Data"]).TryGetValue("it_ComChrBefore", out JToken jt_ComChrBefore))
                {
                    int it_ComChrBefore = (int)jt_ComChrBefore;
                    if (it_ComChrBefore == 1)
                    {
                        saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdxBefore"]).it_ComChr1 = -1;
                    }
                    if (it_ComChrBefore == 2)
                    {
                        saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdxBefore"]).it_ComChr2 = -1;
                    }
                }
                // it_ComChr picks the slot, and it_UserChrIdx is -1 after a removal. The picker
                // closes, and the ChrBuff tutorial overlay is raised again as in ChrSelectClose.
                int it_ComChr = (int)jo_Result["Data"]["it_ComChr"];
                if (it_ComChr == 1)
                {
                    saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComChr1 = (int)jo_Result["Data"]["it_UserChrIdx"];
                }
                if (it_ComChr == 2)
                {
                    saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComChr2 = (int)jo_Result["Data"]["it_UserChrIdx"];
                }
                go_ChrSelect.SetActive(false);
                setCurrentCom();
                if (PlayerPrefs.HasKey("ChrBuff"))
                {
                    go_Block.SetActive(true);
                    bt_Back.transform.SetParent(go_Block.transform);
                }
            }
        }
        else if (st_Url == "ComInsentive_v3")
        {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Daily mission fields arrive only with dt_UserDailyMissionTime and are copied
                // together. The insentive mission counter is updated on every success.
                if (((JObject)jo_Result["Data"]).TryGetValue("dt_UserDailyMissionTime", out JToken jt_UserDailyMissionTime))
                {
                    saveData.getUserData().dt_UserDailyMissionTime = (string)jt_UserDailyMissionTime;
                    saveData.getUserData().it_UserDailyMissionRun = (int)jo_Result["Data"]["it_UserDailyMissionRun"];
                    saveData.getUserData().it_UserDailyMissionCombo = (int)jo_Result["Data"]["it_UserDailyMissionCombo"];
                    saveData.getUserData().it_UserDailyMissionPVE = (int)jo_Result["Data"]["it_UserDailyMissionPVE"];
                    saveData.getUserData().it_UserDailyMissionRuleTheWorld = (int)jo_Result["Data"]["it_UserDailyMissionRuleTheWorld"];
                    saveData.getUserData().it_UserDailyMissionIdx = (int)jo_Result["Data"]["it_UserDailyMissionIdx"];
                }
                saveData.getUserData().it_UserDailyMissionInsentive = (int)jo_Result["Data"]["it_UserDailyMissionInsentive"];
                StartCoroutine("CoinControl");
                // The server returns updated buff counts for the characters involved. These change
                // the Dragon cool-down reduction on the next redraw.
                JArray ja_UserChrBuffCountList = (JArray)jo_Result["Data"]["ja_UserChrBuffCountList"];
                for (int i = 0; i < ja_UserChrBuffCountList.Count; i++)
                {
                    saveData.getUserChrDataByUserChrIdx((int)ja_UserChrBuffCountList[i]["it_UserChrIdx"]).it_UserChrBuffCount = (int)ja_UserChrBuffCountList[i]["it_UserChrBuffCount"];
                }
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
                // Only companies with it_ComSort 0 grow in value. They receive the new value, taxi
                // tickets (or a note that the maximum is held) and the new refresh time. Other
                // companies show only the payout and get the new refresh time.
                if (saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).it_ComSort == 0)
                {
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    if ((int)jo_Result["Data"]["it_NewTaxiTicket"] > 0)
                    {
                        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "<size=50>인센티브를 받았습니다~!</size>\r\n인센티브 " + Util.getUnitNumber((long)jo_Result["Data"]["lg_ComIncentive"]) + " 만원\r\n회사 규모 " + Util.getUnitNumber((long)jo_Result["Data"]["lg_ComCurrentSize"]) + " 만원\r\n택시 이용권 " + (int)jo_Result["Data"]["it_NewTaxiTicket"] + "개 획득!", "확인");
                    }
                    else
                    {
                        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "<size=50>인센티브를 받았습니다~!</size>\r\n인센티브 " + Util.getUnitNumber((long)jo_Result["Data"]["lg_ComIncentive"]) + " 만원\r\n회사 규모 " + Util.getUnitNumber((long)jo_Result["Data"]["lg_ComCurrentSize"]) + " 만원\r\n택시 이용권이 최대량입니다!", "확인");
                    }
                    saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).dt_ComRefreshTime = (string)jo_Result["Data"]["dt_ComRefreshTime"];
                    saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).lg_ComCurrentSize = (long)jo_Result["Data"]["lg_ComCurrentSize"];
                    saveData.getUserData().it_UserTaxiTicket = (int)jo_Result["Data"]["it_UserTaxiTicket"];
                }
                else
                {
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "<size=50>인센티브를 받았습니다~!</size>\r\n인센티브 " + Util.getUnitNumber((long)jo_Result["Data"]["lg_ComIncentive"]) + " 만원", "확인");
                    saveData.getComDataByComIdx((int)jo_Result["Data"]["it_ComIdx"]).dt_ComRefreshTime = (string)jo_Result["Data"]["dt_ComRefreshTime"];
                }
                if (((JObject)jo_Result["Data"]).TryGetValue("it_UserTimeMachineCount", out JToken jt_UserTimeMachineCount))
                {
                    saveData.setUserShopCount(Params.ShopSort.TimeMachineTicket, (int)jt_UserTimeMachineCount);
                }
                setCurrentCom();
                // Turns the EventSystem back on and re-enables bt_Back, the button the first ad
                // callback in Awake disabled.
                eventSystem.enabled = true;
                bt_Back.interactable = true;
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.LACK)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "아직 인센티브를 받을 수 있는\r\n시간이 아니에요", "확인");
            }
            else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                if ((int)jo_Result["Data"]["it_TimeMachineUse"] == 1)
                {
                    saveData.setUserShopCount(Params.ShopSort.TimeMachineTicket, 0);
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "타임머신 티켓이 부족해요!", "확인");
                }
                else if ((int)jo_Result["Data"]["it_TimeMachineUse"] == 2)
                {
                    saveData.getUserData().dt_UserADFreeFinishTime = string.Empty;
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "인센티브", "광고 프리패스 기간이\r\n종료되었습니다", "확인");
                }
            }
        }
    }

    /// <summary>
    /// Plays the purchase sound, then after 0.6 seconds the coin-rain sound with the coin prefab
    /// placed 350 units below tf_UI's origin. The coin object is destroyed after 4 seconds. The
    /// sale and incentive success branches start it by name.
    /// </summary>
    IEnumerator CoinControl()
    {
        audioControl.SubPlayEffectSound(Params.AudioClip.Purchase);
        yield return new WaitForSeconds(0.6f);
        audioControl.SubPlayEffectSound(Params.AudioClip.CoinRain);
        GameObject go_Coin = Instantiate(oj_Coin) as GameObject;
        go_Coin.transform.SetParent(tf_UI);
        go_Coin.transform.localPosition = new Vector2(0, -350f);
        yield return new WaitForSeconds(4);
        Destroy(go_Coin);
    }
}
