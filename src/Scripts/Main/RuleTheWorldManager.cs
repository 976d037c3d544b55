/*
 * Runs a weekly world-conquest ranking screen: Start asks the server for the initial standings,
 * and each button posts a named request through the shared WWWHelper. Every reply comes back
 * through OnHttpRequest, which switches on the request key and updates fields, saved data and UI.
 * The RankingInitial reply fills jo_InitialData; SetInitialData and the area panel read it, and
 * FundingResult patches it after an investment succeeds. The RankingAll reply fills the ranking
 * JObjects that setData turns into rank rows, and the state field chooses between the global view
 * and the friend view. Opening an area tweens its map piece forward and builds the investment text
 * with setApproval; confirming an investment locks the buttons until the reply arrives. Two static
 * flags, bl_Back and bl_AreaOn, gate the Android back key and stop a second area from opening
 * while one is shown or animating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;


/// <summary>
/// Most public fields are references assigned on the scene object; the private ones are filled by
/// Start or by server replies handled in OnHttpRequest.
/// </summary>
public class RuleTheWorldManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads.
    /// OnClickApprovalAdd sets it false while an investment request is pending, so Update ignores
    /// the Android back key; the failure branch of the RankingApprovalAdd reply sets it true again.
    /// </summary>
    public static bool bl_Back = true;

    // UI

    public GameObject go_Reward;
    public GameObject go_Approval;
    public GameObject go_RankingReward;
    public GameObject go_MoneyRain;
    public GameObject go_CaptureOn;
    public GameObject go_Rank;
    public RectTransform rt_TopRankList;
    public RectTransform rt_SurroundRankList;
    public Text tx_UserDevilkingFame;
    public Text tx_UserDevilkingFameMoney;
    public Text tx_MyPosition;
    public Text tx_LeftTime;
    public Text tx_MyFame;
    public Text tx_Label;
    public Text tx_ApprovalAdd;
    public Text tx_ApprovalAddFinish;
    public Text tx_AllPosition;
    public Text tx_AreaPosition;
    public Text tx_AreaName;
    public Text tx_RankingReward;
    public Text tx_RankingRewardButton;
    /// <summary>
    /// Indexed by area number; SetInitialData scales each entry by one minus that area's
    /// fl_MyAreaPosition.
    /// </summary>
    public RectTransform[] rt_AreaPositionList;


    // ReferenceComponent

    public RectTransform[] rt_AreaList;
    /// <summary>
    /// Company markers on the investment panel; setApproval hides the first seven and then shows
    /// one per company in the chosen area, in order.
    /// </summary>
    public RectTransform[] rt_ComList;
    public ScrollRect sr_RankList;
    /// <summary>
    /// Its localPosition.y serves as the scroll offset of the rank list; a value above zero means
    /// the content has been dragged upward.
    /// </summary>
    public Transform tf_RankList;
    public Transform tf_Toggle;
    public Transform tf_MapArea;
    public Transform tf_AreaMap;
    /// <summary>
    /// Temporary parent of an area piece during AreaMoveBack; tf_MapArea is the parent it lands in
    /// at the end.
    /// </summary>
    public Transform tf_MapAreaInstance;
    /// <summary>
    /// Temporary parent of an area piece during AreaMoveFront; tf_AreaMap is the parent it lands in
    /// at the end.
    /// </summary>
    public Transform tf_AreaMapInstance;
    public RectTransform rt_RankList;
    /// <summary>
    /// setData assumes these three dividers are the last three children of rt_SurroundRankList: it
    /// skips them when clearing rows and moves them back to the end after adding rows.
    /// </summary>
    public RectTransform rt_FriendDivider;
    public RectTransform rt_FacebookFriendDivider;
    public RectTransform rt_TwitterFriendDivider;
    public Animator am_RuleTheWorldUI;
    public Button bt_Approval;
    public Button bt_ApprovalChange;
    public Button bt_AreaClose;
    public Image im_UserDevilkingEXE;
    public RectTransform rt_RankIcon;
    /// <summary>
    /// Static and true from the moment an area starts opening until AreaMoveBack finishes, so
    /// OnClickArea ignores taps on other areas during that time.
    /// </summary>
    public static bool bl_AreaOn = false;
    public RuleTheWorldAreaControl ruleTheWorldAreaControl;
    public EventSystem eventSystem;


    SaveData saveData;
    WWWHelper wwwHelper;
    /// <summary>
    /// Vertical space in pixels between stacked friend dividers, used both by the scroll listener
    /// and by setData.
    /// </summary>
    int it_Gap = 10;
    UnityEngine.Object oj_RankItem;
    UnityEngine.Object oj_AreaPeople;
    /// <summary>
    /// The Data object of the RankingInitial reply; FundingResult overwrites its rank and position
    /// values in place after each successful investment.
    /// </summary>
    JObject jo_InitialData;
    /// <summary>
    /// Ranking lists from the RankingAll reply, keyed by the strings "0", "1", …; getData skips
    /// missing keys, so keys may have gaps.
    /// </summary>
    JObject jo_TopRankList;
    JObject jo_FriendTopRankList;
    JObject jo_FriendRankList;
    JObject jo_FacebookFriendRankList;
    JObject jo_TwitterFriendRankList;
    /// <summary>
    /// Ready-made rank texts built in the RankingAll branch and shown by setData for the active
    /// view.
    /// </summary>
    string st_UserAllPosition;
    string st_UserFriendPosition;
    AudioControl audioControl;
    /// <summary>
    /// Chosen share of the player's money: 0, 1 and 2 stand for 10%, 30% and 50% in setApproval and
    /// OnClickApproval.
    /// </summary>
    int it_ApprovalSort;
    /// <summary>
    /// Area currently opened; it indexes rt_AreaList, v3_ComPosList and ja_MyAreaPositionList, and
    /// is compared with Params.RuleTheWorldArea values.
    /// </summary>
    int it_Area;
    float fl_UserPosition;
    /// <summary>
    /// Local positions for the company markers, indexed [area][slot], with seven rows of seven
    /// slots; setApproval reads v3_ComPosList[it_Area][it_ComSlot], so an area can show at most
    /// seven companies.
    /// </summary>
    Vector3[][] v3_ComPosList = new Vector3[][] { new Vector3[] { new Vector3(69f, 36f), new Vector3(-121f, 114f),new Vector3(161f,95f), new Vector3(-66f,10f),new Vector3(20f,112f),new Vector3(-241f,29f),new Vector3(29f,-53f) },
                                                  new Vector3[] { new Vector3(53f,51f),new Vector3(118f,121f),new Vector3(-88f,76f),new Vector3(-211f,-65f),new Vector3(-185f,64f),new Vector3(36f,126f),new Vector3(-100f,33f) },
                                                  new Vector3[] { new Vector3(13f,10f),new Vector3(-206f,52f),new Vector3(-60f,99f),new Vector3(118f,-45f),new Vector3(120f,91f),new Vector3(-103f,52f),new Vector3(33f,-67f) },
                                                  new Vector3[] { new Vector3(-68f,-3f),new Vector3(174f,80f),new Vector3(-166f,88f),new Vector3(120f,-46f),new Vector3(-36f,103f),new Vector3(71f,63f),new Vector3(0f,-54f) },
                                                  new Vector3[] { new Vector3(-132f,23f), new Vector3(139f,78f),new Vector3(-173f,132f), new Vector3(50f,-15f),new Vector3(0f,165f),new Vector3(-75f,122f),new Vector3(-83f,-52f) },
                                                  new Vector3[] { new Vector3(-63f,7f),new Vector3(-166f,46f),new Vector3(19f,82f),new Vector3(61f,-40f),new Vector3(-63f,97f),new Vector3(-125f,17f),new Vector3(-26f,-1f) },
                                                  new Vector3[] {new Vector3(37f,23f),new Vector3(-129f,67f),new Vector3(149f,38f),new Vector3(-200f,-30f),new Vector3(-202f,40f),new Vector3(0f,109f),new Vector3(-89f,29f) } };



    /// <summary>
    /// Chooses which lists setData renders and which top list OnClickVeiwing reads the user index
    /// from.
    /// </summary>
    enum State
    {
        All,
        Friend,
    }
    State state;

    /// <summary>
    /// The listeners and the first request are set up here; the friend-list JObjects stay null
    /// until a RankingAll reply arrives, so the scroll listener reads them only in the Friend
    /// state.
    /// </summary>
    void Start()
    {
        // Unity names an instantiated copy "Audio(Clone)", so finding it means an audio object
        // from an earlier scene is still alive and is reused instead of creating a second one.
        GameObject go = GameObject.Find("Audio(Clone)");
        if (go == null)
        {
            go = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
        {
            audioControl = go.GetComponent<AudioControl>();
        }
        // Starts the intro music only when a different clip is playing, so returning to this scene
        // does not restart a track that is already on.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Intro)
        {
            audioControl.PlayBGM(Params.AudioClip.Intro);
        }
        oj_RankItem = Resources.Load("Prefabs/UIs/RankItem");
        oj_AreaPeople = Resources.Load("Prefabs/UIs/AreaPeople");

        saveData = SaveData.Instance();
        wwwHelper = WWWHelper.Instance;
        // Every reply to this helper's posts arrives here; OnDestroy removes the handler so the
        // helper does not call into a destroyed manager after a scene change.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        // Keeps the three friend dividers as sticky headers while scrolling: the first is pinned
        // to the top of the view, the others sit below their sections but never overlap the one
        // above and never drop below the bottom edge of rt_RankList.
        sr_RankList.onValueChanged.AddListener(a =>
        {
            if (state == State.Friend)
            {
                // With the content dragged up by y, placing the divider at -y in content space
                // keeps it at the top of the visible area.
                if (tf_RankList.localPosition.y > 0)
                {
                    rt_FriendDivider.localPosition = new Vector2(0, -tf_RankList.localPosition.y);
                }
                else
                {
                    rt_FriendDivider.localPosition = new Vector2(0, 0);
                }
                // Natural place is below the first divider, the gap and one 75-pixel row per
                // friend; for example a 40-pixel divider and 4 friends give -(40 + 10) - 300 =
                // -350.
                rt_FacebookFriendDivider.localPosition = new Vector2(0, -(rt_FriendDivider.rect.height + it_Gap) - 75 * jo_FriendRankList.Count);
                // If scrolling would put it above the bottom edge of the first divider, it is
                // pushed down to stack directly under it.
                if (rt_FacebookFriendDivider.localPosition.y > rt_FriendDivider.localPosition.y - rt_FriendDivider.rect.height)
                {
                    rt_FacebookFriendDivider.localPosition = new Vector2(rt_FacebookFriendDivider.localPosition.x, rt_FriendDivider.localPosition.y - rt_FriendDivider.rect.height);
                }
                // Same rule for the third divider: below both earlier dividers, their gaps and all
                // rows of the first two sections, then stacked under the second if it would rise
                // above it.
                rt_TwitterFriendDivider.localPosition = new Vector2(0, -(rt_FriendDivider.rect.height + it_Gap + rt_FacebookFriendDivider.rect.height + it_Gap) - 75 * (jo_FriendRankList.Count + jo_FacebookFriendRankList.Count));
                if (rt_TwitterFriendDivider.localPosition.y > rt_FacebookFriendDivider.localPosition.y - rt_FacebookFriendDivider.rect.height)
                {
                    rt_TwitterFriendDivider.localPosition = new Vector2(rt_TwitterFriendDivider.localPosition.x, rt_FacebookFriendDivider.localPosition.y - rt_FacebookFriendDivider.rect.height);
                }
                // World-space clamp at the bottom: the second divider must leave room for itself
                // and the third divider above the lower edge of rt_RankList.
                if (rt_FacebookFriendDivider.position.y < rt_RankList.position.y - rt_RankList.rect.height + rt_FacebookFriendDivider.rect.height + rt_TwitterFriendDivider.rect.height)
                {
                    rt_FacebookFriendDivider.position = new Vector3(rt_FacebookFriendDivider.position.x, rt_RankList.position.y - rt_RankList.rect.height + rt_FacebookFriendDivider.rect.height + rt_TwitterFriendDivider.rect.height);
                }
                // The third divider is clamped to sit directly on the lower edge of rt_RankList.
                if (rt_TwitterFriendDivider.position.y < rt_RankList.position.y - rt_RankList.rect.height + rt_TwitterFriendDivider.rect.height)
                {
                    rt_TwitterFriendDivider.position = new Vector3(rt_TwitterFriendDivider.position.x, rt_RankList.position.y - rt_RankList.rect.height + rt_TwitterFriendDivider.rect.height);
                }
            }
        });

        // Started by name, so StopCoroutine("LeftTime") could end the loop, which restarts itself
        // each second.
        StartCoroutine("LeftTime");

        WWWForm form = new WWWForm();
        // Sent with an empty form; the reply fills jo_InitialData and fires the InitialAppear
        // animation trigger.
        wwwHelper.post("RankingInitial", null, true, form);

        // Places the rank marker along a straight line by devil-king rank: rank 0 gives (-223,
        // -173) and rank 6 gives (-24.5, 196.6); rank -1 gives about (-256.1, -234.6).
        rt_RankIcon.anchoredPosition = new Vector2(saveData.getUserDevilkingData().it_UserDevilkingRank * 198.5f / 6 - 223, saveData.getUserDevilkingData().it_UserDevilkingRank * 369.6f / 6 - 173);
    }

    void Update()
    {
        // Android delivers its back button as KeyCode.Escape; GetKey is true on every frame the
        // key is held.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                if (bl_Back)
                {
                    SceneManager.LoadScene("Main");
                }
            }
        }
    }

    IEnumerator LeftTime()
    {
        // Counts down to the next Wednesday 04:00 from Util.NowTime. DayOfWeek runs from Sunday =
        // 0, so Wednesday is 3.
        DateTime dt = Util.NowTime().Date;
        int it_next;
        // Before Wednesday, or on Wednesday before 04:00, the target is this week's Wednesday; for
        // example Monday (1) gives 3 - 1 = 2 days.
        if ((int)Util.NowTime().DayOfWeek < 3 || (Util.NowTime().DayOfWeek == DayOfWeek.Wednesday && Util.NowTime().Hour < 4))
        {
            it_next = 3 - (int)Util.NowTime().DayOfWeek;
        }
        else
        {
            // Otherwise the target is next week's Wednesday: Friday (5) gives 7 - (5 - 3) = 5
            // days, and Wednesday after 04:00 gives 7 days.
            it_next = 7 - ((int)Util.NowTime().DayOfWeek - 3);
        }
        // Adds the days to today's midnight and then 4 hours; for example Monday 10:00 gives
        // Wednesday 04:00, 1 day 18 hours away.
        DateTime dt_Next = dt.AddDays(it_next).AddHours(4);
        TimeSpan ts = dt_Next - Util.NowTime();
        // Shows days and hours while a full day remains, then hours and minutes.
        tx_LeftTime.text = "남은 시간 " + (ts.Days > 0 ? ts.Days + "일 " + ts.Hours + "시간" : ts.Hours + "시간 " + ts.Minutes + "분");
        yield return new WaitForSeconds(1f);
        // Waits one second and starts a fresh run that recomputes the target, so the label follows
        // the clock and rolls over to the next week after the deadline.
        StartCoroutine("LeftTime");
    }

    void OnDestroy()
    {
        // Without this the long-lived helper would keep a reference to this destroyed component
        // and call it on later replies.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }


    /* [BEGIN] UI Event */

    public void OnClickCapture()
    {
        // Hides the capture button while the capture prefab is open; the close callback shows it
        // again.
        audioControl.PlayButtonClick();
        go_CaptureOn.SetActive(false);
        GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Capture")) as GameObject;
        go.GetComponent<CaptureControl>().setOnClose(() =>
        {
            go_CaptureOn.SetActive(true);
        });
    }

    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        SceneManager.LoadScene("Main");
    }

    public void OnClickRanking()
    {
        audioControl.PlayButtonClick();
        // The reply fills every ranking list, runs setData and fires RankingAppear.
        wwwHelper.post("RankingAll", null, true, null);
    }

    public void OnClickRankingClose()
    {
        audioControl.PlayButtonClick();
        am_RuleTheWorldUI.SetTrigger("RankingDisappear");
    }

    public void OnClickVeiwing(int it_Position)
    {
        // it_Position is the key of a top-three entry ("0" to "2") in the list of the current
        // view. The user index is sent as text, and the reply opens a profile through the
        // FriendData branch.
        audioControl.PlayButtonClick();
        WWWForm form = new WWWForm();
        if (state == State.All)
        {
            form.AddField("it_UserIdx", jo_TopRankList["" + it_Position]["it_UserIdx"] + "");
        }
        else
        {
            form.AddField("it_UserIdx", jo_FriendTopRankList["" + it_Position]["it_UserIdx"] + "");
        }
        wwwHelper.post("FriendData", null, true, form);
    }

    public void OnClickChange()
    {
        // Toggle children 0 and 1 are the two highlight images and children 2 and 3 the two
        // labels. The highlight and the label colors swap, the state flips, and setData rebuilds
        // the list for the new view.
        audioControl.PlayButtonClick();
        if (state == State.All)
        {
            tf_Toggle.transform.GetChild(0).gameObject.SetActive(false);
            tf_Toggle.transform.GetChild(1).gameObject.SetActive(true);
            tf_Toggle.transform.GetChild(2).GetComponent<Text>().color = Color.gray;
            tf_Toggle.transform.GetChild(3).GetComponent<Text>().color = Color.black;
            state = State.Friend;
        }
        else if (state == State.Friend)
        {
            tf_Toggle.transform.GetChild(0).gameObject.SetActive(true);
            tf_Toggle.transform.GetChild(1).gameObject.SetActive(false);
            tf_Toggle.transform.GetChild(2).GetComponent<Text>().color = Color.black;
            tf_Toggle.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
            state = State.All;
        }
        setData();
    }

    public void OnClickReward()
    {
        audioControl.PlayButtonClick();
        // Toggles the reward panel open or shut on each tap.
        go_Reward.SetActive(!go_Reward.activeSelf);
    }

    public void OnClickGetReward()
    {
        audioControl.PlayButtonClick();
        // Claims last week's reward; the reply branch shows one of three popups depending on the
        // result code.
        wwwHelper.post("RankingReward", null, true, null);
    }

    public void setApproval()
    {
        // Builds the rich-text investment preview for it_Area and it_ApprovalSort and lays out the
        // area's company markers. OnClickApproval builds the same figures into the confirm text.
        // An area number outside the seven cases leaves the name empty.
        tx_ApprovalAdd.text = "<color=#eba93f>";
        switch (it_Area)
        {
            case (int)Params.RuleTheWorldArea.Asia:
                tx_ApprovalAdd.text += "아시아";
                break;
            case (int)Params.RuleTheWorldArea.Europe:
                tx_ApprovalAdd.text += "유럽";
                break;
            case (int)Params.RuleTheWorldArea.Africa:
                tx_ApprovalAdd.text += "아프리카";
                break;
            case (int)Params.RuleTheWorldArea.MiddlEast:
                tx_ApprovalAdd.text += "중동";
                break;
            case (int)Params.RuleTheWorldArea.NorthAmerica:
                tx_ApprovalAdd.text += "북아메리카";
                break;
            case (int)Params.RuleTheWorldArea.SouthAmerica:
                tx_ApprovalAdd.text += "남아메리카";
                break;
            case (int)Params.RuleTheWorldArea.Oceania:
                tx_ApprovalAdd.text += "오세아니아";
                break;
        }
        tx_ApprovalAdd.text += "</color> 에\r\n재산의 <color=#E52A00>";
        // The stake is the chosen share of lg_UserMoney. The long is multiplied by a float, so the
        // product is a float and very large sums lose precision before the cast back to long.
        switch (it_ApprovalSort)
        {
            case 0:
                tx_ApprovalAdd.text += "10%</color> 인\r\n<color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.1f));
                break;
            case 1:
                tx_ApprovalAdd.text += "30%</color> 인\r\n<color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.3f));
                break;
            case 2:
                tx_ApprovalAdd.text += "50%</color> 인\r\n<color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.5f));
                break;
        }
        tx_ApprovalAdd.text += " 만원</color> 을\r\n투자하시겠습니까?<size=34>";
        int it_Sum = 0;
        int it_BuffTotal = 0;
        // Hides all seven markers first, so markers left from a previously opened area do not stay
        // visible.
        for (int i = 0; i < 7; i++)
        {
            rt_ComList[i].gameObject.SetActive(false);
        }
        int it_ComSlot = 0;
        // Walks every owned company and keeps those in this area, filling marker slots in order; a
        // company in an area that already fills seven slots would index past the end of both slot
        // arrays.
        for (int i = 0; i < saveData.getComList().Length; i++)
        {
            if (saveData.getComList()[i].it_ComArea == it_Area)
            {
                it_Sum += saveData.getComList()[i].it_ComLevel;
                rt_ComList[it_ComSlot].gameObject.SetActive(true);
                rt_ComList[it_ComSlot].localPosition = v3_ComPosList[it_Area][it_ComSlot];
                rt_ComList[it_ComSlot].GetComponent<Image>().sprite = Resources.Load(Params.getComPath(saveData.getComList()[i].it_ComLevel), typeof(Sprite)) as Sprite;
                it_ComSlot++;
                // A character slot of -1 means empty. Only a Zombie character whose buff count is
                // above zero adds its level-based buff percentage to the bonus.
                if (saveData.getComList()[i].it_ComChr1 != -1 && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_ChrIdx == (int)Params.ChrSort.Zombie
                    && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_UserChrBuffCount > 0)
                {
                    it_BuffTotal += Params.getChrBuffCount((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_UserChrLevel);
                }
                if (saveData.getComList()[i].it_ComChr2 != -1 && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_ChrIdx == (int)Params.ChrSort.Zombie
                    && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_UserChrBuffCount > 0)
                {
                    it_BuffTotal += Params.getChrBuffCount((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_UserChrLevel);
                }
            }
        }
        // Each company level counts as one percent of bonus, so the sum is shown both as a total
        // and as a percentage.
        tx_ApprovalAdd.text += "\r\n\r\n지역 회사 레벨 합계 " + it_Sum + " <color=#E52A00>+" + it_Sum + "%</color>";
        if (it_BuffTotal > 0)
        {
            tx_ApprovalAdd.text += "\r\n진선우 특수 버프 <color=#E52A00>+" + it_BuffTotal + "%</color>";
        }
        // Bonus = stake × (level sum + buff) / 100; for example money 1000 at 30% with level sum
        // 12 and buff 5 gives 300 × 17 / 100 = 51.
        switch (it_ApprovalSort)
        {
            case 0:
                tx_ApprovalAdd.text += "\r\n추가 투자 <color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.1f * (it_Sum + it_BuffTotal) / 100f)) + " 만원</color></size>";
                break;
            case 1:
                tx_ApprovalAdd.text += "\r\n추가 투자 <color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.3f * (it_Sum + it_BuffTotal) / 100f)) + " 만원</color></size>";
                break;
            case 2:
                tx_ApprovalAdd.text += "\r\n추가 투자 <color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.5f * (it_Sum + it_BuffTotal) / 100f)) + " 만원</color></size>";
                break;
        }
    }

    public void OnClickApproval()
    {
        // Rebuilds the same figures as setApproval into the confirm dialog text, with a larger
        // font size and no marker layout, then opens the dialog.
        audioControl.PlayButtonClick();
        tx_ApprovalAddFinish.text = "<color=#eba93f>";
        switch (it_Area)
        {
            case (int)Params.RuleTheWorldArea.Asia:
                tx_ApprovalAddFinish.text += "아시아";
                break;
            case (int)Params.RuleTheWorldArea.Europe:
                tx_ApprovalAddFinish.text += "유럽";
                break;
            case (int)Params.RuleTheWorldArea.Africa:
                tx_ApprovalAddFinish.text += "아프리카";
                break;
            case (int)Params.RuleTheWorldArea.MiddlEast:
                tx_ApprovalAddFinish.text += "중동";
                break;
            case (int)Params.RuleTheWorldArea.NorthAmerica:
                tx_ApprovalAddFinish.text += "북아메리카";
                break;
            case (int)Params.RuleTheWorldArea.SouthAmerica:
                tx_ApprovalAddFinish.text += "남아메리카";
                break;
            case (int)Params.RuleTheWorldArea.Oceania:
                tx_ApprovalAddFinish.text += "오세아니아";
                break;
        }
        tx_ApprovalAddFinish.text += "</color> 에\r\n<color=#eba93f>";
        switch (it_ApprovalSort)
        {
            case 0:
                tx_ApprovalAddFinish.text += Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.1f));
                break;
            case 1:
                tx_ApprovalAddFinish.text += Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.3f));
                break;
            case 2:
                tx_ApprovalAddFinish.text += Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.5f));
                break;
        }
        tx_ApprovalAddFinish.text += " 만원</color> 을\r\n투자하시겠습니까?<size=40>";
        int it_Sum = 0;
        int it_BuffTotal = 0;
        // The same company and Zombie-buff totals as in setApproval, recomputed from saved data at
        // the moment of confirmation.
        for (int i = 0; i < saveData.getComList().Length; i++)
        {
            if (saveData.getComList()[i].it_ComArea == it_Area)
            {
                it_Sum += saveData.getComList()[i].it_ComLevel;
                if (saveData.getComList()[i].it_ComChr1 != -1 && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_ChrIdx == (int)Params.ChrSort.Zombie
                    && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_UserChrBuffCount > 0)
                {
                    it_BuffTotal += Params.getChrBuffCount((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr1).it_UserChrLevel);
                }
                if (saveData.getComList()[i].it_ComChr2 != -1 && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_ChrIdx == (int)Params.ChrSort.Zombie
                    && saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_UserChrBuffCount > 0)
                {
                    it_BuffTotal += Params.getChrBuffCount((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(saveData.getComList()[i].it_ComChr2).it_UserChrLevel);
                }
            }
        }
        tx_ApprovalAddFinish.text += "\r\n\r\n지역 회사 레벨 합계 " + it_Sum + " <color=#E52A00>+" + it_Sum + "%</color>";
        if (it_BuffTotal > 0)
        {
            tx_ApprovalAddFinish.text += "\r\n진선우 특수 버프 <color=#E52A00>+" + it_BuffTotal + "%</color>";
        }
        switch (it_ApprovalSort)
        {
            case 0:
                tx_ApprovalAddFinish.text += "\r\n추가 투자 <color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.1f * (it_Sum + it_BuffTotal) / 100f)) + " 만원</color></size>";
                break;
            case 1:
                tx_ApprovalAddFinish.text += "\r\n추가 투자 <color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.3f * (it_Sum + it_BuffTotal) / 100f)) + " 만원</color></size>";
                break;
            case 2:
                tx_ApprovalAddFinish.text += "\r\n추가 투자 <color=#eba93f>" + Util.getUnitNumber((long)(saveData.getUserData().lg_UserMoney * 0.5f * (it_Sum + it_BuffTotal) / 100f)) + " 만원</color></size>";
                break;
        }
        // The dialog's confirm button is expected to call OnClickApprovalAdd; closing it goes
        // through OnClickApprovalClose.
        go_Approval.SetActive(true);
    }

    public void OnClickApprovalClose()
    {
        audioControl.PlayButtonClick();
        go_Approval.SetActive(false);
    }

    public void OnClickApprovalChange()
    {
        audioControl.PlayButtonClick();
        // Cycles 0 → 1 → 2 → 0, that is 10% → 30% → 50% → 10%, and refreshes the preview.
        it_ApprovalSort += 1;
        if (it_ApprovalSort > 2)
        {
            it_ApprovalSort = 0;
        }
        setApproval();
    }
    public void OnClickApprovalAdd()
    {
        // Locks the back key, the confirm button, the share button and the area close button until
        // the reply arrives; the failure branch of RankingApprovalAdd unlocks them.
        bl_Back = false;
        go_Approval.SetActive(false);
        audioControl.PlayButtonClick();
        bt_Approval.interactable = false;
        bt_ApprovalChange.interactable = false;
        bt_AreaClose.interactable = false;
        WWWForm form = new WWWForm();
        // The server receives the area and the share choice as text, not an amount; the amount is
        // worked out again on the server side.
        form.AddField("it_ApprovalArea", it_Area + "");
        form.AddField("it_ApprovalSort", it_ApprovalSort + "");
        wwwHelper.post("RankingApprovalAdd", null, true, form);
    }

    public void OnClickRankClose()
    {
        audioControl.PlayButtonClick();
        go_Rank.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickArea(int it_Area)
    {
        // A devil-king rank other than -1 opens the rank panel instead of an area; otherwise an
        // area opens only if none is open or animating.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
        {
            audioControl.PlayButtonClick();
            go_Rank.SetActive(true);
        }
        else if (!bl_AreaOn)
        {
            audioControl.PlayButtonClick();
            this.it_Area = it_Area;
            switch (it_Area)
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tx_AreaName.text = "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tx_AreaName.text = "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tx_AreaName.text = "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tx_AreaName.text = "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tx_AreaName.text = "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tx_AreaName.text = "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tx_AreaName.text = "오세아니아";
                    break;
            }
            // Area ranks 0 to 2 show as a placing (rank + 1), and anything else shows as a
            // percentage; -1 is excluded so it falls to the percentage text.
            if ((long)jo_InitialData["ja_MyAreaPositionList"][it_Area]["lg_MyAreaRank"] < 3 && (long)jo_InitialData["ja_MyAreaPositionList"][it_Area]["lg_MyAreaRank"] != -1)
            {
                tx_AreaPosition.text = (long)jo_InitialData["ja_MyAreaPositionList"][it_Area]["lg_MyAreaRank"] + 1 + "위";
            }
            else
            {
                // Splits the two-decimal percentage at '.' so the fraction part can use a
                // different font size; this needs the text from Util.getFloatNumber to contain a
                // '.', because IndexOf returning -1 would make Substring throw.
                string st = Util.getFloatNumber((float)jo_InitialData["ja_MyAreaPositionList"][it_Area]["fl_MyAreaPosition"] * 100, 2);
                string st_Front = st.Substring(0, st.IndexOf('.'));
                string st_Back = st.Substring(st.IndexOf('.'), st.Length - st.IndexOf('.'));
                tx_AreaPosition.text = (st == "100.00" ? "100<size=100>" : st_Front + "<size=100>" + st_Back) + "%</size>";
            }
            tx_UserDevilkingFame.text = "마왕 명성 " + saveData.getUserDevilkingData().it_UserDevilkingFame;
            // The money still needed for the next fame level is twice the missing experience; for
            // example max 100 and current 40 give 120.
            tx_UserDevilkingFameMoney.text = "다음 명성까지 필요 투자 금액 " + Util.getUnitNumber((saveData.getUserDevilkingData().it_UserDevilkingMaxEXE - saveData.getUserDevilkingData().it_UserDevilkingEXE) * 2) + "만원";
            // Both sides are cast to float, because integer division would give 0 for any partial
            // bar.
            im_UserDevilkingEXE.fillAmount = (float)saveData.getUserDevilkingData().it_UserDevilkingEXE / (float)saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
            audioControl.PlayButtonClick();
            // Each newly opened area starts at the 10% share.
            it_ApprovalSort = 0;
            setApproval();
            am_RuleTheWorldUI.SetTrigger("AreaAppear");
            bl_AreaOn = true;
            // bl_AreaOn is set before the tween starts; AreaMoveBack clears it when the piece is
            // back on the map.
            StartCoroutine(AreaMoveFront(it_Area));
        }
    }

    public void OnClickAreaClose()
    {
        audioControl.PlayButtonClick();
        // AreaMoveBack starts at the same time, and its last steps clear bl_AreaOn so another area
        // can be opened.
        am_RuleTheWorldUI.SetTrigger("AreaDisappear");
        StartCoroutine(AreaMoveBack(it_Area));
    }

    IEnumerator AreaMoveFront(int it_Area)
    {
        // Moves the piece to a temporary parent, then interpolates label alpha (1 to 0), position,
        // rotation and scale to the per-area targets in Params over about 0.4 seconds.
        rt_AreaList[it_Area].SetParent(tf_AreaMapInstance);
        Vector2 v2_InitialPosition = rt_AreaList[it_Area].anchoredPosition;
        Vector3 v3_InitialAngle = rt_AreaList[it_Area].localRotation.eulerAngles;
        Vector3 v3_InitialScale = rt_AreaList[it_Area].localScale;
        // Step count is (int)(0.4 / fixedDeltaTime) + 1; with fixedDeltaTime 0.02 that is 21 steps
        // with i from 0 to 20, so the fraction i × 0.02 / 0.4 reaches exactly 1 on the last step.
        for (int i = 0; i < (int)(0.4f / Time.fixedDeltaTime) + 1; i++)
        {
            // Child 1 of the piece is its name label; only its alpha changes and the RGB values
            // are kept.
            rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color = new Color(rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.r, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.g, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.b, 1 - 1 * Time.fixedDeltaTime / 0.4f * i);
            // Linear interpolation from the start value toward the target, using the fraction i ×
            // fixedDeltaTime / 0.4.
            rt_AreaList[it_Area].anchoredPosition = v2_InitialPosition + (Params.v2_AreaMapList[it_Area] - v2_InitialPosition) * Time.fixedDeltaTime / 0.4f * i;
            rt_AreaList[it_Area].localRotation = Quaternion.Euler(v3_InitialAngle + (Params.v3_AreaMapAngleList[it_Area] - v3_InitialAngle) * Time.fixedDeltaTime / 0.4f * i);
            rt_AreaList[it_Area].localScale = v3_InitialScale + (Params.v3_AreaMapScaleList[it_Area] - v3_InitialScale) * Time.fixedDeltaTime / 0.4f * i;
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        // Reparents to the final parent and snaps to the exact targets, so rounding in the step
        // count cannot leave the piece slightly off.
        rt_AreaList[it_Area].SetParent(tf_AreaMap);
        rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color = new Color(rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.r, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.g, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.b, 0);
        rt_AreaList[it_Area].anchoredPosition = Params.v2_AreaMapList[it_Area];
        rt_AreaList[it_Area].localRotation = Quaternion.Euler(Params.v3_AreaMapAngleList[it_Area]);
        rt_AreaList[it_Area].localScale = Params.v3_AreaMapScaleList[it_Area];
    }

    IEnumerator AreaMoveBack(int it_Area)
    {
        // Reverses AreaMoveFront: label alpha goes from 0 to 1, and the piece moves back to its
        // map spot with zero rotation and unit scale.
        rt_AreaList[it_Area].SetParent(tf_MapAreaInstance);
        Vector2 v2_InitialPosition = rt_AreaList[it_Area].anchoredPosition;
        Vector3 v3_InitialAngle = rt_AreaList[it_Area].localRotation.eulerAngles;
        // eulerAngles reports 0 to 360, so y is shifted down by 360 to turn toward 0 the short
        // way; for example y = 350 becomes -10 and the piece turns 10 degrees instead of 350.
        v3_InitialAngle.y -= 360;
        Vector3 v3_InitialScale = rt_AreaList[it_Area].localScale;
        for (int i = 0; i < (int)(0.4f / Time.fixedDeltaTime) + 1; i++)
        {
            rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color = new Color(rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.r, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.g, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.b, 1 * Time.fixedDeltaTime / 0.4f * i);
            rt_AreaList[it_Area].anchoredPosition = v2_InitialPosition + (Params.v2_MapAreaList[it_Area] - v2_InitialPosition) * Time.fixedDeltaTime / 0.4f * i;
            // Rotation is interpolated in Euler angles toward (0, 0, 0) from the shifted start.
            rt_AreaList[it_Area].localRotation = Quaternion.Euler(v3_InitialAngle + (new Vector3(0, 0) - v3_InitialAngle) * Time.fixedDeltaTime / 0.4f * i);
            rt_AreaList[it_Area].localScale = v3_InitialScale + (new Vector3(1f, 1f) - v3_InitialScale) * Time.fixedDeltaTime / 0.4f * i;
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        rt_AreaList[it_Area].SetParent(tf_MapArea);
        rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color = new Color(rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.r, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.g, rt_AreaList[it_Area].GetChild(1).GetComponent<Text>().color.b, 1);
        rt_AreaList[it_Area].anchoredPosition = Params.v2_MapAreaList[it_Area];
        rt_AreaList[it_Area].localRotation = Quaternion.Euler(new Vector3(0, 0));
        rt_AreaList[it_Area].localScale = new Vector3(1f, 1f, 1f);
        // Area piece 3 is always moved to the front of its siblings after any piece returns,
        // whichever area was closed.
        rt_AreaList[3].SetAsLastSibling();
        // Only now can OnClickArea open another area.
        bl_AreaOn = false;
    }

    public void OnClickRankingRewardClose()
    {
        audioControl.PlayButtonClick();
        go_RankingReward.SetActive(false);
    }

    /* [END] UI Event */

    public void setData()
    {
        // Clears old rows and rebuilds the top-three podium and the row list for the current
        // state. Destroy is deferred to the end of the frame, so child indexes stay stable during
        // this loop, and the last three children (the dividers) are skipped.
        for (int i = 0; i < rt_SurroundRankList.childCount - 3; i++)
        {
            Destroy(rt_SurroundRankList.GetChild(i).gameObject);
        }
        if (state == State.All)
        {
            tx_Label.text = "상위 랭커 30명";
            rt_FriendDivider.gameObject.SetActive(false);
            rt_FacebookFriendDivider.gameObject.SetActive(false);
            rt_TwitterFriendDivider.gameObject.SetActive(false);
            tx_MyPosition.text = st_UserAllPosition;
            tx_MyFame.text = "내 명성\r\n" + saveData.getUserDevilkingData().it_UserDevilkingFame;
            for (int i = 0; i < 3; i++)
            {
                // Podium children are in reverse order: rank 1 (key "0") uses child 2 and rank 3
                // uses child 0.
                Transform tf = rt_TopRankList.GetChild(2 - i);
                // A missing key shows a blank portrait and an undecided placing; the slot's active
                // state is left as it was.
                if (jo_TopRankList.TryGetValue(i + "", out JToken jt))
                {
                    tf.gameObject.SetActive(true);
                    tf.GetComponent<Image>().sprite = Resources.Load(Params.getRankingChrPath((int)jo_TopRankList[i + ""]["it_UserChrMain"], (int)jo_TopRankList[i + ""]["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                    tf.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 " + (jo_TopRankList[i + ""]["st_UserDevilkingName"]).ToString();
                    // Child 1 of a podium slot, which carries the profile action, is hidden when
                    // the entry is the player's own.
                    tf.GetChild(1).gameObject.SetActive(!((int)jo_TopRankList[i + ""]["it_UserIdx"] == saveData.getUserData().it_UserIdx));
                }
                else
                {
                    tf.GetComponent<Image>().sprite = Resources.Load(Params.st_RankingBlankPath, typeof(Sprite)) as Sprite;
                    tf.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 미정";
                    tf.GetChild(1).gameObject.SetActive(false);
                }
            }
            // Content height is 75 pixels per row plus 10 pixels of top margin.
            rt_SurroundRankList.sizeDelta = new Vector2(rt_SurroundRankList.sizeDelta.x, jo_TopRankList.Count * 75 + 10);
            int it_Display = 0;
            int it_Index = 0;
            for (int i = 0; i < jo_TopRankList.Count; i++)
            {
                GameObject go = Instantiate(oj_RankItem) as GameObject;
                go.transform.SetParent(rt_SurroundRankList);
                go.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                // Rows are 70 pixels tall on a 75-pixel stride: row k spans from -10 - 75k down to
                // -80 - 75k, so row 2 spans -160 to -230.
                go.GetComponent<RectTransform>().offsetMin = new Vector2(7, -80 - 75 * it_Display);
                go.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -10 - 75 * it_Display);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                int it_Last;
                // getData returns the first entry at or after i + it_Index; storing it_Last - i
                // carries any skipped keys forward, so the next lookup starts after the entry just
                // used.
                go.GetComponent<RankItemControl>().setData(getData(jo_TopRankList, i + it_Index, out it_Last), 0);
                it_Index = it_Last - i;
                it_Display++;
            }
        }
        else if (state == State.Friend)
        {
            tx_Label.text = "친구 전체 순위";
            rt_FriendDivider.gameObject.SetActive(true);
            rt_FacebookFriendDivider.gameObject.SetActive(true);
            rt_TwitterFriendDivider.gameObject.SetActive(true);
            tx_MyPosition.text = st_UserFriendPosition;
            tx_MyFame.text = "내 명성\r\n" + saveData.getUserDevilkingData().it_UserDevilkingFame;
            for (int i = 0; i < 3; i++)
            {
                Transform tf = rt_TopRankList.GetChild(2 - i);
                if (jo_FriendTopRankList.TryGetValue(i + "", out JToken jt))
                {
                    tf.gameObject.SetActive(true);
                    tf.GetComponent<Image>().sprite = Resources.Load(Params.getRankingChrPath((int)jo_FriendTopRankList[i + ""]["it_UserChrMain"], (int)jo_FriendTopRankList[i + ""]["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                    tf.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 " + (jo_FriendTopRankList[i + ""]["st_UserDevilkingName"]).ToString();
                    tf.GetChild(1).gameObject.SetActive(!((int)jo_FriendTopRankList[i + ""]["it_UserIdx"] == saveData.getUserData().it_UserIdx));
                }
                else
                {
                    tf.GetComponent<Image>().sprite = Resources.Load(Params.st_RankingBlankPath, typeof(Sprite)) as Sprite;
                    tf.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 미정";
                    tf.GetChild(1).gameObject.SetActive(false);
                }
            }
            // Room for every row of the three sections plus 140 pixels for the divider spacing.
            rt_SurroundRankList.GetComponent<RectTransform>().sizeDelta = new Vector2(rt_SurroundRankList.sizeDelta.x, (jo_FriendRankList.Count + jo_FacebookFriendRankList.Count + jo_TwitterFriendRankList.Count) * 75 + 150 - 10);

            int it_Display = 0;
            int it_Index = 0;
            for (int i = 0; i < jo_FriendRankList.Count; i++)
            {
                GameObject go = Instantiate(oj_RankItem) as GameObject;
                go.transform.SetParent(rt_SurroundRankList);
                go.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                // The first section starts 40 pixels lower than the global list, leaving room for
                // the first divider.
                go.GetComponent<RectTransform>().offsetMin = new Vector2(7, -120 - 75 * it_Display);
                go.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -50 - 75 * it_Display);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                int it_Last;
                go.GetComponent<RankItemControl>().setData(getData(jo_FriendRankList, i + it_Index, out it_Last), 0);
                it_Index = it_Last - i;
                it_Display++;
            }
            it_Display = 0;
            it_Index = 0;
            for (int i = 0; i < jo_FacebookFriendRankList.Count; i++)
            {
                GameObject go = Instantiate(oj_RankItem) as GameObject;
                go.transform.SetParent(rt_SurroundRankList);
                go.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                // Second-section rows follow the first section's rows and sit 50 pixels further
                // down for the second divider; with 4 friends, row 0 spans -400 to -470.
                go.GetComponent<RectTransform>().offsetMin = new Vector2(7, -170 - 75 * (it_Display + jo_FriendRankList.Count));
                go.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -100 - 75 * (it_Display + jo_FriendRankList.Count));
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                int it_Last;
                go.GetComponent<RankItemControl>().setData(getData(jo_FacebookFriendRankList, i + it_Index, out it_Last), 0);
                it_Index = it_Last - i;
                it_Display++;
            }
            it_Display = 0;
            it_Index = 0;
            for (int i = 0; i < jo_TwitterFriendRankList.Count; i++)
            {
                GameObject go = Instantiate(oj_RankItem) as GameObject;
                go.transform.SetParent(rt_SurroundRankList);
                go.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                // Third-section rows follow both earlier sections and sit another 50 pixels down
                // for the third divider.
                go.GetComponent<RectTransform>().offsetMin = new Vector2(7, -220 - 75 * (it_Display + jo_FriendRankList.Count + jo_FacebookFriendRankList.Count));
                go.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -150 - 75 * (it_Display + jo_FriendRankList.Count + jo_FacebookFriendRankList.Count));
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                int it_Last;
                go.GetComponent<RankItemControl>().setData(getData(jo_TwitterFriendRankList, i + it_Index, out it_Last), 0);
                it_Index = it_Last - i;
                it_Display++;
            }
            // Places the dividers once at the current scroll position with the same rules as the
            // scroll listener in Start, which only runs when the view scrolls.
            if (tf_RankList.localPosition.y > 0)
            {
                rt_FriendDivider.localPosition = new Vector2(0, -tf_RankList.localPosition.y);
            }
            else
            {
                rt_FriendDivider.localPosition = new Vector2(0, 0);
            }
            rt_FacebookFriendDivider.localPosition = new Vector2(0, -(rt_FriendDivider.rect.height + it_Gap) - 75 * jo_FriendRankList.Count);
            if (rt_FacebookFriendDivider.localPosition.y > rt_FriendDivider.localPosition.y - rt_FriendDivider.rect.height)
            {
                rt_FacebookFriendDivider.localPosition = new Vector2(rt_FacebookFriendDivider.localPosition.x, rt_FriendDivider.localPosition.y - rt_FriendDivider.rect.height);
            }
            rt_TwitterFriendDivider.localPosition = new Vector2(0, -(rt_FriendDivider.rect.height + it_Gap + rt_FacebookFriendDivider.rect.height + it_Gap) - 75 * (jo_FriendRankList.Count + jo_FacebookFriendRankList.Count));
            if (rt_TwitterFriendDivider.localPosition.y > rt_FacebookFriendDivider.localPosition.y - rt_FacebookFriendDivider.rect.height)
            {
                rt_TwitterFriendDivider.localPosition = new Vector2(rt_TwitterFriendDivider.localPosition.x, rt_FacebookFriendDivider.localPosition.y - rt_FacebookFriendDivider.rect.height);
            }
            if (rt_FacebookFriendDivider.position.y < rt_RankList.position.y - rt_RankList.rect.height + rt_FacebookFriendDivider.rect.height + rt_TwitterFriendDivider.rect.height)
            {
                rt_FacebookFriendDivider.position = new Vector3(rt_FacebookFriendDivider.position.x, rt_RankList.position.y - rt_RankList.rect.height + rt_FacebookFriendDivider.rect.height + rt_TwitterFriendDivider.rect.height);
            }
            if (rt_TwitterFriendDivider.position.y < rt_RankList.position.y - rt_RankList.rect.height + rt_TwitterFriendDivider.rect.height)
            {
                rt_TwitterFriendDivider.position = new Vector3(rt_TwitterFriendDivider.position.x, rt_RankList.position.y - rt_RankList.rect.height + rt_TwitterFriendDivider.rect.height);
            }
        }
        // Moves the dividers back to the end of their sibling list after the new rows were added,
        // keeping the last-three-children layout that the clearing loop relies on.
        rt_FriendDivider.SetAsLastSibling();
        rt_FacebookFriendDivider.SetAsLastSibling();
        rt_TwitterFriendDivider.SetAsLastSibling();
    }

    public void SetInitialData()
    {
        // A world rank other than -1 shows as a placing (rank + 1). The fallback checks
        // fl_MyAllPosition cast to long, which truncates, so any position from 0 up to just below
        // 1 counts as present.
        if ((long)jo_InitialData["lg_MyAllRank"] != -1)
        {
            tx_AllPosition.text = "세계정복률 <size=60>" + ((long)jo_InitialData["lg_MyAllRank"] + 1) + "위</size>";
        }
        else if ((long)jo_InitialData["fl_MyAllPosition"] != -1)
        {
            // A position of exactly 1 shows as 100; other values show as a percentage with one
            // decimal.
            tx_AllPosition.text = "세계정복률 <size=60>상위 " + (((float)jo_InitialData["fl_MyAllPosition"] == 1) ? "100" : Util.getFloatNumber((float)jo_InitialData["fl_MyAllPosition"] * 100, 1)) + "%</size>";
        }
        else
        {
            tx_AllPosition.text = "세계정복률 <size=60>투자 전</size>";
        }

        JArray ja = (JArray)jo_InitialData["ja_MyAreaPositionList"];
        for (int i = 0; i < ja.Count; i++)
        {
            // Scales each area's position marker by one minus the player's position in that area,
            // so 0.25 gives 0.75 and 1 gives 0.
            rt_AreaPositionList[i].localScale = new Vector2(1f - (float)ja[i]["fl_MyAreaPosition"], 1f - (float)ja[i]["fl_MyAreaPosition"]);
        }
    }

    /* Util */

    JObject getData(JObject jo_DataList, int it_Index, out int it_LastIndex)
    {
        // Returns the entry at key it_Index, or the first one after it, and reports the key used
        // through it_LastIndex. Because the list loops in setData run Count times, each lookup
        // finds a later key only while the object holds that many keys.
        if (jo_DataList.TryGetValue(it_Index + "", out JToken jt))
        {
            it_LastIndex = it_Index;
            return (JObject)jt;
        }
        else
        {
            // Recurses with the next index; a run of missing keys is skipped one call per key.
            return getData(jo_DataList, it_Index = it_Index + 1, out it_LastIndex);
        }
    }

    IEnumerator FundingResult(JObject jo_Data)
    {
        // Plays the money-rain effect for 3.5 seconds, then shows the result and refreshes the
        // area panel and world standing from the reply.
        go_MoneyRain.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        go_MoneyRain.SetActive(false);
        bt_Approval.interactable = true;
        bt_ApprovalChange.interactable = true;
        // ruleTheWorldAreaControl receives the whole reply and the audio controller to show the
        // investment result.
        ruleTheWorldAreaControl.setData(audioControl, jo_Data);
        // Hides the preview text, the confirm button and the share button after an investment.
        tx_ApprovalAdd.gameObject.SetActive(false);
        bt_Approval.gameObject.SetActive(false);
        bt_ApprovalChange.gameObject.SetActive(false);


        // Copies the new ranks and positions into jo_InitialData so that SetInitialData and later
        // area openings use the values after the investment.
        jo_InitialData["lg_MyAllRank"] = (long)jo_Data["lg_MyAllRank"];
        jo_InitialData["fl_MyAllPosition"] = (float)jo_Data["fl_MyAllPosition"];
        jo_InitialData["ja_MyAreaPositionList"][(int)jo_Data["it_Area"]]["lg_MyAreaRank"] = (float)jo_Data["lg_MyAreaRank"];
        jo_InitialData["ja_MyAreaPositionList"][(int)jo_Data["it_Area"]]["fl_MyAreaPosition"] = (float)jo_Data["fl_MyAreaPosition"];

        // Same placing-or-percentage rule as in OnClickArea, applied to the updated data for the
        // open area.
        if ((long)jo_InitialData["ja_MyAreaPositionList"][it_Area]["lg_MyAreaRank"] < 3 && (long)jo_InitialData["ja_MyAreaPositionList"][it_Area]["lg_MyAreaRank"] != -1)
        {
            tx_AreaPosition.text = (long)jo_InitialData["ja_MyAreaPositionList"][it_Area]["lg_MyAreaRank"] + 1 + "위";
        }
        else
        {
            string st = Util.getFloatNumber((float)jo_InitialData["ja_MyAreaPositionList"][it_Area]["fl_MyAreaPosition"] * 100, 2);
            string st_Front = st.Substring(0, st.IndexOf('.'));
            string st_Back = st.Substring(st.IndexOf('.'), st.Length - st.IndexOf('.'));
            tx_AreaPosition.text = (st == "100.00" ? "100<size=100>" : st_Front + "<size=100>" + st_Back) + "%</size>";
        }

        // Refreshes the world label and area markers, then rebuilds the preview text with the
        // updated money.
        SetInitialData();
        setApproval();
    }

    void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        // Every branch parses the body as JSON and, in most branches, continues only when
        // Header.Code equals WWWHelper.OK. A URL key that matches no branch is ignored.
        if (st_Url == "RankingInitial")
        {
            JObject jo = JObject.Parse(unityWebRequest.downloadHandler.text);
            // On a non-OK code jo_InitialData stays null, but the InitialAppear trigger below
            // still fires.
            if (jo["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                jo_InitialData = (JObject)jo["Data"];
                SetInitialData();
                // dt_NotifRankingReward is present only when a past week's result is to be
                // announced; it is saved and the reward panel opens.
                if (((JObject)jo["Data"]).TryGetValue("dt_NotifRankingReward", out JToken jt))
                {
                    saveData.getNotifData().dt_NotifRankingReward = (string)jt;
                    go_RankingReward.SetActive(true);
                    tx_RankingReward.text = "<size=50><color=#eba93f>" + (string)jo["Data"]["st_TopRankUserDevilkingName"] + "</color> 마왕이\r\n세계를 정복하였습니다</size>\r\n이번주 정복자 버프 권한은\r\n" + (string)jo["Data"]["st_TopRankUserDevilkingName"] + " 마왕에게 있습니다\r\n\r\n";
                    if (((JObject)jo["Data"]).TryGetValue("fl_PastMyAllPosition", out JToken jt_PastMyAllPosition))
                    {
                        // The past rank arrives zero-based, so -1 becomes 0 after adding 1 and
                        // selects the percentage wording instead of a placing.
                        long lg_PastMyAllRank = (long)jo["Data"]["lg_PastMyAllRank"] + 1;
                        if (lg_PastMyAllRank != 0)
                        {
                            tx_RankingReward.text += saveData.getUserDevilkingData().st_UserDevilkingName + " 마왕님은\r\n" + lg_PastMyAllRank + " 등을 하셨습니다\r\n보상으로 마계석을 드립니다\r\n";
                        }
                        else
                        {
                            tx_RankingReward.text += saveData.getUserDevilkingData().st_UserDevilkingName + " 마왕님은\r\n상위 " + Util.getFloatNumber((float)jo["Data"]["fl_PastMyAllPosition"] * 100, 2) + "%를 하셨습니다\r\n보상으로 마계석을 드립니다\r\n";
                        }
                        tx_RankingReward.text += "<size=50><color=#eba93f>" + Util.getUnitNumber((long)jo["Data"]["it_RankDevilGold"]) + " 개</color></size>";
                        tx_RankingRewardButton.text = "보상 받기";

                        // The reply carries the gold total, which replaces the saved value instead
                        // of being added to it.
                        saveData.getUserData().it_UserDevilGold = (int)jo["Data"]["it_UserDevilGold"];
                    }
                    else
                    {
                        tx_RankingReward.text += saveData.getUserDevilkingData().st_UserDevilkingName + " 마왕님은\r\n순위권에 들어가지 못하셨군요\r\n아쉽지만 다음 기회에~!";
                        tx_RankingRewardButton.text = "확인";
                    }
                    if (((JObject)jo["Data"]).TryGetValue("it_UserRuleTheWorldMaxRank", out JToken jt_RuleTheWorldMaxRank))
                    {
                        saveData.getUserData().it_UserRuleTheWorldMaxRank = (int)jt_RuleTheWorldMaxRank;
                    }
                    if (((JObject)jo["Data"]).TryGetValue("it_UserRuleTheWorldWinCount", out JToken jt_RuleTheWorldWinCount))
                    {
                        saveData.getUserData().it_UserRuleTheWorldWinCount = (int)jt_RuleTheWorldWinCount;
                    }
                }
            }
            // Fires whatever the result code, so the screen always finishes its intro.
            am_RuleTheWorldUI.SetTrigger("InitialAppear");
        }
        else if (st_Url == "RankingAll")
        {
            JObject jo = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                fl_UserPosition = (float)jo["Data"]["fl_UserPosition"];
                // A world rank other than -1 shows as a placing; otherwise a position of -1 shows
                // the not-yet-invested text, and any other value shows a one-decimal percentage.
                st_UserAllPosition = (long)jo["Data"]["lg_UserRank"] != -1 ? (long)jo["Data"]["lg_UserRank"] + 1 + "위" : (fl_UserPosition == -1 ? "투자 전" : Util.getFloatNumber((float)jo["Data"]["fl_UserPosition"] * 100, 1) + "%");
                // The friend placing is the zero-based lg_UserFriendRank plus 1, unless the player
                // has not invested yet.
                st_UserFriendPosition = st_UserAllPosition == "투자 전" ? "투자 전" : (long)jo["Data"]["lg_UserFriendRank"] + 1 + "위";
                // All five ranking lists are replaced before setData runs, because setData reads
                // them by state.
                jo_TopRankList = (JObject)jo["Data"]["jo_TopRankList"];
                jo_FriendTopRankList = (JObject)jo["Data"]["jo_FriendTopRankList"];
                jo_FriendRankList = (JObject)jo["Data"]["jo_FriendRankList"];
                jo_FacebookFriendRankList = (JObject)jo["Data"]["jo_FacebookFriendRankList"];
                jo_TwitterFriendRankList = (JObject)jo["Data"]["jo_TwitterFriendRankList"];
                setData();
                am_RuleTheWorldUI.SetTrigger("RankingAppear");
            }
        }
        else if (st_Url == "RankingApprovalAdd")
        {
            JObject jo = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Daily-mission fields arrive only when the server reset the daily mission, and
                // all of them are then copied together.
                if (((JObject)jo["Data"]).TryGetValue("dt_UserDailyMissionTime", out JToken jt))
                {
                    saveData.getUserData().dt_UserDailyMissionTime = (string)jt;
                    saveData.getUserData().it_UserDailyMissionRun = (int)jo["Data"]["it_UserDailyMissionRun"];
                    saveData.getUserData().it_UserDailyMissionCombo = (int)jo["Data"]["it_UserDailyMissionCombo"];
                    saveData.getUserData().it_UserDailyMissionPVE = (int)jo["Data"]["it_UserDailyMissionPVE"];
                    saveData.getUserData().it_UserDailyMissionInsentive = (int)jo["Data"]["it_UserDailyMissionInsentive"];
                    saveData.getUserData().it_UserDailyMissionIdx = (int)jo["Data"]["it_UserDailyMissionIdx"];
                }
                saveData.getUserData().it_UserDailyMissionRuleTheWorld = (int)jo["Data"]["it_UserDailyMissionRuleTheWorld"];
                saveData.getUserData().lg_UserMoney = (long)jo["Data"]["lg_UserMoney"];
                // Stores a new count for the shop entry that the server reports.
                saveData.setUserShopCount((Params.ShopSort)(int)jo["Data"]["it_AddShopIdx"], (int)jo["Data"]["it_ShopCount"]);
                saveData.getUserData().lg_UserRank = (long)jo["Data"]["lg_MyAllRank"];
                saveData.getUserData().fl_UserPosition = (float)jo["Data"]["fl_MyAllPosition"];
                saveData.getUserData().it_UserRuleTheWorldCount = (int)jo["Data"]["it_UserRuleTheWorldCount"];

                // Updates buff counts of the characters the server changed, so the next
                // Zombie-buff totals in setApproval use them.
                JArray ja = (JArray)jo["Data"]["ja_UserChrBuffCountList"];
                for (int i = 0; i < ja.Count; i++)
                {
                    saveData.getUserChrDataByUserChrIdx((int)ja[i]["it_UserChrIdx"]).it_UserChrBuffCount = (int)ja[i]["it_UserChrBuffCount"];
                }
                go_Approval.SetActive(false);
                // Turns off UI input while the money-rain result plays.
                eventSystem.enabled = false;
                StartCoroutine(FundingResult((JObject)jo["Data"]));
            }
            else
            {
                // Any non-OK code restores the back key, the dialog and the three buttons, and
                // shows a popup with a fixed message.
                bl_Back = true;
                go_Approval.SetActive(true);
                bt_Approval.interactable = true;
                bt_ApprovalChange.interactable = true;
                bt_AreaClose.interactable = true;
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "투자하기", "대표가 되기 전에는\r\n투자하실 수 없습니다", "확인");
            }
        }
        else if (st_Url == "RankingReward")
        {
            JObject jo = JObject.Parse(unityWebRequest.downloadHandler.text);
            // Read before checking the code, so every reply to this request must contain Data with
            // that field or the cast fails.
            saveData.getNotifData().dt_NotifRankingReward = (string)jo["Data"]["dt_NotifRankingReward"];
            // Only the OK, NOT_EXISTS and ALREADY codes show a popup; any other code shows
            // nothing.
            if (jo["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserDevilGold = (int)jo["Data"]["it_UserDevilGold"];
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "지난주 보상", "지난주 보상을 받았어요!\r\n마계석 " + (int)jo["Data"]["it_RankDevilGold"] + "개", "확인");
            }
            else if (jo["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "지난주 보상", "지난주 보상이 없네요", "확인");
            }
            else if (jo["Header"]["Code"].ToString() == WWWHelper.ALREADY)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "지난주 보상", "이미 지난주 보상을 받았네요", "확인");
            }
        }
        else if (st_Url == "FriendData")
        {
            JObject jo = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Opens a profile view from the reply data; the second argument passed to setData
                // is false.
                GameObject go_Friend = Instantiate(Resources.Load("Prefabs/UIs/FriendMain")) as GameObject;
                go_Friend.GetComponentInChildren<FriendMainControl>().setData((JObject)jo["Data"], false);
            }
        }
    }
}
