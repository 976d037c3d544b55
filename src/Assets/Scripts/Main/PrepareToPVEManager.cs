/*
 * Drives the screen shown before a PVE match. The player steps through a roster that starts at the
 * devil king (position -1) and then runs through each ChrSort value; the screen shows that entry's
 * stats, ranks and reinforce effect, and sends the entry request to the server. Start reads
 * SaveData and PlayerPrefs to pick the first entry, fills the reward, rank and ticket labels, and
 * starts a coroutine that keeps a local fatigue estimate. The arrow buttons change it_ChrSort,
 * load the next sprite into im_ChrNext and fire an Animator trigger; FinishChange then moves that
 * sprite into im_ChrNow and refreshes the stats, and bl_Change blocks arrow clicks in between.
 * Server replies arrive through the WWWHelper OnHttpRequest event, which is subscribed in Start
 * and removed in OnDestroy.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using static Params;
using UnityEngine.Networking;
using UnityEngine.Advertisements;


/// <summary>
/// Public fields are assigned in the Unity scene, and the methods below fill them from SaveData;
/// nothing here creates them.
/// </summary>
public class PrepareToPVEManager : MonoBehaviour
{
    /// <summary>
    /// Each entry needs a Text at child 0 and an object at child 1. SetRankDetail reads ja_RankList
    /// with the same index, so that list must hold at least this many entries.
    /// </summary>
    public Transform[] tf_RankList;
    /// <summary>
    /// Entry 0 is the devil king and entry i is ChrSort i-1. Child 0 is a Text and child 1 an Image
    /// for the rank icon, and ja_UserChrRankList is read with the same index.
    /// </summary>
    public Transform[] tf_UserChrRankList;

    public RectTransform rt_Background;
    public RectTransform rt_RankIcon;
    public GameObject go_Left;
    public GameObject go_Right;
    public GameObject go_RewardList;
/// <summary>
/// go_Ranking is toggled against go_Detail and go_Info. While the ranking view is open those two
/// are hidden, and OnClickBack restores them.
/// </summary>
public GameObject go_Ranking;
public GameObject go_PVEInfo;
public GameObject go_Detail;
public GameObject go_Info;
    public GameObject go_CaptureOn;
    public GameObject go_Rank;
    public GameObject go_Taxi;

    /// <summary>
    /// Shows the selected roster entry. A black tint marks a character the user does not hold or
    /// has not activated.
    /// </summary>
    public Image im_ChrNow;
    /// <summary>
    /// Holds the sprite of the entry being switched to while the change animation runs.
    /// FinishChange moves it into im_ChrNow and clears it.
    /// </summary>
    public Image im_ChrNext;
    public Image im_DevilRank;
    public Image im_ChrDevilRank;

    public Text tx_Name;
    public Text tx_MaxSpeed;
    public Text tx_Accel;
    public Text tx_Mana;
    public Text tx_Avoid;

    public Text tx_Fury;
    public Text tx_Lucky;
    public Text tx_Strength;
    public Text tx_Power;

    /// <summary>
    /// Each Add label shows the bonus beside its base stat. It is left empty when the bonus is
    /// zero, so no "+0" appears.
    /// </summary>
    public Text tx_AddMaxSpeed;
    public Text tx_AddAccel;
    public Text tx_AddMana;
    public Text tx_AddAvoid;

    /// <summary>
    /// These four bonuses come from the equipped weapon. They are all blank when getWeaponData
    /// returns null.
    /// </summary>
    public Text tx_AddFury;
    public Text tx_AddLucky;
    public Text tx_AddStrength;
    public Text tx_AddPower;

    public Text tx_ComLevelSum;
    public Text tx_Reward;
    public Text tx_RewardList;
    public Text tx_PVETicket;
    public Text tx_DevilRankPoint;
    public Text tx_DevilRank;
    public Text tx_ChrDevilRank;
    public Text tx_RankTime;
        
    /// <summary>
    /// Turned off while a roster change runs and for characters the user cannot use; SetChrData
    /// turns it back on.
    /// </summary>
    public Button bt_EnterPVE;
    /// <summary>
    /// Both effects are shown only when the max speed bonus reaches a reinforce tier, and
    /// SetChrData sets their colours.
    /// </summary>
    public ParticleSystem ps_ReinforceEffect;
    public ParticleSystem ps_ReinforceEffect2;

    /// <summary>
    /// Back first closes the ranking view if it is open, and only otherwise leaves for the Main
    /// scene.
    /// </summary>
    public void OnClickBack()
    {
        audioControl.PlayButtonClick();

        if (go_Ranking.activeSelf)
        {
            go_Ranking.SetActive(false);
            go_Detail.SetActive(true);
            go_Info.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene("Main");
        }
    }

    /// <summary>
    /// Request helper whose OnHttpRequest event delivers the replies handled in OnHttpRequest
    /// below.
    /// </summary>
    private WWWHelper wwwHelper;
    /// <summary>
    /// Roster position: -1 is the devil king, and 0 up to the last ChrSort index are characters.
    /// Start restores it from PlayerPrefs "it_PreparePVEPos", and a GoToPVE reply saves it there.
    /// </summary>
    private int it_ChrSort = -1;
    /// <summary>
    /// Stake choice sent to the server as it_PVEBatting. It starts at 2 and cycles 0, 1, 2 in
    /// OnClickBattingChange.
    /// </summary>
    private int it_PVEBatting = 2;
    /// <summary>
    /// Local fatigue estimate kept by FatigueTime. OnClickGoToPVE refuses entry above 80.
    /// </summary>
    private int it_UserFatigue = 100;

    /// <summary>
    /// True from an arrow click until FinishChange, so a second click cannot move it_ChrSort in the
    /// middle of the animation.
    /// </summary>
    private bool bl_Change = false;

    private SaveData saveData;

    private AudioControl audioControl;

    /// <summary>
    /// Shop prefab loaded once in Start; each OnClickShop instantiates it again.
    /// </summary>
    private UnityEngine.Object oj_Shop;

    void Start()
    {
        // Reuses an audio object left over from an earlier scene when one exists; otherwise
        // creates one and calls DontDestory on it.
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
        // Starts the boss track only when it is not already the base clip, so the music does not
        // restart.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Boss)
        {
            audioControl.PlayBGM(Params.AudioClip.Boss);
        }

        oj_Shop = Resources.Load("Prefabs/UIs/Shop");

        wwwHelper = WWWHelper.Instance;
        // Must stay paired with the removal in OnDestroy.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        saveData = SaveData.Instance();

        // Ticket count is the shop-bought count plus the user's own PVE ticket count.
        // OnClickGoToPVE and the shop callback use the same sum.
        tx_PVETicket.text = "x " + (saveData.getUserShopCount(ShopSort.PVETicket) + saveData.getUserData().it_UserPVETicket);

        // Falls back to -1, the devil king, when no position was saved.
        it_ChrSort = PlayerPrefs.GetInt("it_PreparePVEPos", -1);
        if (it_ChrSort == -1)
        {
            // The devil king sprite depends on rank: rank -1 uses the skin sprite, and any other
            // rank uses that rank's sprite.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                im_ChrNow.sprite = Resources.Load(getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
            }
            else
            {
                im_ChrNow.sprite = Resources.Load(getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
            }
            im_ChrNow.color = Color.white;
        }
        else
        {
            ChrSort chrSort = (ChrSort)it_ChrSort;
            // hasUserChrDataByChrIdx is checked first, so getUserChrDataByChrIdx runs only for a
            // character present in the save. A missing or inactive character is drawn as a black
            // silhouette of its base sprite.
            if (saveData.hasUserChrDataByChrIdx(chrSort) && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive == 1)
            {
                im_ChrNow.sprite = Resources.Load(getSkinPath(it_ChrSort, saveData.getUserChrDataByChrIdx(chrSort).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                im_ChrNow.color = Color.white;
            }
            else
            {
                im_ChrNow.sprite = Resources.Load(getChrPath(chrSort), typeof(Sprite)) as Sprite;
                im_ChrNow.color = new Color(0, 0, 0);
            }
        }

        // SetChrData needs the it_ChrSort chosen above, and setButtonActive hides the arrow at
        // whichever end of the roster that position is.
        SetChrData();
        setButtonActive();
        // Started by name so that FatigueTime can restart itself by the same name.
        StartCoroutine("FatigueTime");

        // When the tutorial condition holds, the dialog is shown. Its callback posts
        // TutorialWatch, and the reply is stored in OnHttpRequest.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0 && saveData.getUserData().it_UserTutorialWatch == 9)
        {
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State9, true, 1, () =>
            {
                WWWForm dataForm = new WWWForm();
                dataForm.AddField("it_UserTutorialWatch", 9);
                wwwHelper.post("TutorialWatch", null, true, dataForm);
            });
        }

        // Sums it_ComLevel over every company. The first prize is this sum times 400, so a sum of
        // 12 gives 4800 before Util.getUnitNumber formats it.
        int comLevelSum = 0;
        for (int i = 0; i < saveData.getComList().Length; i++)
        {
            comLevelSum += saveData.getComList()[i].it_ComLevel;
        }

        tx_ComLevelSum.text = "회사 레벨 합계 " + comLevelSum + " x 400";
        tx_Reward.text = "1등 상금 " + Util.getUnitNumber(comLevelSum * 400) + "만원";

        // Five prize rows at 400, 300, 200, 100 and 0 times the level sum; with a sum of 12 they
        // are 4800, 3600, 2400, 1200 and 0.
        tx_RewardList.text = Util.getUnitNumber(comLevelSum * 400) + " 만원\r\n";
        tx_RewardList.text += Util.getUnitNumber(comLevelSum * 300) + " 만원\r\n";
        tx_RewardList.text += Util.getUnitNumber(comLevelSum * 200) + " 만원\r\n";
        tx_RewardList.text += Util.getUnitNumber(comLevelSum * 100) + " 만원\r\n";
        tx_RewardList.text += Util.getUnitNumber(comLevelSum * 0) + " 만원";

        im_DevilRank.sprite = Resources.Load(getDevilRankIconPath(saveData.getUserData().it_UserDevilRank), typeof(Sprite)) as Sprite;
        // A rank of -1 means the user has not taken part, so a placeholder text replaces the point
        // total.
        if (saveData.getUserData().it_UserDevilRank != -1)
        {
            tx_DevilRank.text = "전체 랭킹\r\n" + (int)saveData.getUserData().db_UserDevilPoint;
        }
        else {
            tx_DevilRank.text = "전체 랭킹\r\n참가 전";
        }

        // Elapsed time uses TimeSpan.Days, so 47 hours shows as 1 day. An empty saved time clears
        // the label instead.
        if (saveData.getUserData().dt_UserPVETime != string.Empty)
        {
            TimeSpan timeSpan = Util.NowTime() - Util.getParsedDate(saveData.getUserData().dt_UserPVETime);
            tx_RankTime.text = "마지막 경쟁전 후 " + timeSpan.Days + "일";
        }
        else
        {
            tx_RankTime.text = string.Empty;
        }

        // Places the rank marker linearly by devil king rank: x = rank × 198.5 / 6 − 223 and y =
        // rank × 369.6 / 6 − 173. Rank 3 lands at about (−123.75, 11.8) and rank 6 at (−24.5,
        // 196.6).
        rt_RankIcon.anchoredPosition = new Vector2(saveData.getUserDevilkingData().it_UserDevilkingRank * 198.5f / 6f - 223,
             saveData.getUserDevilkingData().it_UserDevilkingRank * 369.6f / 6f - 173);
    }

    /// <summary>
    /// Fills the ranking view that OnClickDetail opens; it reads only SaveData and makes no
    /// request.
    /// </summary>
    public void SetRankDetail()
    {
         // The point total is truncated to int before being compared with -1, the not-participated
         // value.
         if ((int)saveData.getUserData().db_UserDevilPoint == -1)
        {
            tx_DevilRankPoint.text = "<size=100>전체\r\n랭킹\r\n</size>참가 전";
        }
        else
        {
            tx_DevilRankPoint.text = "<size=100>전체\r\n랭킹\r\n</size>" + (int)saveData.getUserData().db_UserDevilPoint + "점";
        }

        for (int i = 0; i < tf_RankList.Length; i++)
        {
            // Only the entry whose index equals the user's rank shows its child 1 marker and grows
            // from 100 to 150 in height.
            tf_RankList[i].GetChild(1).gameObject.SetActive(saveData.getUserData().it_UserDevilRank == i);
            tf_RankList[i].GetComponent<RectTransform>().sizeDelta = new Vector2(200, saveData.getUserData().it_UserDevilRank == i ? 150 : 100);
            // A ratio under 1% after ×100 gets one decimal through Util.getFloatNumber; anything
            // else is truncated to an int. For example, 0.0042 shows as 0.4 and 0.257 as 25.
            tf_RankList[i].GetChild(0).GetComponent<Text>().text = (int)saveData.getUserData().ja_RankList[i].db_RankPoint + "점" +
                "\r\n<size=35>상위 " + (saveData.getUserData().ja_RankList[i].fl_RankRatio * 100 < 1 ? Util.getFloatNumber(saveData.getUserData().ja_RankList[i].fl_RankRatio * 100, 1) : ((int)(saveData.getUserData().ja_RankList[i].fl_RankRatio * 100)) + string.Empty) + "%</size>";
        }

        for (int i = 0; i < tf_UserChrRankList.Length; i++)
        {            
            tf_UserChrRankList[i].GetChild(1).GetComponent<Image>().sprite = Resources.Load(getDevilRankIconPath(saveData.getUserData().ja_UserChrRankList[i].it_UserChrDevilRank), typeof(Sprite)) as Sprite;            
            // Index 0 always takes the owned branch because it is the devil king. Any other entry
            // needs ChrSort i-1 to be present and active.
            if (i == 0 || (saveData.hasUserChrDataByChrIdx((ChrSort)(i-1)) && saveData.getUserChrDataByChrIdx((ChrSort)(i - 1)).it_UserChrActive == 1))
            {
                if (i == 0)
                {
                    // The devil king icon uses index -1 with the devil king skin, and its colour
                    // keeps whatever the scene set.
                    tf_UserChrRankList[i].GetComponent<Image>().sprite = Resources.Load(getChrIconPath(i-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
                }
                else {
                    tf_UserChrRankList[i].GetComponent<Image>().sprite = Resources.Load(getChrIconPath(i-1, saveData.getUserChrDataByChrIdx((ChrSort)(i - 1)).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    tf_UserChrRankList[i].GetComponent<Image>().color = Color.white;
                }                
                tf_UserChrRankList[i].GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);

                // A value of -1 means this roster entry has no individual PVE result yet.
                if (saveData.getUserData().ja_UserChrRankList[i].db_UserChrDevilPoint != -1)
                {
                    tf_UserChrRankList[i].GetChild(0).GetComponent<Text>().text = (int)saveData.getUserData().ja_UserChrRankList[i].db_UserChrDevilPoint + "점";
                } else {
                    tf_UserChrRankList[i].GetChild(0).GetComponent<Text>().text = "참가 전";
                }               
            }
            else {                
                // A character the user cannot use gets its skin 0 icon tinted gray and a
                // placeholder label.
                tf_UserChrRankList[i].GetComponent<Image>().sprite = Resources.Load(getChrIconPath(i-1, 0), typeof(Sprite)) as Sprite;
                tf_UserChrRankList[i].GetComponent<Image>().color = Color.gray;
                tf_UserChrRankList[i].GetChild(0).GetComponent<Text>().text = "영입 전";
                tf_UserChrRankList[i].GetChild(1).GetComponent<Image>().sprite = Resources.Load(getDevilRankIconPath(saveData.getUserData().ja_UserChrRankList[i].it_UserChrDevilRank), typeof(Sprite)) as Sprite;
            }
        }
    }

    /// <summary>
    /// Switches from the detail view to the ranking view and fills it.
    /// </summary>
    public void OnClickDetail()
    {
        audioControl.PlayButtonClick();

        go_Ranking.SetActive(true);
        go_Detail.SetActive(false);
        go_Info.SetActive(false);
        SetRankDetail();
    }

    public void OnClickInfo()
    {
        audioControl.PlayButtonClick();

        go_PVEInfo.SetActive(true);
    }

    public void OnClickInfoClose()
    {
        audioControl.PlayButtonClick();

        // Only the Animator "Finish" trigger is set here; this method does not deactivate the
        // panel.
        go_PVEInfo.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickRankClose()
    {
        audioControl.PlayButtonClick();

        go_Rank.GetComponent<Animator>().SetTrigger("Finish");
    }

    public void OnClickRewardList()
    {
        audioControl.PlayButtonClick();

        go_RewardList.SetActive(true);
    }

    public void OnCloseRewardList()
    {
        audioControl.PlayButtonClick();

        go_RewardList.GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Hides the capture button while the capture UI is open, and the close callback shows it
    /// again.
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
    /// Estimates current fatigue from the saved value: every full 6 minutes (360000 ms) since
    /// dt_UserFatigueTime removes 10 points. Thirteen minutes gives 780000 / 360000 = 2 steps, so
    /// 20 points. While the result stays above zero, it waits one second and starts a fresh run
    /// that reloads the saved value first, so the reduction is never applied twice.
    /// </summary>
    IEnumerator FatigueTime()
    {
        it_UserFatigue = saveData.getUserData().it_UserFatigue;
        int it_UserFatigueRefresh = 0;
        if (it_UserFatigue != 0)
        {
            DateTime dt_UserFatigueTime = Util.getParsedDate(saveData.getUserData().dt_UserFatigueTime);
            // The cast to int happens before the ×10, so a partial step counts for nothing.
            it_UserFatigueRefresh = (int)((Util.NowTime() - dt_UserFatigueTime).TotalMilliseconds / 360000) * 10;
            it_UserFatigue -= it_UserFatigueRefresh;
            // Clamped at 0. Reaching zero ends the loop, because no new run is started.
            if (it_UserFatigue <= 0)
            {
                it_UserFatigue = 0;
            }
            else {
                yield return new WaitForSeconds(1);
                StartCoroutine("FatigueTime");
            }
        }
        else {
            it_UserFatigue = 0;
        }
    }

    void OnDestroy()
    {
        // Removes the handler added in Start, so the helper no longer calls into this destroyed
        // component.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    /// <summary>
    /// Fills the stats panel for it_ChrSort. The individual rank row is read at it_ChrSort + 1,
    /// which is 0 for the devil king.
    /// </summary>
    void SetChrData()
    {
        if (it_ChrSort == -1)
        {
            if (saveData.getUserData().ja_UserChrRankList[it_ChrSort+1].db_UserChrDevilPoint != -1)
            {
                tx_ChrDevilRank.text = "마왕군 개별 랭킹\r\n" + (int)saveData.getUserData().ja_UserChrRankList[it_ChrSort + 1].db_UserChrDevilPoint + "점";
            }
            else
            {
                tx_ChrDevilRank.text = "마왕군 개별 랭킹\r\n참가 전";
            }
            im_ChrDevilRank.sprite = Resources.Load(getDevilRankIconPath(saveData.getUserData().ja_UserChrRankList[it_ChrSort + 1].it_UserChrDevilRank), typeof(Sprite)) as Sprite;
            im_ChrNow.color = Color.white;
            // Devil king stats come from getUserDevilkingData; characters use
            // getUserChrDataByChrIdx in the branch below.
            tx_MaxSpeed.text = saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed + string.Empty;
            tx_AddMaxSpeed.text = saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed;

            tx_Accel.text = saveData.getUserDevilkingData().it_UserDevilkingAccel + string.Empty;
            tx_AddAccel.text = saveData.getUserDevilkingData().it_UserDevilkingAddAccel == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddAccel;

            tx_Mana.text = saveData.getUserDevilkingData().it_UserDevilkingMana + string.Empty;
            tx_AddMana.text = saveData.getUserDevilkingData().it_UserDevilkingAddMana == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddMana;

            tx_Avoid.text = saveData.getUserDevilkingData().it_UserDevilkingAvoid + string.Empty;
            tx_AddAvoid.text = saveData.getUserDevilkingData().it_UserDevilkingAddAvoid == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddAvoid;

            tx_Fury.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingFury;
            tx_Lucky.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingLucky;
            tx_Strength.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingStrength;
            tx_Power.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingPower;

            if (saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx) == null)
            {
                tx_AddFury.text = string.Empty;
                tx_AddLucky.text = string.Empty;
                tx_AddStrength.text = string.Empty;
                tx_AddPower.text = string.Empty;
            }
            else
            {
                tx_AddFury.text = "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponFury;
                tx_AddLucky.text = "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponLucky;
                tx_AddStrength.text = "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponStrength;
                tx_AddPower.text = "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponPower;
            }
            tx_Name.text = "마왕";

            // Reinforce tiers compare the max speed bonus with a unit u =
            // getChrReinforce(it_ChrSort)[2][0]. Exactly 5u picks the first colour set; at least
            // 4u, 3u or 2u pick the next ones; below 2u both effects are hidden. With u = 3, 15 is
            // the top tier, 12 to 14 the second, and 5 hides them. The top tier tests equality, so
            // a value above 5u falls into the 4u tier.
            ps_ReinforceEffect.gameObject.SetActive(true);
            ps_ReinforceEffect2.gameObject.SetActive(true);
            if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed == getChrReinforce(it_ChrSort)[2][0] * 5)
            {
                Gradient grad = new Gradient();
                grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0xff, 0x00, 0xff, 0xff), 0.6f) };
                // ColorOverLifetimeModule and MainModule are struct handles, and setting a
                // property through the local copy still changes the particle system.
                ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                colorOverLifetime.color = grad;

                ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
            }
            else if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= getChrReinforce(it_ChrSort)[2][0] * 4)
            {
                Gradient grad = new Gradient();
                grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0x5d, 0x00, 0xff, 0xff), 0.6f) };
                ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                colorOverLifetime.color = grad;

                ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
            }
            else if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= getChrReinforce(it_ChrSort)[2][0] * 3)
            {
                Gradient grad = new Gradient();
                grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0x00, 0xca, 0xff, 0xff), 0.6f) };
                ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                colorOverLifetime.color = grad;

                ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
            }
            else if(SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= getChrReinforce(it_ChrSort)[2][0] * 2)
            {
                Gradient grad = new Gradient();
                grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0xff, 0x00, 0x00, 0xff), 0.6f) };
                ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                colorOverLifetime.color = grad;

                ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
            }
            else {
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }

            // The devil king branch always allows entry.
            bt_EnterPVE.interactable = true;
        }
        else
        {
            // Same rank row lookup as the devil king branch, shifted by one because row 0 is the
            // devil king.
            if (saveData.getUserData().ja_UserChrRankList[it_ChrSort+1].db_UserChrDevilPoint != -1)
            {
                tx_ChrDevilRank.text = "마왕군 개별 랭킹\r\n" + (int)saveData.getUserData().ja_UserChrRankList[it_ChrSort+1].db_UserChrDevilPoint + "점";
            }
            else
            {
                tx_ChrDevilRank.text = "마왕군 개별 랭킹\r\n참가 전";
            }
            im_ChrDevilRank.sprite = Resources.Load(getDevilRankIconPath(saveData.getUserData().ja_UserChrRankList[it_ChrSort+1].it_UserChrDevilRank), typeof(Sprite)) as Sprite;

            ChrSort chrSort = (ChrSort)it_ChrSort;
            // Only a present, active character shows real stats and allows entry. Any other
            // character falls to the placeholder branch.
            if (saveData.hasUserChrDataByChrIdx(chrSort) && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive == 1)
            {
                im_ChrNow.color = Color.white;
                tx_MaxSpeed.text = saveData.getUserChrDataByChrIdx(chrSort).it_ChrMaxSpeed + string.Empty;
                tx_AddMaxSpeed.text = saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed == 0 ? string.Empty : "+" + saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed;

                tx_Accel.text = saveData.getUserChrDataByChrIdx(chrSort).it_ChrAccel + string.Empty;
                tx_AddAccel.text = saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddAccel == 0 ? string.Empty : "+" + saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddAccel;

                tx_Mana.text = saveData.getUserChrDataByChrIdx(chrSort).it_ChrMana + string.Empty;
                tx_AddMana.text = saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddMana == 0 ? string.Empty : "+" + saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddMana;

                tx_Avoid.text = saveData.getUserChrDataByChrIdx(chrSort).it_ChrAvoid + string.Empty;
                tx_AddAvoid.text = saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddAvoid == 0 ? string.Empty : "+" + saveData.getUserChrDataByChrIdx(chrSort).it_UserChrAddAvoid;

                tx_Name.text = getChrName(chrSort);

                tx_Fury.text = string.Empty + saveData.getUserChrDataByChrIdx(chrSort).it_ChrFury;
                tx_Lucky.text = string.Empty + saveData.getUserChrDataByChrIdx(chrSort).it_ChrLucky;
                tx_Strength.text = string.Empty + saveData.getUserChrDataByChrIdx(chrSort).it_ChrStrength;
                tx_Power.text = string.Empty + saveData.getUserChrDataByChrIdx(chrSort).it_ChrPower;

                if (saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx) == null)
                {
                    tx_AddFury.text = string.Empty;
                    tx_AddLucky.text = string.Empty;
                    tx_AddStrength.text = string.Empty;
                    tx_AddPower.text = string.Empty;
                }
                else {
                    tx_AddFury.text = "+" + saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx).it_WeaponFury;
                    tx_AddLucky.text = "+" + saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx).it_WeaponLucky;
                    tx_AddStrength.text = "+" + saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx).it_WeaponStrength;
                    tx_AddPower.text = "+" + saveData.getWeaponData(saveData.getUserChrDataByChrIdx(chrSort).it_UserChrWeaponIdx).it_WeaponPower;
                }

                ps_ReinforceEffect.gameObject.SetActive(true);
                ps_ReinforceEffect2.gameObject.SetActive(true);
                if (SaveData.Instance().getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed == getChrReinforce(it_ChrSort)[2][0] * 5)
                {
                    Gradient grad = new Gradient();
                    grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0xff, 0x00, 0xff, 0xff), 0.6f) };
                    ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                    colorOverLifetime.color = grad;

                    ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                    main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
                }
                else if (SaveData.Instance().getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed >= getChrReinforce(it_ChrSort)[2][0] * 4)
                {
                    Gradient grad = new Gradient();
                    grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0x5d, 0x00, 0xff, 0xff), 0.6f) };
                    ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                    colorOverLifetime.color = grad;

                    ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                    main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
                }
                else if (SaveData.Instance().getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed >= getChrReinforce(it_ChrSort)[2][0] * 3)
                {
                    Gradient grad = new Gradient();
                    grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0x00, 0xca, 0xff, 0xff), 0.6f) };
                    ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                    colorOverLifetime.color = grad;

                    ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                    main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
                }
                else if (SaveData.Instance().getUserChrDataByChrIdx(chrSort).it_UserChrAddMaxSpeed >= getChrReinforce(it_ChrSort)[2][0] * 2)
                {
                    Gradient grad = new Gradient();
                    grad.colorKeys = new GradientColorKey[] {
                        new GradientColorKey(new Color32(0xff, 0xcf, 0x3b, 0xff), 0.1f),
                        new GradientColorKey(new Color32(0xff, 0x00, 0x00, 0xff), 0.6f) };
                    ParticleSystem.ColorOverLifetimeModule colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;
                    colorOverLifetime.color = grad;

                    ParticleSystem.MainModule main = ps_ReinforceEffect2.main;
                    main.startColor = new ParticleSystem.MinMaxGradient(new Color32(0xff, 0xcf, 0x3b, 0x42), new Color32(0xF2, 0x89, 0x41, 0x76));
                }
                else
                {
                    ps_ReinforceEffect.gameObject.SetActive(false);
                    ps_ReinforceEffect2.gameObject.SetActive(false);
                }

                bt_EnterPVE.interactable = true;
            }
            else {
                // Placeholder view: rank icon for -1, black silhouette, "????" for every stat,
                // entry disabled and effects hidden.
                tx_ChrDevilRank.text = "마왕군 개별 랭킹\r\n영입 전";
                im_ChrDevilRank.sprite = Resources.Load(getDevilRankIconPath(-1), typeof(Sprite)) as Sprite;

                im_ChrNow.color = new Color(0, 0, 0);
                tx_MaxSpeed.text = "????";
                tx_AddMaxSpeed.text = string.Empty;

                tx_Accel.text = "????";
                tx_AddAccel.text = string.Empty;

                tx_Mana.text = "????";
                tx_AddMana.text = string.Empty;

                tx_Avoid.text = "????";
                tx_AddAvoid.text = string.Empty;

                tx_Fury.text = "????";
                tx_Lucky.text = "????";
                tx_Strength.text = "????";
                tx_Power.text = "????";

                tx_AddFury.text = string.Empty;
                tx_AddLucky.text = string.Empty;
                tx_AddStrength.text = string.Empty;
                tx_AddPower.text = string.Empty;

                tx_Name.text = "????";

                bt_EnterPVE.interactable = false;
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// On Android, Escape loads Main directly, even while the ranking view is open, unlike
    /// OnClickBack.
    /// </summary>
    void Update()
    {
        if(Application.platform.Equals(RuntimePlatform.Android))
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene("Main");
            }
        }
    }

    /// <summary>
    /// Ignored while a change is running. Advances one position unless it_ChrSort is already the
    /// last ChrSort index.
    /// </summary>
    public void OnClickRight()
    {
        audioControl.PlayButtonClick();

        if (!bl_Change)
        {
            if (it_ChrSort == -1 || it_ChrSort != Enum.GetNames(typeof(ChrSort)).Length - 1)
            {                
                it_ChrSort++;
                // Entry stays disabled until FinishChange calls SetChrData for the new position.
                bt_EnterPVE.interactable = false;
                ChrSort chrSort = (ChrSort)it_ChrSort;
                // The new sprite goes into im_ChrNext; im_ChrNow keeps the old one until
                // FinishChange.
                GetComponent<Animator>().SetTrigger("Right");
                bl_Change = true;

                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);

                // Pivot comes from getChrSkinPivot for the new index, and FinishChange copies it
                // to im_ChrNow.
                im_ChrNext.GetComponent<RectTransform>().pivot = new Vector2(getChrSkinPivot(it_ChrSort), 0);
                if (saveData.hasUserChrDataByChrIdx(chrSort) && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive == 1)
                {
                    im_ChrNext.sprite = Resources.Load(getSkinPath(it_ChrSort, saveData.getUserChrDataByChrIdx(chrSort).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = Color.white;
                }
                else {
                    im_ChrNext.sprite = Resources.Load(getChrPath(chrSort), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = new Color(0, 0, 0);
                }
            }
        }
    }

    public void OnClickLeft()
    {
        audioControl.PlayButtonClick();

        // Stops at -1, the devil king, and is ignored while a change is running.
        if (!bl_Change && it_ChrSort != -1)
        {            
            it_ChrSort--;
            bt_EnterPVE.interactable = false;
            GetComponent<Animator>().SetTrigger("Left");
            bl_Change = true;

            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);

            im_ChrNext.GetComponent<RectTransform>().pivot = new Vector2(getChrSkinPivot(it_ChrSort), 0);
            // The devil king sprite follows the same rank rule as in Start.
            if (it_ChrSort == -1)
            {
                if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                {
                    im_ChrNext.sprite = Resources.Load(getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
                }
                else {
                    im_ChrNext.sprite = Resources.Load(getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
                }
                im_ChrNext.color = Color.white;
            }
            else
            {
                ChrSort chrSort = (ChrSort)it_ChrSort;
                if (saveData.hasUserChrDataByChrIdx(chrSort) && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive == 1)
                {
                    im_ChrNext.sprite = Resources.Load(getSkinPath(it_ChrSort, saveData.getUserChrDataByChrIdx(chrSort).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = Color.white;
                }
                else {
                    im_ChrNext.sprite = Resources.Load(getChrPath(chrSort), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = new Color(0, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Ends a roster change: copies the pivot and sprite from im_ChrNext into im_ChrNow, clears
    /// next, releases the arrows and refreshes the stats. Until it runs, bl_Change stays true and
    /// both arrows ignore clicks.
    /// </summary>
    public void FinishChange()
    {
        setButtonActive();
        im_ChrNow.GetComponent<RectTransform>().pivot = im_ChrNext.GetComponent<RectTransform>().pivot;
        im_ChrNow.sprite = im_ChrNext.sprite;
        im_ChrNext.sprite = null;
        bl_Change = false;
        SetChrData();
    }

    /// <summary>
    /// Hides the left arrow at -1 and the right arrow at the last ChrSort index, and shows both in
    /// between.
    /// </summary>
    public void setButtonActive()
    {
        if (it_ChrSort == -1)
        {
            go_Left.gameObject.SetActive(false);
        }
        else if (it_ChrSort == (Enum.GetNames(typeof(ChrSort)).Length - 1))
        {
            go_Right.gameObject.SetActive(false);
        }
        else
        {
            go_Left.gameObject.SetActive(true);
            go_Right.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Cycles the stake 2 → 0 → 1 → 2 and writes the matching 3, 6 or 10 percent label into
    /// tx_Reward, replacing the first prize text set in Start.
    /// </summary>
    public void OnClickBattingChange()
    {
        audioControl.PlayButtonClick();

        it_PVEBatting++;
        if (it_PVEBatting > 2)
        {
            it_PVEBatting = 0;
        }

        if (it_PVEBatting == 0)
        {
            tx_Reward.text = "재산의 3%";
        }
        else if (it_PVEBatting == 1)
        {
            tx_Reward.text = "재산의 6%";
        }
        else if (it_PVEBatting == 2)
        {
            tx_Reward.text = "재산의 10%";
        }
    }

    /// <summary>
    /// Checks in order: a devil king rank from 0 to 2 opens go_Rank instead; fatigue above 80 shows
    /// a popup; a zero ticket sum shows a popup that can open the shop. Only when none of these
    /// apply is GoToPVE posted.
    /// </summary>
    public void OnClickGoToPVE()
    {
        audioControl.PlayButtonClick();

        if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1 && saveData.getUserDevilkingData().it_UserDevilkingRank < 3) {
            go_Rank.SetActive(true);
        } else {

        if (it_UserFatigue > 80)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피로 최대치", "마왕의 피로도가 최대치에요\r\n피로도는 메인화면에서 확인 가능합니다", "확인");
        }
        else if ((saveData.getUserShopCount(ShopSort.PVETicket) + saveData.getUserData().it_UserPVETicket) == 0)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "경쟁전티켓", "경쟁전티켓이 부족합니다\r\n상점으로 이동하시겠습니까?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                OnClickShop();
            });
        }
        else
        {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("it_PVEBatting", it_PVEBatting + string.Empty);
        // Sends "-1" for the devil king; otherwise it sends the selected character's
        // it_UserChrIdx.
        wwwForm.AddField("it_UserChrIdx", it_ChrSort == -1 ? "-1" : saveData.getUserChrDataByChrIdx((ChrSort)it_ChrSort).it_UserChrIdx + string.Empty);
        wwwHelper.post("GoToPVE", null, true, wwwForm);
        }

        }
    }

    /// <summary>
    /// Opens a new shop under rt_Background. Its item-change callback recomputes the ticket label
    /// with the same sum as Start.
    /// </summary>
    public void OnClickShop()
    {
        audioControl.PlayButtonClick();

        GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
        go_Shop.GetComponent<ShopControl>().setParent(rt_Background);
        go_Shop.GetComponent<ShopControl>().setOnShopItemChange(() =>
        {
            tx_PVETicket.text = "x " + (saveData.getUserShopCount(ShopSort.PVETicket) + saveData.getUserData().it_UserPVETicket);
        });
    }

    /// <summary>
    /// Dispatches each reply by the name that was passed to post.
    /// </summary>
    void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        if (st_Url == "GoToPVE")
        {
            // Saved before the reply code is checked, so the chosen position is kept even when the
            // request does not return OK.
            PlayerPrefs.SetInt("it_PreparePVEPos", it_ChrSort);

            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserFatigue = (int)jObject["Data"]["it_UserFatigue"];
                saveData.getUserData().dt_UserFatigueTime = (string)jObject["Data"]["dt_UserFatigueTime"];
                saveData.getUserData().it_UserPVETicket = (int)jObject["Data"]["it_UserPVETicket"];
                saveData.setUserShopCount(ShopSort.PVETicket, (int)jObject["Data"]["it_UserShopPVETicket"]);
                // After the fields above update SaveData, the whole Data object is deserialized
                // into StageData. It goes to the next scene through SceneTransport, which is
                // initialized before the value is set.
                StageData stageData = JsonConvert.DeserializeObject<StageData>(jObject["Data"].ToString());
                SceneTransport.Initialize();
                SceneTransport.setObject("StageData", stageData);
                SceneManager.LoadScene("GoToWork");
            }
        }
        else if (st_Url == "TutorialWatch") 
        {
            JObject jObject = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObject["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // Stores the tutorial step the server returns, so the tutorial condition checked
                // in Start reads the updated value.
                saveData.getUserData().it_UserTutorialWatch = (int)jObject["Data"]["it_UserTutorialWatch"];
            }
            else if (jObject["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {

            }
        }
    }
}
