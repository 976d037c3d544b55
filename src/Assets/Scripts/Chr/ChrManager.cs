/*
 * Drives the character-management screen: the UI references declared here are wired in the
 * Inspector, and the methods react to navigation, the shop, rewarded ads and a timer. Awake sets
 * up the ad controller and the weapon item prefab, and Start builds the rest of the screen from
 * the SaveData singleton. Start also subscribes to WWWHelper's HTTP event, which OnDestroy removes
 * again. OnClickBack moves back through three layers (the reinforce panel, then the skin view,
 * then the Main scene). ChrTimer re-runs itself every second while a character is selected,
 * updating the buff countdown and the projected experience decay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.Purchasing;
using System;

public partial class ChrManager : MonoBehaviour {

	public RectTransform rt_Background;

	public GameObject go_NotifReinforce;
	public GameObject go_NotifInitialize;
	public GameObject go_NotifWeapon;
	public GameObject go_Left;
	public GameObject go_Right;
	public GameObject go_Block;
	public GameObject go_ReinforceDetail;
	public GameObject go_ReinforceSelect;
	public GameObject go_DevilGold;
	public GameObject go_CaptureOn;
	public GameObject go_Stat;
	public GameObject go_NoGain;
	public GameObject go_Skill;
	public GameObject go_Flower;
	public GameObject go_WeaponSelect;
	public GameObject go_WeaponCompose;
	public GameObject go_WeaponDecompose;
	public GameObject go_WeaponReinforce;
	public GameObject go_Info;

	public Button bt_UserChrMain;
	public Button bt_Initialize;
	public Button bt_Reinforce;
	public Button bt_Skin;
	public Button bt_SkinSelect;
	public Button bt_SkinPieceBuy;
	public Button bt_DevilGoldBuy;
	public Button bt_NormalReinforce;
	public Button bt_ShopReinforce;
	public Button bt_ReinforceSend;
	public Button bt_FirstActive;
	public Button bt_SecondActive;
	public Button bt_Close;
	public Button bt_WeaponReinforce;
	public Button bt_WeaponCompose;
	public Button bt_WeaponDecompose;
    public Button bt_WeaponReinforceStart;
    public Button bt_WeaponComposeStart;
    public Button bt_WeaponDecomposeStart;

	public Image im_ChrNow;
	public Image im_ChrNext;
	public Image im_ShopReinforce;
    public Image im_Skill;
    public Image im_Exe;
	public Image im_Emblem;
    public Image im_Weapon;
    public Image im_WeaponReinforce0;
    public Image im_WeaponReinforce1;
    public Image im_WeaponCompose;
    public Image im_WeaponDecompose;
    public Image[] im_WeaponComposeList;
    public Image[] im_WeaponComposeLineList;

	public Text tx_Name;
    public Text tx_Skill;
	public Text tx_Level;
	public Text tx_Exe;
	public Text tx_MaxSpeed;
	public Text tx_Accel;
	public Text tx_Mana;
	public Text tx_Avoid;
	public Text tx_AddMaxSpeed;
	public Text tx_AddAccel;
	public Text tx_AddMana;
	public Text tx_AddAvoid;
	public Text tx_Info;
	public Text tx_Yet;
	public Text tx_ReinforceCount;
	public Text tx_Reinforce;
	public Text tx_Initialize;
	public Text tx_ShopReinforceCount;
	public Text tx_SkinCount;
	public Text tx_SkinName;
	public Text tx_Buff;
	public Text tx_BuffCount;
	public Text tx_BuffTime;
    public Text tx_SkinHint;
    public Text tx_Schedule;
    public Text tx_Weapon;
    public Text tx_Fury;
    public Text tx_Lucky;
    public Text tx_Strength;
    public Text tx_Power;
    public Text tx_AddFury;
    public Text tx_AddLucky;
    public Text tx_AddStrength;
    public Text tx_AddPower;
    public Text tx_Money;
    public Text tx_WeaponReinfroce;
    public Text tx_WaeponReinforceRatio;
    public Text tx_WeaponCompose;
    public Text tx_WeaponInfo;
    public Text tx_WeaponCount;

	public Animator am_Chr;
	public Animator am_Reinforce;
	public Animator am_InGameChr;

	public Transform tf_ChrSkin;
	public Transform tf_ReinforceSelect;
	public Transform tf_Mission;
	public Transform tf_Weapon;
    public Transform tf_WeaponSelect;
    public Transform tf_WeaponList;
    public Transform tf_ChrStat;
    public Transform tf_ReinforceWeaponMaterialList;
    public Transform tf_DecomposeWeaponMaterialList;

	public ParticleSystem ps_ReinforceEffect;
	public ParticleSystem ps_ReinforceEffect2;
	public ParticleSystem ps_ReinforceFlower;

    public EventSystem eventSystem;

	/// <summary>
	/// Parent a control had before Start moved it under go_Block for a tutorial or hint step, kept
	/// so the control can be put back.
	/// </summary>
	private Transform tf_Origin;

	private WWWHelper wwwHelper;
    private bool bl_Change;

    private SaveData saveData;
    private AudioControl audioControl;

	/// <summary>
	/// True while the reinforce panel is open; OnClickBack then closes that panel instead of
	/// leaving the screen.
	/// </summary>
	private bool bl_Reinforce = false;
	private int it_ReinforceSort;

    private bool bl_ShopReinforceUse;
    /// <summary>
    /// -1 stands for the devil king's own data rather than a Params.ChrSort character: OnClickBack
    /// reads devil king skin data for it, and ChrTimer does nothing for it.
    /// </summary>
    private int it_ChrIdx = -1;

    private int it_ReinfroceWeaponIdx = -1;
    private int it_DecomposeWeaponIdx = -1;
    private ArrayList al_ComposeWeaponList = new ArrayList();

    private UnityEngine.Object oj_Shop;
    private UnityEngine.Object oj_WeaponItem;

    /// <summary>
    /// Skin index that SkinState works from; OnClickBack resets it from saved data before leaving
    /// the skin view.
    /// </summary>
    private int it_SkinIdx;
    /// <summary>
    /// Set by ChrTimer once the buff wait has passed, so that returning from the skin view can fire
    /// the "Active" animation again.
    /// </summary>
    private bool bl_BuffActive;
    private Coroutine ct_ChrTimer;

    private WeaponState weaponState;

    private bool bl_ADMobSuccess;
    private ADsControl adsControl;

	/// <summary>
	/// The first matching branch wins. An open reinforce panel is closed first; otherwise, if the
	/// skin button is hidden, the skin view is closed and the normal screen restored; only when
	/// neither applies does the Main scene load.
	/// </summary>
	public void OnClickBack()
	{
        audioControl.PlayButtonClick();
        if (bl_Reinforce)
        {
            OnClickReinforceActive();
        }
        else if (!bt_Skin.gameObject.activeSelf)
        {
            // The devil king's skin is chosen by rank: rank -1 keeps the saved skin index, 0 gives
            // 1, any other rank under 3 gives 2, rank 3 gives 3, and anything higher gives 4. For
            // example, rank 2 yields skin 2.
            if (it_ChrIdx == -1)
            {
                if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                {
                    it_SkinIdx = saveData.getUserDevilkingData().it_UserDevilkingSkinIdx;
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
                it_SkinIdx = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrSkinIdx;
            }

            SkinState();

            // Restarts the buff/decay timer if it is not already tracked, and shows its label
            // again.
            if (ct_ChrTimer == null)
            {
                StartCoroutine("ChrTimer");
            }
            tx_BuffTime.gameObject.SetActive(true);
            if (bl_BuffActive)
            {
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
            }

            bt_Skin.gameObject.SetActive(true);
            bt_Initialize.gameObject.SetActive(false);
            // The user-character main button is shown only when the devil king rank is -1.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                bt_UserChrMain.gameObject.SetActive(true);
            }
            
            go_Left.SetActive(true);
            go_Right.SetActive(true);

            SetChrData();
            am_Chr.SetTrigger("SkinFinish");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        }
	}

    /// <summary>
    /// Each counter in the shop callback is read again from saveData, so purchases made in the shop
    /// popup show up on this screen without a reload.
    /// </summary>
    public void OnClickShop()
    {
        GameObject go_Shop = Instantiate(oj_Shop) as GameObject;
        go_Shop.GetComponent<ShopControl>().setOnShopItemChange(delegate()
        {
            tx_Reinforce.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + "";
            tx_ShopReinforceCount.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + "";
            tx_Initialize.text = saveData.getUserShopCount(Params.ShopSort.MemoryInitialize) + "";
        });
    }

    /// <summary>
    /// Passes four callbacks to ADsControl. The first two disable and then re-enable bt_Close. The
    /// third posts ChrBuffReceive for the current character whatever its bool argument is. The
    /// fourth opens a popup saying the queued ads are used up, and its confirm button sends the
    /// same request.
    /// </summary>
    private void Awake()
    {
        GameObject go_ADS = Instantiate(Resources.Load(Params.st_ADsControl), GameObject.Find("UI").transform) as GameObject;
        adsControl = go_ADS.GetComponent<ADsControl>();
        adsControl.Initialize(ADsControl.ADSort.ChrBuff, delegate()
        {
            bt_Close.interactable = false;
        }, delegate ()
        {
            bt_Close.interactable = true;
        }, delegate (bool bl_Finish)
        {
            WWWForm postForm = new WWWForm();
            postForm.AddField("it_ChrIdx", it_ChrIdx + "");
            // it_TimeMachineUse is always sent as "0" from this screen.
            postForm.AddField("it_TimeMachineUse", "0");
            wwwHelper.post("ChrBuffReceive", null, true, postForm);
        }, delegate ()
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, UnityEngine.GameObject.Find("UI").transform, "버프 받기", "대기 중인 광고가 모두 소진되었습니다\r\n특수 버프를 바로 받습니다", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(delegate ()
            {
                WWWForm postForm = new WWWForm();
                postForm.AddField("it_ChrIdx", it_ChrIdx + "");
                postForm.AddField("it_TimeMachineUse", "0");
                wwwHelper.post("ChrBuffReceive", null, true, postForm);
            });
        });
        oj_WeaponItem = Resources.Load("Prefabs/UIs/WeaponItem");
    }

	private void Start()
	{
        oj_Shop = Resources.Load("Prefabs/UIs/Shop");
        
        // Unity names an instantiated prefab "Audio(Clone)", so finding that name reuses an audio
        // object kept from an earlier scene; otherwise one is created and marked to persist.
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

        // The Main BGM is started only when it is not already the base clip, so a persisting track
        // keeps playing without a restart.
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Main)
        {
            audioControl.PlayBGM(Params.AudioClip.Main);
        }
            

		wwwHelper = WWWHelper.Instance;
		// Subscribed on the shared helper instance; OnDestroy unsubscribes so the helper no longer
		// calls into this manager after the scene is gone.
		wwwHelper.OnHttpRequest += OnHttpRequest;

        saveData = SaveData.Instance();
        // Rank -1 shows the saved skin sprite, and any other rank shows the rank's devil king
        // sprite.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
        {
            im_ChrNow.sprite = Resources.Load(Params.getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
        }
        else
        {
            im_ChrNow.sprite = Resources.Load(Params.getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
        }
		im_ChrNow.color = Color.white;

		go_Stat.SetActive (true);
		tf_Mission.gameObject.SetActive (false);

		// Both texts show the same Reinforce item count, and OnClickShop refreshes both.
		tx_Reinforce.text = saveData.getUserShopCount(Params.ShopSort.Reinforce) + "";
		tx_ShopReinforceCount.text = saveData.getUserShopCount (Params.ShopSort.Reinforce) + "";
        tx_Initialize.text = saveData.getUserShopCount(Params.ShopSort.MemoryInitialize) + "";

		go_NotifReinforce.SetActive(saveData.getNotifData().it_NotifChrReinforceCount > 0);
		go_NotifInitialize.SetActive (saveData.getNotifData().it_NotifChrRefreshCount > 0);
        go_NotifWeapon.SetActive(saveData.getNotifData().st_NotifWeaponList.Length > 0);

        SetChrData();

        // The server call is made only when at least one of the three character notification
        // counts is above zero.
        if (saveData.getNotifData().it_NotifChrRefreshCount > 0 || saveData.getNotifData().it_NotifChrReinforceCount > 0 || saveData.getNotifData().it_NotifChrPresentCount > 0)
        {
            wwwHelper.post("NotifChrManage", null, true, null);
        }

        // Only the first matching guided step runs. Each step raises the go_Block overlay and
        // moves one control (bt_Reinforce, or go_Right) under it, so that control stays usable
        // above the overlay, with its old parent saved in tf_Origin. The last four steps also stop
        // am_Chr. The first step waits for its dialog's callback before doing this.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserData().it_UserTutorialWatch == 1)
        {
            GameObject go_Dialog = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIs/Dialog"));
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, 13, delegate ()
            {
                go_Block.SetActive(true);
                tf_Origin = bt_Reinforce.transform.parent;
                bt_Reinforce.transform.SetParent(go_Block.transform);
            });
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100 && saveData.getUserData().it_UserTutorialWatch == 3)
        {
            am_Chr.enabled = false;
            go_Block.SetActive(true);
            tf_Origin = go_Right.transform.parent;
            go_Right.transform.SetParent(go_Block.transform);
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && saveData.getUserData().it_UserTutorialWatch == 6)
        {
            am_Chr.enabled = false;
            go_Block.SetActive(true);
            tf_Origin = go_Right.transform.parent;
            go_Right.transform.SetParent(go_Block.transform);
        }
        else if (saveData.getUserData().lg_UserMoney >= 4000 && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Dracula) && saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive1 == 1 && saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive2 == 0)
        {
            am_Chr.enabled = false;
            go_Block.SetActive(true);
            tf_Origin = go_Right.transform.parent;
            go_Right.transform.SetParent(go_Block.transform);
        }
        else if (PlayerPrefs.HasKey("ChrBuff"))
        {
            am_Chr.enabled = false;
            go_Block.SetActive(true);
            tf_Origin = go_Right.transform.parent;
            go_Right.transform.SetParent(go_Block.transform);
        }
	}

    /// <summary>
    /// One pass per second: after the wait it starts a fresh copy of itself. A pass only runs while
    /// the selected character exists and is active, so the chain ends as soon as that stops being
    /// true.
    /// </summary>
    IEnumerator ChrTimer()
    {
        if (it_ChrIdx > -1 && saveData.hasUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx) && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrActive == 1)
        {
            SaveData.UserChrData userChrData = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx);

            // The buff can be claimed 30 minutes after dt_UserChrBuffTime. Until then a countdown
            // is shown. After that, the first pass that finds the character button disabled
            // enables it and flags the buff as active.
            if (Util.getParsedDate(userChrData.dt_UserChrBuffTime) + TimeSpan.FromMinutes(30) >= Util.NowTime())
            {
                tx_BuffTime.text = "경험치, 특수 버프 받기\r\n남은 시간 " + Util.getRemainTime(Util.getParsedDate(userChrData.dt_UserChrBuffTime) + TimeSpan.FromMinutes(30));
            }
            else if (!im_ChrNow.GetComponent<Button>().interactable)
            {
                im_ChrNow.GetComponent<Button>().interactable = true;
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
                bl_BuffActive = true;
            }

            // Once one of the three floor messages set below is on screen, the decay calculation
            // is skipped on later passes.
            if (tx_Exe.text != "뉴비 하한선 입니다" && tx_Exe.text != "프로 하한선 입니다" && tx_Exe.text != "베테랑 하한선 입니다")
            {
                TimeSpan timeSpan;
                timeSpan = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);

                // Each full 3-hour period (10,800,000 ms) since the refresh time removes 100
                // experience. For example, 7 hours gives 2 periods, so 200 is removed.
                int it_DownCount = (int)(timeSpan.TotalMilliseconds / 10800000) * 100;
                int it_CalculateLevel = userChrData.it_UserChrLevel;
                // Levels 1, 4 and 8 act as floors: a negative total there is clamped to 0 and the
                // level is kept.
                int it_CalculateEXE = userChrData.it_UserChrExe - it_DownCount;
                if (it_CalculateEXE < 0)
                {
                    switch (it_CalculateLevel)
                    {
                        case 1:
                        case 4:
                        case 8:
                            it_CalculateEXE = 0;
                            break;
                    }
                }
                // Experience below zero borrows from lower levels; level L holds L*400. Example:
                // level 3 with 150 experience minus 200 gives -50; level 3 is not a floor, so it
                // drops to level 2 with -50 + 800 = 750, and the bar fills to 750/800.
                while (it_CalculateEXE < 0)
                {
                    it_CalculateLevel -= 1;
                    it_CalculateEXE += (it_CalculateLevel * 400);
                    if (it_CalculateEXE < 0)
                    {
                        switch (it_CalculateLevel)
                        {
                            case 1:
                            case 4:
                            case 8:
                                it_CalculateEXE = 0;
                                break;
                        }
                    }
                }

                tx_Level.text = "경력 " + it_CalculateLevel;
                im_Exe.fillAmount = (float)it_CalculateEXE / (it_CalculateLevel * 400);

                // Zero experience at a floor level means decay can go no lower, so a floor message
                // replaces the countdown.
                if (it_CalculateLevel == 1 && it_CalculateEXE == 0)
                {
                    tx_Exe.text = "뉴비 하한선 입니다";
                }
                else if (it_CalculateLevel == 4 && it_CalculateEXE == 0)
                {
                    tx_Exe.text = "프로 하한선 입니다";
                }
                else if (it_CalculateLevel == 8 && it_CalculateEXE == 0)
                {
                    tx_Exe.text = "베테랑 하한선 입니다";
                }
                else
                {
                    // The next decay time is the refresh time plus one more whole 3-hour period
                    // than has passed so far. For example, 7 hours elapsed gives refresh + 9
                    // hours.
                    DateTime dateTime = Util.getParsedDate(userChrData.dt_UserChrRefreshTime).AddMilliseconds(((long)(timeSpan.TotalMilliseconds / 10800000) + 1) * 10800000);
                    // 100 experience is 100/(L*4) percent of level L's L*400. At 0 experience
                    // (away from a floor) the next drop moves into level L-1, so that level's
                    // percentage is shown instead. Example: level 2 shows 12.5%.
                    if (it_CalculateEXE != 0)
                    {
                        tx_Exe.text = Util.getRemainTime(dateTime) + " 후 경험치 " + Util.getFloatNumber(100f / (it_CalculateLevel * 4), 1) + "% 감소";
                    }
                    else
                    {
                        tx_Exe.text = Util.getRemainTime(dateTime) + " 후 경험치 " + Util.getFloatNumber(100f / ((it_CalculateLevel - 1) * 4), 1) + "% 감소";
                    }
                }
            }

            yield return new WaitForSeconds(1f);
            StartCoroutine("ChrTimer");
        }
    }

    void OnDestroy()
    {
        // Removes the handler added in Start.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }
}
