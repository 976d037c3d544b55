/*
 * Drives a profile screen for the player's own character: rank, fame, stats, medals, skills and
 * skin choice, all filled from the shared SaveData singleton when the scene starts. Button
 * handlers either change the view directly or post a named request through the WWWHelper
 * singleton. Every server reply comes back through OnHttpRequest, which picks the branch by
 * request name, writes the returned values into SaveData and then refreshes the affected widgets.
 * The skin preview keeps its position in it_SkinIdx, and SkinState redraws from it after each
 * arrow click or purchase. Start subscribes to the helper's event and OnDestroy unsubscribes.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProfileManager : MonoBehaviour
{
    public Text tx_SkillContent;
    public Text tx_UserDevilkingName;
    public Text tx_UserDevilkingRank;
    public Text tx_UserDevilkingFame;
    public Text tx_UserDevilkingMaxSpeed;
    public Text tx_UserDevilkingAccel;
    public Text tx_UserDevilkingMana;
    public Text tx_UserDevilkingAvoid;
    public Text tx_SkinName;
    public Text tx_SkinCount;
    public GameObject[] go_SkillList;
    public Transform tf_MedalList;
    public RectTransform rt_RankIcon;
    public GameObject go_Block;
    public GameObject go_Skin;
    public GameObject go_Left;
    public GameObject go_Right;
    public GameObject go_DevilGold;
    public GameObject go_Achieve;
    public GameObject go_AchieveNew;
    public GameObject go_UserDevilkingRankExe;
    public GameObject go_UserDevilkingFameExe;
    public GameObject go_UserChrMain;
    public GameObject go_CaptureOn;
    public GameObject go_Rank;
    public Button bt_SkinSelect;
    public Image im_Devilking;
    public Animator am_Profile;
    public Animator am_InGameChr;
    public ParticleSystem ps_ReinforceEffect;
    public ParticleSystem ps_ReinforceEffect2;
    public SceneChangeControl sceneChangeControl;
    /// <summary>
    /// Shared request helper; replies for this screen are delivered to OnHttpRequest through its
    /// OnHttpRequest event.
    /// </summary>
    private WWWHelper wwwHelper;
    private SaveData saveData;
    private AudioControl audioControl;
    /// <summary>
    /// Skin index currently previewed in the skin panel. OnClickSkinActive seeds it, the arrow
    /// buttons step it, and SkinState, SkinSelect and SkinBuy read it.
    /// </summary>
    private int it_SkinIdx;
    /// <summary>
    /// Shop prefab loaded once in Start so both "not enough gold" paths can instantiate it without
    /// loading it again.
    /// </summary>
    private Object oj_Shop;

    // Start is called before the first frame update
    void Start()
    {
        // Loaded up front because it is instantiated later from popup callbacks.
        oj_Shop = Resources.Load("Prefabs/UIs/Shop");

        // Reuses an audio object left over from an earlier scene, found by its clone name, and
        // creates and persists one only when none exists.
        GameObject audioObj = GameObject.Find("Audio(Clone)");
        if (audioObj == null)
        {
            audioObj = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = audioObj.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
        {
            audioControl = audioObj.GetComponent<AudioControl>();
        }
        // Checks the current clip first so the main BGM does not restart when it is already
        // playing.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Main)
        {
            audioControl.PlayBGM(Params.AudioClip.Main);
        }


        wwwHelper = WWWHelper.Instance;
        // Subscription must be matched by the removal in OnDestroy, or the singleton would keep
        // calling into a destroyed screen.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        saveData = SaveData.Instance();
        // Rank -1 is the top rank on this screen. At that rank the portrait is the chosen skin; at
        // any other rank it is the rank's own sprite.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
        {
            im_Devilking.sprite = Resources.Load(Params.getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
        }
        else
        {
            im_Devilking.sprite = Resources.Load(Params.getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
        }
        // Shows bought/total, where the total is max index plus one. For example, 3 bought with a
        // max index of 4 gives "3/5".
        tx_SkinCount.text = saveData.getBoughtSkinCount(-1) + "/" + (Params.getSkinMaxIdx(-1) + 1);

        tx_UserDevilkingName.text = saveData.getUserDevilkingData().st_UserDevilkingName;
        tx_UserDevilkingRank.text = Params.getUserDevilkingRank(saveData.getUserDevilkingData().it_UserDevilkingRank);

        // Appending string.Empty turns the int stat into its text form.
        tx_UserDevilkingFame.text = saveData.getUserDevilkingData().it_UserDevilkingFame + string.Empty;
        tx_UserDevilkingMaxSpeed.text = saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed + string.Empty;
        tx_UserDevilkingAccel.text = saveData.getUserDevilkingData().it_UserDevilkingAccel + string.Empty;
        tx_UserDevilkingMana.text = saveData.getUserDevilkingData().it_UserDevilkingMana + string.Empty;
        tx_UserDevilkingAvoid.text = saveData.getUserDevilkingData().it_UserDevilkingAvoid + string.Empty;
        // Only one of the two progress bars is live. At top rank the rank bar is emptied with a
        // max-rank message and EXE fills the fame bar; below it the fame bar is emptied with a
        // message and EXE fills the rank bar.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
        {
            go_UserDevilkingRankExe.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
            go_UserDevilkingRankExe.transform.GetChild(1).GetComponent<Text>().text = "직급이 최대치입니다! 대표에요!";
            // The float cast prevents integer division. EXE 30 and MaxEXE 120 give a fill of 0.25
            // and pass 25 to Util.getFloatNumber with 2 before "%"; without the cast 30/120 would
            // be 0.
            go_UserDevilkingFameExe.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)saveData.getUserDevilkingData().it_UserDevilkingEXE / saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
            go_UserDevilkingFameExe.transform.GetChild(1).GetComponent<Text>().text = Util.getFloatNumber((float)saveData.getUserDevilkingData().it_UserDevilkingEXE / saveData.getUserDevilkingData().it_UserDevilkingMaxEXE * 100, 2) + "%";
        }
        else
        {
            go_UserDevilkingFameExe.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
            go_UserDevilkingFameExe.transform.GetChild(1).GetComponent<Text>().text = "대표가 되고 나서 쌓을 수 있어요!";
            go_UserDevilkingRankExe.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)saveData.getUserDevilkingData().it_UserDevilkingEXE / saveData.getUserDevilkingData().it_UserDevilkingMaxEXE;
            go_UserDevilkingRankExe.transform.GetChild(1).GetComponent<Text>().text = Util.getFloatNumber((float)saveData.getUserDevilkingData().it_UserDevilkingEXE / saveData.getUserDevilkingData().it_UserDevilkingMaxEXE * 100, 2) + "%";
        }

        // Maps top rank (-1) to slot 6 so the icon moves along a straight line from slot 0 to slot
        // 6. Slot 0 lands at (-223, -173), slot 3 at (-123.75, 11.8) and slot 6 at (-24.5, 196.6).
        int rankIdx = saveData.getUserDevilkingData().it_UserDevilkingRank == -1 ? 6 : saveData.getUserDevilkingData().it_UserDevilkingRank;
        rt_RankIcon.anchoredPosition = new Vector2(rankIdx * 198.5f / 6f - 223f, rankIdx * 369.6f / 6f - 173f);

        // The empty check matters because string.Empty.Split(',') yields one empty element.
        // Without it the count below would be 1 and the notification request would be posted for
        // nothing. The list is only used for that count.
        ArrayList arrayList = saveData.getNotifData().st_NotifDevilkingMedalIdxList == string.Empty ? new ArrayList() : new ArrayList(saveData.getNotifData().st_NotifDevilkingMedalIdxList.Split(','));
        setAchieveList();
        // The button is disabled when no main character is set (-1), which is also the value
        // OnClickUserChrMain sends.
        go_UserChrMain.GetComponent<Button>().interactable = (saveData.getUserData().it_UserChrMain == -1) ? false : true;

        // A pending skill notification lights the first child of that skill's button.
        if (saveData.getNotifData().it_NotifDevilkingSkillIdx != -1)
        {
            go_SkillList[saveData.getNotifData().it_NotifDevilkingSkillIdx].transform.GetChild(0).gameObject.SetActive(true);
        }
        // Every highlight is cleared first, then buttons up to and including the usable index are
        // enabled. Usable index 2 enables buttons 0, 1 and 2.
        for (int i = 0; i < go_SkillList.Length; i++)
        {
            go_SkillList[i].GetComponent<Image>().color = new Color(0, 0, 0, 0);
            if (i < saveData.getUserDevilkingData().it_UserDevilkingUsableSkillIdx + 1)
            {
                go_SkillList[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                go_SkillList[i].GetComponent<Button>().interactable = false;
            }
        }

        // The selected skill is highlighted white and its description is shown.
        go_SkillList[saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx].GetComponent<Image>().color = Color.white;
        tx_SkillContent.text = Params.getDevilkingSkillContent(saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx);

        // Tells the server the pending medal and skill notifications were seen; the reply handler
        // clears them locally.
        if (arrayList.Count > 0 || saveData.getNotifData().it_NotifDevilkingSkillIdx != -1)
        {
            wwwHelper.post("NotifDevilkingProfile", null, true);
        }

        bool bl_Achieve = false;
        // Tutorial step at rank 3: the block overlay is shown and skill button 1 is moved onto it
        // so it stays clickable above the block. OnClickDevilkingSkill moves it back.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserData().it_UserTutorialWatch == 8)
        {
            go_Block.SetActive(true);
            go_SkillList[1].transform.SetParent(go_Block.transform);
            WWWForm wWWForm = new WWWForm();
            wWWForm.AddField("it_UserTutorialWatch", 8);
            wwwHelper.post("TutorialWatch", null, true, wWWForm);
        }
        else if (SceneTransport.getBoolean("Achieve", out bl_Achieve) && bl_Achieve == true)
        {
            go_Achieve.SetActive(true);
            go_Achieve.GetComponent<ProfileAchieveControl>().setData();
        }



        // Both effects are switched on first; the final else turns them off when the bonus is
        // below the lowest tier.
        ps_ReinforceEffect.gameObject.SetActive(true);
        ps_ReinforceEffect2.gameObject.SetActive(true);
        // The tier is picked from the bonus max speed relative to a reinforcement step. If that
        // step is 10, exactly 50 gives the magenta end colour, 40 to 49 purple, 30 to 39 cyan and
        // 20 to 29 red, and below 20 the effects are hidden. The top tier needs an exact match, so
        // a value above 50 falls into the 40 tier.
        if (saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed == Params.getChrReinforce(-1)[2][0] * 5)
        {
            Gradient gradient = new Gradient();
            GradientColorKey[] colors = new GradientColorKey[2];
            colors[0] = new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f);
            colors[1] = new GradientColorKey(new Color32(255, 0, 255, 255), 0.6f);
            gradient.colorKeys = colors;
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifetime.color = gradient;
            ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
            // The second effect's start colour is the same in every tier; only the first effect's
            // gradient end colour changes.
            main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if(saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= Params.getChrReinforce(-1)[2][0] * 4)
        {
            Gradient gradient = new Gradient();
            GradientColorKey[] colors = new GradientColorKey[2];
            colors[0] = new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f);
            colors[1] = new GradientColorKey(new Color32(93, 0, 255, 255), 0.6f);
            gradient.colorKeys = colors;
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifetime.color = gradient;
            ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
            main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if(saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= Params.getChrReinforce(-1)[2][0] * 3)
        {
            Gradient gradient = new Gradient();
            GradientColorKey[] colors = new GradientColorKey[2];
            colors[0] = new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f);
            colors[1] = new GradientColorKey(new Color32(0, 202, 255, 255), 0.6f);
            gradient.colorKeys = colors;
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifetime.color = gradient;
            ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
            main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= Params.getChrReinforce(-1)[2][0] * 2)
        {
            Gradient gradient = new Gradient();
            GradientColorKey[] colors = new GradientColorKey[2];
            colors[0] = new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f);
            colors[1] = new GradientColorKey(new Color32(255, 0, 0, 255), 0.6f);
            gradient.colorKeys = colors;
            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifetime.color = gradient;
            ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
            main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else
        {
            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws the six medal slots from the comma-separated achievement list. Each slot scans its
    /// own range of Params.it_AchieveIdxList and shows the medal for the last match, or medal 0
    /// tinted black when nothing in the range was earned.
    /// </summary>
    public void setAchieveList()
    {
        // The "new" badge is set even when the list is empty; the medal slots are left untouched
        // in that case.
        go_AchieveNew.SetActive(Params.isAchieveNotif(saveData.getUserData().st_UserAchieveList));
        if (saveData.getUserData().st_UserAchieveList != string.Empty)
        {
            ArrayList list = new ArrayList();
            list.AddRange(saveData.getUserData().st_UserAchieveList.Split(','));
            // Holds the offset of the last matching entry within the range, so later (higher)
            // entries win. Matches at positions 8 and 10 of the first range give 10 - 7 = 3.
            int it_SelectAchieveIdx = -1;

            for (int i = 7; i < 13; i++)
            {
                // List items are strings, so the int id is turned into a string before Contains.
                if (list.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                {
                    it_SelectAchieveIdx = i - 7;
                }
            }
            if (it_SelectAchieveIdx == -1)
            {
                tf_MedalList.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(1, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(0).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(1, it_SelectAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(0).GetComponent<Image>().color = Color.white;
            }

            // Reset before each range so one slot's result does not carry into the next.
            it_SelectAchieveIdx = -1;
            // Second slot covers positions 13 to 22, ten entries.
            for (int i = 13; i < 23; i++)
            {
                if (list.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                {
                    it_SelectAchieveIdx = i - 13;
                }
            }
            if (it_SelectAchieveIdx == -1)
            {
                tf_MedalList.GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(2, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(1).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(2, it_SelectAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(1).GetComponent<Image>().color = Color.white;
            }

            it_SelectAchieveIdx = -1;
            // Third slot covers positions 23 to 28.
            for (int i = 23; i < 29; i++)
            {
                if (list.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                {
                    it_SelectAchieveIdx = i - 23;
                }
            }
            if (it_SelectAchieveIdx == -1)
            {
                tf_MedalList.GetChild(2).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(3, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(2).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(2).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(3, it_SelectAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(2).GetComponent<Image>().color = Color.white;
            }

            it_SelectAchieveIdx = -1;
            // Fourth slot covers positions 29 to 43, fifteen entries.
            for (int i = 29; i < 44; i++)
            {
                if (list.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                {
                    it_SelectAchieveIdx = i - 29;
                }
            }
            if (it_SelectAchieveIdx == -1)
            {
                tf_MedalList.GetChild(3).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(3).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(3).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, it_SelectAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(3).GetComponent<Image>().color = Color.white;
            }

            it_SelectAchieveIdx = -1;
            // Fifth slot covers positions 44 to 49.
            for (int i = 44; i < 50; i++)
            {
                if (list.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                {
                    it_SelectAchieveIdx = i - 44;
                }
            }
            if (it_SelectAchieveIdx == -1)
            {
                tf_MedalList.GetChild(4).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(5, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(4).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(4).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(5, it_SelectAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(4).GetComponent<Image>().color = Color.white;
            }

            it_SelectAchieveIdx = -1;
            // Sixth slot covers positions 50 to 56.
            for (int i = 50; i < 57; i++)
            {
                if (list.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                {
                    it_SelectAchieveIdx = i - 50;
                }
            }
            if (it_SelectAchieveIdx == -1)
            {
                tf_MedalList.GetChild(5).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(6, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(5).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(5).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(6, it_SelectAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(5).GetComponent<Image>().color = Color.white;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the back key, reported as Escape, returns to the Main scene.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            }
        }
    }

    private void OnDestroy()
    {
        // Detaches from the singleton's event so replies after this scene is gone are not handled
        // here.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Hides the capture button while the capture overlay is open; the close callback shows it
    /// again.
    /// </summary>
    public void OnClickCapture()
    {
        audioControl.PlayButtonClick();
        go_CaptureOn.SetActive(false);
        GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Capture")) as GameObject;
        obj.GetComponent<CaptureControl>().setOnClose(delegate ()
        {
            go_CaptureOn.SetActive(true);
        });
    }

    /// <summary>
    /// If the tutorial block is up, the reparented skill button is returned under skill 0's parent
    /// and the block is hidden. A request is posted only when the choice differs from the current
    /// skill; highlighting waits for the DevilkingSkillSelect reply.
    /// </summary>
    public void OnClickDevilkingSkill(int it_DevilkingSkillIdx)
    {
        if (go_Block.activeSelf)
        {
            go_SkillList[1].transform.SetParent(go_SkillList[0].transform.parent);
            go_Block.SetActive(false);
        }
        audioControl.PlayButtonClick();
        if (it_DevilkingSkillIdx != saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx)
        {
            WWWForm wWWForm = new WWWForm();
            wWWForm.AddField("it_DevilkingSkillIdx", it_DevilkingSkillIdx + string.Empty);
            wwwHelper.post("DevilkingSkillSelect", null, true, wWWForm);
        }
    }

    /// <summary>
    /// Sends -1 as the character; on success the reply handler stores it and disables the button.
    /// </summary>
    public void OnClickUserChrMain()
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("it_ChrIdx", "-1");
        wwwHelper.post("ChrMainSelect", null, true, wWWForm);
    }

    /// <summary>
    /// Opens the skin browser at a starting skin: the saved skin at top rank (-1), otherwise the
    /// skin tied to the rank. Rank 0 maps to 1, ranks 1 and 2 to 2, rank 3 to 3 and higher ranks to
    /// 4. SkinState uses the same mapping to decide which skin is selectable.
    /// </summary>
    public void OnClickSkinActive()
    {
        audioControl.PlayButtonClick();
        go_DevilGold.transform.GetChild(0).GetComponent<Text>().text = $"현재 보유 마계석\r\n{Util.getUnitNumber(saveData.getUserData().it_UserDevilGold)}개";
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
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
        // Arrows are shown and the other controls hidden before the Active trigger; SkinState then
        // hides whichever arrow sits at an edge.
        go_Left.SetActive(true);
        go_Right.SetActive(true);
        go_Skin.SetActive(false);
        go_DevilGold.SetActive(false);
        go_UserChrMain.SetActive(false);
        am_Profile.SetTrigger("Active");
        SkinState();
    }

    /// <summary>
    /// Below top rank, selecting just closes the browser. At top rank, the current owned skin
    /// closes it, another owned skin is posted as SkinSelect, an affordable unowned skin asks for
    /// confirmation before SkinBuy, and otherwise a popup offers the shop.
    /// </summary>
    public void OnClickSkinSelect()
    {
        audioControl.PlayButtonClick();

        if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1)
        {
            go_Left.SetActive(false);
            go_Right.SetActive(false);
            go_Skin.SetActive(true);
            go_DevilGold.SetActive(false);
            go_UserChrMain.SetActive(true);
            am_Profile.SetTrigger("Finish");
        }
        else if (saveData.isExistSkin(-1, it_SkinIdx))
        {
            if (saveData.getUserDevilkingData().it_UserDevilkingSkinIdx == it_SkinIdx)
            {
                go_Left.SetActive(false);
                go_Right.SetActive(false);
                go_Skin.SetActive(true);
                go_DevilGold.SetActive(false);
                go_UserChrMain.SetActive(true);
                am_Profile.SetTrigger("Finish");
            }
            else
            {
                WWWForm wWWForm = new WWWForm();
                wWWForm.AddField("it_ChrIdx", "-1");
                wWWForm.AddField("it_SkinIdx", it_SkinIdx + string.Empty);
                wwwHelper.post("SkinSelect", null, true, wWWForm);
            }
        }
        else if (saveData.getUserData().it_UserDevilGold >= saveData.getDataSkin(-1, it_SkinIdx).it_ShopDevilGold)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "스킨 구매", "해당 스킨을 구매하실 건가요?", "확인");
            // The request is posted only from the confirm button's callback, and it captures
            // it_SkinIdx as it is when the button is pressed.
            obj.GetComponent<PopupControl>().setOnClickAction(delegate ()
            {
                WWWForm wWWForm = new WWWForm();
                wWWForm.AddField("it_ChrIdx", "-1");
                wWWForm.AddField("it_SkinIdx", it_SkinIdx + string.Empty);
                wwwHelper.post("SkinBuy", null, true, wWWForm);
            });
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "마계석 부족", "스킨을 구매할 마계석이 부족합니다\r\n마계석을 구입하러 이동하시겠어요?", "확인");
            obj.GetComponent<PopupControl>().setOnClickAction(delegate ()
            {
                // The shop callback refreshes the displayed gold after a shop purchase so the
                // player can come back and buy the skin.
                GameObject gObj = Instantiate(oj_Shop) as GameObject;
                gObj.GetComponent<ShopControl>().OnClickChange();
                gObj.GetComponent<ShopControl>().setOnShopItemChange(delegate ()
                {
                    go_DevilGold.transform.GetChild(0).GetComponent<Text>().text = $"현재 보유 마계석\r\n{Util.getUnitNumber(saveData.getUserData().it_UserDevilGold)}개";
                });
            });
        }
    }

    /// <summary>
    /// There is no bounds check here; SkinState hides the left arrow at 0 and the right arrow at
    /// the max index, which keeps the index in range.
    /// </summary>
    public void OnClickLeft()
    {
        audioControl.PlayButtonClick();
        it_SkinIdx--;
        SkinState();
    }

    public void OnClickRight()
    {
        audioControl.PlayButtonClick();
        it_SkinIdx++;
        SkinState();
    }

    /// <summary>
    /// Opens the achievement panel and fills it from current data.
    /// </summary>
    public void OnClickAchieve()
    {
        audioControl.PlayButtonClick();
        go_Achieve.SetActive(true);
        if (go_Achieve.activeSelf)
        {
            go_Achieve.GetComponent<ProfileAchieveControl>().setData();
        }
    }

    public void OnClickAchieveClose()
    {
        audioControl.PlayButtonClick();
        go_Achieve.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// The reply updates the achievement list and shows what was granted, or reports that the
    /// reward is not yet earned.
    /// </summary>
    public void OnClickAchieveReward(int it_AchieveIdx)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("it_AchieveIdx", it_AchieveIdx + string.Empty);
        WWWHelper.Instance.post("AchieveReward", null, true, wWWForm);
    }

    public void OnClickRank()
    {
        audioControl.PlayButtonClick();
        go_Rank.SetActive(true);
    }

    public void OnClicKRankClose()
    {
        audioControl.PlayButtonClick();
        go_Rank.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Information-only popup; no callback is attached.
    /// </summary>
    public void OnClickFame()
    {
        audioControl.PlayButtonClick();
        GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "명성 설명", "출근과 세계정복을 통해 올릴 수 있어요\r\n" +
            $"현재 마왕의 명성까지\r\n회사의 업그레이드가 가능합니다!", "확인");
    }

    /// <summary>
    /// Redraws the preview for it_SkinIdx: sprite, in-game animation trigger, name, select button
    /// and arrows. Skin 0 uses the "Devilking" trigger and skin n uses "Devilking" plus n-1, so
    /// skin 3 fires "Devilking2".
    /// </summary>
    private void SkinState()
    {
        im_Devilking.sprite = Resources.Load(Params.getSkinPath(-1, it_SkinIdx), typeof(Sprite)) as Sprite;
        if (it_SkinIdx == 0)
        {
            am_InGameChr.SetTrigger("Devilking");
        }
        else
        {
            am_InGameChr.SetTrigger("Devilking"+(it_SkinIdx-1));
        }

        tx_SkinName.text = Params.getSkinName(-1, it_SkinIdx);
        // At top rank the button is enabled: owned skins read as a select label, unowned ones show
        // the price and the gold panel.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
        {
            bt_SkinSelect.interactable = true;
            if (saveData.isExistSkin(-1, it_SkinIdx))
            {
                go_DevilGold.SetActive(false);
                bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "스킨 선택";
            }
            else
            {
                go_DevilGold.SetActive(true);
                bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = $"구매 마계석 {Util.getUnitNumber(saveData.getDataSkin(-1, it_SkinIdx).it_ShopDevilGold)}개";
            }
        }
        else
        {
            // Below top rank only the skin tied to the current rank can be selected, using the
            // same rank-to-skin mapping as OnClickSkinActive. The others show a disabled label.
            bool isSelect = false;
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 0)
            {
                isSelect = it_SkinIdx == 1;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank < 3)
            {
                isSelect = it_SkinIdx == 2;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3)
            {
                isSelect = it_SkinIdx == 3;
            }
            else
            {
                isSelect = it_SkinIdx == 4;
            }
            bt_SkinSelect.interactable = isSelect;
            if (isSelect)
            {
                bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "스킨 선택";
            }
            else
            {
                bt_SkinSelect.transform.GetChild(0).GetComponent<Text>().text = "대표가 된 후 구매 가능";
            }
        }



        // Edge arrows are hidden at 0 and at the max index; this is the only limit on the arrow
        // clicks.
        if (it_SkinIdx == 0)
        {
            go_Left.SetActive(false);
        }
        else
        {
            go_Left.SetActive(true);
        }

        if (it_SkinIdx == Params.getSkinMaxIdx(-1))
        {
            go_Right.SetActive(false);
        }
        else
        {
            go_Right.SetActive(true);
        }
    }

    /// <summary>
    /// Single handler for every reply from the helper, matched by request name. Each branch parses
    /// the body as JSON, checks Header.Code against the helper's result constants, and on OK copies
    /// Data fields into SaveData before refreshing the view.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityEngine.Networking.UnityWebRequest unityWebRequest)
    {
        if (st_Url == "DevilkingSkillSelect")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // The local cache is updated first, because the highlight loop below indexes with
                // the cached value.
                saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx = (int)jObject["Data"]["it_UserDevilkingUseSkillIdx"];
                tx_SkillContent.text = Params.getDevilkingSkillContent((int)jObject["Data"]["it_UserDevilkingUseSkillIdx"]);
                for (int i = 0; i < go_SkillList.Length; i++)
                {
                    if (i == (int)jObject["Data"]["it_UserDevilkingUseSkillIdx"])
                    {
                        go_SkillList[saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx].GetComponent<Image>().color = Color.white;
                    }
                    else
                    {
                        go_SkillList[i].GetComponent<Image>().color = new Color(0, 0, 0, 0);
                    }
                }

            }
        }
        else if (st_Url == "NotifDevilkingProfile")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Marks the notifications as seen locally so the next Start does not post again.
                saveData.getNotifData().st_NotifDevilkingMedalIdxList = string.Empty;
                saveData.getNotifData().it_NotifDevilkingSkillIdx = -1;
            }
        }
        else if (st_Url == "TutorialWatch")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserTutorialWatch = (int)jObject["Data"]["it_UserTutorialWatch"];
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {

            }
        }
        else if (st_Url == "SkinSelect")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Stores the server-confirmed skin and closes the browser, the same way as
                // selecting the already-current skin.
                saveData.getUserDevilkingData().it_UserDevilkingSkinIdx = (int)jObject["Data"]["it_SkinIdx"];
                go_Left.SetActive(false);
                go_Right.SetActive(false);
                go_Skin.SetActive(true);
                go_DevilGold.SetActive(false);
                go_UserChrMain.SetActive(true);
                am_Profile.SetTrigger("Finish");
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                // An unknown skin sends the player back to the Loading scene after the popup is
                // confirmed.
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "스킨 없음", "해당 스킨이 확인되지 않습니다\r\n" +
                    "게임을 다시 시작합니다", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(delegate ()
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
                });
            }
        }
        else if (st_Url == "ChrMainSelect")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserChrMain = (int)jObject["Data"]["it_ChrIdx"];
                // The client sends -1 here, so a successful reply leaves the button disabled.
                go_UserChrMain.GetComponent<Button>().interactable = (saveData.getUserData().it_UserChrMain == -1) ? false : true;
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "캐릭터 없음", "해당 캐릭터가 확인되지 않습니다\r\n" +
                    "게임을 다시 시작합니다", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(delegate ()
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
                });
            }
        }
        else if (st_Url == "SkinBuy")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Gold and owned skins are updated before SkinState, so the price label turns into
                // the select label for the bought skin.
                saveData.getUserData().it_UserDevilGold = (int)jObject["Data"]["it_UserDevilGold"];
                saveData.addSkin((int)jObject["Data"]["it_ShopIdx"]);
                SkinState();
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                // The shop popup here can be closed, unlike the one in OnClickSkinSelect.
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "마계석 부족", "스킨을 구매할 마계석이 부족합니다\r\n마계석을 구입하러 이동하시겠어요?", "확인");
                obj.GetComponent<PopupControl>().setOnClickAction(delegate ()
                {
                    GameObject gObj = Instantiate(oj_Shop) as GameObject;
                    gObj.GetComponent<ShopControl>().OnClickChange();
                    gObj.GetComponent<ShopControl>().setOnShopItemChange(delegate ()
                    {
                        go_DevilGold.transform.GetChild(0).GetComponent<Text>().text = $"현재 보유 마계석\r\n{Util.getUnitNumber(saveData.getUserData().it_UserDevilGold)}개";
                    });
                });
            }
        }
        else if (st_Url == "AchieveReward")
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Each reward field is optional, and a line is added only for the fields present.
                saveData.getUserData().st_UserAchieveList = (string)jObject["Data"]["st_UserAchieveList"];
                string message = "보상";
                JToken token;
                if (((JObject)jObject["Data"]).TryGetValue("lg_UserMoney", out token))
                {
                    // The amount shown is the new total minus the cached total, so the cache must
                    // be overwritten only after this line. A cached 100 and a returned 150 show
                    // 50.
                    message += "\r\n" + Util.getUnitNumber((long)token - saveData.getUserData().lg_UserMoney)+" 만원";
                    saveData.getUserData().lg_UserMoney = (long)token;
                }
                if (((JObject)jObject["Data"]).TryGetValue("it_UserDevilGold", out token))
                {
                    // Same order as money: the difference is computed first, then the cached gold
                    // is replaced.
                    message += "\r\n마계석" + Util.getUnitNumber((int)token - saveData.getUserData().it_UserDevilGold) + "개";
                    saveData.getUserData().it_UserDevilGold = (int)token;
                }
                if (((JObject)jObject["Data"]).TryGetValue("jo_UserChrData", out token))
                {
                    // The character reward is named by its index and the whole token is passed to
                    // SaveData as a string.
                    message += "\r\n" + Params.getChrName((Params.ChrSort)(int)token["it_ChrIdx"]);
                    saveData.addUserChrData(token + string.Empty);
                }
                if (((JObject)jObject["Data"]).TryGetValue("it_Shop1Idx", out token))
                {
                    message += "\r\n" + Params.getShopName((Params.ShopSort)(int)token) + " " + (int)jObject["Data"]["it_Shop1Count"] + "개";
                    // Shop rewards add the returned count to the stored count for that item; the
                    // second slot below does the same with its own fields.
                    saveData.setUserShopCount((Params.ShopSort)(int)token, saveData.getUserShopCount((Params.ShopSort)(int)token) + (int)jObject["Data"]["it_Shop1Count"]);
                }
                if (((JObject)jObject["Data"]).TryGetValue("it_Shop2Idx", out token))
                {
                    message += "\r\n" + Params.getShopName((Params.ShopSort)(int)token) + " " + (int)jObject["Data"]["it_Shop2Count"] + "개";
                    saveData.setUserShopCount((Params.ShopSort)(int)token, saveData.getUserShopCount((Params.ShopSort)(int)token) + (int)jObject["Data"]["it_Shop2Count"]);
                }

                audioControl.SubPlayEffectSound(Params.AudioClip.ItemGet);
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "업적 보상", message, "확인");
                // The panel and medal slots are refreshed after the achievement list has been
                // stored, so newly earned medals show at once.
                go_Achieve.GetComponent<ProfileAchieveControl>().setData();
                setAchieveList();
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.LACK)
            {
                // LACK means the reward is not earned yet; nothing is changed locally.
                GameObject obj = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "업적 부족", "아직 보상을 받을 수 있는\r\n업적이 쌓이지 않았습니다", "확인");
            }
        }
    }
}
