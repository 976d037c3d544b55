/*
 * Fills a friend's profile panel from a JSON object and returns to the friend list when the panel
 * is closed. Start finds or creates the shared audio object. setData then writes rank, fame, the
 * experience bars, the portrait, six achievement medals, the skill icons and the fame-based
 * particle colours. OnClickBack plays a click, re-shows the panel passed into setData and destroys
 * the background object. Every value comes from the nested jo_UserDevilkingData object except the
 * achievement list, which sits at the top level of the friend data, and setData must run before
 * OnClickBack because the latter needs the stored go_FriendMain.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendProfileControl : MonoBehaviour
{
    public GameObject go_Backgournd;
    public GameObject go_UserDevilkingRankExe;
    public GameObject go_UserDevilkingFameExe;
    public Canvas cv_Back;
    public Canvas cv_Front;
    public GameObject[] go_SkillList;
    public Text tx_SkillContent;
    public Text tx_UserDevilkingRank;
    public Text tx_UserDevilkingFame;
    public Transform tf_MedalList;
    public Image im_Devilking;
    public ParticleSystem ps_ReinforceEffect;
    public ParticleSystem ps_ReinforceEffect2;

    /// <summary>
    /// Set by setData and re-activated by OnClickBack; it stays null until setData has run.
    /// </summary>
    private GameObject go_FriendMain;
    private AudioControl audioControl;

    void Start()
    {
        // Unity names an instantiated prefab with a (Clone) suffix, so this finds an audio object
        // created earlier from the same prefab; only when none exists is a new one made and
        // DontDestory called on it.
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null)
        {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else audioControl = go_Audio.GetComponent<AudioControl>();
    }

    void Update()
    {

    }

    public void setData(GameObject go_FriendMain, JObject jo_FriendData, Camera camera)
    {
        this.go_FriendMain = go_FriendMain;
        tx_UserDevilkingRank.text = Params.getUserDevilkingRank((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"]);
        tx_UserDevilkingFame.text = (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingFame"] + "";

        // A rank of -1 swaps the two bars: the rank bar is emptied and given a fixed message while
        // the current/max experience ratio fills the fame bar; any other rank empties the fame bar
        // with its own message and puts the ratio on the rank bar.
        if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"] == -1)
        {
            go_UserDevilkingRankExe.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
            go_UserDevilkingRankExe.transform.GetChild(1).GetComponent<Text>().text = "직급이 최대치입니다! 대표에요!";
            // The max value is cast to float so the division is not integer division; for example
            // 30 of 120 gives a fill of 0.25, and the label gets 0.25 * 100 = 25 passed to
            // Util.getFloatNumber with 2 before the percent sign is appended.
            go_UserDevilkingFameExe.transform.GetChild(0).GetComponent<Image>().fillAmount = (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingEXE"] / (float)jo_FriendData["jo_UserDevilkingData"]["it_DevilkingMaxEXE"];
            go_UserDevilkingFameExe.transform.GetChild(1).GetComponent<Text>().text = Util.getFloatNumber(((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingEXE"] / (float)jo_FriendData["jo_UserDevilkingData"]["it_DevilkingMaxEXE"]) * 100, 2) + "%";
        }
        else
        {
            go_UserDevilkingFameExe.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
            go_UserDevilkingFameExe.transform.GetChild(1).GetComponent<Text>().text = "대표가 되고 나서 쌓을 수 있어요!";
            go_UserDevilkingRankExe.transform.GetChild(0).GetComponent<Image>().fillAmount = (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingEXE"] / (float)jo_FriendData["jo_UserDevilkingData"]["it_DevilkingMaxEXE"];
            go_UserDevilkingRankExe.transform.GetChild(1).GetComponent<Text>().text = Util.getFloatNumber(((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingEXE"] / (float)jo_FriendData["jo_UserDevilkingData"]["it_DevilkingMaxEXE"]) * 100, 2) + "%";
        }

        // The portrait follows the same -1 split: that rank loads a skin sprite chosen by
        // it_UserDevilkingSkinIdx, and other ranks load the sprite for the rank itself.
        if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"] == -1)
            im_Devilking.sprite = Resources.Load(Params.getSkinPath(-1, (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingSkinIdx"]), typeof(Sprite)) as Sprite;
        else
            im_Devilking.sprite = Resources.Load(Params.getDevilkingPath((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"]), typeof(Sprite)) as Sprite;


        // An empty achievement string skips the whole medal block, so the medals keep whatever
        // sprites and colours they already had.
        if (jo_FriendData["st_UserAchieveList"].ToString() != string.Empty)
        {
            ArrayList achieveIdxList = new ArrayList();
            // Entries are kept as strings, so each lookup below turns the Params value into a
            // string before Contains compares it.
            achieveIdxList.AddRange(jo_FriendData["st_UserAchieveList"].ToString().Split(new char[] { ',' }));
            int myAchieveIdx = -1;

            // Each medal slot scans its own slice of Params.it_AchieveIdxList: slot 0 uses entries
            // 7-12, slot 1 uses 13-22, slot 2 uses 23-28, slot 3 uses 29-43, slot 4 uses 44-49 and
            // slot 5 uses 50-56, and the first argument to getAchieveMedalPath runs from 1 to 6 to
            // match.
            for (int i = 7; i < 13; i++)
            {
                if (achieveIdxList.Contains(Params.it_AchieveIdxList[i] + ""))
                {
                    // The loop does not break, so the highest matching entry in the slice wins;
                    // with matches at 8 and 10 the result is 10 - 7 = 3, the offset inside the
                    // slice.
                    myAchieveIdx = i - 7;
                }
            }

            // No match shows the group's first medal sprite tinted black; a match shows the medal
            // for that offset in white.
            if (myAchieveIdx == -1)
            {
                tf_MedalList.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(1, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(0).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(1, myAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(0).GetComponent<Image>().color = Color.white;
            }

            // Reset before each group so a match from the previous slice does not carry over.
            myAchieveIdx = -1;

            for (int i = 13; i < 23; i++)
            {
                if (achieveIdxList.Contains(Params.it_AchieveIdxList[i] + ""))
                {
                    myAchieveIdx = i - 13;
                }
            }

            if (myAchieveIdx == -1)
            {
                tf_MedalList.GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(2, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(1).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(1).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(2, myAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(1).GetComponent<Image>().color = Color.white;
            }

            myAchieveIdx = -1;

            for (int i = 23; i < 29; i++)
            {
                if (achieveIdxList.Contains(Params.it_AchieveIdxList[i] + ""))
                {
                    myAchieveIdx = i - 23;
                }
            }

            if (myAchieveIdx == -1)
            {
                tf_MedalList.GetChild(2).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(3, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(2).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(2).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(3, myAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(2).GetComponent<Image>().color = Color.white;
            }

            myAchieveIdx = -1;

            for (int i = 29; i < 44; i++)
            {
                if (achieveIdxList.Contains(Params.it_AchieveIdxList[i] + ""))
                {
                    myAchieveIdx = i - 29;
                }
            }

            if (myAchieveIdx == -1)
            {
                tf_MedalList.GetChild(3).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(3).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(3).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, myAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(3).GetComponent<Image>().color = Color.white;
            }

            myAchieveIdx = -1;

            for (int i = 44; i < 50; i++)
            {
                if (achieveIdxList.Contains(Params.it_AchieveIdxList[i] + ""))
                {
                    myAchieveIdx = i - 44;
                }
            }

            if (myAchieveIdx == -1)
            {
                tf_MedalList.GetChild(4).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(5, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(4).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(4).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(5, myAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(4).GetComponent<Image>().color = Color.white;
            }

            myAchieveIdx = -1;

            for (int i = 50; i < 57; i++)
            {
                if (achieveIdxList.Contains(Params.it_AchieveIdxList[i] + ""))
                {
                    myAchieveIdx = i - 50;
                }
            }

            if (myAchieveIdx == -1)
            {
                tf_MedalList.GetChild(5).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(6, 0), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(5).GetComponent<Image>().color = Color.black;
            }
            else
            {
                tf_MedalList.GetChild(5).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(6, myAchieveIdx), typeof(Sprite)) as Sprite;
                tf_MedalList.GetChild(5).GetComponent<Image>().color = Color.white;
            }
        }

        // Both canvases render through the camera handed in by the caller.
        cv_Back.worldCamera = camera;
        cv_Front.worldCamera = camera;

        tx_SkillContent.text = Params.getDevilkingSkillContent((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingUseSkillIdx"]);


        // Icons up to and including the usable skill index are white and the rest are gray; with
        // it_UserDevilkingUsableSkillIdx 2, slots 0, 1 and 2 are white.
        for (int i = 0; i < go_SkillList.Length; i++)
        {
            if (i < (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingUsableSkillIdx"] + 1)
                go_SkillList[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            else
                go_SkillList[i].transform.GetChild(0).GetComponent<Image>().color = new Color32(100, 100, 100, 255);
        }

        // The skill in use also gets its root Image, not the child icon, set to white; its index
        // has to be inside go_SkillList or this line throws.
        go_SkillList[(int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingUseSkillIdx"]].GetComponent<Image>().color = Color.white;

        // Both effects are switched on first and the final else turns them off, so they stay
        // visible only when fame reaches one of the tiers below.
        ps_ReinforceEffect.gameObject.SetActive(true);
        ps_ReinforceEffect2.gameObject.SetActive(true);

        // Tiers are multiples of Params.getChrReinforce(-1)[2][0]; taking that value as 10, fame
        // of exactly 50 picks the first gradient, 40 and up the second, 30 and up the third, 20
        // and up the fourth, and below 20 hides the effects. The top tier needs an exact match, so
        // fame above 50 falls into the 40 tier.
        if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingFame"] == Params.getChrReinforce(-1)[2][0] * 5)
        {
            Gradient grad = new Gradient();
            grad.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(255, 0, 255, 255), 0.6f) };
            // Unity particle modules are handles onto their system, so setting color on this local
            // struct changes ps_ReinforceEffect itself.
            ParticleSystem.ColorOverLifetimeModule colorOverLifeTime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifeTime.color = grad;

            ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
            // The second effect gets the same start colour range in every tier; only the end
            // colour of the first effect's gradient differs between tiers.
            mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingFame"] >= Params.getChrReinforce(-1)[2][0] * 4)
        {
            Gradient grad = new Gradient();
            grad.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(93, 0, 255, 255), 0.6f) };
            ParticleSystem.ColorOverLifetimeModule colorOverLifeTime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifeTime.color = grad;

            ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingFame"] >= Params.getChrReinforce(-1)[2][0] * 3)
        {
            Gradient grad = new Gradient();
            grad.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(0, 202, 255, 255), 0.6f) };
            ParticleSystem.ColorOverLifetimeModule colorOverLifeTime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifeTime.color = grad;

            ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingFame"] >= Params.getChrReinforce(-1)[2][0] * 2)
        {
            Gradient grad = new Gradient();
            grad.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(255, 0, 0, 255), 0.6f) };
            ParticleSystem.ColorOverLifetimeModule colorOverLifeTime = ps_ReinforceEffect.colorOverLifetime;
            colorOverLifeTime.color = grad;

            ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else
        {
            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Relies on Start having set audioControl and on setData having set go_FriendMain.
    /// </summary>
    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        go_FriendMain.SetActive(true);
        Destroy(go_Backgournd);
    }
}
