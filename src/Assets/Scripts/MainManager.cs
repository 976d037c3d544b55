/*
 * Drives the main lobby screen. On start it reads the shared save data and fills the money, rank,
 * fatigue, devil-point and main-character displays. It then runs at most one branch of a long
 * tutorial or guide chain, picked from the stored rank, EXE value and tutorial step. It also
 * queues one-off popups for attendance rewards, stored push data, an unfinished purchase and
 * update notes. A one-second coroutine that restarts itself keeps fatigue decay, the RuleTheWorld
 * buff button, the daily-mission reset and the six-hour card timer current. Button handlers open
 * panels or confirmation popups and post named requests through WWWHelper; OnHttpRequest,
 * subscribed in Start and removed in OnDestroy, matches each reply by that name, writes its fields
 * into SaveData and refreshes labels, badges and lists.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Most lookups below reach UI pieces through fixed GetChild indices (for example child 7 of the
/// daily card panel holds the timer labels, child 9 the info view), so reordering children in the
/// scene hierarchy silently changes which object each handler touches.
/// </summary>
public class MainManager : MonoBehaviour {

    /// <summary>
    /// Static handle to the running instance. It is assigned in Start rather than Awake, so code
    /// that reads it before this object's Start has run does not get this instance.
    /// </summary>
    public static MainManager mainManager;
    /// <summary>
    /// The go_Notif* objects are badges whose visibility setNotifNum sets from a count, where only
    /// zero versus non-zero matters. Most other panels here are opened with SetActive(true) and
    /// closed by firing a "Finish" trigger on their own Animator rather than being deactivated
    /// directly.
    /// </summary>
    public GameObject go_NotifProfile, go_NotifChr, go_NotifShop, go_NotifCom, go_NotifFriend, go_NotifFatigueRecovery, go_NotifRanking, go_NotifPrepareToGo,
        go_Data, go_ModeSelect, go_NotifEvent, go_NotifDailyMission, go_NotifEeventRefresh, go_RuleTheWorldBuff, go_NotifCard, go_MainChr, go_Setup,
        go_Block, go_Chr, go_Com, go_PrepareToWork, go_PrepareToPVE, go_Profile, go_RuleTheWorld, go_DevilPosition, go_CaptureOn, go_Attendance,
        go_DailyMission, go_Flower, go_Event, go_Story, go_Mission, go_Rank, go_Credit, go_SignOut, go_QA, go_DailyCard, go_AllAssetList;
    /// <summary>
    /// rt_Background is the parent given to every shop instance created here; rt_RankIcon is placed
    /// once in Start on a straight line driven by the devilking rank.
    /// </summary>
    public RectTransform rt_Background, rt_RankIcon;
    /// <summary>
    /// Each child of tf_AttendanceList is one reward slot, filled by position from the comma lists
    /// in Start: the child's Image takes the icon, its child 0 takes the label and its child 1
    /// carries the Animator for the claimed state. tf_EventList is emptied and refilled by
    /// setEventList.
    /// </summary>
    public Transform tf_UI, tf_AttendanceList, tf_EventList;
    /// <summary>
    /// tx_UserDevilkingName and tx_SignOutReason are read as typed input by the sign-out
    /// confirmation, and their lengths must be non-zero before the request is posted.
    /// </summary>
    public Text tx_Money, tx_MoneyShadow, tx_Position, tx_Fatigue, tx_FatigueRecovery, tx_FatigueTime,
        tx_TwitterSyncTime, tx_FacebookSyncTime, tx_Data, tx_UserId, tx_DevilGold, tx_AttendanceTitle, tx_MissionCapter, tx_Mission,
        tx_UserDevilkingName, tx_SignOutReason, tx_UserDevilPoint;
    /// <summary>
    /// im_Fatigue.fillAmount is fatigue divided by 100, so 30 fatigue shows a 0.3 fill;
    /// im_DailyMissionGage shows the share of the seven daily goals reached.
    /// </summary>
    public Image im_Fatigue, im_DevilPosition, im_DailyMissionGage;
    /// <summary>
    /// tf_MissionList holds the seven daily goal rows in the fixed order used by setDailyMission
    /// (run 10, run 30, combo 10, combo 25, PVE 5, RuleTheWorld 1, Insentive 10).
    /// tf_UserMissionList holds the reward slots that unlock in index order.
    /// </summary>
    public Transform[] tf_MissionList, tf_UserMissionList;
    public Button bt_DailyMissionGet, bt_EventItemReceive;
    public SceneChangeControl sceneChangeControl;
    public Animator am_Mission;
    /// <summary>
    /// Turned off while a CardSelect request is in flight and turned back on as soon as its reply
    /// arrives, so no UI input reaches the scene in between.
    /// </summary>
    public EventSystem eventSystem;
    public SpeachControl speachControl;
    /// <summary>
    /// Cached SaveData instance shared with the rest of the game. Reply handlers write into it and
    /// every display here reads from it, so labels only change when code here rewrites them after a
    /// write.
    /// </summary>
    private SaveData saveData;
    /// <summary>
    /// Badge counts rebuilt by setNotif; each feeds setNotifNum, which only turns the badge on or
    /// off.
    /// </summary>
    private int it_NotifProfileNum, it_NotifChrNum, it_NotifShopNum, it_NotifComNum, it_NotifFriendNum, it_NotifFatigueRecoveryNum, it_NotifRankingNum, it_NotifPrepareToGo;
    /// <summary>
    /// Shared request helper. post takes a name, and the reply arrives through the OnHttpRequest
    /// event tagged with that same name, which is how the handler at the end of the class tells
    /// replies apart.
    /// </summary>
    private WWWHelper wwwHelper;
    private AudioControl audioControl;
    /// <summary>
    /// Prefabs loaded once in Start and instantiated on demand: a shop window, and one row per
    /// event in setEventList.
    /// </summary>
    private UnityEngine.Object oj_Shop, oj_EventItem;
    /// <summary>
    /// Fatigue after time decay, as last computed by FatigueTimeChange. OnClickMode allows a run
    /// only at 90 or below and OnClickFatigueRecovery acts only above 0, so both read this cache
    /// instead of the raw saved value.
    /// </summary>
    private int it_NowUserFatigue;
    /// <summary>
    /// Holds the popup opened by the Android back key so holding the key does not stack copies.
    /// OnClickRuleTheWorldBoost also stores its popup here, so while that reference is live the
    /// back key opens nothing.
    /// </summary>
    private GameObject pp_Quit;
    /// <summary>
    /// bl_CardRefresh is set when the automatic card refresh animation starts and is not cleared
    /// anywhere in this class. bl_CardSelect blocks a second card pick until the CardSelect reply
    /// resets it.
    /// </summary>
    private bool bl_CardRefresh, bl_CardSelect;

    /// <summary>
    /// Empty, so all setup, including the static handle, waits for Start.
    /// </summary>
    private void Awake() {
        
    }
    // Use this for initialization
    void Start () {
        // Assigned here before anything else so callbacks created further down can already reach
        // this instance through the static field.
        mainManager = this;
        // Loaded once so later shop and event-row creation only instantiates and does not reload
        // from Resources.
        oj_Shop = Resources.Load("Prefabs/UIs/Shop");
        oj_EventItem = Resources.Load("Prefabs/UIs/EventItem");

        // An audio object surviving from an earlier scene is found by its clone name and reused,
        // so a second copy is not created. Only a newly created one has DontDestory called on it.
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null) {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        } else {
            audioControl = go_Audio.GetComponent<AudioControl>();
        }

        // The main theme is restarted only when a different base clip is set or nothing is
        // playing, so coming back to this scene with the theme already running does not restart
        // it.
        if(audioControl.getBaseAudioClip() != Params.AudioClip.Main || !audioControl.isBasePlaying()) {
            audioControl.PlayBGM(Params.AudioClip.Main);
        }

        // The reply handler is attached before any request in this method is posted, so replies to
        // NotifMain or TutorialWatch sent from here still reach OnHttpRequest.
        saveData = SaveData.Instance();
        wwwHelper = WWWHelper.Instance;
        wwwHelper.OnHttpRequest += OnHttpRequest;
        // Started by name; the coroutine restarts itself by the same name after each one-second
        // wait, which keeps the periodic refresh going for the life of this object.
        StartCoroutine("FatigueTime");
        // Runs before the labels below are set. It reads notification data, character buff and
        // company timers to decide every badge, including the card badge.
        setNotif();
        RuleTheWorldBuffTimeChange();
        // Money is shown through Util.getUnitNumber with a unit suffix, on both the label and its
        // shadow copy; every later money refresh in this class updates the two labels together.
        tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
        tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
        // Rank takes priority, then percentile, then a "not yet" label. lg_UserRank is zero-based,
        // so a stored 4 shows as 5; a position of 0.1234 shows as 12.3 after multiplying by 100
        // and keeping one decimal.
        if (saveData.getUserData().lg_UserRank != -1) {
            tx_Position.text = "상위 " + (saveData.getUserData().lg_UserRank + 1) + "위";
        } else if(saveData.getUserData().fl_UserPosition != -1) {
            tx_Position.text = "상위 " + Util.getFloatNumber(saveData.getUserData().fl_UserPosition * 100, 1) + "%";
        } else {
            tx_Position.text = "투자 전";
        }
        // A devil rank of -1 hides the rank icon and shows a "not joined" label; otherwise the
        // icon comes from the rank and the points are cut to an integer, so 153.8 shows as 153.
        if(saveData.getUserData().it_UserDevilRank == -1) {
            im_DevilPosition.gameObject.SetActive(false);
            tx_UserDevilPoint.text = "참가 전";
        } else {
            im_DevilPosition.gameObject.SetActive(true);
            im_DevilPosition.sprite = Resources.Load(Params.getDevilRankIconPath(saveData.getUserData().it_UserDevilRank), typeof(Sprite)) as Sprite;
            tx_UserDevilPoint.text = (int)saveData.getUserData().db_UserDevilPoint + "점";
        }
        // The fatigue-recovery item count and devil gold use the same "x N" form that the shop and
        // reply callbacks rewrite later.
        tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
        tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
        tx_UserId.text = saveData.getUserData().st_UserId;
        // Both lists are built from the current save data before any tutorial branch runs, so
        // event rows and mission progress are in place when dialogs appear.
        setEventList();
        setDailyMission();
        // Rank -1 skips both locks. Rank 0 swaps the character button to a locked icon and shows
        // its child 1; ranks 0 and 1 do the same for the company button. These match the rank
        // checks in OnClickSceneLoad that open the rank panel instead of loading Chr2 or ComEdit.
        if(saveData.getUserDevilkingData().it_UserDevilkingRank != -1) {
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0) {
                go_Chr.GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/ChrYet", typeof(Sprite)) as Sprite;
                go_Chr.transform.GetChild(1).gameObject.SetActive(true);
            } 
            if (saveData.getUserDevilkingData().it_UserDevilkingRank < 2) {
                go_Com.GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/ComYet", typeof(Sprite)) as Sprite;
                go_Com.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        // With no main character chosen (-1) the sprite is the devilking: a skin path built from
        // character -1 and the devilking skin when rank is -1, otherwise the picture for the
        // current rank. A chosen character uses its own skin sprite and a per-character horizontal
        // pivot.
        if (saveData.getUserData().it_UserChrMain == -1) {
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1) {
                go_MainChr.GetComponent<Image>().sprite = Resources.Load(Params.getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
            } else {
                go_MainChr.GetComponent<Image>().sprite = Resources.Load(Params.getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
            }
        } else {
            go_MainChr.GetComponent<Image>().sprite = Resources.Load(Params.getSkinPath(saveData.getUserData().it_UserChrMain, saveData.getUserChrDataByChrIdx((Params.ChrSort)saveData.getUserData().it_UserChrMain).it_UserChrSkinIdx), 
                typeof(Sprite)) as Sprite;
            go_MainChr.GetComponent<RectTransform>().pivot = new Vector2(Params.getMainSkinPivot(saveData.getUserData().it_UserChrMain), 0.5f);
        }
        // Starts the character's speech right away, which also disables the character button for
        // two seconds through the Speach coroutine.
        OnClickMainChr();
        // The icon sits on a line from the rank: x = rank × 198.5/6 − 223 and y = rank × 369.6/6 −
        // 173. Rank 3 gives about (−123.75, 11.8); rank −1 lands further down-left at about
        // (−256.08, −234.6).
        rt_RankIcon.anchoredPosition = new Vector2(saveData.getUserDevilkingData().it_UserDevilkingRank * (198.5f / 6) - 223, saveData.getUserDevilkingData().it_UserDevilkingRank * (369.6f / 6) - 173);
        // Start of the tutorial chain. Each branch needs an exact devilking rank, often an exact
        // EXE value, and an exact it_UserTutorialWatch step, and only the first match runs. The
        // main character is hidden while the dialog plays and shown again in its callback. That
        // callback then either moves a button under go_Block after activating it, posts
        // TutorialWatch with the step number, or starts a mission banner whose closing continues
        // in OnCLickMission.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0 && saveData.getUserData().it_UserTutorialWatch == 1) {
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, 0, () => {
                go_MainChr.SetActive(true);
                go_Block.SetActive(true);
                go_PrepareToWork.transform.SetParent(go_Block.transform);
            });
        } else if(saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserData().it_UserTutorialWatch == 1) {
            // Rank 1, step 1: after the dialog, the mission banner opens; closing it runs the
            // matching branch of OnCLickMission, which moves go_Chr under go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, 12, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 1", "세계정복의 시작! 정직원이 되자!");
            });
        } else if(saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 2) {
            // Rank 2 with EXE 0, step 2: banner first, then OnCLickMission moves go_Com under
            // go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 5, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 1 완료", "세계정복의 시작! 정직원이 되자!");
            });
        } else if(saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100 && saveData.getUserData().it_UserTutorialWatch == 3) {
            // Rank 2 with EXE 100, step 3: banner first, then OnCLickMission moves go_Chr under
            // go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State3, false, 1, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 2", "뮬랑과의 재회! 뮬랑도 회사에??!!");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200 && saveData.getUserData().it_UserTutorialWatch == 4) {
            // Rank 2 with EXE 200, step 4: the callback posts TutorialWatch 4 with no banner. The
            // step stored locally changes only when the OK reply writes back the step the server
            // returns.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State4, true, 0, () => {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_UserTutorialWatch", 4);
                wwwHelper.post("TutorialWatch", null, true, wwwForm);
                go_MainChr.SetActive(true);
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300 && saveData.getUserData().it_UserTutorialWatch == 5) {
            // Rank 2 with EXE 300, step 5: same pattern as the previous branch, posting step 5.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State5, true, 0, () => {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_UserTutorialWatch", 5);
                wwwHelper.post("TutorialWatch", null, true, wwwForm);
                go_MainChr.SetActive(true);
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && saveData.getUserData().it_UserTutorialWatch == 6) {
            // Rank 2 with EXE 600, step 6: banner, then OnCLickMission moves go_Chr under
            // go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State6, false, 3, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 2 완료", "뮬랑과의 재회! 뮬랑도 회사에??!!");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700 && saveData.getUserData().it_UserTutorialWatch == 7) {
            // Rank 2 with EXE 700, step 7: posts TutorialWatch 7 directly from the dialog
            // callback.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State7, false, 2, () => {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_UserTutorialWatch", 7);
                wwwHelper.post("TutorialWatch", null, true, wwwForm);
                go_MainChr.SetActive(true);
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 8) {
            // Rank 3 with EXE 0, step 8: no banner; the callback itself activates go_Block and
            // moves go_Profile under it.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State8, true, 2, () => {
                go_MainChr.SetActive(true);
                go_Block.SetActive(true);
                go_Profile.transform.SetParent(go_Block.transform);
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 9) {
            // Rank 3 with EXE 0, step 9: banner, then OnCLickMission moves go_PrepareToPVE under
            // go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State9, false, 0, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 3", "돔페리뇽의 괴롭힘을 이겨내자!");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 10) {
            // Rank 4 with EXE 0, step 10: banner; OnCLickMission then posts TutorialWatch 10 and
            // moves go_Profile under go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 9, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 3 완료", "돔페리뇽의 괴롭힘을 이겨내자!");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100 && saveData.getUserData().it_UserTutorialWatch == 11) {
            // Rank 4 with EXE 100, step 11: banner; OnCLickMission posts TutorialWatch 11.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State11, false, 1, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 4", "세상의 균형자 드래곤족");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200 && saveData.getUserData().it_UserTutorialWatch == 12) {
            // Rank 4 with EXE 200, step 12: posts TutorialWatch 12 straight from the dialog
            // callback.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State12, false, 1, () => {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_UserTutorialWatch", 12);
                wwwHelper.post("TutorialWatch", null, true, wwwForm);
                go_MainChr.SetActive(true);
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300 && saveData.getUserData().it_UserTutorialWatch == 13) {
            // Rank 4 with EXE 300, step 13: banner; OnCLickMission posts TutorialWatch 13.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State13, false, 0, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 4 완료", "세상의 균형자 드래곤족");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 14) {
            // Rank 5 with EXE 0, step 14: banner; OnCLickMission posts TutorialWatch 14.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 6, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 5", "돔페리뇽의 진짜 속셈은??!!");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800 && saveData.getUserData().it_UserTutorialWatch == 15) {
            // Rank 5 with EXE 800, step 15: banner; OnCLickMission moves go_Com under go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 15, () => {
                go_MainChr.SetActive(true);
                MissionStart("챕터 5 완료", "돔페리뇽의 진짜 속셈은??!!");
            });
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 16) {
            // Rank -1 with EXE 0, step 16: posts TutorialWatch 16, then moves go_RuleTheWorld
            // under go_Block.
            go_MainChr.SetActive(false);
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State16, true, 1, () => {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_UserTutorialWatch", 16);
                wwwHelper.post("TutorialWatch", null, true, wwwForm);
                go_MainChr.SetActive(true);
                go_Block.SetActive(true);
                go_RuleTheWorld.transform.SetParent(go_Block.transform);
            });
        } else if (saveData.getUserData().lg_UserMoney >= 4000 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Dracula) &&
            saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive1 == 1 && saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive2 == 0) {
            // Reached only when no tutorial branch matched: with at least 4000 money and Dracula
            // owned with its first active flag set but not its second, go_Chr is moved under
            // go_Block without any dialog.
            go_MainChr.SetActive(true);
            go_Block.SetActive(true);
            go_Chr.transform.SetParent(go_Block.transform);
        } else if (PlayerPrefs.HasKey("DraculaActive")) {
            // The DraculaActive and ChrBuff PlayerPrefs keys are only tested for presence and are
            // not deleted in this class, so the same step repeats on every visit while the key
            // exists and no earlier branch matches.
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Dracula, true, 2, () => {
                go_Block.SetActive(true);
                go_Com.transform.SetParent(go_Block.transform);
            });
        } else if (PlayerPrefs.HasKey("ChrBuff")) {
            go_Block.SetActive(true);
            go_Chr.transform.SetParent(go_Block.transform);
        }
        // A pending fatigue-recovery count triggers a NotifMain request; its OK reply zeroes the
        // count locally, and the badge computed above keeps its value until setNotif runs again.
        if (saveData.getNotifData().it_NotifFatigueRecoveryCount > 0) {
            wwwHelper.post("NotifMain", null, true);
        }
        // Attendance data arrives through SceneTransport from the scene that loaded this one. The
        // presence of it_UserAttendanceIdx alone decides whether the reward panel opens with its
        // sound and flower effect.
        if (SceneTransport.hasKey("it_UserAttendanceIdx")) {
            audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
            go_Flower.SetActive(true);
            go_Attendance.SetActive(true);
            // Moved to the last sibling so it draws above the other panels under the same parent.
            go_Attendance.transform.SetAsLastSibling();
            int it_UserAttendanceIdx;
            SceneTransport.getInt("it_UserAttendanceIdx", out it_UserAttendanceIdx);
            int it_AttendanceMonth;
            SceneTransport.getInt("it_AttendanceMonth", out it_AttendanceMonth);
            string st_AttendanceSort;
            SceneTransport.getString("st_AttendanceSort", out st_AttendanceSort);
            string st_AttendanceCount;
            SceneTransport.getString("st_AttendanceCount", out st_AttendanceCount);
            // The month value is zero-based, so 0 shows as month 1.
            tx_AttendanceTitle.text = (it_AttendanceMonth + 1) + "월 출석보상";
            // The sort and count lists are parallel comma lists read by position. The count list
            // must have at least as many entries as the sort list and every entry must be an
            // integer, or int.Parse or the index throws.
            string[] st_AttendanceSortList = st_AttendanceSort.Split(',');
            string[] st_AttendanceCountList = st_AttendanceCount.Split(',');
            for (int i = 0; i < st_AttendanceSortList.Length; i++) {
                int it_AttendanceSort = int.Parse(st_AttendanceSortList[i]), it_AttendanceCount = int.Parse(st_AttendanceCountList[i]);
                if (it_AttendanceSort == 0) {
                    // Codes 0 to 3 are single reward kinds, each with its own label and an icon
                    // from getAchievePath. Only code 0 passes the amount through getUnitNumber;
                    // the others show the raw count.
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(int.Parse(st_AttendanceSortList[i]), 0), typeof(Sprite)) as Sprite;
                    tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "재산\r\n" + Util.getUnitNumber(it_AttendanceCount) + " 만원";
                } else if (it_AttendanceSort == 1) {
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(int.Parse(st_AttendanceSortList[i]), 0), typeof(Sprite)) as Sprite;
                    tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "마계석\r\n" + it_AttendanceCount + " 개";
                } else if(it_AttendanceSort == 2) {
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(int.Parse(st_AttendanceSortList[i]), 0), typeof(Sprite)) as Sprite;
                    tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "스킨 조각\r\n" + it_AttendanceCount + " 개";
                } else if (it_AttendanceSort == 3) {
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(int.Parse(st_AttendanceSortList[i]), 0), typeof(Sprite)) as Sprite;
                    tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "경쟁전 티켓\r\n" + it_AttendanceCount + " 개";
                } else if (it_AttendanceSort / 100 == 0) {
                    // Reached for codes 4 to 99, since 0 to 3 matched above. The shop item comes
                    // from the last digit, so 24 becomes ShopSort 4.
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load(Params.getAchievePath(int.Parse(st_AttendanceSortList[i]), 0), typeof(Sprite)) as Sprite;
                    tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = Params.getShopName((Params.ShopSort)(it_AttendanceSort % 10)) + "\r\n" + it_AttendanceCount + " 개";
                } else if (it_AttendanceSort / 100 == 1) {
                    // Codes 100 to 199 are materials: 123 leaves 23, the sprite comes from
                    // getMaterialPath(23), and the tens digit 2 picks the third of four tier
                    // labels. A tens digit above 3 keeps whatever label text the slot already had.
                    int it_AttendanceSortNum = it_AttendanceSort % 100;
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load(Params.getMaterialPath(it_AttendanceSortNum), typeof(Sprite)) as Sprite;
                    if (it_AttendanceSortNum / 10 == 0) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "일반 재료\r\n" + it_AttendanceCount + " 개";
                    } else if (it_AttendanceSortNum / 10 == 1) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "고급 재료\r\n" + it_AttendanceCount + " 개";
                    } else if (it_AttendanceSortNum / 10 == 2) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "희귀 재료\r\n" + it_AttendanceCount + " 개";
                    } else if (it_AttendanceSortNum / 10 == 3) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "전설 재료\r\n" + it_AttendanceCount + " 개";
                    }
                } else if (it_AttendanceSort / 100 == 2) {
                    // Codes 200 to 299 are weapons. The sprite path is built from the two digits
                    // separately, so 203 becomes the name "03" and keeps its leading zero, which
                    // printing the remainder 3 directly would drop. The tens digit picks the tier
                    // label as for materials.
                    int it_AttendanceSortNum = it_AttendanceSort % 100;
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Weapon/" + it_AttendanceSortNum / 10 + "" + it_AttendanceSortNum % 10, typeof(Sprite)) as Sprite;
                    if (it_AttendanceSortNum / 10 == 0) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "일반 무기\r\n" + it_AttendanceCount + " 개";
                    } else if (it_AttendanceSortNum / 10 == 1) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "고급 무기\r\n" + it_AttendanceCount + " 개";
                    } else if (it_AttendanceSortNum / 10 == 2) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "희귀 무기\r\n" + it_AttendanceCount + " 개";
                    } else if (it_AttendanceSortNum / 10 == 3) {
                        tf_AttendanceList.GetChild(i).GetChild(0).GetComponent<Text>().text = "전설 무기\r\n" + it_AttendanceCount + " 개";
                    }
                }
                // Slots up to and including the user's attendance index are dimmed and told to
                // finish; later slots are reset to white and their initial state. With index 2,
                // slots 0, 1 and 2 are dimmed.
                if(i <= it_UserAttendanceIdx) {
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
                    tf_AttendanceList.GetChild(i).GetChild(1).GetComponent<Animator>().SetTrigger("Finish");
                } else {
                    tf_AttendanceList.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1);
                    tf_AttendanceList.GetChild(i).GetChild(1).GetComponent<Animator>().SetTrigger("Initial");
                }
            }
            // SceneTransport.Initialize runs after all the values have been read, so the reward
            // panel does not open again from the same data on a later visit.
            SceneTransport.Initialize();
        }
        if (PlayerPrefs.HasKey("st_PushData")) {
            // The push payload is stored as JSON under PlayerPrefs. Its data and notification
            // objects must contain the keys read below, or the casts fail.
            JObject jo_PushData = JObject.Parse(PlayerPrefs.GetString("st_PushData"));
            // Players at devilking rank 0 get no push popup, but the key cleanup below still runs.
            if(SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank != 0) {
                GameObject go_Push = Instantiate(Resources.Load("Prefabs/UIs/Push")) as GameObject;
                // Sort -1 is a social push: the body gets a follow-up question, and confirming
                // picks the Friend scene's start page from st_Sort. An st_Sort not listed still
                // loads Friend, with no start page set after Initialize.
                if ((int)jo_PushData["data"]["it_PushSort"] == -1) {
                    go_Push.GetComponent<PushControl>().setData(GameObject.Find("UI").transform, -1, (string)jo_PushData["notification"]["title"], (string)jo_PushData["notification"]["body"] + "\r\n확인하러 가실건가요?", string.Empty, string.Empty, string.Empty, string.Empty);
                    go_Push.GetComponent<PushControl>().setOnClickAction(() => {
                        SceneTransport.Initialize();
                        if((string)jo_PushData["data"]["st_Sort"] == "FriendRequest") {
                            SceneTransport.setString("st_Start", "FriendReceiveList");
                        } else if ((string)jo_PushData["data"]["st_Sort"] == "FriendAccept") {
                            SceneTransport.setString("st_Start", "FriendList");
                        } else if ((string)jo_PushData["data"]["st_Sort"] == "CooperationRequest") {
                            SceneTransport.setString("st_Start", "CooperationReceiveList");
                        }
                        SceneManager.LoadScene("Friend");
                    });
                } else {
                    // Other sorts pass the sub-sort, count and time window strings straight to the
                    // popup. Confirming loads the Loading scene only for sorts 2 and 3 and does
                    // nothing extra for the rest.
                    go_Push.GetComponent<PushControl>().setData(GameObject.Find("UI").transform, (int)jo_PushData["data"]["it_PushSort"], (string)jo_PushData["notification"]["title"], (string)jo_PushData["notification"]["body"],
                        (string)jo_PushData["data"]["st_PushSubSort"], (string)jo_PushData["data"]["st_PushSubCount"], (string)jo_PushData["data"]["dt_PushStartTime"], (string)jo_PushData["data"]["dt_PushFinishTime"]);
                    go_Push.GetComponent<PushControl>().setOnClickAction(() => {
                        if ((int)jo_PushData["data"]["it_PushSort"] == 2 || (int)jo_PushData["data"]["it_PushSort"] == 3) {
                            SceneManager.LoadScene("Loading");
                        }
                    });
                }
            }
            // The stored push is deleted unless its sort is 1, so a sort-1 push stays and appears
            // again on each visit. setEventList also checks this key to light the event badges,
            // and an OK EventList reply deletes it.
            if ((int)jo_PushData["data"]["it_PushSort"] != 1) {
                PlayerPrefs.DeleteKey("st_PushData");
            }
        }
        // A leftover purchase flag of 1 offers a purchase recheck. Confirming opens a shop, calls
        // OnClickChange on it and refreshes the money, gold and recovery labels on each shop
        // change. Only the close callback deletes the flag here.
        if(PlayerPrefs.HasKey("it_DevilGoldBuying") && PlayerPrefs.GetInt("it_DevilGoldBuying") == 1) {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "결제 미완료", "결제가 정상적으로 완료되지 않았나요?\r\n결제 내역을 재확인 할까요?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                GameObject go = Instantiate(oj_Shop, rt_Background) as GameObject;
                go.GetComponent<ShopControl>().OnClickChange();
                go.GetComponent<ShopControl>().setOnShopItemChange(() => {
                    tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                    tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                    tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                    tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
                });
            });
            go_Popup.GetComponent<PopupControl>().setOnClickClose(() => {
                PlayerPrefs.DeleteKey("it_DevilGoldBuying");
            });
        }
        // Four update popups are chained through their confirm callbacks, and only the last one
        // writes 65 to the Info key. Closing the app partway therefore shows the whole chain
        // again, and raising the threshold shows it again to every player.
        if (PlayerPrefs.GetInt("Info", 0) < 65) {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마왕군", "택시를 타고 회사에 출근!\r\n택시 시스템 추가!", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                GameObject go_Popup_2 = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup_2.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마왕군", "마왕군이 말을 해요!\r\n메인 화면 마왕군 터치 시 대화", "확인");
                go_Popup_2.GetComponent<PopupControl>().setOnClickAction(() => {
                    GameObject go_Popup_3 = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup_3.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사 관리", "출근길 수도관 공사 추가!\r\n화면을 연타해 보세요!", "확인");
                    go_Popup_3.GetComponent<PopupControl>().setOnClickAction(() => {
                        GameObject go_Popup_4 = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                        go_Popup_4.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "업데이트", "자세한 내용은 구글 플레이 업데이트 목록\r\n또는 공식 페이스북 페이지를\r\n참조해 주세요!", "확인");
                        go_Popup_4.GetComponent<PopupControl>().setOnClickAction(() => {
                            PlayerPrefs.SetInt("Info", 65);
                        });
                    });
                });
            });
        }
    }

    /// <summary>
    /// Rebuilds every badge count from notification data. The profile count is 1 for a pending
    /// skill, plus one per medal in the comma list, plus 1 for a pending achievement: skill 5,
    /// medals "3,7" and an achievement give 4.
    /// </summary>
    public void setNotif() {
        it_NotifProfileNum = (saveData.getNotifData().it_NotifDevilkingSkillIdx == -1 ? 0 : 1) + (saveData.getNotifData().st_NotifDevilkingMedalIdxList == string.Empty ? 0 : saveData.getNotifData().st_NotifDevilkingMedalIdxList.Split(',').Length)
            + (Params.isAchieveNotif(saveData.getUserData().st_UserAchieveList) ? 1 : 0);
        // Character badge: the three server counters added together, plus 1 if any active
        // character's buff timer has run out, plus 1 if any new weapon is listed.
        it_NotifChrNum = saveData.getNotifData().it_NotifChrReinforceCount + saveData.getNotifData().it_NotifChrRefreshCount + saveData.getNotifData().it_NotifChrPresentCount +
             (CheckChrBuff() ? 1 : 0) + (saveData.getNotifData().st_NotifWeaponList == string.Empty ? 0 : 1);
        // Shop, company and prepare-to-go badges count comma-separated entries, and an empty
        // string counts 0. Friend requests, cooperation requests and the friend list each add at
        // most 1 however many entries they hold.
        it_NotifShopNum = saveData.getNotifData().st_NotifShopIdxList == string.Empty ? 0 : saveData.getNotifData().st_NotifShopIdxList.Split(',').Length;
        it_NotifComNum = saveData.getNotifData().it_NotifComBoostCount + (CheckComInsentive() ? 1 : 0);
        it_NotifFriendNum = (saveData.getNotifData().st_NotifComCooperationReqList == string.Empty ? 0 : 1) + (saveData.getNotifData().st_NotifFriendReqList == string.Empty ? 0 : 1)
            + (saveData.getNotifData().st_NotifFriendList == string.Empty ? 0 : 1);
        it_NotifFatigueRecoveryNum = saveData.getNotifData().it_NotifFatigueRecoveryCount;
        // Finds the last Wednesday 04:00 reset. Before Wednesday 04:00 it steps back an extra
        // week: Monday goes 3−1−7 = −5 days to the previous Wednesday, Wednesday 02:00 goes back 7
        // days, and Friday goes 3−5 = −2 days to this week's Wednesday.
        DateTime dt_LastRankingReset = Util.NowTime().DayOfWeek < DayOfWeek.Wednesday || (Util.NowTime().DayOfWeek == DayOfWeek.Wednesday && Util.NowTime().Hour < 4)
            ? Util.NowTime().Date.AddDays(3 - (int)Util.NowTime().DayOfWeek - 7).AddHours(4) : Util.NowTime().Date.AddDays(3 - (int)Util.NowTime().DayOfWeek).AddHours(4);
        // The ranking badge is 1 when the last reward date is earlier than that reset, so a reward
        // taken on Tuesday turns it on again from Wednesday 04:00.
        it_NotifRankingNum = Util.getParsedDate(saveData.getNotifData().dt_NotifRankingReward) < dt_LastRankingReset ? 1 : 0;
        it_NotifPrepareToGo = saveData.getNotifData().st_NotifComFullIdxList == string.Empty ? 0 : saveData.getNotifData().st_NotifComFullIdxList.Split(',').Length;

        // Each badge is shown only when its count is non-zero; the exact number is not displayed
        // here.
        setNotifNum(go_NotifProfile, it_NotifProfileNum);
        setNotifNum(go_NotifChr, it_NotifChrNum);
        setNotifNum(go_NotifShop, it_NotifShopNum);
        setNotifNum(go_NotifCom, it_NotifComNum);
        setNotifNum(go_NotifFriend, it_NotifFriendNum);
        setNotifNum(go_NotifFatigueRecovery, it_NotifFatigueRecoveryNum);
        setNotifNum(go_NotifRanking, it_NotifRankingNum);
        setNotifNum(go_NotifPrepareToGo, it_NotifPrepareToGo);
        // The card time moves forward in six-hour steps while the next step is not past now. From
        // 01:00 with now at 14:00 it steps through 07:00 and 13:00 and marks a refresh; at 06:00
        // nothing is due.
        DateTime dt_UserCardTime = Util.getParsedDate(saveData.getUserData().dt_UserCardTime);
        bool bl_Refresh = false;
        for (DateTime dt_Now = Util.NowTime(); dt_UserCardTime + new TimeSpan(6, 0, 0) <= dt_Now; dt_UserCardTime += new TimeSpan(6, 0, 0)) {
            bl_Refresh = true;
        }
        if (bl_Refresh) {
            go_NotifCard.SetActive(true);
        } else {
            // With no refresh due, the card badge still shows while fewer than three cards have
            // been opened.
            if(saveData.getUserData().ja_UserCardList.Length < 3) {
                go_NotifCard.SetActive(true);
            } else {
                go_NotifCard.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens quiz dialogs in a chain: each dialog gets its index before SetData, and its close
    /// callback opens the next index while the current index is below the length of that dialog's
    /// quiz list.
    /// </summary>
    private void Asmodeus(int it_Index) {
        GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
        go_Dialog.GetComponent<DialogControl>().setQuizIdx(it_Index);
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.AsmodeusQuiz, false, 0, () => {
            if (it_Index < go_Dialog.GetComponent<DialogControl>().st_AsmodeusQuizList.Length) {
                Asmodeus(it_Index + 1);
            }
        });
    }

    /// <summary>
    /// Unsubscribing matters because the helper's event otherwise keeps a reference to this
    /// component and would keep calling OnHttpRequest after the scene is unloaded.
    /// </summary>
    private void OnDestroy() {
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    /// <summary>
    /// One-second tick. It redraws fatigue and the buff button, recomputes the company badge count,
    /// and runs setDailyMission once the stored mission day is earlier than today.
    /// </summary>
    private IEnumerator FatigueTime() {
        FatigueTimeChange();
        RuleTheWorldBuffTimeChange();
        it_NotifComNum = saveData.getNotifData().it_NotifComBoostCount + (CheckComInsentive() ? 1 : 0);
        DateTime dt_UserDailyMissionTime = Util.getParsedDate(saveData.getUserData().dt_UserDailyMissionTime);
        // Compares year first, then day of year. Any earlier day in the same year, or any earlier
        // year, triggers the reset.
        if(dt_UserDailyMissionTime.Year < Util.NowTime().Year || dt_UserDailyMissionTime.DayOfYear < Util.NowTime().DayOfYear) {
            setDailyMission();
        }
        DateTime dt_UserCardTime = Util.getParsedDate(saveData.getUserData().dt_UserCardTime);
        bool bl_Refresh = false;
        DateTime dt_Now = Util.NowTime();
        int it_Count = 0;
        // The same six-hour stepping as setNotif, kept inline so the advanced time can be reused
        // for the countdown below.
        while(dt_UserCardTime + new TimeSpan(6, 0, 0) <= dt_Now) {
            it_Count++;
            bl_Refresh = true;
            dt_UserCardTime += new TimeSpan(6, 0, 0);
        }
        // With no refresh due, the next boundary is one more six-hour step; from 01:00 at 06:00
        // the countdown runs to 07:00.
        if (!bl_Refresh) {
            dt_UserCardTime += new TimeSpan(6, 0, 0);
            go_DailyCard.transform.GetChild(7).GetChild(0).GetComponent<Text>().text = "다음 럭키카드 까지 남은 시간 : " + Util.getRemainTime(dt_UserCardTime);
        } else if(bl_Refresh && !bl_CardRefresh) {
            bl_CardRefresh = true;
            StartCoroutine("CardRefresh");
        }
        // A new coroutine is started each second instead of looping, so each tick reads fresh
        // values; stopping it by its name stops the chain.
        yield return new WaitForSeconds(1);
        StartCoroutine("FatigueTime");
    }

    /// <summary>
    /// Plays the refresh animation only if the card panel is open. After a third of a second all
    /// six cards are cleared and the timer area switches to its second child, and the card badge
    /// turns on either way.
    /// </summary>
    private IEnumerator CardRefresh() {
        if (go_DailyCard.activeSelf) {
            go_DailyCard.GetComponent<Animator>().SetTrigger("Refresh");
            yield return new WaitForSeconds(1f / 3);
            for (int i = 0; i < 6; i++) {
                go_DailyCard.transform.GetChild(i).GetComponent<CardControl>().setData(null);
            }
            go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(true);
            go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
        }
        go_NotifCard.SetActive(true);
    }

    /// <summary>
    /// Fatigue drops 10 points for each full 360000 ms (six minutes) since the stored fatigue time.
    /// For 50 fatigue after 13 minutes (780000 ms), 780000/360000 cuts to 2, the drop is 20 and 30
    /// is left.
    /// </summary>
    private void FatigueTimeChange() {
        int it_UserFatigue = saveData.getUserData().it_UserFatigue;
        int it_UserFatigueDown = 0;
        if (it_UserFatigue != 0) {
            DateTime dt_UserFatigueTime = Util.getParsedDate(saveData.getUserData().dt_UserFatigueTime);
            it_UserFatigueDown = (int)((Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds / 360000) * 10;
            it_UserFatigue = it_UserFatigue - it_UserFatigueDown;
            // Once decay reaches zero the display is cleared, but it_NowUserFatigue is not updated
            // in this branch, so it keeps its last value.
            if (it_UserFatigue <= 0) {
                it_UserFatigue = 0;
                tx_FatigueTime.text = string.Empty;
                im_Fatigue.fillAmount = 0;
                tx_Fatigue.text = "피로도 0/100";
            } else {
                // Time to the next drop is what remains of the current six-minute window. After 13
                // minutes, 780000 mod 360000 = 60000, so 300000 ms remain, shown as 5 minutes 0
                // seconds; at exactly 60000 ms it shows 60 seconds.
                int it_UserFatigueRemain = (int)(360000 - ((Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds %360000));
                tx_FatigueTime.text = it_UserFatigueRemain > 60000 ? it_UserFatigueRemain / 1000 / 60 + "분 " + it_UserFatigueRemain / 1000 % 60 + "초" : it_UserFatigueRemain / 1000 + "초";
                im_Fatigue.fillAmount = it_UserFatigue / 100.0f;
                tx_Fatigue.text = "피로도 " + it_UserFatigue + "/100";
                it_NowUserFatigue = it_UserFatigue;
            }
        } else {
            it_UserFatigue = 0;
            tx_FatigueTime.text = string.Empty;
            im_Fatigue.fillAmount = 0;
            tx_Fatigue.text = "피로도 0/100";
            it_NowUserFatigue = it_UserFatigue;
        }
    }

    /// <summary>
    /// The buff button shows only when the previous rank is exactly 1. It can be used when it has
    /// never been used (time is null) or was last used on an earlier day.
    /// </summary>
    private void RuleTheWorldBuffTimeChange() {
        go_RuleTheWorldBuff.SetActive(saveData.getUserData().it_PreUserRank == 1 ? true : false);
        DateTime dt_Now = Util.NowTime();
        bool bl_Able = false;
        if (saveData.getUserData().dt_RuleTheWorldBuffTime == null) {
            bl_Able = true;
        } else {
            DateTime dt_UserRuleTheWorldBuffTime = Util.getParsedDate(saveData.getUserData().dt_RuleTheWorldBuffTime);
            if (dt_UserRuleTheWorldBuffTime.Year < dt_Now.Year || dt_UserRuleTheWorldBuffTime.DayOfYear < dt_Now.DayOfYear) {
                bl_Able = true;
            } else {
                // Used today, the label counts down to 08:00 tomorrow. The label is written again
                // below when the button is disabled.
                DateTime dt_UserRuleTheWorldRemainTime = Util.NowTime().Date.AddDays(1).AddHours(8);
                go_RuleTheWorldBuff.transform.GetChild(0).GetComponent<Text>().text = "버프 사용 가능까지\r\n남은 시간 " + Util.getRemainTime(dt_UserRuleTheWorldRemainTime);
            }
        }
        // Enabled only from 05:00 to 22:59 (hour above 4 and below 23) and only when usable.
        if(dt_Now.Hour > 4 && dt_Now.Hour < 23 && bl_Able) {
            go_RuleTheWorldBuff.GetComponent<Animator>().SetTrigger("On");
            go_RuleTheWorldBuff.GetComponent<Button>().interactable = true;
        } else {
            go_RuleTheWorldBuff.GetComponent<Animator>().SetTrigger("Off");
            go_RuleTheWorldBuff.GetComponent<Button>().interactable = false;
            // The countdown runs to the next 08:00: at 03:00 it targets today 08:00, at 10:00
            // tomorrow 08:00.
            DateTime dt_UserRuleTheWorldRemainTime = Util.NowTime();
            if (dt_UserRuleTheWorldRemainTime.Hour < 8) {
                dt_UserRuleTheWorldRemainTime = dt_UserRuleTheWorldRemainTime.Date.AddHours(8);
            } else {
                dt_UserRuleTheWorldRemainTime = dt_UserRuleTheWorldRemainTime.Date.AddDays(1).AddHours(8);
            }
            go_RuleTheWorldBuff.transform.GetChild(0).GetComponent<Text>().text = "버프 사용 가능까지\r\n남은 시간 " + Util.getRemainTime(dt_UserRuleTheWorldRemainTime);
        }
    }

    /// <summary>
    /// Checks company positions 0 to 6 and returns true at the first one whose refresh time is at
    /// least 30 minutes old. Positions without data are skipped.
    /// </summary>
    private bool CheckComInsentive() {
        bool bl_Return = false;
        for(int i = 0; i < 7; i++) {
            if (saveData.hasComDataByComPos(i)) {
                SaveData.ComData comData = saveData.getComDataByComPos(i);
                if (Util.getParsedDate(comData.dt_ComRefreshTime) + System.TimeSpan.FromMinutes(30) <= Util.NowTime()) {
                    bl_Return = true;
                    break;
                }
            }
        }
        return bl_Return;
    }

    /// <summary>
    /// Tries every index from 0 to the number of ChrSort names minus one as a character, so it
    /// relies on the enum values running from 0 without gaps. Returns true at the first active
    /// character whose buff time is 30 or more minutes old.
    /// </summary>
    private bool CheckChrBuff() {
        bool bl_Return = false;
        for (int i = 0; i < Enum.GetNames(typeof(Params.ChrSort)).Length; i++) {
            if (saveData.hasUserChrDataByChrIdx((Params.ChrSort)i)) {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByChrIdx((Params.ChrSort)i);
                if (userChrData.it_UserChrActive == 1) {
                    if (Util.getParsedDate(userChrData.dt_UserChrBuffTime) + System.TimeSpan.FromMinutes(30) <= Util.NowTime()) {
                        bl_Return = true;
                        break;
                    }
                }
            }
        }
        return bl_Return;
    }

    /// <summary>
    /// On Android the back key shows the quit popup. GetKey is true on every frame the key is held,
    /// so the pp_Quit check keeps it to one popup, and closing the popup clears the reference.
    /// </summary>
    void Update() {
        if(Application.platform == RuntimePlatform.Android) {
            if (Input.GetKey(KeyCode.Escape)) {
                if (pp_Quit == null) {
                    pp_Quit = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    pp_Quit.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "게임 종료", "다음에 또 오실거죠?\r\n기다리고 있을게요", "네~!!");
                    pp_Quit.GetComponent<PopupControl>().setOnClickAction(() => {
                        Application.Quit();
                    });
                    pp_Quit.GetComponent<PopupControl>().setOnClickClose(() => {
                        pp_Quit = null;
                    });
                }
            }
        }
    }

    public void OnClickRankClose() {
        audioControl.PlayButtonClick();
        go_Rank.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Sets the chapter and mission text, shows the banner and plays the level-up sound. Closing
    /// the banner goes through OnCLickMission, which continues the tutorial.
    /// </summary>
    public void MissionStart(string st_MissionCapter, string st_Mssion) {
        tx_MissionCapter.text = st_MissionCapter;
        tx_Mission.text = st_Mssion;
        go_Mission.SetActive(true);
        audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
    }

    /// <summary>
    /// Confirming posts RuleTheWorldBoost with an empty form. The reply handler shows the result
    /// and always redraws the buff button afterwards.
    /// </summary>
    public void OnClickRuleTheWorldBoost() {
        audioControl.PlayButtonClick();
        pp_Quit = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        pp_Quit.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "정복자 버프", "지금부터 1시간 동안 모든 마왕에게\r\n정복자 버프를 사용하시겠습니까?\r\n<size=35>하루에 한번 8시부터 23시 사이에 사용 가능</size>" , "네~!!");
        pp_Quit.GetComponent<PopupControl>().setOnClickAction(() => {
            WWWForm wwwForm = new WWWForm();
            wwwHelper.post("RuleTheWorldBoost", null, true, wwwForm);
        });
    }

    /// <summary>
    /// Runs when the mission banner closes. Each branch repeats the rank, EXE and step test of the
    /// Start branch that opened the banner, so the next tutorial step follows that banner.
    /// </summary>
    public void OnCLickMission() {
        audioControl.PlayButtonClick();
        am_Mission.SetTrigger("Finish");
        // Rank 1, step 1: go_Chr is moved under the activated go_Block.
        if(saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserData().it_UserTutorialWatch == 1) {
            go_Block.SetActive(true);
            go_Chr.transform.SetParent(go_Block.transform);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 2) {
            go_Block.SetActive(true);
            go_Com.transform.SetParent(go_Block.transform);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100 && saveData.getUserData().it_UserTutorialWatch == 3) {
            go_Block.SetActive(true);
            go_Chr.transform.SetParent(go_Block.transform);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && saveData.getUserData().it_UserTutorialWatch == 6) {
            go_Block.SetActive(true);
            go_Chr.transform.SetParent(go_Block.transform);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 9) {
            go_Block.SetActive(true);
            go_PrepareToPVE.transform.SetParent(go_Block.transform);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 10) {
            // Rank 4 with EXE 0, step 10: posts the step and moves go_Profile under go_Block.
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("it_UserTutorialWatch", 10);
            wwwHelper.post("TutorialWatch", null, true, wwwForm);
            go_Block.SetActive(true);
            go_Profile.transform.SetParent(go_Block.transform);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100 && saveData.getUserData().it_UserTutorialWatch == 11) {
            // Steps 11, 13 and 14 only post their step numbers; the OK reply updates the stored
            // step.
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("it_UserTutorialWatch", 11);
            wwwHelper.post("TutorialWatch", null, true, wwwForm);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300 && saveData.getUserData().it_UserTutorialWatch == 13) {
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("it_UserTutorialWatch", 13);
            wwwHelper.post("TutorialWatch", null, true, wwwForm);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 14) {
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("it_UserTutorialWatch", 14);
            wwwHelper.post("TutorialWatch", null, true, wwwForm);
        } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800 && saveData.getUserData().it_UserTutorialWatch == 15) {
            // Rank 5 with EXE 800, step 15: go_Com is moved under go_Block.
            go_Block.SetActive(true);
            go_Com.transform.SetParent(go_Block.transform);
        }
    }

    public void OnClickDailyMission() {
        audioControl.PlayButtonClick();
        // Opens the panel and rebuilds it at once so the day reset and progress are current when
        // it appears.
        go_DailyMission.SetActive(true);
        setDailyMission();
    }

    public void OnClickTerms() {
        audioControl.PlayButtonClick();
        // Hands the address to the platform through Application.OpenURL; the game keeps running.
        Application.OpenURL("https://docs.google.com/document/d/TERMS_DOCUMENT_ID/edit?usp=sharing");
    }

    public void OnClickInfo() {
        audioControl.PlayButtonClick();
        Application.OpenURL("https://docs.google.com/document/d/INFO_DOCUMENT_ID/edit?usp=sharing");
    }

    public void OnClickFacebook() {
        audioControl.PlayButtonClick();
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
    }

    /// <summary>
    /// Resets progress when the stored mission day is earlier than today, then draws seven goal
    /// bars and the reward slots from the save data.
    /// </summary>
    public void setDailyMission() {
        DateTime dt_UserDailyMission = Util.getParsedDate(saveData.getUserData().dt_UserDailyMissionTime);
        Util.ChageTime(dt_UserDailyMission);
        if(dt_UserDailyMission.Year < Util.NowTime().Year || dt_UserDailyMission.DayOfYear < Util.NowTime().DayOfYear) {
            // The reset is local only: five counters go to zero, the claimed index goes to −1 and
            // the time is stamped with the current UTC time in "yyyy-MM-dd HH:mm:ss" form.
            saveData.getUserData().it_UserDailyMissionRun = 0;
            saveData.getUserData().it_UserDailyMissionCombo = 0;
            saveData.getUserData().it_UserDailyMissionPVE = 0;
            saveData.getUserData().it_UserDailyMissionRuleTheWorld = 0;
            saveData.getUserData().it_UserDailyMissionInsentive = 0;
            saveData.getUserData().it_UserDailyMissionIdx = -1;
            saveData.getUserData().dt_UserDailyMissionTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        }
        // Bars are count over goal, so 12 runs fill the 10-run bar completely (Image clamps
        // fillAmount to 1) and the 30-run bar to 0.4.
        tf_MissionList[0].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionRun / (float)10;
        tf_MissionList[0].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionRun + " / 10";
        tf_MissionList[1].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionRun / (float)30;
        tf_MissionList[1].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionRun + " / 30";
        tf_MissionList[2].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionCombo / (float)10;
        tf_MissionList[2].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionCombo + " / 10";
        tf_MissionList[3].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionCombo / (float)25;
        tf_MissionList[3].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionCombo + " / 25";
        tf_MissionList[4].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionPVE / (float)5;
        tf_MissionList[4].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionPVE + " / 5";
        tf_MissionList[5].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionRuleTheWorld;
        tf_MissionList[5].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionRuleTheWorld + " / 1";
        tf_MissionList[6].GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = saveData.getUserData().it_UserDailyMissionInsentive / (float)10;
        tf_MissionList[6].GetChild(1).GetChild(1).GetComponent<Text>().text = saveData.getUserData().it_UserDailyMissionInsentive + " / 10";
        // Counts reached goals, starting at −1, so it is the highest reward slot index now
        // available. Runs 12 and combo 30 reach three goals (run 10, combo 10, combo 25), giving 2
        // and a gauge of 3/7.
        int it_GetMission = -1;
        if (saveData.getUserData().it_UserDailyMissionRun >= 10)
            it_GetMission++;
        if (saveData.getUserData().it_UserDailyMissionRun >= 30)
            it_GetMission++;
        if (saveData.getUserData().it_UserDailyMissionCombo >= 10)
            it_GetMission++;
        if (saveData.getUserData().it_UserDailyMissionCombo >= 25)
            it_GetMission++;
        if (saveData.getUserData().it_UserDailyMissionPVE >= 5)
            it_GetMission++;
        if (saveData.getUserData().it_UserDailyMissionRuleTheWorld >= 1)
            it_GetMission++;
        if (saveData.getUserData().it_UserDailyMissionInsentive >= 10)
            it_GetMission++;
        im_DailyMissionGage.fillAmount = (it_GetMission + 1) / (float)7;
        bool bl_OnGet = false;
        // Slots up to the claimed index show their child 1. Slots above the claimed index but at
        // or below the reached count are bright and enable the claim button: with 2 reached and
        // index 0, slots 1 and 2 are bright.
        for (int i = 0; i < tf_UserMissionList.Length; i++) {
            tf_UserMissionList[i].GetChild(1).gameObject.SetActive(i <= saveData.getUserData().it_UserDailyMissionIdx);
            if(i <= it_GetMission && i > saveData.getUserData().it_UserDailyMissionIdx) {
                tf_UserMissionList[i].GetComponent<Image>().color = new Color(1f, 1f, 1f);
                bl_OnGet = true;
            } else {
                tf_UserMissionList[i].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
        bt_DailyMissionGet.interactable = bl_OnGet;
        // The daily badge turns on while at least one reached slot has not been claimed.
        go_NotifDailyMission.SetActive(it_GetMission > saveData.getUserData().it_UserDailyMissionIdx);
    } 

    public void OnClickDailyMissionClose() {
        audioControl.PlayButtonClick();
        go_DailyMission.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickDailyMissionGet() {
        audioControl.PlayButtonClick();
        // Posts with no form; the reply decides how much is granted, and LACK shows a not-enough
        // popup.
        wwwHelper.post("DailyMission", null, true);
    }

    public void OnClickAttendanceClose() {
        audioControl.PlayButtonClick();
        go_Attendance.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Chr2 is blocked at rank 0 and ComEdit at ranks 0 and 1 by opening the rank panel instead,
    /// the same ranks that get the locked icons in Start. Rank −1 is never blocked.
    /// </summary>
    public void OnClickSceneLoad(string st_SceneName) {
        audioControl.PlayButtonClick();
        if(st_SceneName == "Chr2" && saveData.getUserDevilkingData().it_UserDevilkingRank == 0) {
            go_Rank.SetActive(true);
        } else if (st_SceneName == "ComEdit" && saveData.getUserDevilkingData().it_UserDevilkingRank != -1 && saveData.getUserDevilkingData().it_UserDevilkingRank < 2) {
            go_Rank.SetActive(true);
        }else {
            SceneManager.LoadScene(st_SceneName);
        }
    }

    /// <summary>
    /// Above 90 cached fatigue no request is made and a popup explains why. The two tutorial states
    /// first show a dialog and post GoToWorkNPC from its callback; otherwise the request goes out
    /// at once with it_HardMode.
    /// </summary>
    public void OnClickMode(int it_Mode) {
        if(it_NowUserFatigue <= 90) {
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200 && saveData.getUserData().it_UserTutorialWatch == 3) {
                go_MainChr.SetActive(false);
                GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State3, true, 0, () => {
                    WWWForm wwwForm = new WWWForm();
                    wwwForm.AddField("it_HardMode", it_Mode);
                    wwwHelper.post("GoToWorkNPC", null, true, wwwForm);
                });
            } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300 && saveData.getUserData().it_UserTutorialWatch == 4) {
                go_MainChr.SetActive(false);
                GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State4, true, 0, () => {
                    WWWForm wwwForm = new WWWForm();
                    wwwForm.AddField("it_HardMode", it_Mode);
                    wwwHelper.post("GoToWorkNPC", null, true, wwwForm);
                });
            } else {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_HardMode", it_Mode);
                wwwHelper.post("GoToWorkNPC", null, true, wwwForm);
            }
        } else {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로 최대치", "마왕의 피로도가 최대치에요\r\n피로도는 메인화면에서 확인 가능합니다", "확인");

        }
    }

    public void OnClickCloseMode() {
        go_ModeSelect.SetActive(false);
    }

    /// <summary>
    /// Children 2 to 5 show the four currencies. The 2×4 material grid maps row i and column j to
    /// child 6 + 4i + j, so material [1][2] lands on child 12.
    /// </summary>
    public void OnClickMaterialList() {
        audioControl.PlayButtonClick();
        go_AllAssetList.SetActive(true);
        go_AllAssetList.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원";
        go_AllAssetList.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getUserData().it_UserDevilGold) + "개";
        go_AllAssetList.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getUserData().it_UserSkinPiece) + "개";
        go_AllAssetList.transform.GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getUserData().it_UserTaxiTicket) + "개";
        for (int i = 0; i < 2; i++) {
            for(int j = 0; j < 4; j++) {
                go_AllAssetList.transform.GetChild(0).GetChild(6 + i * 4 + j).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(saveData.getUserData().ja_UserMaterialList[i][j]) + "개";
            }
        }
    }

    public void OnClickMaterialListClose() {
        audioControl.PlayButtonClick();
        go_AllAssetList.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickCapture() {
        audioControl.PlayButtonClick();
        // The capture button is hidden while the capture object exists and shown again from its
        // close callback.
        go_CaptureOn.SetActive(false);
        GameObject go_Capture = Instantiate(Resources.Load("Prefabs/UIs/Capture")) as GameObject;
        go_Capture.GetComponent<CaptureControl>().setOnClose(() => {
            go_CaptureOn.SetActive(true);
        });
    }

    public void OnClickShop() {
        audioControl.PlayButtonClick();
        // Each shop gets rt_Background as its parent and a callback that rewrites the money, gold
        // and recovery labels whenever its items change.
        GameObject go = Instantiate(oj_Shop) as GameObject;
        go.GetComponent<ShopControl>().setParent(rt_Background);
        go.GetComponent<ShopControl>().setOnShopItemChange(() => {
            tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
            tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
            tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
            tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
        });
    }

    public void OnClickSetup() {
        audioControl.PlayButtonClick();
        go_Setup.SetActive(true);
    }

    public void OnClickSetupClose() {
        audioControl.PlayButtonClick();
        go_Setup.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Story children 0 to 40 unlock by devilking progress, 41 to 60 by character active flags, and
    /// 61 onward by owned skins. Each child's child 1 is the button switched here.
    /// </summary>
    public void OnClickStory() {
        audioControl.PlayButtonClick();
        go_Story.SetActive(true);
        for(int i = 0; i < go_Story.transform.GetChild(2).GetChild(0).GetChild(0).childCount; i++) {
            // The fallback leaves every chapter open when no listed rank and EXE pair matches, for
            // example at rank −1. Otherwise the pair picks the last open chapter: rank 2 with EXE
            // 600 opens chapters 0 to 14.
            if (i < 41) {
                int it_LastStoryIdx = go_Story.transform.GetChild(2).GetChild(0).GetChild(0).childCount - 1;
                if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0) {
                    it_LastStoryIdx = 1;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0) {
                    it_LastStoryIdx = 2;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
                    it_LastStoryIdx = 3;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
                    it_LastStoryIdx = 4;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
                    it_LastStoryIdx = 5;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0) {
                    it_LastStoryIdx = 6;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
                    it_LastStoryIdx = 8;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
                    it_LastStoryIdx = 9;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
                    it_LastStoryIdx = 10;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400) {
                    it_LastStoryIdx = 10;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
                    it_LastStoryIdx = 11;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
                    it_LastStoryIdx = 14;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
                    it_LastStoryIdx = 17;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0) {
                    it_LastStoryIdx = 18;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
                    it_LastStoryIdx = 19;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
                    it_LastStoryIdx = 20;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
                    it_LastStoryIdx = 21;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400) {
                    it_LastStoryIdx = 21;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
                    it_LastStoryIdx = 22;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
                    it_LastStoryIdx = 23;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
                    it_LastStoryIdx = 24;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0) {
                    it_LastStoryIdx = 24;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
                    it_LastStoryIdx = 26;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
                    it_LastStoryIdx = 28;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
                    it_LastStoryIdx = 29;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400) {
                    it_LastStoryIdx = 29;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
                    it_LastStoryIdx = 30;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
                    it_LastStoryIdx = 31;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
                    it_LastStoryIdx = 32;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0) {
                    it_LastStoryIdx = 33;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
                    it_LastStoryIdx = 34;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
                    it_LastStoryIdx = 35;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
                    it_LastStoryIdx = 36;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400) {
                    it_LastStoryIdx = 36;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
                    it_LastStoryIdx = 37;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
                    it_LastStoryIdx = 38;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
                    it_LastStoryIdx = 39;
                } else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 800) {
                    it_LastStoryIdx = 40;
                }
                go_Story.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetComponent<Button>().interactable = (i <= it_LastStoryIdx);
            } else if (i < 61) {
                // Each character owns three children after its base index, opened one per active
                // flag. Dracula owned with flags 1 and 2 set gives 42, so children 41 and 42 are
                // open; with no matching branch the value stays 0 and all are closed.
                int it_LastStoryIdx = 0;
                if(i < 43 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Dracula)) {
                    it_LastStoryIdx = 40;
                    if(saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                } else if (i < 46 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.HumanFriend)) {
                    it_LastStoryIdx = 42;
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.HumanFriend).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.HumanFriend).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.HumanFriend).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                } else if (i < 49 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Zombie)) {
                    it_LastStoryIdx = 45;
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Zombie).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Zombie).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Zombie).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                } else if (i < 52 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Butler)) {
                    it_LastStoryIdx = 48;
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Butler).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Butler).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Butler).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                } else if (i < 55 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Domperignon)) {
                    it_LastStoryIdx = 51;
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Domperignon).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Domperignon).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Domperignon).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                } else if (i < 58 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Dragon)) {
                    it_LastStoryIdx = 54;
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Dragon).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Dragon).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Dragon).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                } else if (i < 61 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Asmodeus)) {
                    it_LastStoryIdx = 57;
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Asmodeus).it_UserChrActive1 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Asmodeus).it_UserChrActive2 == 1) {
                        it_LastStoryIdx++;
                    }
                    if (saveData.getUserChrDataByChrIdx(Params.ChrSort.Asmodeus).it_UserChrActive3 == 1) {
                        it_LastStoryIdx++;
                    }
                }
                go_Story.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetComponent<Button>().interactable = (i <= it_LastStoryIdx);
            } else {
                // Children 61 to 66 each open only when one specific skin is owned; any later
                // child stays closed.
                bool bl_Interactable = false;
                if(i == 61 && saveData.isExistSkin(-1, 10)) {
                    bl_Interactable = true;
                } else if (i == 62 && saveData.isExistSkin(0, 5)) {
                    bl_Interactable = true;
                } else if (i == 63 && saveData.isExistSkin(1, 2)) {
                    bl_Interactable = true;
                } else if (i == 64 && saveData.isExistSkin(2, 2)) {
                    bl_Interactable = true;
                } else if (i == 65 && saveData.isExistSkin(3, 2)) {
                    bl_Interactable = true;
                } else if (i == 66 && saveData.isExistSkin(3, 3)) {
                    bl_Interactable = true;
                }
                go_Story.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(i).GetChild(1).GetComponent<Button>().interactable = bl_Interactable;
            }
        }
    }

    public void OnClickStoryClose() {
        audioControl.PlayButtonClick();
        go_Story.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickQA() {
        audioControl.PlayButtonClick();
        go_QA.SetActive(true);
    }

    public void OnClickQAClose() {
        audioControl.PlayButtonClick();
        go_QA.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickSignOut() {
        audioControl.PlayButtonClick();
        go_SignOut.SetActive(true);
    }

    public void OnClickSignOutClose() {
        audioControl.PlayButtonClick();
        go_SignOut.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickSignOutConfirm() {
        audioControl.PlayButtonClick();
        // Both text fields must be non-empty before the confirmation appears. The server checks
        // the name, and its FAIL reply shows a wrong-name popup.
        if (tx_UserDevilkingName.text.Length == 0) {
            GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "마왕 이름을 입력해주세요!", "확인");
        } else if (tx_SignOutReason.text.Length == 0) {
            GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "탈퇴 사유를 입력해주세요!", "확인");
        } else {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "게임 탈퇴", "정말로 게임을 탈퇴하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("st_UserDevilkingName", tx_UserDevilkingName.text);
                wwwForm.AddField("st_SignOutReason", tx_SignOutReason.text);
                wwwHelper.post("SignOut", null, true, wwwForm);
            });
        }
    }

    public void OnClickCredit() {
        audioControl.PlayButtonClick();
        go_Credit.SetActive(true);
    }

    public void OnClickCreditClose() {
        audioControl.PlayButtonClick();
        go_Credit.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickFatigueRecovery() {
        audioControl.PlayButtonClick();
        // Uses the decayed fatigue cache. Above 0 with recovery items, confirming posts
        // FatigueRecovery; with none, confirming opens the shop; at 0 only an information popup
        // appears.
        if (it_NowUserFatigue > 0) {
            if (saveData.getUserShopCount(Params.ShopSort.FatigueRecovery) > 0) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로 회복제 사용", "피로 회복제를 사용하시겠습니까?\r\n마왕의 피로도가 30 줄어듭니다", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    wwwHelper.post("FatigueRecovery", null, true);
                });
            } else {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로 회복제 부족", "피로 회복제가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    OnClickShop();
                });
            }
        } else {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마왕 피로도", "마왕의 피로도가 0 입니다", "확인");
        }
    }

    public void OnClickEvent() {
        audioControl.PlayButtonClick();
        go_Event.SetActive(true);
    }

    public void OnClickEventClose() {
        audioControl.PlayButtonClick();
        go_Event.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickEventRefesh() {
        audioControl.PlayButtonClick();
        WWWForm wwwForm = new WWWForm();
        // An OK reply deletes the stored push key, replaces the event list and rebuilds the rows.
        wwwHelper.post("EventList", null, true, wwwForm);
    }

    public void OnClickEventItemReceive() {
        audioControl.PlayButtonClick();
        bool bl_Ad = false, bl_Weapon = false;
        // Scans the sub-sort lists of sort-1 events: code 13 sets bl_Ad, and any code whose
        // hundreds digit is 2 sets bl_Weapon. "13,215" sets both.
        for (int i = 0; i < saveData.getEventList().Length; i++) {
            if (saveData.getEventData(i).it_EventSort == 1) {
                string[] st_EventSubSortList = saveData.getEventData(i).st_EventSubSort.Split(',');
                for (int j = 0; j < st_EventSubSortList.Length; j++) {
                    if (int.Parse(st_EventSubSortList[j]) == 13) {
                        bl_Ad = true;
                    } else if (int.Parse(st_EventSubSortList[j]) / 100 == 2) {
                        bl_Weapon = true;
                    }
                }
            }
        }
        // With bl_Ad, only the confirmation popup sends the request. A full weapon list adds a
        // warning popup, which sends the request itself only when there is no ad item.
        if (bl_Ad) {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "아이템 받기", "광고 프리패스는 수령하면\r\n바로 적용됩니다!\r\n수령하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                WWWForm wwwForm = new WWWForm();
                wwwHelper.post("EventItemReceive", null, true, wwwForm);
            });
        }
        if(bl_Weapon && saveData.getUserData().ja_WeaponList.Length >= 20) {
            audioControl.PlayButtonClick();
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 최대량", "무기의 수가 최대치에요!\r\n새로운 무기를 얻을 수 없습니다\r\n수령하시겠습니까?", "확인");
            if (!bl_Ad) {
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    WWWForm wwwForm = new WWWForm();
                    wwwHelper.post("EventItemReceive", null, true, wwwForm);
                });
            }
        }
        // Sends straight away when no confirmation is needed: no ad item and either no weapon
        // reward or fewer than 20 weapons.
        if (!bl_Ad) {
            if (!bl_Weapon || saveData.getUserData().ja_WeaponList.Length < 20) {
                WWWForm wwwForm = new WWWForm();
                wwwHelper.post("EventItemReceive", null, true, wwwForm);
            }
        }
    }

    public void setEventList() {
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and every old row is removed.
        for (int i = 0; i < tf_EventList.childCount; i++) {
            Destroy(tf_EventList.GetChild(i).gameObject);
        }
        bool bl_Ad = false;
        for (int i = 0; i < saveData.getEventList().Length; i++) {
            if (saveData.getEventData(i).it_EventSort == 1) {
                bl_Ad = true;
            }
            // One row per event index; the row reads its own data through that index.
            GameObject go = Instantiate(oj_EventItem, tf_EventList) as GameObject;
            go.GetComponent<EventItemControl>().setData(i);
        }
        // The event badge shows for any event or a stored push, and the refresh badge only for a
        // stored push. The receive button needs at least one sort-1 event.
        go_NotifEvent.SetActive(saveData.getEventList().Length > 0 || PlayerPrefs.HasKey("st_PushData"));
        go_NotifEeventRefresh.SetActive(PlayerPrefs.HasKey("st_PushData"));
        bt_EventItemReceive.interactable = bl_Ad;
    }

    public void OnClickDailyCard() {
        audioControl.PlayButtonClick();
        bool bl_Refresh = false;
        DateTime dt_UserCardTime = Util.getParsedDate(saveData.getUserData().dt_UserCardTime);
        // Same six-hour check as setNotif. When a refresh is due, all six cards are shown closed
        // even if data exists.
        for (DateTime dt_Now = Util.NowTime(); dt_UserCardTime + new TimeSpan(6, 0, 0) <= dt_Now; dt_UserCardTime += new TimeSpan(6, 0, 0)) {
            bl_Refresh = true;
        }
        for(int i = 0; i < 6; i++) {
            SaveData.UserCardData cardData = saveData.getUserCardData(i);
            if(cardData == null || bl_Refresh) {
                go_DailyCard.transform.GetChild(i).GetComponent<CardControl>().setData(null);
            } else {
                go_DailyCard.transform.GetChild(i).GetComponent<CardControl>().setData(cardData);
            }
        }
        // While picks remain (refresh due or fewer than three cards), the pick prompt shows;
        // otherwise the countdown to the next six-hour step shows.
        if (bl_Refresh || saveData.getUserData().ja_UserCardList.Length < 3) {
            go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(true);
            go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
        } else {
            go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
            go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
            dt_UserCardTime += new TimeSpan(6, 0, 0);
            go_DailyCard.transform.GetChild(7).GetChild(0).GetComponent<Text>().text = "다음 럭키카드 까지 남은 시간 : " + Util.getRemainTime(dt_UserCardTime);
        }
        go_DailyCard.SetActive(true);
    }

    public void OnClickCardSelect(int it_Position) {
        // bl_CardSelect and the disabled EventSystem block any further pick until the reply resets
        // both. A due refresh skips the other checks and posts at once.
        if (!bl_CardSelect) {
            audioControl.PlayButtonClick();
            bool bl_Refresh = false;
            DateTime dt_UserCardTime = Util.getParsedDate(saveData.getUserData().dt_UserCardTime);
            for (DateTime dt_Now = Util.NowTime(); dt_UserCardTime + new TimeSpan(6, 0, 0) <= dt_Now; dt_UserCardTime += new TimeSpan(6, 0, 0)) {
                bl_Refresh = true;
            }
            if (bl_Refresh) {
                bl_CardSelect = true;
                eventSystem.enabled = false;
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_CardPos", it_Position);
                wwwHelper.post("CardSelect", null, true, wwwForm);
            } else if (saveData.getUserCardData(it_Position) != null) {
                // Without a refresh, an opened slot, three opened cards or a full weapon list stop
                // or confirm the pick; only the full-weapon popup can still send it.
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "카드 선택", "이미 열어본 카드입니다", "확인");
            } else if (saveData.getUserData().ja_UserCardList.Length > 2) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "카드 선택", "이미 3장의 카드를\r\n열어보셨어요!", "확인");
            } else if (saveData.getUserData().ja_WeaponList.Length >= 20) {
                audioControl.PlayButtonClick();
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 최대량", "무기의 수가 최대치에요!\r\n새로운 무기를 얻을 수 없습니다\r\n카드를 뽑겠습니까?", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    bl_CardSelect = true;
                    eventSystem.enabled = false;
                    WWWForm wwwForm = new WWWForm();
                    wwwForm.AddField("it_CardPos", it_Position);
                    wwwHelper.post("CardSelect", null, true, wwwForm);
                });
            } else {
                bl_CardSelect = true;
                eventSystem.enabled = false;
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_CardPos", it_Position);
                wwwHelper.post("CardSelect", null, true, wwwForm);
            }
        }
    }

    public void OnClickCardRefresh() {
        audioControl.PlayButtonClick();
        // Needs at least 10 devil gold locally before offering; the server still checks and its
        // FAIL reply resends the balance.
        if(saveData.getUserData().it_UserDevilGold >= 10) {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "즉시 초기화", "마계석 10개를 써서\r\n카드 목록을 즉시 초기화 할까요?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                wwwHelper.post("CardRefresh", null, true);
            });
        } else {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "즉시 초기화", "마계석이 부족합니다!\r\n보유 마계석 : " + saveData.getUserData().it_UserDevilGold, "확인");
        }
    }

    public void OnClickCardInfo() {
        audioControl.PlayButtonClick();
        // Toggles the info view on child 9. Opening it hides both timer labels. Closing it
        // rebuilds the cards and timer as OnClickDailyCard does, and children 6 and 8 take child
        // 9's old state before it flips.
        if (!go_DailyCard.transform.GetChild(9).gameObject.activeSelf) {
            go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
            go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
        } else {
            bool bl_Refresh = false;
            DateTime dt_UserCardTime = Util.getParsedDate(saveData.getUserData().dt_UserCardTime);
            for (DateTime dt_Now = Util.NowTime(); dt_UserCardTime + new TimeSpan(6, 0, 0) <= dt_Now; dt_UserCardTime += new TimeSpan(6, 0, 0)) {
                bl_Refresh = true;
            }
            for (int i = 0; i < 6; i++) {
                SaveData.UserCardData cardData = saveData.getUserCardData(i);
                if (cardData == null || bl_Refresh) {
                    go_DailyCard.transform.GetChild(i).GetComponent<CardControl>().setData(null);
                } else {
                    go_DailyCard.transform.GetChild(i).GetComponent<CardControl>().setData(cardData);
                }
            }
            if (bl_Refresh || saveData.getUserData().ja_UserCardList.Length < 3) {
                go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(true);
                go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
            } else {
                go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                dt_UserCardTime += new TimeSpan(6, 0, 0);
                go_DailyCard.transform.GetChild(7).GetChild(0).GetComponent<Text>().text = "다음 럭키카드 까지 남은 시간 : " + Util.getRemainTime(dt_UserCardTime);
            }
        }
        go_DailyCard.transform.GetChild(6).gameObject.SetActive(go_DailyCard.transform.GetChild(9).gameObject.activeSelf);
        go_DailyCard.transform.GetChild(8).gameObject.SetActive(go_DailyCard.transform.GetChild(9).gameObject.activeSelf);
        go_DailyCard.transform.GetChild(9).gameObject.SetActive(!go_DailyCard.transform.GetChild(9).gameObject.activeSelf);
    }

    public void OnClickDailyCardClose() {
        audioControl.PlayButtonClick();
        go_DailyCard.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickMainChr() {
        // The value from the speech controller decides whether the button stays disabled after the
        // two-second wait.
        bool canSpeach = speachControl.Speach(saveData.getUserData().it_UserChrMain);
        StartCoroutine(Speach(canSpeach));
    }

    private IEnumerator Speach(bool bl_Out) {
        // The button stays off for two seconds. With bl_Out the "Out" trigger fires and the button
        // is not turned back on here; otherwise it becomes clickable again.
        go_MainChr.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(2);
        if (bl_Out) {
            go_MainChr.GetComponent<Animator>().SetTrigger("Out");
        } else {
            go_MainChr.GetComponent<Button>().interactable = true;
        }
    }

    public void setNotifNum(GameObject go_Notif, int it_NotifNum) {
        go_Notif.SetActive(it_NotifNum != 0);
    }

    /// <summary>
    /// Receives every reply from the shared helper and picks a branch by request name. Each branch
    /// parses the body as JSON and compares Header.Code with the WWWHelper constants, and names not
    /// listed are ignored.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest) {
        if (st_Url == "NotifMain") {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getNotifData().it_NotifFatigueRecoveryCount = 0;
            }
        } else if (st_Url == "FatigueRecovery") {
            // OK writes the new fatigue, fatigue time and item count and redraws them. The two
            // NOT_EXISTS messages zero either fatigue or the item count and explain why with a
            // popup.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                audioControl.SubPlayEffectSound(Params.AudioClip.GageFill);
                saveData.getUserData().it_UserFatigue = (int)jo_Result["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jo_Result["Data"]["dt_UserFatigueTime"];
                saveData.setUserShopCount(Params.ShopSort.FatigueRecovery, (int)jo_Result["Data"]["it_ShopCount"]);
                tx_Fatigue.text = "피로도 " + saveData.getUserData().it_UserFatigue + "/100";
                im_Fatigue.fillAmount = saveData.getUserData().it_UserFatigue / 100.0f;
                tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery) + "";
                FatigueTimeChange();
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                if (jo_Result["Header"]["Message"].ToString() == "UserFatigue Not Exists") {
                    saveData.getUserData().it_UserFatigue = 0;
                    tx_Fatigue.text = "피로도 " + saveData.getUserData().it_UserFatigue + "/100";
                    im_Fatigue.fillAmount = saveData.getUserData().it_UserFatigue / 100.0f;
                    FatigueTimeChange();
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마왕 피로도", "마왕의 피로도가 이미 0 입니다", "확인");
                } else if (jo_Result["Header"]["Message"].ToString() == "FatigueRecovery Not Exists") {
                    saveData.setUserShopCount(Params.ShopSort.FatigueRecovery, 0);
                    tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery) + "";
                    GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로 회복제 부족", "피로 회복제가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                    go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                        OnClickShop();
                    });
                }
            }
        } else if (st_Url == "TutorialWatch") {
            // Only an OK reply changes the stored step, which the Start and OnCLickMission
            // branches compare against on the next visit.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getUserData().it_UserTutorialWatch = (int)jo_Result["Data"]["it_UserTutorialWatch"];
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
            }
        } else if (st_Url == "GoToWorkNPC") {
            // OK writes the new fatigue and builds the stage settings from the reply before
            // loading GoToWork; SceneTransport.Initialize is called before StageData is stored.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getUserData().it_UserFatigue = (int)jo_Result["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jo_Result["Data"]["dt_UserFatigueTime"];
                StageData stageData = new StageData();
                stageData.it_UserChrIdx = (int)jo_Result["Data"]["it_UserChrIdx"];
                // A full caught-character object is added to the save data and its index taken;
                // otherwise a bare index is used when present, and if neither is present the field
                // keeps its default.
                if (jo_Result["Data"].Value<JObject>().TryGetValue("jo_CatchUserChrData", out JToken jt_CatchUserChrData)) {
                    saveData.addUserChrData(jt_CatchUserChrData.ToString());
                    stageData.it_CatchUserChrIdx = (int)jt_CatchUserChrData["it_UserChrIdx"];
                } else if (jo_Result["Data"].Value<JObject>().TryGetValue("it_CatchUserChrIdx", out JToken jt_CatchUserChrIdx)) {
                    stageData.it_CatchUserChrIdx = (int)jt_CatchUserChrIdx;
                }
                stageData.st_SecretKey = jo_Result["Data"]["st_SecretKey"].ToString();
                stageData.lg_Money = (long)jo_Result["Data"]["lg_Money"];
                stageData.it_Difficulty = (int)jo_Result["Data"]["it_Difficulty"];
                stageData.it_GameSort = (int)jo_Result["Data"]["it_GameSort"];
                stageData.it_WeatherSort = (int)jo_Result["Data"]["it_WeatherSort"];
                // The boss kind is read only for boss stages, because casting a missing token to
                // int would throw.
                if (stageData.it_GameSort == (int)Params.GameSort.Boss) {
                    stageData.it_BossSort = (int)jo_Result["Data"]["it_BossSort"];
                }
                stageData.fl_StartTime = (float)jo_Result["Data"]["fl_StartTime"];
                stageData.it_MapCount = (int)jo_Result["Data"]["it_MapCount"];
                stageData.fl_PeopleGap = (float)jo_Result["Data"]["fl_PeopleGap"];
                stageData.it_ConstructionCount = (int)jo_Result["Data"]["it_ConstructionCount"];
                stageData.it_CatCount = (int)jo_Result["Data"]["it_CatCount"];
                stageData.it_TimeMachineCount = (int)jo_Result["Data"]["it_TimeMachineCount"];
                stageData.fl_FirstTimeMachinePosX = (float)jo_Result["Data"]["fl_FirstTimeMachinePosX"];
                stageData.fl_TimeMachineGap = (float)jo_Result["Data"]["fl_TimeMachineGap"];
                stageData.it_UserSkillIdx = (int)jo_Result["Data"]["it_UserSkillIdx"];
                stageData.it_UserMaxSpeed = (int)jo_Result["Data"]["it_UserMaxSpeed"];
                stageData.it_UserAccel = (int)jo_Result["Data"]["it_UserAccel"];
                stageData.it_UserMana = (int)jo_Result["Data"]["it_UserMana"];
                stageData.it_UserAvoid = (int)jo_Result["Data"]["it_UserAvoid"];
                stageData.it_UserFury = (int)jo_Result["Data"]["it_UserFury"];
                stageData.it_UserLucky = (int)jo_Result["Data"]["it_UserLucky"];
                stageData.it_UserStrength = (int)jo_Result["Data"]["it_UserStrength"];
                stageData.it_UserPower = (int)jo_Result["Data"]["it_UserPower"];
                stageData.it_GetItem = (int)jo_Result["Data"]["it_GetItem"];
                stageData.it_UserTimeMachineCount = (int)jo_Result["Data"]["it_UserTimeMachineCount"];
                SceneTransport.Initialize();
                SceneTransport.setObject("StageData", stageData);
                SceneManager.LoadScene("GoToWork");
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.ALREADY) {
                // ALREADY only updates money from the reply; LACK shows a too-tired popup.
                saveData.getUserData().lg_UserMoney = (long)jo_Result["Data"]["lg_UserMoney"];
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.LACK) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로도 최대", "마왕은 너무 피곤합니다\r\n더 달릴 수가 없습니다", "확인");
            }
        } else if (st_Url == "DailyMission") {
            // On OK the counters and day are overwritten only when the reply includes the mission
            // time, while the claimed index is written every time; money, PVE tickets and skin
            // pieces are written only if present.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                if (jo_Result["Data"].Value<JObject>().TryGetValue("dt_UserDailyMissionTime", out JToken jt_UserDailyMissionTime)) {
                    saveData.getUserData().it_UserDailyMissionRun = (int)jo_Result["Data"]["it_UserDailyMissionRun"];
                    saveData.getUserData().it_UserDailyMissionCombo = (int)jo_Result["Data"]["it_UserDailyMissionCombo"];
                    saveData.getUserData().it_UserDailyMissionPVE = (int)jo_Result["Data"]["it_UserDailyMissionPVE"];
                    saveData.getUserData().it_UserDailyMissionRuleTheWorld = (int)jo_Result["Data"]["it_UserDailyMissionRuleTheWorld"];
                    saveData.getUserData().it_UserDailyMissionInsentive = (int)jo_Result["Data"]["it_UserDailyMissionInsentive"];
                    saveData.getUserData().it_UserDailyMissionIdx = (int)jo_Result["Data"]["it_UserDailyMissionIdx"];
                    saveData.getUserData().dt_UserDailyMissionTime = (string)jo_Result["Data"]["dt_UserDailyMissionTime"];
                }
                saveData.getUserData().it_UserDailyMissionIdx = (int)jo_Result["Data"]["it_UserDailyMissionIdx"];
                if (jo_Result["Data"].Value<JObject>().TryGetValue("lg_UserMoney", out JToken jt_UserMoney)) {
                    saveData.getUserData().lg_UserMoney = (long)jt_UserMoney;
                    tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                    tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                }
                if (jo_Result["Data"].Value<JObject>().TryGetValue("it_UserPVETicket", out JToken jt_UserPVETicket)) {
                    saveData.getUserData().it_UserPVETicket = (int)jt_UserPVETicket;
                }
                if (jo_Result["Data"].Value<JObject>().TryGetValue("it_UserSkinPiece", out JToken jt_UserSkinPiece)) {
                    saveData.getUserData().it_UserSkinPiece = (int)jt_UserSkinPiece;
                }
                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "일일 미션", "미션 아이템을 모두 받았습니다!", "확인");
                // Redrawing afterwards applies the new claimed index to the slots, button and
                // badge.
                setDailyMission();
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.LACK) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "부족", "달성도가 부족합니다", "확인");
            }
        } else if (st_Url == "EventList") {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                PlayerPrefs.DeleteKey("st_PushData");
                saveData.setEventList(jo_Result["Data"]["ja_EventList"].ToString());
                setEventList();
            }
        } else if(st_Url == "EventItemReceive") {
            // Each currency, the shop counts, the ad-free time, materials and weapons are written
            // only when the reply contains them. The event list, badges and labels are then
            // rebuilt from the merged state.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                JObject jo_ResultData = (JObject)jo_Result["Data"];
                if (jo_ResultData.TryGetValue("lg_UserMoney", out JToken jt_UserMoney)) {
                    SaveData.Instance().getUserData().lg_UserMoney = (long)jt_UserMoney;
                }
                if (jo_ResultData.TryGetValue("it_UserDevilGold", out JToken jt_UserDevilGold)) {
                    SaveData.Instance().getUserData().it_UserDevilGold = (int)jt_UserDevilGold;
                }
                if (jo_ResultData.TryGetValue("it_UserSkinPiece", out JToken jt_UserSkinPiece)) {
                    SaveData.Instance().getUserData().it_UserSkinPiece = (int)jt_UserSkinPiece;
                }
                if (jo_ResultData.TryGetValue("it_UserPVETicket", out JToken jt_UserPVETicket)) {
                    SaveData.Instance().getUserData().it_UserPVETicket = (int)jt_UserPVETicket;
                }
                if (jo_ResultData.TryGetValue("ja_UserShopList", out JToken jt_UserShopList)) {
                    JArray ja_UserShopList = (JArray)jt_UserShopList;
                    for (int i = 0; i < ja_UserShopList.Count; i++) {
                        SaveData.Instance().setUserShopCount((Params.ShopSort)(int)ja_UserShopList[i]["it_ShopIdx"], (int)ja_UserShopList[i]["it_ShopCount"]);
                    }
                }
                if(((JObject)jo_Result["Data"]).TryGetValue("dt_UserADFreeFinishTime", out JToken jt_UserADFreeFinishTime)) {
                    saveData.getUserData().dt_UserADFreeFinishTime = (string)jt_UserADFreeFinishTime;
                }
                if (jo_ResultData.TryGetValue("ja_UserMaterialList", out JToken jt_UserMaterialList)) {
                    SaveData.Instance().setMaterialList(jt_UserMaterialList.ToString());
                }
                if (jo_ResultData.TryGetValue("ja_WeaponList", out JToken jt_WeaponList)) {
                    SaveData.Instance().setWeaponList(jt_WeaponList.ToString());
                    // The weapon badge list is replaced with the server string whenever a weapon
                    // list comes back.
                    SaveData.Instance().getNotifData().st_NotifWeaponList = (string)jo_Result["Data"]["st_NotifWeaponList"];
                }
                saveData.setEventList(jo_Result["Data"]["ja_EventList"].ToString());
                setEventList();
                setNotif();
                tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "이벤트", "이벤트 아이템을 모두 받았습니다!", "확인");
            }
        } else if(st_Url == "RuleTheWorldBoost") {
            // OK stores the new buff time, ALREADY and ERROR show their popups, and the button is
            // redrawn in every case.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getUserData().dt_RuleTheWorldBuffTime = jo_Result["Data"]["dt_RuleTheWorldBuffTime"].ToString();
                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "정복자 버프", "모든 마왕들에게 알림을 보냈습니다!\r\n지금 부터 1시간동안\r\n정복자 버프가 적용됩니다!", "확인");
            } else if(jo_Result["Header"]["Code"].ToString() == WWWHelper.ALREADY) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "정복자 버프", "아직 사용 시간이 아닙니다", "확인");
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.ERROR) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "정복자 버프", "지난주 정복자가 아니세요", "확인");
            }
            RuleTheWorldBuffTimeChange();
        } else if(st_Url == "SignOut") {
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            // The thank-you popup is NoClose and quits the app on confirm.
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "게임을 즐겨주셔서 감사합니다!\r\n다음에 또 뵈어요!", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    Application.Quit();
                });
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.FAIL) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "마왕 이름이 잘못되었습니다", "확인");
            }
        } else if(st_Url == "CardSelect") {
            // Input is unlocked before parsing, so a failed pick does not leave the screen frozen.
            bl_CardSelect = false;
            eventSystem.enabled = true;
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                // Stores the new card time and list and turns over the picked card. After the
                // third card the badge hides and the countdown replaces the pick prompt.
                saveData.getUserData().dt_UserCardTime = (string)jo_Result["Data"]["dt_UserCardTime"];
                saveData.setUserCardList(jo_Result["Data"]["ja_UserCardList"].ToString());
                go_DailyCard.transform.GetChild((int)jo_Result["Data"]["it_CardPos"]).GetComponent<CardControl>().Select(saveData.getUserCardData((int)jo_Result["Data"]["it_CardPos"]));
                if (saveData.getUserData().ja_UserCardList.Length == 3) {
                    go_NotifCard.SetActive(false);
                    go_DailyCard.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                    go_DailyCard.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                }
                // Only the first reward field found is applied, in this order: money, devil gold,
                // skin pieces, materials, weapons.
                if (jo_Result["Data"].Value<JObject>().TryGetValue("lg_UserMoney", out JToken jt_UserMoney)) {
                    saveData.getUserData().lg_UserMoney = (long)jt_UserMoney;
                    tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                    tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                } else if(jo_Result["Data"].Value<JObject>().TryGetValue("it_UserDevilGold", out JToken jt_UserDevilGold)) {
                    saveData.getUserData().it_UserDevilGold = (int)jt_UserDevilGold;
                    tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                } else if (jo_Result["Data"].Value<JObject>().TryGetValue("it_UserSkinPiece", out JToken jt_UserSkinPiece)) {
                    saveData.getUserData().it_UserSkinPiece = (int)jt_UserSkinPiece;
                } else if (jo_Result["Data"].Value<JObject>().TryGetValue("ja_UserMaterialList", out JToken jt_UserMaterialList)) {
                    saveData.setMaterialList(jt_UserMaterialList.ToString());
                } else if (jo_Result["Data"].Value<JObject>().TryGetValue("ja_WeaponList", out JToken jt_WeaponList)) {
                    saveData.setWeaponList(jt_WeaponList.ToString());
                    // The new weapon index is appended with a comma only when the list is not
                    // empty: "" becomes "7", "3" becomes "3,7".
                    saveData.getNotifData().st_NotifWeaponList += (saveData.getNotifData().st_NotifWeaponList == string.Empty ? "" + (int)jo_Result["Data"]["it_NewWeaponIdx"] : "," + (int)jo_Result["Data"]["it_NewWeaponIdx"]);
                }
                setNotif();
            } else if(jo_Result["Header"]["Code"].ToString() == WWWHelper.FULL) {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "카드 선택", "이미 3장을 고르셨어요!", "확인");
            }
       } else if(st_Url == "CardRefresh") {
            // OK stores the new time and gold, empties the card list and plays the refresh
            // animation. FAIL updates the gold and offers the shop.
            JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_Result["Header"]["Code"].ToString() == WWWHelper.OK) {
                saveData.getUserData().dt_UserCardTime = (string)jo_Result["Data"]["dt_UserCardTime"];
                saveData.getUserData().it_UserDevilGold = (int)jo_Result["Data"]["it_UserDevilGold"];
                tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                saveData.setUserCardList("[]");
                StartCoroutine("CardRefresh");
            } else if (jo_Result["Header"]["Code"].ToString() == WWWHelper.FAIL) {
                saveData.getUserData().it_UserDevilGold = (int)jo_Result["Data"]["it_UserDevilGold"];
                tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "즉시 초기화", "마계석이 부족합니다!\r\n마계석을 구매하러 이동하시겠어요?", "확인");
                go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
                    GameObject go = Instantiate(oj_Shop) as GameObject;
                    go.GetComponent<ShopControl>().setParent(rt_Background);
                    go.GetComponent<ShopControl>().OnClickChange();
                    go.GetComponent<ShopControl>().setOnShopItemChange(() => {
                        tx_Money.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                        tx_MoneyShadow.text = Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만";
                        tx_DevilGold.text = "x " + Util.getUnitNumber(saveData.getUserData().it_UserDevilGold);
                        tx_FatigueRecovery.text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Spawns an enemy runner from the given stats, sets the shared GoToWorkManager.bl_Run flag for
    /// sixty seconds in six ten-second waits, then clears the flag, stops the runner and logs its x
    /// position to three decimals.
    /// </summary>
    public IEnumerator CalculateDistance(string st_PVEData, int it_MaxSpeed, int it_Accel, int it_Fury, int it_Strength) {
        YourData yourData = new YourData();
        yourData.st_YourPVEData = st_PVEData;
        yourData.it_YourMaxSpeed = it_MaxSpeed;
        yourData.it_YourAccel = it_Accel;
        yourData.it_YourFury = it_Fury;
        yourData.it_YourStrength = it_Strength;
        GameObject go_Enermy = Instantiate(Resources.Load("Prefabs/Users/Enermy")) as GameObject;
        go_Enermy.GetComponent<EnermyControl>().setData(yourData);
        GoToWorkManager.bl_Run = true;
        go_Enermy.GetComponent<EnermyControl>().Run();
        yield return new WaitForSeconds(10);
        yield return new WaitForSeconds(10);
        yield return new WaitForSeconds(10);
        yield return new WaitForSeconds(10);
        yield return new WaitForSeconds(10);
        yield return new WaitForSeconds(10);
        GoToWorkManager.bl_Run = false;
        go_Enermy.GetComponent<EnermyControl>().Stop(0);
        float fl_XPos = go_Enermy.GetComponent<EnermyControl>().getXPos();
        Debug.Log("결과" + Util.getFloatNumber(fl_XPos, 3));
    }
}
