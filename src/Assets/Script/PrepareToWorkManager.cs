/*
 * Runs the screen where the player picks one of their companies from a horizontally snapping card
 * list, sets a stage level and crew member, and asks the server to start a run, take a taxi ride,
 * apply a company booster or use a fatigue item. Start reads the SaveData singleton, restores the
 * last used card from PlayerPrefs, fills every card through setComList and wires the scroll
 * listeners. A drag ends in MoveComList, which snaps the list and refreshes the stage level,
 * buttons and round markers for the new it_ComPos. Server work is started by posting a WWWForm
 * through the shared WWWHelper, and every reply comes back through OnHttpRequest, which updates
 * SaveData and the UI or passes a StageData to the next scene. The self-restarting coroutines
 * ComTimer, FatigueTime and MoveComList share these fields and are started and stopped by name.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// Many UI paths reach children by index, such as GetChild(5) of tf_Taxi for the fatigue panel or
/// GetChild(1) of bt_ComBoost for its label, so reordering children in the scene changes which
/// objects the code writes to.
/// </summary>
public class PrepareToWorkManager : MonoBehaviour
{
    public RectTransform rt_Background;
    /// <summary>
    /// The width and scale of rt_UI set the card list's right padding and the center offset used
    /// when scaling and fading cards.
    /// </summary>
    public RectTransform rt_UI;

    /// <summary>
    /// One card per company slot: card i shows the company at position i, with children 0 to 7
    /// holding the boost marker, company image, name, area, level bar, pay, and the two crew mini
    /// icons, as setComList fills them.
    /// </summary>
    public Transform[] tf_ComList;
    /// <summary>
    /// Slot 0 shows the Devilking and slots 1 and 2 the current company's two crew members;
    /// children 2 to 7 of each slot hold the stat labels written in OnClickCom.
    /// </summary>
    public Transform[] tf_ChrList;

    public GameObject go_Block;
    public GameObject go_Left;
    public GameObject go_Right;
    public GameObject go_ChrSelect;
    public GameObject go_ModeSelect;
    public MyScrollRect sr_ComList;
    public Transform tf_ComListContent;

    public Transform tf_GoToWork;
    /// <summary>
    /// Children 0 to 3 are the regular round markers and child 4 is the boss marker, so at least
    /// five children are needed.
    /// </summary>
    public Transform tf_BossStageList;
    public Transform tf_Taxi;

    public Button bt_GoToWork;
    public Button bt_ComBoost;
    public Button bt_StageLevel;
    public Button bt_Taxi;

    /// <summary>
    /// One dot per card; MoveComList gives the dot at it_ComPos the Round2 sprite and all others
    /// Round1.
    /// </summary>
    public Image[] im_NavigationList;
    public Image im_GoToWork;
    public Image im_Mode;

    public Text tx_StageLevel;
    public Text tx_StageLevelMoney;
    public Text tx_TaxiTicket;
    
    private SaveData saveData;
    private WWWHelper wwwHelper;

    /// <summary>
    /// Maps a company position to the crew slot picked for it in OnClickChrSelect; OnClickGoToWork
    /// looks up the same key, and boxed ints compare by value in a Hashtable, so the lookup
    /// matches.
    /// </summary>
    private Hashtable ht_SelectedChr = new Hashtable();

    /// <summary>
    /// Index of the centered company card; when snapped, the list content sits at x = -320 *
    /// it_ComPos.
    /// </summary>
    private int it_ComPos;
    private int it_ChrPos;

    /// <summary>
    /// Fatigue after the time-based decay is subtracted. Until FatigueTime first runs it is 100,
    /// above the 90 limit the go-to-work handlers check. StartCoroutine runs a coroutine up to its
    /// first yield at once, so Start has set the real value before it returns.
    /// </summary>
    private int it_UserFatigue = 100;
    /// <summary>
    /// -1 means no level chosen yet; ChangeStageLevel steps it through 0 to 3, and the same value
    /// scales pay in setComList and setColor and is sent as it_StageLevel with each GoToWork
    /// request.
    /// </summary>
    private int it_StageLevel = -1;

    /// <summary>
    /// Filled from the GoToWorkTaxi reply and sent back unchanged by TaxiMove when the ride ends.
    /// </summary>
    private string st_SecretKey=string.Empty;

    private AudioControl audioControl;

    /// <summary>
    /// Frames elapsed in the current snap; MoveComList moves 2 * it_MoveCount units per frame, so
    /// the snap speeds up. The end-drag listener resets it to 0.
    /// </summary>
    private int it_MoveCount;
    /// <summary>
    /// Direction of the last drag step that moved, -1, 0 or 1, used by the end-drag listener to
    /// pick the card to snap to.
    /// </summary>
    private int it_MoveSign;

    /// <summary>
    /// Target content x for MoveComList, a multiple of 320.
    /// </summary>
    private float fl_MoveEndPosX;
    /// <summary>
    /// Content x at the previous drag callback, used to get the direction of the next step.
    /// </summary>
    private float fl_DragPosX;

    /// <summary>
    /// Shop prefab loaded once in Start; a new instance is created from it each time the shop is
    /// opened.
    /// </summary>
    private UnityEngine.Object oj_Shop;
    /// <summary>
    /// Handle of the running TaxiMove coroutine, set by the GoToWorkTaxi success branch and cleared
    /// after the GoToWorkResultTaxi success; OnClickTaxiClose uses it to decide whether to ask
    /// before closing.
    /// </summary>
    private Coroutine ct_TaxiMove;

    /// <summary>
    /// The HTTP handler is subscribed before any request can be posted, and the card contents are
    /// drawn before ChangeStageLevel and the snap refresh, which read the same SaveData and redraw
    /// parts of it.
    /// </summary>
    private void Start()
    {
        saveData = SaveData.Instance();

        // The saved position comes from the last successful GoToWork reply; if no company exists
        // there any more, the first card is used. The target is -320 per card, so position 2 gives
        // -640, and the MoveComList started later slides there.
        it_ComPos = PlayerPrefs.GetInt("it_PrepareComPos", 0);
        if (!saveData.hasComDataByComPos(it_ComPos))
        {
            it_ComPos = 0;
        }
        fl_MoveEndPosX = it_ComPos * -320;

        oj_Shop = Resources.Load("Prefabs/UIs/Shop");

        // Reuses an audio object left from an earlier scene, found by the "(Clone)" suffix Unity
        // adds to instantiated objects, and only creates one, marked with DontDestory, when none
        // is found.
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

        // The main background track is started only when a different base clip is playing.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Main)
        {
            audioControl.PlayBGM(Params.AudioClip.Main);
        }

        wwwHelper = WWWHelper.Instance;
        // Every reply from the shared helper arrives in OnHttpRequest, which tells requests apart
        // by URL name; OnDestroy removes this subscription.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        setComList();
        // Tutorial step 1 shows the blocking layer and moves tf_GoToWork under it; at tutorial
        // step 6 with Devilking rank 2 and EXE 500 the same happens only when the State6 dialog
        // invokes its callback.
        if (saveData.getUserData().it_UserTutorialWatch == 1)
        {
            go_Block.SetActive(true);
            tf_GoToWork.SetParent(go_Block.transform);
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 &&
            saveData.getUserDevilkingData().it_UserDevilkingEXE == 500 &&
            saveData.getUserData().it_UserTutorialWatch == 6)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            obj.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State6, true, 1, () =>
            {
                go_Block.SetActive(true);
                tf_GoToWork.SetParent(go_Block.transform);
            });
        }
        // it_StageLevel is -1 here, so this first call moves it to 0, full pay, and for companies
        // with it_ComSort 0 also redraws the cards.
        ChangeStageLevel();
        
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            bt_GoToWork.interactable = true;
            
            // A boost lasts one hour from dt_ComBoostTime: while start <= now <= start + 1 hour
            // the button is disabled and shows the remaining time, otherwise it is enabled with
            // the idle text. ComTimer, MoveComList, setComList and the ComBoost reply use the same
            // window.
            if (Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) <= Util.NowTime() && 
                Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) + TimeSpan.FromHours(1) >= Util.NowTime())
            {
                bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>부스터 사용</size>\r\n<color=#b6ff00>남은 시간\r\n" + 
                    Util.getRemainTime(Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) + TimeSpan.FromHours(1)) + "</color>";
                bt_ComBoost.interactable = false;
            }
            else
            {
                bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>회사 부스터\r\n사용 전</size>";
                bt_ComBoost.interactable = true;
            }
            
            // Every fourth run is a boss round: when it_ComPlayCount % 4 == 3 the four regular
            // markers are hidden and child 4 is shown. Otherwise the first three markers show
            // progress; with a play count of 6, 6 % 4 = 2, so markers 0 and 1 get Round2 and
            // marker 2 gets Round1, while marker 3 is shown with its sprite unchanged.
            if (saveData.getComDataByComPos(it_ComPos).it_ComPlayCount % 4 == 3)
            {
                for (int i = 0; i < 4; i++)
                {
                    tf_BossStageList.GetChild(i).gameObject.SetActive(false);
                }
                tf_BossStageList.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    tf_BossStageList.GetChild(i).gameObject.SetActive(true);
                    if (i < 3)
                    {
                        if (i < saveData.getComDataByComPos(it_ComPos).it_ComPlayCount % 4)
                        {
                            tf_BossStageList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Round2", typeof(Sprite)) as Sprite;
                        }
                        else
                        {
                            tf_BossStageList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Round1", typeof(Sprite)) as Sprite;
                        }
                    }
                }
                tf_BossStageList.GetChild(4).gameObject.SetActive(false);
            }
        }
        else
        {
            // With no company at this position the markers show an empty round and the go-to-work
            // button is disabled.
            for (int i = 0; i < 4; i++)
            {
                tf_BossStageList.GetChild(i).gameObject.SetActive(true);
                if (i < 3)
                {
                    tf_BossStageList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Round1", typeof(Sprite)) as Sprite;
                }
            }
            tf_BossStageList.GetChild(4).gameObject.SetActive(false);
            bt_GoToWork.interactable = false;
        }
        // Badge on the boost button shows how many company boosters the user owns.
        bt_ComBoost.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
        
        // Right padding is UI width minus 570, so a width of 1080 gives 510. it_OffSet is added to
        // a card's world x to get its distance from the center; with width 1080 and scale 1 it is
        // (540 - 400) * 1 = 140.
        sr_ComList.transform.GetChild(0).GetChild(0).GetComponent<HorizontalLayoutGroup>().padding.right = (int)(rt_UI.sizeDelta.x - 570);
        int it_OffSet = (int)((rt_UI.sizeDelta.x / 2 - 400) * rt_UI.localScale.x);
        // On each scroll change every card is scaled by its distance d = |x + it_OffSet|: under
        // 300 units the scale is 1 - 0.2 * d / 300, so d = 150 gives 0.9, and from 300 on it stays
        // at 0.8.
        sr_ComList.onValueChanged.AddListener((Vector2 a) =>
        {
            for (int i = 0; i < tf_ComList.Length; i++)
            {
                if (Math.Abs(tf_ComList[i].position.x + it_OffSet) < 300)
                {
                    tf_ComList[i].localScale = new Vector3(1 - 0.2f * Math.Abs(tf_ComList[i].position.x + it_OffSet) / 300,
                        1 - 0.2f * Math.Abs(tf_ComList[i].position.x + it_OffSet) / 300, 1);
                }
                else
                {
                    tf_ComList[i].localScale = new Vector3(0.8f, 0.8f, 1);
                }
                // Empty slots pass their company data as-is; setColor only reads comData after a
                // null check.
                setColor(saveData.getComDataByComPos(i), tf_ComList[i], tf_ComList[i].position.x + it_OffSet);
            }
        });

        // During a drag the boost label is cleared and the go-to-work, boost and stage-level
        // buttons are disabled; they are set again only when MoveComList finishes a snap.
        sr_ComList.setOnBeginDragListener((() =>
        {
            bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
            bt_ComBoost.interactable = false;
            bt_GoToWork.interactable = false;
            bt_ComBoost.interactable = false;
            bt_StageLevel.interactable = false;

            // StopCoroutine with a string stops only coroutines started with the same string, so
            // every StartCoroutine call in this class passes the method name as text.
            StopCoroutine("ComTimer");
            StopCoroutine("MoveComList");
        }));
        // Only frames where the content moved update it_MoveSign, so a drag that pauses before
        // release still snaps in the direction it last moved.
        sr_ComList.setOnDragListener((() =>
        {
            if (Math.Sign(tf_ComListContent.localPosition.x - fl_DragPosX) != 0)
            {
                it_MoveSign = Math.Sign(tf_ComListContent.localPosition.x - fl_DragPosX);
            }
            fl_DragPosX = tf_ComListContent.localPosition.x;
        }));
        sr_ComList.setOnEndDragListener((() =>
        {
            it_MoveCount = 0;

            float fl_EndPos = tf_ComListContent.localPosition.x;

            // Turns the release x into a card index, negative as the list advances. With no
            // direction it rounds to the nearest card: x = -500 gives (int)(-3.125) -
            // (int)(-1.5625) = -3 + 1 = -2. Moving left goes one card past the truncated index: x
            // = -400 gives -1 - 1 = -2. Moving right truncates toward zero: x = -400 gives -1.
            if (it_MoveSign == 0)
            {
                it_ComPos = (int)(fl_EndPos / 160) - (int)(fl_EndPos / 320);
            }
            else if (it_MoveSign == -1)
            {
                it_ComPos = (int)(fl_EndPos / 320) - 1;
            }
            else
            {
                it_ComPos = (int)(fl_EndPos / 320);
            }

            // Clamps to the last card: with five cards the lowest index is -4, a target x of
            // -1280. The index stays negative until the target is set, then is made positive for
            // SaveData lookups.
            if (it_ComPos < 1 - tf_ComList.Length)
            {
                it_ComPos = 1 - tf_ComList.Length;
            }
            fl_MoveEndPosX = it_ComPos * 320;
            it_ComPos = Math.Abs(it_ComPos);

            StartCoroutine("MoveComList");
        }));
        // FatigueTime repeats every second while fatigue is above zero.
        StartCoroutine("FatigueTime");

        // PlayerPrefs it_Mode 1 selects the hard-mode button and card art, 0 or unset the normal
        // art.
        if (PlayerPrefs.GetInt("it_Mode") == 1)
        {
            im_GoToWork.sprite = Resources.Load("Images/UIs/Button/GoToWorkStart2", typeof(Sprite)) as Sprite;
            im_Mode.sprite = Resources.Load("Images/UIs/Button/ModeHard", typeof(Sprite)) as Sprite;
            for (int i = 0; i < tf_ComList.Length; i++)
            {
                tf_ComList[i].GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/GoToWork2", typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            im_GoToWork.sprite = Resources.Load("Images/UIs/Button/GoToWorkStart1", typeof(Sprite)) as Sprite;
            im_Mode.sprite = Resources.Load("Images/UIs/Button/ModeNormal", typeof(Sprite)) as Sprite;
            for (int i = 0; i < tf_ComList.Length; i++)
            {
                tf_ComList[i].GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/GoToWork1", typeof(Sprite)) as Sprite;
            }
        }
        // Slides the list to the restored card; when the snap ends it also resets the stage level
        // and refreshes the buttons and markers for that card.
        StartCoroutine("MoveComList");
        // Initial fading assumes 280 units per card from the center, card 0 at distance 0; the
        // scroll listener later recomputes it from the real card positions.
        for (int i = 0; i < tf_ComList.Length; i++)
        {
            setColor(saveData.getComDataByComPos(i), tf_ComList[i], i * 280);
        }
        // MoveComList also starts a ComTimer when a snap ends.
        StartCoroutine("ComTimer");
    }

    /// <summary>
    /// Once a second for the centered card: while the boost button is disabled and the one-hour
    /// window is open it refreshes the remaining time; otherwise it writes the idle text and
    /// enables the button, which is how the button comes back after a boost ends. It always starts
    /// a new copy of itself, so only StopCoroutine("ComTimer") ends the loop; with no company at
    /// it_ComPos it just waits and repeats.
    /// </summary>
    private IEnumerator ComTimer()
    {
        yield return new WaitForSeconds(1);
        if (saveData.hasComDataByComPos(it_ComPos))
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            if (!bt_ComBoost.interactable && Util.getParsedDate(comData.dt_ComBoostTime) <= Util.NowTime() && 
                Util.getParsedDate(comData.dt_ComBoostTime) + TimeSpan.FromHours(1) >= Util.NowTime())
            {
                bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>부스터 사용</size>\r\n<color=#b6ff00>남은 시간\r\n" + 
                    Util.getRemainTime(Util.getParsedDate(comData.dt_ComBoostTime) + TimeSpan.FromHours(1)) + "</color>";
            }
            else
            {
                bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>회사 부스터\r\n사용 전</size>";
                bt_ComBoost.interactable = true;
            }
        }
        StartCoroutine("ComTimer");
    }

    /// <summary>
    /// Animates a 120-second ride in one-second steps: at step i the bar fill is i / 120 and the
    /// marker x is 800 * i / 120 - 400, so step 60 puts it at 0 and the last step at about 393,
    /// while the label counts down from 120. The screen is kept awake during the ride and returned
    /// to the system setting afterwards. At the end it posts GoToWorkResultTaxi with the key from
    /// the GoToWorkTaxi reply.
    /// </summary>
    private IEnumerator TaxiMove()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        for (int i = 0; i < 120; i++)
        {
            tf_Taxi.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = i / 120f;
            tf_Taxi.GetChild(1).GetChild(1).GetComponent<RectTransform>().localPosition = new Vector2(800 * i / 120f - 400, 0);
            tf_Taxi.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "남은 시간 " + (120 - i) + "초";
            yield return new WaitForSeconds(1);
        }
        tf_Taxi.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = 1;
        tf_Taxi.GetChild(1).GetChild(1).GetComponent<RectTransform>().localPosition = new Vector2(400, 0);
        tf_Taxi.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "남은 시간 0초";
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("st_SecretKey", st_SecretKey);
        wwwHelper.post("GoToWorkResultTaxi", null, true, wWWForm);
    }

    /// <summary>
    /// Fades a card and, through recursion, all of its children by its distance fl_XPos from the
    /// center: colors are multiplied by 1 - 0.8 * |x| / 500, so |x| = 250 gives 0.6, and 500 or
    /// more gives 0.2.
    /// </summary>
    private void setColor(SaveData.ComData comData, Transform tf_Com, float fl_XPos)
    {
        float fl_Alpha = 1 - fl_XPos * fl_XPos / 800000;
        if (fl_Alpha < 0.3f)
        {
            fl_Alpha = 0.3f;
        }
        fl_Alpha = 1;
        // An object with an Image is treated as an image; only objects without one reach the Text
        // branch.
        if (tf_Com.GetComponent<Image>() != null)
        {
            if (Math.Abs(fl_XPos) < 500)
            {
                tf_Com.GetComponent<Image>().color = new Color(1 - 0.8f * Math.Abs(fl_XPos) / 500, 1 - 0.8f * Math.Abs(fl_XPos) / 500, 1 - 0.8f * Math.Abs(fl_XPos) / 500, fl_Alpha);
            }
            else
            {
                tf_Com.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, fl_Alpha);
            }
        }
        else if (tf_Com.GetComponent<Text>() != null)
        {
            Color color = new Color();
            // Only the pay label is recolored, found by the unit suffix setComList appends. Pay is
            // recomputed with the same multipliers: hard mode x1.5, stage level 1 x0.6, 2 x0.35, 3
            // x0.2, truncated to long. A pay of 1000 in hard mode at stage 2 becomes 1500, then
            // 525, below the base, so it is orange; hard mode at stage 0 gives 1500, above, so it
            // is pink-red; an equal pay stays white. Without company data the text is white.
            if (comData != null && tf_Com.GetComponent<Text>().text.Contains("만원"))
            {
                long lg_ComPay = comData.lg_ComPay;
                if (PlayerPrefs.GetInt("it_Mode") == 1)
                {
                    lg_ComPay = (long)(lg_ComPay * 1.5f);
                }
                if (it_StageLevel == 1)
                {
                    lg_ComPay = (long)(lg_ComPay * 0.6f);
                }
                else if (it_StageLevel == 2)
                {
                    lg_ComPay = (long)(lg_ComPay * 0.35f);
                }
                else if (it_StageLevel == 3)
                {
                    lg_ComPay = (long)(lg_ComPay * 0.2f);
                }
                if (lg_ComPay < comData.lg_ComPay)
                {
                    color = new Color32(255, 163, 28, 255);
                }
                else if (lg_ComPay > comData.lg_ComPay)
                {
                    color = new Color32(255, 49, 93, 255);
                }
                else
                {
                    color = Color.white;
                }
            }
            else
            {
                color = Color.white;
            }

            if (Math.Abs(fl_XPos) < 500)
            {
                tf_Com.GetComponent<Text>().color = new Color(color.r * (1 - 0.8f * Math.Abs(fl_XPos) / 500), color.g * (1 - 0.8f * Math.Abs(fl_XPos) / 500), color.b * (1 - 0.8f * Math.Abs(fl_XPos) / 500), fl_Alpha);
            }
            else
            {
                tf_Com.GetComponent<Text>().color = new Color(color.r * 0.2f, color.g * 0.2f, color.b * 0.2f, fl_Alpha);
            }
        }

        // Children get the same distance as their parent, so a whole card fades as one.
        if (tf_Com.childCount > 0)
        {
            for (int i = 0; i < tf_Com.childCount; i++)
            {
                setColor(comData, tf_Com.GetChild(i), fl_XPos);
            }
        }
    }

    /// <summary>
    /// Moves the list content toward fl_MoveEndPosX with a growing step: frame n moves 2n units, so
    /// n frames cover n(n + 1), and a 320-unit hop ends on frame 18 (342 &gt;= 320). When a step
    /// reaches or passes the target, or the content is already there, x is pinned to the target and
    /// the refresh below runs once; otherwise it waits a frame and starts a new copy of itself by
    /// name.
    /// </summary>
    private IEnumerator MoveComList()
    {
        int it_Sign = Math.Sign(fl_MoveEndPosX - tf_ComListContent.localPosition.x);
        
        it_MoveCount++;
        tf_ComListContent.localPosition = new Vector3(tf_ComListContent.localPosition.x + it_Sign * it_MoveCount * 2, tf_ComListContent.localPosition.y);
        if (it_Sign == -1 && tf_ComListContent.localPosition.x < fl_MoveEndPosX ||
            it_Sign == 0 ||
            it_Sign == 1 && tf_ComListContent.localPosition.x > fl_MoveEndPosX)
        {
            // Resetting to -1 makes ChangeStageLevel start the new card at stage 0 and redraw pay
            // for it.
            it_StageLevel = -1;
            ChangeStageLevel();
            tf_ComListContent.localPosition = new Vector3(fl_MoveEndPosX, tf_ComListContent.localPosition.y);
            for (int i = 0; i < im_NavigationList.Length; i++)
            {
                if (i == it_ComPos)
                {
                    im_NavigationList[i].sprite = Resources.Load("Images/UIs/Icons/Round2", typeof(Sprite)) as Sprite;
                }
                else
                {
                    im_NavigationList[i].sprite = Resources.Load("Images/UIs/Icons/Round1", typeof(Sprite)) as Sprite;
                }
            }

            // These branches repeat the boost and boss-round logic from Start for the new card; a
            // change to one copy needs the same change in Start and in the ComBoost reply.
            if (saveData.hasComDataByComPos(it_ComPos))
            {
                bt_GoToWork.interactable = true;
                // Adds a ComTimer for the new card; the begin-drag listener stops every ComTimer
                // before the next move.
                StartCoroutine("ComTimer");
                if (Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) <= Util.NowTime() &&
                Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) + TimeSpan.FromHours(1) >= Util.NowTime())
                {
                    bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>부스터 사용</size>\r\n<color=#b6ff00>남은 시간\r\n" +
                        Util.getRemainTime(Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) + TimeSpan.FromHours(1)) + "</color>";
                    bt_ComBoost.interactable = false;
                }
                else
                {
                    bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>회사 부스터\r\n사용 전</size>";
                    bt_ComBoost.interactable = true;
                }

                if (saveData.getComDataByComPos(it_ComPos).it_ComPlayCount % 4 == 3)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        tf_BossStageList.GetChild(i).gameObject.SetActive(false);
                    }
                    tf_BossStageList.GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        tf_BossStageList.GetChild(i).gameObject.SetActive(true);
                        if (i < 3)
                        {
                            if (i < saveData.getComDataByComPos(it_ComPos).it_ComPlayCount % 4)
                            {
                                tf_BossStageList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Round2", typeof(Sprite)) as Sprite;
                            }
                            else
                            {
                                tf_BossStageList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Round1", typeof(Sprite)) as Sprite;
                            }
                        }
                    }
                    tf_BossStageList.GetChild(4).gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    tf_BossStageList.GetChild(i).gameObject.SetActive(true);
                    if (i < 3)
                    {
                        tf_BossStageList.GetChild(i).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Round1", typeof(Sprite)) as Sprite;
                    }
                }
                tf_BossStageList.GetChild(4).gameObject.SetActive(false);
                bt_GoToWork.interactable = false;
            }
            yield break;
        }
        else
        {
            yield return null;
            StartCoroutine("MoveComList");
        }
    }

    /// <summary>
    /// On Android the back key is reported as KeyCode.Escape; while it is held the Main scene is
    /// loaded.
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene("Main");
            }
        }
    }

    /// <summary>
    /// Derives current fatigue from the stored value and its timestamp: every full 360000 ms (6
    /// minutes) since dt_UserFatigueTime removes 10 points. Twenty minutes, 1,200,000 ms, is 3 full
    /// periods, so 30 points. The countdown is the time to the next drop, 360000 - 1,200,000 %
    /// 360000 = 240,000 ms, shown as 4 minutes 0 seconds; 60,000 ms or less is shown in seconds
    /// only. It re-reads SaveData each second and stops once fatigue reaches 0.
    /// </summary>
    private IEnumerator FatigueTime()
    {
        it_UserFatigue = saveData.getUserData().it_UserFatigue;
        DateTime dt_UserFatigueTime = Util.getParsedDate(saveData.getUserData().dt_UserFatigueTime);
        // The period count is truncated before the multiply, so a partial period removes nothing.
        int it_UserFatigueRefresh = (int)((Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds / (60 * 60 * 100)) * 10;
        it_UserFatigue -= it_UserFatigueRefresh;
        if (it_UserFatigue <= 0)
        {
            it_UserFatigue = 0;
            // Child 5 of tf_Taxi is the fatigue panel: child 0 the fill bar, 1 the value text, 2
            // the countdown and 3 the recovery item count.
            tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;
            tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 0/100";
            tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            int it_LeftTime = (int)((60 * 60 * 100) - (Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds % (60 * 60 * 100));
            tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = it_UserFatigue / 100f;
            tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 " + it_UserFatigue + "/100";
            tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = it_LeftTime > 60000 ? (it_LeftTime / 1000 / 60) + "분 " + (it_LeftTime / 1000 % 60) + "초" : (it_LeftTime / 1000) + "초";
            yield return new WaitForSeconds(1);
            StartCoroutine("FatigueTime");
        }
    }

    /// <summary>
    /// The helper's event holds a reference to this component, so as long as the helper lives and
    /// this stays subscribed, later replies would still reach OnHttpRequest here.
    /// </summary>
    private void OnDestroy()
    {
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    /// <summary>
    /// Redraws every card from SaveData: art for the current mode, then either the full company
    /// view or an empty slot with most children hidden. It reads it_StageLevel and the mode, so
    /// ChangeStageLevel, OnClickModeChange and replies that change a company call it again.
    /// </summary>
    public void setComList()
    {
        for (int i = 0; i < tf_ComList.Length; i++)
        {
            if (PlayerPrefs.GetInt("it_Mode") == 1)
            {
                tf_ComList[i].GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/GoToWork2", typeof(Sprite)) as Sprite;
            }
            else
            {
                tf_ComList[i].GetComponent<Image>().sprite = Resources.Load("Images/UIs/Background/GoToWork1", typeof(Sprite)) as Sprite;
            }

            if (saveData.hasComDataByComPos(i))
            {
                SaveData.ComData comData = saveData.getComDataByComPos(i);
                
                DateTime dt_ComBoostTime = Util.getParsedDate(comData.dt_ComBoostTime);
                // The boost marker on the card uses the same one-hour window as the boost button.
                if (dt_ComBoostTime <= Util.NowTime() && dt_ComBoostTime + TimeSpan.FromHours(1) >= Util.NowTime())
                {
                    tf_ComList[i].GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    tf_ComList[i].GetChild(0).gameObject.SetActive(false);
                }

                tf_ComList[i].GetChild(1).gameObject.SetActive(true);
                tf_ComList[i].GetChild(3).gameObject.SetActive(true);
                tf_ComList[i].GetChild(4).gameObject.SetActive(true);
                tf_ComList[i].GetChild(5).gameObject.SetActive(true);
                tf_ComList[i].GetChild(6).gameObject.SetActive(true);
                tf_ComList[i].GetChild(7).gameObject.SetActive(true);

                // Child 2, the name, is never hidden, so empty slots reuse it for their
                // placeholder text.
                tf_ComList[i].GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(comData.it_ComLevel), typeof(Sprite)) as Sprite;
                tf_ComList[i].GetChild(2).GetComponent<Text>().text = comData.st_ComName;
                switch (comData.it_ComArea)
                {
                    case (int)Params.RuleTheWorldArea.Asia:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[아시아]";
                        break;
                    case (int)Params.RuleTheWorldArea.Europe:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[유럽]";
                        break;
                    case (int)Params.RuleTheWorldArea.Africa:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[아프리카]";
                        break;
                    case (int)Params.RuleTheWorldArea.MiddlEast:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[중동]";
                        break;
                    case (int)Params.RuleTheWorldArea.NorthAmerica:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[북아메리카]";
                        break;
                    case (int)Params.RuleTheWorldArea.SouthAmerica:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[남아메리카]";
                        break;
                    case (int)Params.RuleTheWorldArea.Oceania:
                        tf_ComList[i].GetChild(3).GetComponent<Text>().text = "[오세아니아]";
                        break;
                }
                tf_ComList[i].GetChild(4).GetComponent<Text>().text = "레벨 " + comData.it_ComLevel;
                // The float cast on the numerator avoids integer division, so a size of 30 out of
                // 120 fills 0.25 of the bar.
                tf_ComList[i].GetChild(4).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (float)comData.lg_ComCurrentSize / comData.lg_ComMaxSize;
                // it_ComSort -1 marks a company whose pay comes from Params.it_NPCMoneyList
                // indexed by the Devilking rank rather than from lg_ComPay; hard mode multiplies
                // it by 1.5 and colors it pink-red, normal mode colors it orange, and stage levels
                // do not apply.
                if (comData.it_ComSort == -1)
                {
                    if (PlayerPrefs.GetInt("it_Mode") == 1)
                    {
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber((long)(Params.it_NPCMoneyList[saveData.getUserDevilkingData().it_UserDevilkingRank] * 1.5f)) + " 만원";
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().color = new Color32(255, 49, 93, 255);
                    }
                    else
                    {
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(Params.it_NPCMoneyList[saveData.getUserDevilkingData().it_UserDevilkingRank]) + " 만원";
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().color = new Color32(255, 163, 28, 255);
                    }
                }
                else
                {
                    // Other companies scale the base pay by mode and stage level and color it by
                    // comparison with the base: lower orange, higher pink-red, equal white.
                    // setColor repeats this math to keep the same colors while fading.
                    long lg_ComPay = comData.lg_ComPay;
                    if (PlayerPrefs.GetInt("it_Mode") == 1)
                    {
                        lg_ComPay = (long)(lg_ComPay * 1.5f);
                    }
                    if (it_StageLevel == 1)
                    {
                        lg_ComPay = (long)(lg_ComPay * 0.6f);
                    }
                    else if (it_StageLevel == 2)
                    {
                        lg_ComPay = (long)(lg_ComPay * 0.35f);
                    }
                    else if (it_StageLevel == 3)
                    {
                        lg_ComPay = (long)(lg_ComPay * 0.2f);
                    }
                    tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().text = Util.getUnitNumber(lg_ComPay) + " 만원";
                    
                    if (lg_ComPay < comData.lg_ComPay)
                    {
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().color = new Color32(255, 163, 28, 255);
                    }
                    else if (lg_ComPay > comData.lg_ComPay)
                    {
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().color = new Color32(255, 49, 93, 255);
                    }
                    else
                    {
                        tf_ComList[i].GetChild(5).GetChild(0).GetComponent<Text>().color = Color.white;
                    }
                }
                
                // A crew slot of -1 is empty and gets the blank icon with its badge hidden;
                // otherwise the icon comes from the crew member's character and skin, and the
                // badge shows it_UserChrBuffCount.
                if (comData.it_ComChr1 == -1)
                {
                    tf_ComList[i].GetChild(6).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterMiniIcons/Blank", typeof(Sprite)) as Sprite;
                    tf_ComList[i].GetChild(6).GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    tf_ComList[i].GetChild(6).GetComponent<Image>().sprite = Resources.Load(Params.getMiniIconPath(saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    tf_ComList[i].GetChild(6).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    tf_ComList[i].GetChild(6).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr1).it_UserChrBuffCount + string.Empty;
                }
                if (comData.it_ComChr2 == -1)
                {
                    tf_ComList[i].GetChild(7).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterMiniIcons/Blank", typeof(Sprite)) as Sprite;
                    tf_ComList[i].GetChild(7).GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    tf_ComList[i].GetChild(7).GetComponent<Image>().sprite = Resources.Load(Params.getMiniIconPath(saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_ChrIdx, saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    tf_ComList[i].GetChild(7).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    tf_ComList[i].GetChild(7).GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserChrDataByUserChrIdx(comData.it_ComChr2).it_UserChrBuffCount + string.Empty;
                }
                // Fades the card by its current world position, using the same center offset as
                // the scroll listener.
                int it_OffSet = (int)((rt_UI.sizeDelta.x / 2 - 400) * rt_UI.localScale.x);
                setColor(comData, tf_ComList[i], tf_ComList[i].position.x + it_OffSet);
            }
            else
            {
                tf_ComList[i].GetChild(0).gameObject.SetActive(false);
                tf_ComList[i].GetChild(1).gameObject.SetActive(false);
                tf_ComList[i].GetChild(2).GetComponent<Text>().text = "회사 설립 전";
                tf_ComList[i].GetChild(3).gameObject.SetActive(false);
                tf_ComList[i].GetChild(4).gameObject.SetActive(false);
                tf_ComList[i].GetChild(5).gameObject.SetActive(false);
                tf_ComList[i].GetChild(6).gameObject.SetActive(false);
                tf_ComList[i].GetChild(7).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flips PlayerPrefs it_Mode: 1 becomes 0 and any other value becomes 1. Cards are redrawn
    /// because mode changes the pay shown.
    /// </summary>
    public void OnClickModeChange()
    {
        audioControl.PlayButtonClick();
        PlayerPrefs.SetInt("it_Mode", PlayerPrefs.GetInt("it_Mode") == 1 ? 0 : 1);
        if (PlayerPrefs.GetInt("it_Mode") == 1)
        {
            im_GoToWork.sprite = Resources.Load("Images/UIs/Button/GoToWorkStart2", typeof(Sprite)) as Sprite;
            im_Mode.sprite = Resources.Load("Images/UIs/Button/ModeHard", typeof(Sprite)) as Sprite;
        }
        else
        {
            im_GoToWork.sprite = Resources.Load("Images/UIs/Button/GoToWorkStart1", typeof(Sprite)) as Sprite;
            im_Mode.sprite = Resources.Load("Images/UIs/Button/ModeNormal", typeof(Sprite)) as Sprite;
        }
        setComList();
    }

    /// <summary>
    /// Difficulty range for the centered company runs from 40 + 2L to 80 + 4L for company level L,
    /// so level 5 gives 50 to 100; a company must exist at it_ComPos.
    /// </summary>
    public int getMinDifficulty()
    {
        return 40 + 2 * saveData.getComDataByComPos(it_ComPos).it_ComLevel;
    }

    public int getMaxDifficulty()
    {
        return 80 + 4 * saveData.getComDataByComPos(it_ComPos).it_ComLevel;
    }

    /// <summary>
    /// Interpolates linearly by company size: with L = 5 and size 30 of 100, 50 + 50 * 30 / 100 =
    /// 65. The multiply comes before the divide, in long arithmetic, so the fraction is not
    /// truncated to 0 first. A company at or above its max size gets the maximum.
    /// </summary>
    public int getDifficulty()
    {
        if (saveData.getComDataByComPos(it_ComPos).lg_ComCurrentSize < saveData.getComDataByComPos(it_ComPos).lg_ComMaxSize)
        {
            return (int)(getMinDifficulty() + (getMaxDifficulty() - getMinDifficulty()) * saveData.getComDataByComPos(it_ComPos).lg_ComCurrentSize / saveData.getComDataByComPos(it_ComPos).lg_ComMaxSize);
        }
        return getMaxDifficulty();  
    }
    
    public void OnClickLevelChange()
    {
        audioControl.PlayButtonClick();
        ChangeStageLevel();
    }

    /// <summary>
    /// Advances the stage level for the centered card through 0, 1, 2, 3, 0 and shows difficulty
    /// minus 20 per step. With difficulty 50 the levels are 50, 30 and 10; step 3 would give -10,
    /// so it resets to -1 and calls itself to land on 0. getDifficulty is at least 40 for a
    /// non-negative company level, so that second call stops at 0. Only it_ComSort 0 companies can
    /// change level; sort -1 and empty slots disable the button.
    /// </summary>
    public void ChangeStageLevel()
    {
        if (saveData.hasComDataByComPos(it_ComPos) && saveData.getComDataByComPos(it_ComPos).it_ComSort == 0)
        {
            bt_StageLevel.interactable = true;
            it_StageLevel++;
            if (it_StageLevel > 3)
            {
                it_StageLevel = 0;
            }
            int it_Level = getDifficulty() - it_StageLevel * 20;
            // Each percentage label matches the pay multiplier setComList uses for the same step.
            if (it_StageLevel == 0)
            {
                tx_StageLevelMoney.text = "스테이지 레벨 선택\r\n최대 월급의 100%";
            }
            else if (it_StageLevel == 1)
            {
                tx_StageLevelMoney.text = "스테이지 레벨 선택\r\n최대 월급의 60%";
            }
            else if (it_StageLevel == 2)
            {
                tx_StageLevelMoney.text = "스테이지 레벨 선택\r\n최대 월급의 35%";
            }
            else if (it_StageLevel == 3)
            {
                tx_StageLevelMoney.text = "스테이지 레벨 선택\r\n최대 월급의 20%";
            }
            tx_StageLevel.text = "스테이지 레벨 " + it_Level;
            if (it_Level <= 0)
            {
                it_StageLevel = -1;
                ChangeStageLevel();
            }
            else
            {
                // Redraws pay on all cards for the new multiplier.
                setComList();
            }
        }
        else if(saveData.hasComDataByComPos(it_ComPos) && saveData.getComDataByComPos(it_ComPos).it_ComSort == -1)
        {
            bt_StageLevel.interactable = false;
            tx_StageLevel.text = "돔페리뇽의 회사";
        }
        else
        {
            bt_StageLevel.interactable = false;
            tx_StageLevel.text = "회사 설립 전";
        }
    }

    /// <summary>
    /// With at least one booster it asks for confirmation and posts ComBoost with the company index
    /// captured at click time; the reply updates boost time and count in OnHttpRequest. Without one
    /// it offers the shop.
    /// </summary>
    public void OnClickUseComBoost()
    {
        audioControl.PlayButtonClick();
        if (saveData.getUserShopCount(Params.ShopSort.ComBoost) >= 1)
        {
            SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부스터 적용", "<size=60>" + comData.st_ComName + "</size>\r\n회사 부스터를 적용하여\r\n회사를 빨리 성장 시킬건가요?\r\n<size=35>(회사 부스터는 중첩되지 않습니다)</size>", "확인");
            obj.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                WWWForm wWWForm = new WWWForm();
                wWWForm.AddField("it_ComIdx", comData.it_ComIdx + string.Empty);
                wwwHelper.post("ComBoost", null, true, wWWForm);
            });
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "부스터 부족", "회사 부스터가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
            obj.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                OnClickShop();
            });
        }
    }

    /// <summary>
    /// Opens a new shop instance under the background; when its items change, the callback
    /// refreshes the booster badge and the recovery item count in the taxi panel.
    /// </summary>
    public void OnClickShop()
    {
        audioControl.PlayButtonClick();
        GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
        go_Shop.GetComponent<ShopControl>().setParent(rt_Background);
        go_Shop.GetComponent<ShopControl>().setOnShopItemChange(() => {
            bt_ComBoost.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
            tf_Taxi.GetChild(5).GetChild(3).GetComponent<Text>().text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
        });
    }

    /// <summary>
    /// Checks only the cached ticket count before posting GoToWorkTaxi; the reply decides the
    /// outcome. Without tickets it offers to load the ComEdit scene.
    /// </summary>
    public void OnClickTaxi()
    {
        audioControl.PlayButtonClick();
        if (saveData.getUserData().it_UserTaxiTicket > 0)
        {
            WWWForm wWWForm = new WWWForm();
            wWWForm.AddField("it_ComIdx", saveData.getComDataByComPos(it_ComPos).it_ComIdx);
            wwwHelper.post("GoToWorkTaxi", null, true, wWWForm);
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "택시 이용권",
                "택시 이용권이 부족해요!\r\n택시 이용권은 회사 인센티브 받기를 통해\r\n얻으실 수 있습니다\r\n회사 관리 탭으로 이동할까요?", "확인");
            obj.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                SceneManager.LoadScene("ComEdit");
            });
        }
    }

    /// <summary>
    /// During a ride it asks before hiding the panel and stopping TaxiMove, so the result request
    /// is not posted; otherwise it just hides the panel. Both paths put the frame rate back to 60
    /// after the ride lowered it to 30.
    /// </summary>
    public void OnClickTaxiClose()
    {
        audioControl.PlayButtonClick();
        if (ct_TaxiMove != null)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "택시 출근 중",
                "택시를 타고 출근 중입니다\r\n사용한 택시 이용권은 되돌려 받지 못해요\r\n출근을 중지하시겠어요?", "확인");
            obj.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                Application.targetFrameRate = 60;
                tf_Taxi.gameObject.SetActive(false);
                StopCoroutine(ct_TaxiMove);
            });
        }
        else
        {
            Application.targetFrameRate = 60;
            tf_Taxi.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An item is used only when fatigue is above 0 and the cached count is positive, after
    /// confirmation; the FatigueRecovery reply refreshes fatigue and count. Without an item it
    /// offers the shop, and at fatigue 0 it only shows a message.
    /// </summary>
    public void OnClickFatigueRecovery()
    {
        audioControl.PlayButtonClick();
        if (it_UserFatigue > 0)
        {
            if (saveData.getUserShopCount(Params.ShopSort.FatigueRecovery) > 0)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로 회복제 사용",
                    "피로 회복제를 사용하시겠습니까?\r\n마왕의 피로도가 30 줄어듭니다", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    wwwHelper.post("FatigueRecovery", null, true, null);
                });
            }
            else
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로 회복제 부족", "피로 회복제가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    OnClickShop();
                });
            }
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마왕 피로도", "마왕의 피로도가 0 입니다", "확인");
        }
    }

    /// <summary>
    /// For the listed Devilking rank and EXE pairs, and the tutorial step 6 case, it skips
    /// character selection and posts GoToWork at once with it_ComChr 0, the PlayerPrefs mode and
    /// the current stage level, unless fatigue is above 90. Otherwise it toggles the character
    /// panel: opening fills slot 0 from the Devilking data and slots 1 and 2 from the company's
    /// crew, and a click while it is open fires the Finish trigger.
    /// </summary>
    public void OnClickCom()
    {
        if ((saveData.getUserDevilkingData().it_UserDevilkingRank == 2 &&
            saveData.getUserDevilkingData().it_UserDevilkingEXE == 500 &&
            saveData.getUserData().it_UserTutorialWatch == 6) ||
            (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 &&
            saveData.getUserDevilkingData().it_UserDevilkingEXE == 400) ||
            (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 &&
            saveData.getUserDevilkingData().it_UserDevilkingEXE == 400) || 
            (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 &&
            saveData.getUserDevilkingData().it_UserDevilkingEXE == 400))
        {
            if (it_UserFatigue > 90)
            {
                audioControl.PlayButtonClick();
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로 최대치", "마왕의 피로도가 최대치에요\r\n피로도는 메인화면에서 확인 가능합니다", "확인");
            }
            else
            {
                audioControl.PlayEffectSound(Params.AudioClip.GoToWorkClick);
                WWWForm wWWForm = new WWWForm();
                wWWForm.AddField("it_ComIdx", saveData.getComDataByComPos(it_ComPos).it_ComIdx);
                wWWForm.AddField("it_ComChr", "0");
                wWWForm.AddField("it_HardMode", PlayerPrefs.GetInt("it_Mode"));
                wWWForm.AddField("it_StageLevel", it_StageLevel);
                wwwHelper.post("GoToWork", null, true, wWWForm);
            }
        }
        else
        {
            audioControl.PlayButtonClick();
            if (!go_ChrSelect.activeSelf)
            {
                go_ChrSelect.SetActive(true);

                if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
                {
                    tf_ChrList[0].GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getDevilkingIconPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
                }
                else
                {
                    tf_ChrList[0].GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
                }
                tf_ChrList[0].GetChild(1).GetComponent<Text>().text = "마왕";
                tf_ChrList[0].GetChild(2).GetChild(0).GetComponent<Text>().text = saveData.getUserDevilkingData().it_UserDevilkingFame + string.Empty;
                tf_ChrList[0].GetChild(3).GetChild(0).GetComponent<Text>().text = (saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed + saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed) + string.Empty;
                tf_ChrList[0].GetChild(4).GetChild(0).GetComponent<Text>().text = (saveData.getUserDevilkingData().it_UserDevilkingAccel + saveData.getUserDevilkingData().it_UserDevilkingAddAccel) + string.Empty;
                // When getWeaponData returns data, the weapon's fury and lucky values are added to
                // the base stats; when it returns null only the base values are shown.
                if (saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx) == null)
                {
                    tf_ChrList[0].GetChild(5).GetChild(0).GetComponent<Text>().text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingFury;
                    tf_ChrList[0].GetChild(6).GetChild(0).GetComponent<Text>().text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingLucky;
                }
                else
                {
                    tf_ChrList[0].GetChild(5).GetChild(0).GetComponent<Text>().text = string.Empty + (saveData.getUserDevilkingData().it_UserDevilkingFury + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponFury);
                    tf_ChrList[0].GetChild(6).GetChild(0).GetComponent<Text>().text = string.Empty + (saveData.getUserDevilkingData().it_UserDevilkingLucky + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponLucky);
                }

                SaveData.ComData comData = saveData.getComDataByComPos(it_ComPos);
                for (int i = 1; i < 3; i++)
                {
                    int it_UserChrIdx = -1;
                    if (i == 1)
                    {
                        it_UserChrIdx = comData.it_ComChr1;
                    }
                    if (i == 2)
                    {
                        it_UserChrIdx = comData.it_ComChr2;
                    }
                    if (it_UserChrIdx != -1)
                    {
                        SaveData.UserChrData userChrData = saveData.getUserChrDataByUserChrIdx(it_UserChrIdx);

                        // Shows a level lowered by idle time: every 10,800,000 ms (3 hours) since
                        // dt_UserChrRefreshTime drains 100 EXE, computed in double before
                        // truncation, so 4.5 hours drains 150. Levels 1, 4 and 8 are floors where
                        // a negative EXE becomes 0. Elsewhere the loop drops a level and adds 400
                        // times the new level: level 3 with 100 EXE less 150 is -50, then level 2
                        // with -50 + 800 = 750. Only the display changes, not SaveData.
                        TimeSpan currentTime = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                        int it_UserChrRefreshExe = (int)((currentTime.TotalMilliseconds) / (360000 * 30) * 100);
                        int it_UserChrLevel = userChrData.it_UserChrLevel;
                        int it_UserChrExe = userChrData.it_UserChrExe - it_UserChrRefreshExe;
                        if (it_UserChrExe < 0)
                        {
                            if (it_UserChrLevel == 1 || it_UserChrLevel == 4 || it_UserChrLevel == 8)
                            {
                                it_UserChrExe = 0;
                            }
                        }
                        while (it_UserChrExe < 0)
                        {
                            it_UserChrLevel--;
                            it_UserChrExe += it_UserChrLevel * 400;
                            if (it_UserChrExe < 0)
                            {
                                if (it_UserChrLevel == 1 || it_UserChrLevel == 4 || it_UserChrLevel == 8)
                                {
                                    it_UserChrExe = 0;
                                }
                            }
                        }

                        tf_ChrList[i].GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getChrIconPath(userChrData.it_ChrIdx, userChrData.it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                        tf_ChrList[i].GetChild(1).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)userChrData.it_ChrIdx);
                        tf_ChrList[i].GetChild(2).gameObject.SetActive(true);
                        tf_ChrList[i].GetChild(3).gameObject.SetActive(true);
                        tf_ChrList[i].GetChild(4).gameObject.SetActive(true);
                        tf_ChrList[i].GetChild(5).gameObject.SetActive(true);
                        tf_ChrList[i].GetChild(6).gameObject.SetActive(true);
                        tf_ChrList[i].GetChild(7).gameObject.SetActive(true);
                        tf_ChrList[i].GetChild(2).GetChild(0).GetComponent<Text>().text = it_UserChrLevel + string.Empty;
                        tf_ChrList[i].GetChild(3).GetChild(0).GetComponent<Text>().text = (userChrData.it_ChrMaxSpeed + userChrData.it_UserChrAddMaxSpeed) + string.Empty;
                        tf_ChrList[i].GetChild(4).GetChild(0).GetComponent<Text>().text = (userChrData.it_ChrAccel + userChrData.it_UserChrAddAccel) + string.Empty;
                        if (saveData.getWeaponData(userChrData.it_UserChrWeaponIdx) == null)
                        {
                            tf_ChrList[i].GetChild(5).GetChild(0).GetComponent<Text>().text = string.Empty + userChrData.it_ChrFury;
                            tf_ChrList[i].GetChild(6).GetChild(0).GetComponent<Text>().text = string.Empty + userChrData.it_ChrLucky;
                        }
                        else
                        {
                            tf_ChrList[i].GetChild(5).GetChild(0).GetComponent<Text>().text = string.Empty + (userChrData.it_ChrFury + saveData.getWeaponData(userChrData.it_UserChrWeaponIdx).it_WeaponFury);
                            tf_ChrList[i].GetChild(6).GetChild(0).GetComponent<Text>().text = string.Empty + (userChrData.it_ChrLucky + saveData.getWeaponData(userChrData.it_UserChrWeaponIdx).it_WeaponLucky);
                        }
                    }
                    else
                    {
                        tf_ChrList[i].GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                        tf_ChrList[i].GetChild(1).GetComponent<Text>().text = string.Empty;
                        tf_ChrList[i].GetChild(2).gameObject.SetActive(false);
                        tf_ChrList[i].GetChild(3).gameObject.SetActive(false);
                        tf_ChrList[i].GetChild(4).gameObject.SetActive(false);
                        tf_ChrList[i].GetChild(5).gameObject.SetActive(false);
                        tf_ChrList[i].GetChild(6).gameObject.SetActive(false);
                        tf_ChrList[i].GetChild(7).gameObject.SetActive(false);
                    }
                }
                // The taxi button is enabled only for Devilking rank -1, and its label switches
                // between two fixed texts on the same test.
                tx_TaxiTicket.text = string.Empty + saveData.getUserData().it_UserTaxiTicket;
                bt_Taxi.interactable = saveData.getUserDevilkingData().it_UserDevilkingRank == -1;
                bt_Taxi.transform.GetChild(0).GetComponent<Text>().text = saveData.getUserDevilkingData().it_UserDevilkingRank == -1 ? "피로도 +5" : "대표부터 이용가능";
            }
            else
            {
                go_ChrSelect.GetComponent<Animator>().SetTrigger("Finish");
            }
        }
    }
    
    /// <summary>
    /// Stores the chosen crew slot in the field and per company, then posts GoToWork unless fatigue
    /// is above 90. With 20 or more weapons it first asks for confirmation and posts only on
    /// confirm; the lambda uses the parameter it_ChrPos but reads the field it_ComPos when
    /// confirmed.
    /// </summary>
    public void OnClickChrSelect(int it_ChrPos)
    {
        this.it_ChrPos = it_ChrPos;
        ht_SelectedChr[it_ComPos] = it_ChrPos;
        if (it_UserFatigue > 90)
        {
            audioControl.PlayButtonClick();
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로 최대치", "마왕의 피로도가 최대치에요\r\n피로도는 메인화면에서 확인 가능합니다", "확인");
        }
        else if (saveData.getUserData().ja_WeaponList.Length >= 20)
        {
            audioControl.PlayButtonClick();
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 최대량", "무기의 수가 최대치에요!\r\n새로운 무기를 얻을 수 없습니다\r\n출근하시겠습니까?", "확인");
            obj.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                audioControl.PlayEffectSound(Params.AudioClip.GoToWorkClick);
                WWWForm wWWForm = new WWWForm();
                wWWForm.AddField("it_ComIdx", saveData.getComDataByComPos(it_ComPos).it_ComIdx);
                wWWForm.AddField("it_ComChr", string.Empty + it_ChrPos);
                wWWForm.AddField("it_HardMode", PlayerPrefs.GetInt("it_Mode"));
                wWWForm.AddField("it_StageLevel", it_StageLevel);
                wwwHelper.post("GoToWork", null, true, wWWForm);
            });
        }
        else
        {
            audioControl.PlayEffectSound(Params.AudioClip.GoToWorkClick);
            WWWForm wWWForm = new WWWForm();
            wWWForm.AddField("it_ComIdx", saveData.getComDataByComPos(it_ComPos).it_ComIdx);
            wWWForm.AddField("it_ComChr", string.Empty + it_ChrPos);
            wWWForm.AddField("it_HardMode", PlayerPrefs.GetInt("it_Mode"));
            wWWForm.AddField("it_StageLevel", it_StageLevel);
            wwwHelper.post("GoToWork", null, true, wWWForm);
        }
    }
    
    /// <summary>
    /// Posts GoToWork with the mode passed in instead of the PlayerPrefs mode, and with the crew
    /// slot last stored by OnClickChrSelect.
    /// </summary>
    public void OnClickMode(int it_Mode)
    {
        if (it_UserFatigue <= 90)
        { 
            WWWForm wWWForm = new WWWForm();
            wWWForm.AddField("it_ComIdx", saveData.getComDataByComPos(it_ComPos).it_ComIdx);
            wWWForm.AddField("it_ComChr", string.Empty + it_ChrPos);
            wWWForm.AddField("it_HardMode", it_Mode);
            wWWForm.AddField("it_StageLevel", it_StageLevel);
            wwwHelper.post("GoToWork", null, true, wWWForm);
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로 최대치", "마왕의 피로도가 최대치에요\r\n피로도는 메인화면에서 확인 가능합니다", "확인");
        }
    }

    public void OnClickCloseMode()
    {
        go_ModeSelect.SetActive(false);
    }
    
    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        SceneManager.LoadScene("Main");
    }
    
    /// <summary>
    /// The parameter it_ComPos hides the field, so the company and crew lookup use the passed
    /// position, while it_StageLevel still belongs to the centered card. For Devilking rank -1 a
    /// crew member must already be picked for that position; other ranks post GoToWorkNPC with only
    /// the mode field, after the State5 dialog at tutorial step 5 with rank 2 and EXE 300.
    /// </summary>
    public void OnClickGoToWork(int it_ComPos)
    {
        audioControl.PlayButtonClick();
        if (it_UserFatigue <= 90)
        {
            WWWForm wWWForm = new WWWForm();
            wWWForm.AddField("it_HardMode", PlayerPrefs.GetInt("it_Mode"));
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                if (ht_SelectedChr.ContainsKey(it_ComPos))
                {
                    wWWForm.AddField("it_ComIdx", saveData.getComDataByComPos(it_ComPos).it_ComIdx);
                    wWWForm.AddField("it_ComChr", (int)ht_SelectedChr[it_ComPos]);
                    wWWForm.AddField("it_StageLevel", it_StageLevel);
                    wwwHelper.post("GoToWork", null, true, wWWForm);
                }
                else
                {
                    GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "출근자 선택", "출근 할 마왕군을\r\n선택하세요!", "확인");
                }
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 &&
                saveData.getUserDevilkingData().it_UserDevilkingEXE == 300 &&
                saveData.getUserData().it_UserTutorialWatch == 5)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                obj.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State5, true, () =>
                {
                    wwwHelper.post("GoToWorkNPC", null, true, wWWForm);
                });
            }
            else
            {
                wwwHelper.post("GoToWorkNPC", null, true, wWWForm);
            }
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로 최대치", "마왕의 피로도가 최대치에요\r\n피로도는 메인화면에서 확인 가능합니다", "확인");
        }
    }

    /// <summary>
    /// Handles every reply from the shared helper: the body is parsed as JSON with Header.Code,
    /// Header.Message and a Data object, then handled by the URL name given to post. Codes are
    /// compared as strings to the WWWHelper constants; codes or URLs without a branch leave the
    /// screen unchanged.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
        if (st_Url == "TutorialWatch")
        {
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserTutorialWatch = (int)jObject["Data"]["it_UserTutorialWatch"];
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
            }
        }
        else if (st_Url == "ComBoost")
        {
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Stores the new boost start on the company named in the reply by index, updates
                // the owned count and redraws cards; the button is then recomputed for whichever
                // card is centered.
                saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).dt_ComBoostTime = (string)jObject["Data"]["dt_ComBoostTime"];
                saveData.setUserShopCount(Params.ShopSort.ComBoost, (int)jObject["Data"]["it_ShopCount"]);
                bt_ComBoost.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
                setComList();
                if (saveData.hasComDataByComPos(it_ComPos))
                {
                    if (Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) <= Util.NowTime() &&
                    Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) + TimeSpan.FromHours(1) >= Util.NowTime())
                    {
                        bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>부스터 사용</size>\r\n<color=#b6ff00>남은 시간\r\n" +
                            Util.getRemainTime(Util.getParsedDate(saveData.getComDataByComPos(it_ComPos).dt_ComBoostTime) + TimeSpan.FromHours(1)) + "</color>";
                        bt_ComBoost.interactable = false;
                    }
                    else
                    {
                        bt_ComBoost.transform.GetChild(1).GetComponent<Text>().text = "<size=35>회사 부스터\r\n사용 전</size>";
                        bt_ComBoost.interactable = true;
                    }
                }
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                // Com Not Exists removes the company locally and redraws; UserShop Not Exists
                // zeroes the booster count and offers the shop.
                if (jObject["Header"]["Message"].ToString() == "Com Not Exists")
                {
                    saveData.removeComData((int)jObject["Data"]["it_ComIdx"]);
                    
                    setComList();
                }
                else if (jObject["Header"]["Message"].ToString() == "UserShop Not Exists")
                {
                    saveData.setUserShopCount(Params.ShopSort.ComBoost, 0);
                    GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "아이템 부족", "회사 부스터가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                    obj.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        audioControl.PlayButtonClick();
                        GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
                        go_Shop.GetComponent<ShopControl>().setParent(rt_Background);
                        go_Shop.GetComponent<ShopControl>().setOnShopItemChange(() => {
                            bt_ComBoost.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = saveData.getUserShopCount(Params.ShopSort.ComBoost) + string.Empty;
                        });
                    });
                }
            }
        }
        else if (st_Url == "GoToWorkNPC")
        {
            // Stores the server's fatigue and timestamp, fills a StageData from Data and hands it
            // to the GoToWork scene through SceneTransport. A caught character comes either as
            // full data, added to SaveData first, or as an index only; it_BossSort is read only
            // for boss games. Unlike the GoToWork branch it reads no it_ComIdx or it_BonusTime and
            // does not save the card position.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
               
                saveData.getUserData().it_UserFatigue = (int)jObject["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jObject["Data"]["dt_UserFatigueTime"];
                StageData stageData = new StageData();
                stageData.it_UserChrIdx = (int)jObject["Data"]["it_UserChrIdx"];
                if (((JObject)jObject["Data"]).TryGetValue("jo_CatchUserChrData", out JToken jt_CatchUserChrData))
                {
                    saveData.addUserChrData(jt_CatchUserChrData.ToString());
                    stageData.it_CatchUserChrIdx = (int)jt_CatchUserChrData["it_UserChrIdx"];
                }
                else if (((JObject)jObject["Data"]).TryGetValue("it_CatchUserChrIdx", out JToken jt_CatchUserChrIdx))
                {
                    stageData.it_CatchUserChrIdx = (int)jt_CatchUserChrIdx;
                }
                stageData.st_SecretKey = jObject["Data"]["st_SecretKey"].ToString();
                stageData.lg_Money = (long)jObject["Data"]["lg_Money"];
                stageData.it_Difficulty = (int)jObject["Data"]["it_Difficulty"];
                stageData.it_GameSort = (int)jObject["Data"]["it_GameSort"];
                stageData.it_WeatherSort = (int)jObject["Data"]["it_WeatherSort"];
                if (stageData.it_GameSort == (int)Params.GameSort.Boss)
                {
                    stageData.it_BossSort = (int)jObject["Data"]["it_BossSort"];
                }
                stageData.fl_StartTime = (float)jObject["Data"]["fl_StartTime"];
                stageData.it_MapCount = (int)jObject["Data"]["it_MapCount"];
                stageData.fl_PeopleGap = (float)jObject["Data"]["fl_PeopleGap"];
                stageData.it_ConstructionCount = (int)jObject["Data"]["it_ConstructionCount"];
                stageData.it_CatCount = (int)jObject["Data"]["it_CatCount"];
                stageData.it_TimeMachineCount = (int)jObject["Data"]["it_TimeMachineCount"];
                stageData.fl_FirstTimeMachinePosX = (float)jObject["Data"]["fl_FirstTimeMachinePosX"];
                stageData.fl_TimeMachineGap = (float)jObject["Data"]["fl_TimeMachineGap"];
                stageData.it_UserSkillIdx = (int)jObject["Data"]["it_UserSkillIdx"];
                stageData.it_UserMaxSpeed = (int)jObject["Data"]["it_UserMaxSpeed"];
                stageData.it_UserAccel = (int)jObject["Data"]["it_UserAccel"];
                stageData.it_UserMana = (int)jObject["Data"]["it_UserMana"];
                stageData.it_UserAvoid = (int)jObject["Data"]["it_UserAvoid"];
                stageData.it_UserFury = (int)jObject["Data"]["it_UserFury"];
                stageData.it_UserLucky = (int)jObject["Data"]["it_UserLucky"];
                stageData.it_UserStrength = (int)jObject["Data"]["it_UserStrength"];
                stageData.it_UserPower = (int)jObject["Data"]["it_UserPower"];
                stageData.it_GetItem = (int)jObject["Data"]["it_GetItem"];
                stageData.it_UserTimeMachineCount = (int)jObject["Data"]["it_UserTimeMachineCount"];

                SceneTransport.Initialize();
                SceneTransport.setObject("StageData", stageData);
                SceneManager.LoadScene("GoToWork");
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.ALREADY)
            {
                // ALREADY only refreshes cached money, and LACK shows the too-tired message.
                saveData.getUserData().lg_UserMoney = (long)jObject["Data"]["lg_UserMoney"];
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.LACK)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로도 최대", "마왕은 너무 피곤합니다\r\n더 달릴 수가 없습니다", "확인");
            }
        }
        else if (st_Url == "GoToWork")
        {
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // The card position is saved only on success, and Start restores it next time.
                PlayerPrefs.SetInt("it_PrepareComPos", it_ComPos);
                saveData.getUserData().it_UserFatigue = (int)jObject["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jObject["Data"]["dt_UserFatigueTime"];

                StageData stageData = new StageData();
                stageData.it_UserChrIdx = (int)jObject["Data"]["it_UserChrIdx"];
                if (((JObject)jObject["Data"]).TryGetValue("jo_CatchUserChrData", out JToken jt_CatchUserChrData))
                {
                    saveData.addUserChrData(jt_CatchUserChrData.ToString());
                    stageData.it_CatchUserChrIdx = (int)jt_CatchUserChrData["it_UserChrIdx"];
                }
                else if (((JObject)jObject["Data"]).TryGetValue("it_CatchUserChrIdx", out JToken jt_CatchUserChrIdx))
                {
                    stageData.it_CatchUserChrIdx = (int)jt_CatchUserChrIdx;
                }
                stageData.st_SecretKey = jObject["Data"]["st_SecretKey"].ToString();
                stageData.it_ComIdx = (int)jObject["Data"]["it_ComIdx"];
                stageData.lg_Money = (long)jObject["Data"]["lg_Money"];
                stageData.it_Difficulty = (int)jObject["Data"]["it_Difficulty"];
                stageData.it_GameSort = (int)jObject["Data"]["it_GameSort"];
                stageData.it_WeatherSort = (int)jObject["Data"]["it_WeatherSort"];
                if (stageData.it_GameSort == (int)Params.GameSort.Boss)
                {
                    stageData.it_BossSort = (int)jObject["Data"]["it_BossSort"];
                }
                stageData.fl_StartTime = (float)jObject["Data"]["fl_StartTime"];
                stageData.it_BonusTime = (int)jObject["Data"]["it_BonusTime"];
                stageData.it_MapCount = (int)jObject["Data"]["it_MapCount"];
                stageData.fl_PeopleGap = (float)jObject["Data"]["fl_PeopleGap"];
                stageData.it_ConstructionCount = (int)jObject["Data"]["it_ConstructionCount"];
                stageData.it_CatCount = (int)jObject["Data"]["it_CatCount"];
                stageData.it_TimeMachineCount = (int)jObject["Data"]["it_TimeMachineCount"];
                stageData.fl_FirstTimeMachinePosX = (float)jObject["Data"]["fl_FirstTimeMachinePosX"];
                stageData.fl_TimeMachineGap = (float)jObject["Data"]["fl_TimeMachineGap"];
                stageData.it_UserSkillIdx = (int)jObject["Data"]["it_UserSkillIdx"];
                stageData.it_UserMaxSpeed = (int)jObject["Data"]["it_UserMaxSpeed"];
                stageData.it_UserAccel = (int)jObject["Data"]["it_UserAccel"];
                stageData.it_UserMana = (int)jObject["Data"]["it_UserMana"];
                stageData.it_UserAvoid = (int)jObject["Data"]["it_UserAvoid"];
                stageData.it_UserFury = (int)jObject["Data"]["it_UserFury"];
                stageData.it_UserLucky = (int)jObject["Data"]["it_UserLucky"];
                stageData.it_UserStrength = (int)jObject["Data"]["it_UserStrength"];
                stageData.it_UserPower = (int)jObject["Data"]["it_UserPower"];
                stageData.it_GetItem = (int)jObject["Data"]["it_GetItem"];
                stageData.it_UserTimeMachineCount = (int)jObject["Data"]["it_UserTimeMachineCount"];
                
                // Copies each listed crew member's it_UserChrBuffCount into SaveData, so card
                // badges read the new values.
                JArray jArray = (JArray)jObject["Data"]["ja_UserChrBuffCountList"];
                for (int i = 0; i < jArray.Count; i++)
                {
                    saveData.getUserChrDataByUserChrIdx((int)jArray[i]["it_UserChrIdx"]).it_UserChrBuffCount = (int)jArray[i]["it_UserChrBuffCount"];
                }

                SceneTransport.Initialize();
                SceneTransport.setObject("StageData", stageData);
                SceneManager.LoadScene("GoToWork");
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.ALREADY)
            {
                saveData.getUserData().lg_UserMoney = (long)jObject["Data"]["lg_UserMoney"];
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.LACK)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로도 최대", "마왕은 너무 피곤합니다\r\n더 달릴 수가 없습니다", "확인");
            }
        }
        else if (st_Url == "GoToWorkTaxi")
        {
            // Stores ticket count, fatigue and the secret key for the result request, redraws the
            // fatigue panel with the same 6-minute decay as FatigueTime, lowers the frame rate to
            // 30 for the ride, and resets the taxi bar and marker before starting TaxiMove.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserTaxiTicket = (int)jObject["Data"]["it_UserTaxiTicket"];
                saveData.getUserData().it_UserFatigue = (int)jObject["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jObject["Data"]["dt_UserFatigueTime"];
                st_SecretKey = (string)jObject["Data"]["st_SecretKey"];
                it_UserFatigue = saveData.getUserData().it_UserFatigue;
                DateTime dt_UserFatigueTime = Util.getParsedDate(saveData.getUserData().dt_UserFatigueTime);
                tf_Taxi.GetChild(5).GetChild(3).GetComponent<Text>().text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
                int it_UserFatigueRefresh = (int)((Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds / (60 * 60 * 100)) * 10;
                it_UserFatigue -= it_UserFatigueRefresh;
                if (it_UserFatigue <= 0)
                {
                    it_UserFatigue = 0;
                    tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;
                    tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 0/100";
                    tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = string.Empty;
                }
                else
                {
                    int it_LeftTime = (int)((60 * 60 * 100) - (Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds % (60 * 60 * 100));
                    tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = it_UserFatigue / 100f;
                    tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 " + it_UserFatigue + "/100";
                    tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = it_LeftTime > 60000 ? (it_LeftTime / 1000 / 60) + "분 " + (it_LeftTime / 1000 % 60) + "초" : (it_LeftTime / 1000) + "초";
                }

                Application.targetFrameRate = 30;
                tf_Taxi.gameObject.SetActive(true);
                tf_Taxi.GetChild(4).GetChild(0).GetComponent<Text>().text = "남은 택시 이용권 " + saveData.getUserData().it_UserTaxiTicket + "개";
                tx_TaxiTicket.text = string.Empty + saveData.getUserData().it_UserTaxiTicket;
                tf_Taxi.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = 0;
                tf_Taxi.GetChild(1).GetChild(1).GetComponent<Animator>().SetTrigger("Move");
                tf_Taxi.GetChild(1).GetChild(1).GetComponent<RectTransform>().localPosition = new Vector2(-400, 0);

                ArrayList arrayList = new ArrayList();
                arrayList.Add(-1);
                if (saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).it_ComChr1 != -1)
                {
                    arrayList.Add(saveData.getUserChrDataByUserChrIdx(saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).it_ComChr1).it_ChrIdx);
                }
                if (saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).it_ComChr2 != -1)
                {
                    arrayList.Add(saveData.getUserChrDataByUserChrIdx(saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).it_ComChr2).it_ChrIdx);
                }
                // The rider icon is drawn at random from the Devilking entry (-1) and each filled
                // crew slot; Random.Range with ints excludes the upper bound, so with both crew
                // slots filled each of the three entries has chance 1/3.
                int it_ChrIdx = (int)arrayList[UnityEngine.Random.Range(0, arrayList.Count)];
                // -1 uses the Devilking's skin; otherwise the skin of the crew member found by
                // character type.
                if (it_ChrIdx == -1)
                {
                    tf_Taxi.GetChild(1).GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getMiniIconPath(it_ChrIdx, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
                }
                else
                {
                    tf_Taxi.GetChild(1).GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getMiniIconPath(it_ChrIdx, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                }
                tf_Taxi.GetChild(2).gameObject.SetActive(true);
                tf_Taxi.GetChild(2).GetComponent<Text>().text = saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).st_ComName + "\r\n회사 출근 중";
                tf_Taxi.GetChild(3).gameObject.SetActive(false);
                ct_TaxiMove = StartCoroutine("TaxiMove");
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.FULL)
            {
                // FULL stores the server's fatigue values and offers the shop; LACK stores the
                // reported ticket count; ERROR and NOT_EXISTS show fixed messages, the latter
                // loading the Loading scene on confirm.
                saveData.getUserData().it_UserFatigue = (int)jObject["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jObject["Data"]["dt_UserFatigueTime"];

                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로도 최대", "마왕은 너무 피곤합니다\r\n더 달릴 수가 없습니다\r\n상점으로 이동할까요?", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    OnClickShop();
                });
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.LACK)
            {
                saveData.getUserData().it_UserTaxiTicket = (int)jObject["Data"]["it_UserTaxiTicket"];
                 
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "택시 이용권",
                    "택시 이용권이 부족해요!\r\n택시 이용권은 회사 인센티브 받기를 통해\r\n얻으실 수 있습니다\r\n회사 관리 탭으로 이동할까요?", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    SceneManager.LoadScene("ComEdit");
                });
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.ERROR)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "이용 불가", "마왕이 대표인 회사만 가능합니다", "확인");
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "회사 확인", "회사가 확인되지 않습니다\r\n게임을 재시작합니다", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    SceneManager.LoadScene("Loading");
                });
            }
        }
        else if (st_Url == "GoToWorkResultTaxi")
        {
            // Shows the arrival state and earned money, merges any returned item lists into
            // SaveData and appends one line for the item in it_GetItem.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().lg_UserMoney = (long)jObject["Data"]["lg_UserMoney"];
                tf_Taxi.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = 1;
                tf_Taxi.GetChild(1).GetChild(1).GetComponent<Animator>().SetTrigger("Stop");
                tf_Taxi.GetChild(1).GetChild(1).GetComponent<RectTransform>().localPosition = new Vector2(400, 0);
                tf_Taxi.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "회사 도착!";
                tf_Taxi.GetChild(2).gameObject.SetActive(false);
                tf_Taxi.GetChild(3).gameObject.SetActive(true);
                tf_Taxi.GetChild(3).GetChild(0).GetComponent<Text>().text = saveData.getComDataByComIdx((int)jObject["Data"]["it_ComIdx"]).st_ComName + " 출근 완료!";
                tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text = "재산 +" + Util.getUnitNumber((long)jObject["Data"]["lg_ComMoney"]) + "만원";
                // it_GetItem -1 means no item; 0, 1 and 2 are single items; otherwise the hundreds
                // digit selects materials (1) or weapons (2) and the tens digit one of two grades.
                // For 215: 215 / 100 = 2 and 215 % 100 / 10 = 1, so the second weapon message.
                // Other codes add no line.
                if ((int)jObject["Data"]["it_GetItem"] != -1)
                {
                    // Material and weapon lists are optional in the reply, while skin pieces, PVE
                    // tickets and DevilGold are read whenever an item was given.
                    if (((JObject)jObject["Data"]).TryGetValue("ja_UserMaterialList", out JToken jt_MaterialList))
                    {
                        saveData.setMaterialList(jObject["Data"]["ja_UserMaterialList"].ToString());
                    }
                    if (((JObject)jObject["Data"]).TryGetValue("ja_WeaponList", out JToken jt_WeaponList))
                    {
                        saveData.setWeaponList(jObject["Data"]["ja_WeaponList"].ToString());
                        saveData.getNotifData().st_NotifWeaponList = jObject["Data"]["st_NotifWeaponList"].ToString();
                    }
                    saveData.getUserData().it_UserSkinPiece = (int)jObject["Data"]["it_UserSkinPiece"];
                    saveData.getUserData().it_UserPVETicket = (int)jObject["Data"]["it_UserPVETicket"];
                    saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
                    if ((int)jObject["Data"]["it_GetItem"] == 0)
                    {
                        tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n스킨 조각 획득!";
                    }
                    else if ((int)jObject["Data"]["it_GetItem"] == 1)
                    {
                        tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n경쟁전 티켓 획득!";
                    }
                    else if ((int)jObject["Data"]["it_GetItem"] == 2)
                    {
                        tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n마계석 획득!";
                    }
                    else if ((int)jObject["Data"]["it_GetItem"] / 100 == 1)
                    {
                        if ((int)jObject["Data"]["it_GetItem"] % 100 / 10 == 0)
                        {
                            tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n일반 재료 획득!";
                        }
                        else if ((int)jObject["Data"]["it_GetItem"] % 100 / 10 == 1)
                        {
                            tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n고급 재료 획득!";
                        }
                    }
                    else if ((int)jObject["Data"]["it_GetItem"] / 100 == 2)
                    {
                        if ((int)jObject["Data"]["it_GetItem"] % 100 / 10 == 0)
                        {
                            tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n일반 무기 획득!";
                        }
                        else if ((int)jObject["Data"]["it_GetItem"] % 100 / 10 == 1)
                        {
                            tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n고급 무기 획득!";
                        }
                    }
                }
                else
                {
                    tf_Taxi.GetChild(3).GetChild(1).GetComponent<Text>().text += "\r\n획득 아이템 없음";
                }
                // Clearing the handle lets OnClickTaxiClose close the panel without asking.
                StopCoroutine(ct_TaxiMove);
                ct_TaxiMove = null;
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.ERROR)
            {
                // A rejected ride result loads the Loading scene on confirm.
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "잘못된 데이터", "확인되지 않은 달리기 입니다\r\n게임을 다시 시작합니다", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(() =>
                {
                    SceneManager.LoadScene("Loading");
                });
            }
        }
        else if (st_Url == "FatigueRecovery")
        {
            // Plays the gauge sound, stores fatigue, timestamp and remaining item count, and
            // redraws the fatigue panel with the same decay math as FatigueTime.
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                audioControl.SubPlayEffectSound(Params.AudioClip.GageFill);
                saveData.getUserData().it_UserFatigue = (int)jObject["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jObject["Data"]["dt_UserFatigueTime"];
                saveData.setUserShopCount(Params.ShopSort.FatigueRecovery, (int)jObject["Data"]["it_ShopCount"]);
                tf_Taxi.GetChild(5).GetChild(3).GetComponent<Text>().text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
                it_UserFatigue = saveData.getUserData().it_UserFatigue;
                DateTime dt_UserFatigueTime = Util.getParsedDate(saveData.getUserData().dt_UserFatigueTime);
                int it_UserFatigueRefresh = (int)((Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds / (60 * 60 * 100)) * 10;
                it_UserFatigue -= it_UserFatigueRefresh;
                if (it_UserFatigue <= 0)
                {
                    it_UserFatigue = 0;
                    tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;
                    tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 0/100";
                    tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = string.Empty;
                }
                else
                {
                    int it_LeftTime = (int)((60 * 60 * 100) - (Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds % (60 * 60 * 100));
                    tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = it_UserFatigue / 100f;
                    tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 " + it_UserFatigue + "/100";
                    tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = it_LeftTime > 60000 ? (it_LeftTime / 1000 / 60) + "분 " + (it_LeftTime / 1000 % 60) + "초" : (it_LeftTime / 1000) + "초";
                }
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                // UserFatigue Not Exists zeroes fatigue locally and says so; FatigueRecovery Not
                // Exists zeroes the item count and offers the shop.
                if (jObject["Header"]["Message"].ToString() == "UserFatigue Not Exists")
                {
                    saveData.getUserData().it_UserFatigue = 0;
                    it_UserFatigue = 0;
                    tf_Taxi.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;
                    tf_Taxi.GetChild(5).GetChild(1).GetComponent<Text>().text = "피로도 0/100";
                    tf_Taxi.GetChild(5).GetChild(2).GetComponent<Text>().text = string.Empty;
                    GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마왕 피로도", "마왕의 피로도가 이미 0 입니다", "확인");
                }
                else if (jObject["Header"]["Message"].ToString() == "FatigueRecovery Not Exists")
                {
                    saveData.setUserShopCount(Params.ShopSort.FatigueRecovery, 0);
                    tf_Taxi.GetChild(5).GetChild(3).GetComponent<Text>().text = "x " + saveData.getUserShopCount(Params.ShopSort.FatigueRecovery);
                    GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "피로 회복제 부족", "피로 회복제가 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
                    obj.GetComponent<PopupControl>().setOnClickAction(() =>
                    {
                        OnClickShop();
                    });
                }
            }
        }
    }
}
