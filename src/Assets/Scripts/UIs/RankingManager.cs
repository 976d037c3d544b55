/*
 * Shows the ranking screen, with an overall board and a friends board split into plain, Facebook
 * and Twitter sections. Start sets up background music and subscribes to the shared WWWHelper
 * before posting "RankingAll". OnHttpRequest then stores the returned JObject lists and calls
 * setData, which rebuilds the list rows for the current State. Button handlers switch boards,
 * claim the weekly reward, open another user's data or post an investment ("RankingApprovalAdd").
 * Each of these replies comes back through the same OnHttpRequest callback, which refreshes the
 * cached lists and redraws the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class RankingManager : MonoBehaviour
{
    public GameObject go_Reward;
    public GameObject go_ApprovalAddFinish;
    public RectTransform rt_TopRankList;
    public RectTransform rt_SurroundRankList;

    public Text tx_Title;
    public Text tx_ListTab1;
    public Text tx_ListTab2;
    public Text tx_MyPosition;
    public Text tx_MyFame;
    public Text tx_Label;
    public Text tx_ApprovalAdd;
    public Text tx_ApprovalAddFinish;

    public Button bt_Reward;
    public ScrollRect sr_RankList;
    public Transform tf_RankList;
    public Transform tf_Toggle;
    public RectTransform rt_RankList;
    public RectTransform rt_FriendDivider;
    public RectTransform rt_FacebookFriendDivider;
    public RectTransform rt_TwitterFriendDivider;

    private enum State
    {
        All,
        Friend,
    }

    private SaveData saveData;
    private WWWHelper wwwHelper;

    /// <summary>
    /// Rank row prefab, loaded once in Start and instantiated for every row that setData builds.
    /// </summary>
    private Object oj_RankItem;
    /// <summary>
    /// The lists below are JObjects keyed by rank position as a string ("0", "1", ...). Keys may
    /// skip numbers, so getData is used to walk them in order. Each list is replaced as a whole by
    /// every successful RankingAll or RankingApprovalAdd reply.
    /// </summary>
    private JObject jo_TopRankList;
    private JObject jo_SurroundRankList;
    private JObject jo_FriendTopRankList;
    private JObject jo_FriendRankList;
    private JObject jo_FacebookFriendRankList;
    private JObject jo_TwitterFriendRankList;
    /// <summary>
    /// Display strings for the user's percentile, or a "not yet invested" text when the server
    /// sends -1.
    /// </summary>
    private string st_UserAllPosition;
    private string st_UserFriendPosition;
    private AudioControl audioControl;
    /// <summary>
    /// Vertical gap in pixels between stacked divider headers, used by the scroll listener.
    /// </summary>
    private int it_Gap = 10;

    /// <summary>
    /// Selected investment option: 0, 1 or 2, cycled by OnClickApprovalChange and sent to the
    /// server as it_ApprovalSort.
    /// </summary>
    private int it_ApprovalSort;

    /// <summary>
    /// Last raw overall position from the server (a fraction, or -1). It is kept so the investment
    /// result can show how much the position moved.
    /// </summary>
    private float fl_UserAllPosition;

    private State state = State.All;

    // Start is called before the first frame update
    void Start()
    {
        // Reuses the audio object if an earlier scene already created one (found by its clone
        // name); otherwise it creates one and asks it to persist.
        var go_Audio = GameObject.Find("Audio(Clone)");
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
        // Switches to the main track only if something else is playing, so an already running
        // track is not restarted.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Main)
        {
            audioControl.PlayBGM(Params.AudioClip.Main);
        }

        oj_RankItem = Resources.Load("Prefabs/UIs/RankItem");

        saveData = SaveData.Instance();

        wwwHelper = WWWHelper.Instance;
        // Subscribes before posting so the RankingAll reply is sure to reach OnHttpRequest.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        wwwHelper.post("RankingAll", null);

        // Makes the three friend divider headers behave as sticky headers while the friend board
        // scrolls. The scroll value passed in is ignored, and all positions are read from the
        // transforms.
        sr_RankList.onValueChanged.AddListener((Vector2 a) =>
        {
            if (state == State.Friend)
            {
                // Once the content has scrolled up (positive y), the first divider is moved down
                // by the same amount so it stays pinned at the top of the view.
                if (tf_RankList.localPosition.y > 0)
                {
                    rt_FriendDivider.localPosition = new Vector2(0, -tf_RankList.localPosition.y);
                }
                else
                {
                    rt_FriendDivider.localPosition = new Vector2(0, 0);
                }

                // Natural place for the Facebook header: below the first header plus the gap, plus
                // 80 px per friend row (the same row pitch setData uses). Example: a 40 px header
                // and 3 friends give -(40+10) - 240 = -290. It is then clamped so it never rises
                // above the bottom edge of the first header.
                rt_FacebookFriendDivider.localPosition = new Vector2(0, (-rt_FriendDivider.rect.height - it_Gap) - (80 * jo_FriendRankList.Count));
                if (rt_FacebookFriendDivider.localPosition.y > (rt_FriendDivider.localPosition.y - rt_FriendDivider.rect.height))
                {
                    rt_FacebookFriendDivider.localPosition = new Vector2(rt_FacebookFriendDivider.localPosition.x, rt_FriendDivider.localPosition.y - rt_FriendDivider.rect.height);
                }

                // Same calculation for the Twitter header, counting both headers above it, both
                // gaps and all friend and Facebook rows, then clamped under the Facebook header.
                rt_TwitterFriendDivider.localPosition = new Vector2(0, (-rt_FriendDivider.rect.height - it_Gap - rt_FacebookFriendDivider.rect.height - it_Gap) - (80 * (jo_FriendRankList.Count + jo_FacebookFriendRankList.Count)));
                if (rt_TwitterFriendDivider.localPosition.y > (rt_FacebookFriendDivider.localPosition.y - rt_FacebookFriendDivider.rect.height))
                {
                    rt_TwitterFriendDivider.localPosition = new Vector2(rt_TwitterFriendDivider.localPosition.x, rt_FacebookFriendDivider.localPosition.y - rt_FacebookFriendDivider.rect.height);
                }

                // In world space, keeps the Facebook header from dropping below the bottom of the
                // visible list. Room is left under it for both its own height and the Twitter
                // header, so the two stack at the bottom.
                if (rt_FacebookFriendDivider.position.y < (rt_RankList.position.y - rt_RankList.rect.height + rt_FacebookFriendDivider.rect.height + rt_TwitterFriendDivider.rect.height))
                {
                    rt_FacebookFriendDivider.position = new Vector3(rt_FacebookFriendDivider.position.x, rt_RankList.position.y - rt_RankList.rect.height + rt_FacebookFriendDivider.rect.height + rt_TwitterFriendDivider.rect.height, 0);
                }

                // Keeps the Twitter header from dropping below the bottom of the visible list.
                if (rt_TwitterFriendDivider.position.y < (rt_RankList.position.y - rt_RankList.rect.height + rt_TwitterFriendDivider.rect.height))
                {
                    rt_TwitterFriendDivider.position = new Vector3(rt_TwitterFriendDivider.position.x, rt_RankList.position.y - rt_RankList.rect.height + rt_TwitterFriendDivider.rect.height, 0);
                }
            }
        });
    }

    void Update()
    {
        // The Android back key leaves the ranking screen, the same as the back button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Main");
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing matters because WWWHelper is a shared instance that outlives this screen.
        // Without this it would keep calling back into a destroyed object.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// it_Position is the zero-based index into the top-three list of the current board. The server
    /// reply is handled in the "FriendData" branch of OnHttpRequest.
    /// </summary>
    public void OoClickVeiwing(int it_Position)
    {
        audioControl.PlayButtonClick();

        WWWForm wWWForm = new WWWForm();
        if (state == State.All)
        {
            wWWForm.AddField("it_UserIdx", jo_TopRankList["" + it_Position]["it_UserIdx"] + "");
        }
        else
        {
            wWWForm.AddField("it_UserIdx", jo_FriendTopRankList["" + it_Position]["it_UserIdx"] + "");
        }

        wwwHelper.post("FriendData", null, true, wWWForm);
    }

    public void OnClickChange()
    {
        audioControl.PlayButtonClick();

        // Toggle children 0 and 1 are the two tab highlights, and children 2 and 3 are their
        // labels. The active tab's label turns black and the other turns gray.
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
        // Rebuilds the rows from the cached lists for the new state, with no new request. Before
        // the RankingAll reply has arrived these lists are still unset.
        setData();
    }

    public void OnClickReward()
    {
        audioControl.PlayButtonClick();
        go_Reward.SetActive(!go_Reward.activeSelf);
    }

    public void OnClickGetReward()
    {
        audioControl.PlayButtonClick();

        wwwHelper.post("RankingReward", null);
    }

    public void OnClickApprovalChange()
    {
        audioControl.PlayButtonClick();

        // Cycles 0 → 1 → 2 → 0 and updates the button label to match.
        it_ApprovalSort++;
        if (it_ApprovalSort > 2)
        {
            it_ApprovalSort = 0;
        }

        if (it_ApprovalSort == 0)
        {
            tx_ApprovalAdd.text = "재산의 10% 투자";
        }
        else if (it_ApprovalSort == 1)
        {
            tx_ApprovalAdd.text = "재산의 30% 투자";
        }
        else if (it_ApprovalSort == 2)
        {
            tx_ApprovalAdd.text = "재산의 50% 투자";
        }
    }

    public void OnClickApprovalAdd()
    {
        audioControl.PlayButtonClick();

        // Creates a confirmation popup whose text matches the selected option. The request is
        // posted only from the popup's confirm action.
        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;

        if (it_ApprovalSort == 0)
        {
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "투자 확인", "재산의 10%를 투자할까요?\r\n확인을 누르면 투자!", "확인");
        }
        if (it_ApprovalSort == 1)
        {
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "투자 확인", "재산의 30%를 투자할까요?\r\n확인을 누르면 투자!", "확인");
        }
        if (it_ApprovalSort == 2)
        {
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "투자 확인", "재산의 50%를 투자할까요?\r\n확인을 누르면 투자!", "확인");
        }
        if (it_ApprovalSort == 3)
        {
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "투자 확인", "전재산을 투자할까요?\r\n확인을 누르면 투자!", "확인");
        }

        go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
        {
            WWWForm wWWForm = new WWWForm();
            // it_ApprovalSort is read when confirm is pressed, not when the popup opens.
            wWWForm.AddField("it_ApprovalSort", it_ApprovalSort + "");
            wwwHelper.post("RankingApprovalAdd", null, true, wWWForm);
        });
    }

    /// <summary>
    /// Flips the finish panel on or off. OnHttpRequest calls it to show the result, and the panel's
    /// own close control can call it again to hide it.
    /// </summary>
    public void setApprovalAddFinishActive()
    {
        go_ApprovalAddFinish.SetActive(!go_ApprovalAddFinish.activeSelf);
    }

    public void setData()
    {
        // Removes the rows from the previous build but leaves the last three children in place. At
        // the end of setData the three divider transforms are moved to the end of their parent's
        // children, so those are the ones kept when they share this parent. Destroy takes effect
        // at the end of the frame, so childCount does not shrink inside the loop.
        for (int i = 0; i < rt_SurroundRankList.childCount - 3; i++)
        {
            Destroy(rt_SurroundRankList.GetChild(i).gameObject);
        }


        if (state == State.All)
        {
            tx_ListTab1.text = "상위 20위";
            tx_ListTab2.text = "점수";
            tx_Label.text = "상위 랭커 30명";

            bt_Reward.gameObject.SetActive(true);
            rt_FriendDivider.gameObject.SetActive(false);
            rt_FacebookFriendDivider.gameObject.SetActive(false);
            rt_TwitterFriendDivider.gameObject.SetActive(false);

            tx_MyPosition.text = st_UserAllPosition;
            // The end of the weekly ranking is the next Wednesday at 04:00 (DayOfWeek: Sunday = 0,
            // Wednesday = 3). Monday (1) adds 3 - 1 = 2 days. Friday (5) adds 7 - (5 - 3) = 5
            // days. Wednesday itself adds 7 days, at any hour.
            var dt_RankingEndTime = Util.NowTime().Date.AddDays((int)Util.NowTime().DayOfWeek < 3 ? (3 - (int)Util.NowTime().DayOfWeek) : (7 - ((int)Util.NowTime().DayOfWeek - 3))).AddHours(4);
            var time = dt_RankingEndTime - Util.NowTime();
            // With a day or more left it shows days and hours; otherwise it shows hours and
            // minutes.
            tx_MyFame.text = "남은 시간 " + (time.Days >= 1 ? time.Days + "일 " + time.Hours + "시간" : time.Hours + "시간 " + time.Minutes + "분");
            for (int i = 0; i < 3; i++)
            {
                // Podium slots are filled in reverse child order, so rank 1 (i = 0) goes to child
                // 2. A rank missing from the list shows the blank sprite and an "undecided" label.
                // The second child of each slot is shown only when that ranker is not the
                // signed-in user.
                Transform tf_Item = rt_TopRankList.GetChild(2-i);
                if(jo_TopRankList.TryGetValue(i+"", out JToken jt_RankData) == true)
                {
                    tf_Item.gameObject.SetActive(true);
                    tf_Item.GetComponent<Image>().sprite = Resources.Load(Params.getRankingChrPath((int)jo_TopRankList["" + i]["it_UserChrMain"], (int)jo_TopRankList["" + i]["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                    tf_Item.GetChild(0).GetComponent<Text>().text = (i + 1)+ "위 " + jo_TopRankList["" + i]["st_UserDevilkingName"];
                    tf_Item.GetChild(1).gameObject.SetActive(((int)jo_TopRankList["" + i]["it_UserIdx"]) != saveData.getUserData().it_UserIdx);
                }
                else
                {
                    tf_Item.GetComponent<Image>().sprite = Resources.Load(Params.st_RankingBlankPath, typeof(Sprite)) as Sprite;
                    tf_Item.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 미정";
                    tf_Item.GetChild(1).gameObject.SetActive(false);
                }
            }

            // Content height is 80 px per row plus a 10 px margin.
            rt_SurroundRankList.sizeDelta = new Vector2(rt_SurroundRankList.sizeDelta.x, (jo_SurroundRankList.Count * 80) + 10);

            int it_RowIndex = 0;
            int it_LastIndex = 0;
            for (int i = 0; i < jo_SurroundRankList.Count; i++)
            {
                var go_Item = Instantiate(oj_RankItem) as GameObject;
                go_Item.transform.SetParent(rt_SurroundRankList);
                go_Item.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                // Rows use an 80 px pitch. Each row spans from -80 - 80r to -10 - 80r, so it is 70
                // px tall with a 10 px gap and 10 px side insets. Example: row 1 spans -160 to
                // -90.
                go_Item.GetComponent<RectTransform>().offsetMin = new Vector2(10, -80 - (80 * it_RowIndex));
                go_Item.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -10 - (80 * it_RowIndex));

                int lastIndex = 0; ;
                // it_LastIndex carries how many missing keys have been skipped so far, so each row
                // asks for the next key after the previous hit. Example with keys "0", "2", "3":
                // row 0 gets "0" (offset 0); row 1 asks for 1, gets "2" (offset 1); row 2 asks for
                // 3 and gets "3".
                go_Item.GetComponent<RankItemControl>().setData(getData(jo_SurroundRankList, i + it_LastIndex, out lastIndex), 0);
                it_LastIndex = (lastIndex - i);

                it_RowIndex++;
            }
        }
        else if (state == State.Friend)
        {
            tx_ListTab1.text = "주변 마왕";
            tx_ListTab2.text = "성장률";
            tx_Label.text = "친구 전체 순위";

            bt_Reward.gameObject.SetActive(false);
            rt_FriendDivider.gameObject.SetActive(true);
            rt_FacebookFriendDivider.gameObject.SetActive(true);
            rt_TwitterFriendDivider.gameObject.SetActive(true);

            tx_MyPosition.text = st_UserFriendPosition;
            tx_MyFame.text = "내 명성 " + saveData.getUserDevilkingData().it_UserDevilkingFame;
            for (int i = 0; i < 3; i++)
            {
                Transform tf_Item = rt_TopRankList.GetChild(2-i);
                if (jo_FriendTopRankList.TryGetValue(i + "", out JToken jt_RankData) == true)
                {
                    tf_Item.gameObject.SetActive(true);
                    tf_Item.GetComponent<Image>().sprite = Resources.Load(Params.getRankingChrPath((int)jo_FriendTopRankList["" + i]["it_UserChrMain"], (int)jo_FriendTopRankList["" + i]["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                    tf_Item.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 " + jo_FriendTopRankList["" + i]["st_UserDevilkingName"];
                    tf_Item.GetChild(1).gameObject.SetActive(((int)jo_FriendTopRankList["" + i]["it_UserIdx"]) != saveData.getUserData().it_UserIdx);
                }
                else
                {
                    tf_Item.GetComponent<Image>().sprite = Resources.Load(Params.st_RankingBlankPath, typeof(Sprite)) as Sprite;
                    tf_Item.GetChild(0).GetComponent<Text>().text = (i + 1) + "위 미정";
                    tf_Item.GetChild(1).gameObject.SetActive(false);
                }
            }

            // Height covers every row in the three sections plus 150 px for the three divider
            // headers, minus 10.
            rt_SurroundRankList.GetComponent<RectTransform>().sizeDelta = new Vector2(rt_SurroundRankList.sizeDelta.x, ((jo_FriendRankList.Count + jo_FacebookFriendRankList.Count + jo_TwitterFriendRankList.Count) * 80) + 150 - 10);

            int it_RowIndex = 0;
            int it_LastIndex = 0;
            for (int i = 0; i < jo_FriendRankList.Count; i++)
            {
                var go_Item = Instantiate(oj_RankItem) as GameObject;
                go_Item.transform.SetParent(rt_SurroundRankList);
                go_Item.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                // Friend rows start 40 px lower than on the overall board (-120 vs -80), leaving
                // room for the first divider header.
                go_Item.GetComponent<RectTransform>().offsetMin = new Vector2(10, -120 - (80 * it_RowIndex));
                go_Item.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -50 - (80 * it_RowIndex));

                int lastIndex = 0;
                go_Item.GetComponent<RankItemControl>().setData(getData(jo_FriendRankList, i + it_LastIndex, out lastIndex), 0);
                it_LastIndex = (lastIndex - i);

                it_RowIndex++;
            }

            it_RowIndex = 0;
            it_LastIndex = 0;
            for (int i = 0; i < jo_FacebookFriendRankList.Count; i++)
            {
                var go_Item = Instantiate(oj_RankItem) as GameObject;
                go_Item.transform.SetParent(rt_SurroundRankList);
                go_Item.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                // Facebook rows continue after all friend rows, shifted another 50 px down to
                // leave room for the Facebook header.
                go_Item.GetComponent<RectTransform>().offsetMin = new Vector2(10, -170 - (80 * (it_RowIndex + jo_FriendRankList.Count)));
                go_Item.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -100 - (80 * (it_RowIndex + jo_FriendRankList.Count)));

                int lastIndex = 0;
                go_Item.GetComponent<RankItemControl>().setData(getData(jo_FacebookFriendRankList, i + it_LastIndex, out lastIndex), 0);
                it_LastIndex = (lastIndex - i);

                it_RowIndex++;
            }
            it_RowIndex = 0;
            it_LastIndex = 0;
            for (int i = 0; i < jo_TwitterFriendRankList.Count; i++)
            {
                var go_Item = Instantiate(oj_RankItem) as GameObject;
                go_Item.transform.SetParent(rt_SurroundRankList);
                go_Item.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                // Twitter rows follow the friend and Facebook rows, with a further 50 px for the
                // Twitter header.
                go_Item.GetComponent<RectTransform>().offsetMin = new Vector2(10, -220 - (80 * (it_RowIndex + jo_FriendRankList.Count + jo_FacebookFriendRankList.Count)));
                go_Item.GetComponent<RectTransform>().offsetMax = new Vector2(-10, -150 - (80 * (it_RowIndex + jo_FriendRankList.Count + jo_FacebookFriendRankList.Count)));

                int lastIndex = 0;
                go_Item.GetComponent<RankItemControl>().setData(getData(jo_TwitterFriendRankList, i + it_LastIndex, out lastIndex), 0);
                it_LastIndex = (lastIndex - i);

                it_RowIndex++;
            }
        }

        // Moves the dividers to the end of their parent's children, so they draw on top of the new
        // rows and stay the last three children for the next cleanup in setData.
        rt_FriendDivider.SetAsLastSibling();
        rt_FacebookFriendDivider.SetAsLastSibling();
        rt_TwitterFriendDivider.SetAsLastSibling();
    }

    /// <summary>
    /// Returns the entry at the first key at or after it_Index that exists in the list, and reports
    /// that key through it_LastIndex. It recurses one step for each missing key. Callers use the
    /// reported key to keep skipped gaps from being read twice.
    /// </summary>
    private JObject getData(JObject jo_DataList, int it_Index, out int it_LastIndex)
    {
        JToken jt_RankData;
        if (jo_DataList.TryGetValue("" + it_Index, out jt_RankData) != true)
        {
            return getData(jo_DataList, it_Index + 1, out it_LastIndex);
        }
        else
        {
            it_LastIndex = it_Index;
            return (JObject)jt_RankData;
        }
    }

    /// <summary>
    /// A single callback for every request this screen makes, told apart by the endpoint name. The
    /// body is parsed as JSON before the name is checked. Except for the RankingReward write below,
    /// the cached state changes only when the header code is OK.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityEngine.Networking.UnityWebRequest unityWebRequest)
    {
        JObject jo_JsonData = JObject.Parse(unityWebRequest.downloadHandler.text);


        if (st_Url == "RankingAll")
        {
            if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.OK)
            {
                // The raw value is kept, before formatting, so a later investment can compute the
                // change in position.
                fl_UserAllPosition = ((float)jo_JsonData["Data"]["fl_UserAllPosition"]);

                // -1 means the user is not placed yet. Otherwise the fraction is scaled to a
                // percentage and passed to Util.getFloatNumber with 1.
                st_UserAllPosition = ((float)jo_JsonData["Data"]["fl_UserAllPosition"]) == -1 ? "투자 전" : Util.getFloatNumber(((float)jo_JsonData["Data"]["fl_UserAllPosition"]) * 100, 1) + "%";
                st_UserFriendPosition = ((float)jo_JsonData["Data"]["fl_UserFriendPosition"]) == -1 ? "투자 전" : Util.getFloatNumber(((float)jo_JsonData["Data"]["fl_UserFriendPosition"]) * 100, 1) + "%";

                jo_TopRankList = (JObject)jo_JsonData["Data"]["jo_TopRankList"];
                jo_SurroundRankList = (JObject)jo_JsonData["Data"]["jo_SurroundRankList"];
                jo_FriendTopRankList = (JObject)jo_JsonData["Data"]["jo_FriendTopRankList"];
                jo_FriendRankList = (JObject)jo_JsonData["Data"]["jo_FriendRankList"];
                jo_FacebookFriendRankList = (JObject)jo_JsonData["Data"]["jo_FacebookFriendRankList"];
                jo_TwitterFriendRankList = (JObject)jo_JsonData["Data"]["jo_TwitterFriendRankList"];

                setData();
            }
        }
        else if (st_Url == "RankingApprovalAdd")
        {
            if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.OK)
            {
                // The server's new balance replaces the local money value before the finish text
                // reads it.
                saveData.getUserData().lg_UserMoney = ((long)jo_JsonData["Data"]["lg_UserMoney"]);

                st_UserAllPosition = Util.getFloatNumber(((float)jo_JsonData["Data"]["fl_UserAllPosition"]) * 100, 1) + "%";
                st_UserFriendPosition = Util.getFloatNumber(((float)jo_JsonData["Data"]["fl_UserFriendPosition"]) * 100, 1) + "%";

                jo_TopRankList = (JObject)jo_JsonData["Data"]["jo_TopRankList"];
                jo_SurroundRankList = (JObject)jo_JsonData["Data"]["jo_SurroundRankList"];
                jo_FriendTopRankList = (JObject)jo_JsonData["Data"]["jo_FriendTopRankList"];
                jo_FriendRankList = (JObject)jo_JsonData["Data"]["jo_FriendRankList"];
                jo_FacebookFriendRankList = (JObject)jo_JsonData["Data"]["jo_FacebookFriendRankList"];
                jo_TwitterFriendRankList = (JObject)jo_JsonData["Data"]["jo_TwitterFriendRankList"];



                string st_Finish = "";

                if (((int)jo_JsonData["Data"]["it_ApprovalSort"]) == 0)
                {
                    st_Finish += "재산의 10 % 투자 완료!\r\n";
                }
                else if (((int)jo_JsonData["Data"]["it_ApprovalSort"]) == 1)
                {
                    st_Finish += "재산의 30 % 투자 완료!\r\n";
                }
                else if (((int)jo_JsonData["Data"]["it_ApprovalSort"]) == 2)
                {
                    st_Finish += "재산의 50 % 투자 완료!\r\n";
                }
                else if (((int)jo_JsonData["Data"]["it_ApprovalSort"]) == 3)
                {
                    st_Finish += "전재산 투자 완료!\r\n";
                }
                st_Finish += "투자금 - " + Util.getUnitNumber((long)jo_JsonData["Data"]["lg_ApprovalMoney"]) + "만원\r\n";
                st_Finish += "남은 재산 - " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원\r\n\r\n";

                // Picks one random flavour entry. Each entry supplies a title (index 0) and a
                // detail line (index 1).
                int it_Idx = UnityEngine.Random.Range(0, Params.st_RankingApprovalAddWorkList.Length);
                st_Finish += "투자 - " + Params.st_RankingApprovalAddWorkList[it_Idx][0] + "\r\n";
                st_Finish += "상세 내역 - " + Params.st_RankingApprovalAddWorkList[it_Idx][1] + "\r\n\r\n";

                // The change is the new percentage minus the stored old one. Example: old 0.20 and
                // new 0.15 give -5, shown as "(-5...)". A zero or positive change gets a "+"
                // prefix. The stored value is overwritten only after this, because doing it first
                // would always give 0.
                float fl_Dif = (((float)jo_JsonData["Data"]["fl_UserAllPosition"]) * 100) - (fl_UserAllPosition * 100);
                st_Finish += "내 위치 - 상위 " + st_UserAllPosition + (fl_Dif >= 0 ? " (+" : " (") + Util.getFloatNumber(fl_Dif, 1) + ")";
                fl_UserAllPosition = (float)jo_JsonData["Data"]["fl_UserAllPosition"];
                saveData.getUserData().fl_UserPosition = fl_UserAllPosition;

                tx_ApprovalAddFinish.text = st_Finish;
                // The result panel is toggled, then the board is redrawn from the lists just
                // replaced.
                setApprovalAddFinishActive();
                setData();

            }
            else if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.NOT_EXISTS)
            {

            }
        }
        else if (st_Url == "RankingReward")
        {
            // The reward notification time is saved whatever the header code is, before the code
            // is checked.
            saveData.getNotifData().dt_NotifRankingReward = (string)jo_JsonData["Data"]["dt_NotifRankingReward"];
            if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.OK)
            {
                // On success the local currency is updated from the server, and a popup that
                // cannot be closed by the background shows the amount granted. NOT_EXISTS and
                // ALREADY each get their own message popup.
                saveData.getUserData().it_UserDevilGold = (int)jo_JsonData["Data"]["it_UserDevilGold"];

                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "지난주 보상", "지난주 보상을 받았어요!\r\n마계석 +" + ((int)jo_JsonData["Data"]["it_RankDevilGold"]) +"", "확인");

            }
            else if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.NOT_EXISTS)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform,"지난주 보상", "지난주 보상이 없네요", "확인");
            }
            else if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.ALREADY)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "지난주 보상", "이미 지난주 보상을 받았네요", "확인");

            }
        }
        else if(st_Url == "FriendData")
        {
            if ((((JValue)jo_JsonData["Header"]["Code"])).ToString() == WWWHelper.OK)
            {
                GameObject go_FriendMain = Instantiate(Resources.Load("Prefabs/UIs/FriendMain")) as GameObject;
                // On success the friend screen prefab is created and given the whole Data object.
                go_FriendMain.GetComponentInChildren<FriendMainControl>().setData((JObject)jo_JsonData["Data"], false);
            }
        }
    }

}
