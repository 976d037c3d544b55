/*
 * Drives the player's runner in a lane-based stage. Each fixed step, FixedUpdate sets the
 * horizontal speed from the current unit state (normal, invincible, fever, skill, stun) and from
 * the flying and tunnel flags. It then places the object at fl_PositionX on the lane depth chosen
 * by it_Pos. setData must be called first because it stores the callbacks and the stage data and
 * loads stats; Run or RunFever then sets bl_Run and starts the mana refill loop, and Stop or
 * Finish end the run. Trigger collisions are dispatched by tag and state to crash, stun, pickup,
 * tutorial-dialog and fever handlers, which report back through the delegates declared at the
 * bottom. Notable actions append a [time, MoveSort] pair to ja_MoveList, and animation requests
 * are queued in animatorTrigger and fired once per fixed step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A MonoBehaviour driven by Unity's Start, FixedUpdate, Update, trigger and OnDestroy messages.
/// All gameplay work is skipped unless both the local bl_Run and the static GoToWorkManager.bl_Run
/// are true.
/// </summary>
public class UserControl : MonoBehaviour
{

    /// <summary>
    /// Label for the active random-box buff. RandomBoxUse fills it for the buff's 5 seconds, and
    /// both RandomBoxUse and StopRandomBox clear it.
    /// </summary>
    public Text tx_RandomBox;
    public Image im_SpeachBubble;
    public Image im_Surprise;
    /// <summary>
    /// The visible body. Invincible blinks it by toggling it every 0.1 seconds, and it is hidden
    /// while bl_Tunnel is set, when go_RunTunnel is shown instead.
    /// </summary>
    public GameObject go_User;
    public GameObject go_Effect;
    public GameObject go_Fever;
    public GameObject go_FeverFull;
    public GameObject go_Run;
    public GameObject go_RunRain;
    public GameObject go_RunTunnel;
    /// <summary>
    /// Trail shown only while a random-box buff runs; its colour gradient is rebuilt for each buff
    /// kind.
    /// </summary>
    public GameObject go_Trail;
    public Animator am_Avoid;
    public ParticleSystem ps_ReinforceEffect;
    public ParticleSystem ps_ReinforceEffect2;
    public AudioControl audioControl;
    /// <summary>
    /// changeLayer skips this renderer, so it keeps its own sorting layer when the runner changes
    /// lanes.
    /// </summary>
    public SpriteRenderer sr_Skill8;

    bool bl_ChangeZPos = false;

    Params.UserSort userSort;
    Params.UnitState unitState;
    Params.AnimatorTrigger animatorTrigger;
    /// <summary>
    /// Lane index used for both Params.fl_ZPosList and Params.fl_IndicatorZposList. It starts at 1,
    /// and UpZPos and DownZPos clamp it to 0..Length-1 of fl_ZPosList.
    /// </summary>
    int it_Pos = 1;
    /// <summary>
    /// Max speed as computed from stats in setUserData, kept apart from fl_MaxSpeed, which
    /// random-box buffs raise and lower.
    /// </summary>
    float fl_OriginMaxSpeed;
    float fl_MaxSpeed;
    float fl_Accel;
    /// <summary>
    /// x is the ground speed before wind is added; it can be negative after a crash knockback. y is
    /// the vertical velocity, used only while bl_Fly is set.
    /// </summary>
    Vector2 v2_CurrentSpeed = new Vector2();
    /// <summary>
    /// Mana runs from 0 to 1000 and starts full. Skills spend it, and FillMana refills it in
    /// 0.2-second ticks.
    /// </summary>
    int it_Mana = 1000;
    /// <summary>
    /// Mana gained per FillMana tick, taken from stageData.it_UserMana; it is multiplied by
    /// it_ManaBuff, which is 1 normally and 2 during a Mana random box.
    /// </summary>
    int it_ManaFill = 1;
    int it_ManaBuff = 1;
    /// <summary>
    /// Chance of dodging a person, from 0 upward. A person hit crashes the runner only when
    /// Random.Range(0f, 1f) exceeds it, so the +1 from an Avoid random box makes every dodge
    /// succeed.
    /// </summary>
    float fl_Avoid;
    /// <summary>
    /// Multiplier on fever durations, computed as 1 + it_UserFury / 100.
    /// </summary>
    float fl_Fury;
    /// <summary>
    /// Computed as 1 - it_UserStrength / 100. It scales crash knockback, and its reciprocal sets
    /// the animator speed during a stun; for example, strength 20 gives 0.8, a knockback of -1.6
    /// and an animator speed of 1.25.
    /// </summary>
    float fl_Strength;
    float fl_ZSpeed;
    int it_SkillIdx;
    int it_Power;
    /// <summary>
    /// Fixed horizontal speed used while unitState is Skill, chosen by setSkillSpeed. No wind is
    /// added to it.
    /// </summary>
    float fl_SkillSpeed;
    /// <summary>
    /// Set by RockCrash and exposed through isRockCrash and setRockCrash so that other code can
    /// read and reset it.
    /// </summary>
    bool bl_RockCrash = true;
    Speach speach;
    CameraControl cameraControl;

    /// <summary>
    /// Accumulated x position. FixedUpdate integrates it, and ChangeMapPos overwrites it.
    /// </summary>
    float fl_PositionX;
    float fl_StageX;
    float fl_StunTime;
    /// <summary>
    /// List of [fl_Time, (int)MoveSort] pairs created in setData. addMoveData appends to it, so
    /// setData has to run before any recorded action.
    /// </summary>
    JArray ja_MoveList;
    Object oj_Skill0Projectile;
    Object oj_Skill9Explode;

    /// <summary>
    /// Lane marker created by setLineIndicator under another parent. Update keeps it beside the
    /// runner, and OnDestroy removes it.
    /// </summary>
    Transform tf_LineIndicator;

    OnSkillEffect onSkillEffect;
    OnButtonActive onButtonActive;
    OnComboStop onComboStop;
    OnUserStateChange onUserStateChange;
    OnGetItem onGetItem;
    OnGetBonus onGetBonus;
    OnGetMoney onGetMoney;
    OnChangeChr onChangeChr;

    /// <summary>
    /// Local running flag set by Run, RunFever and RunMiniFever and cleared by Stop and Finish.
    /// Movement and triggers also need the static GoToWorkManager.bl_Run, which the tutorial
    /// dialogs clear to pause the game.
    /// </summary>
    bool bl_Run = false;
    /// <summary>
    /// Set when an upward manhole launches the runner. FixedUpdate clears it on landing, and while
    /// it is set horizontal speed is fixed and skills and fever are refused.
    /// </summary>
    bool bl_Fly;
    /// <summary>
    /// While true, FeverActiveTime is skipped, so a fever started by RunFever has no countdown and
    /// does not end on its own.
    /// </summary>
    bool bl_RunFever;
    /// <summary>
    /// While unitState is Invincible, this flag decides whether pickups, fever and skills are still
    /// allowed. Invincibility from a plain crash leaves it false, and the Invincible coroutine
    /// clears it when it finishes.
    /// </summary>
    bool bl_InvincibleGet;
    /// <summary>
    /// Set by Finish so that a later boss collision queues the Stop animation shortly after the hit
    /// animation.
    /// </summary>
    bool bl_Finish;

    RandomBoxControl.RandomBoxSort randomBoxSort;
    /// <summary>
    /// Handle of the running RandomBoxUse coroutine; it is null when no buff is active.
    /// </summary>
    Coroutine ct_RandomBox;

    GoToWorkManager goToWorkManager;
    /// <summary>
    /// These tutorial flags mirror PlayerPrefs keys. While one is false, the first matching pickup
    /// opens a dialog instead of being collected at once.
    /// </summary>
    bool bl_BonusTutorial;
    bool bl_ColleagueTutorial;
    bool bl_RandomBoxTutorial;

    /// <summary>
    /// Marks that skill 8's first phase has produced its effect. A second Skill press is then
    /// accepted from the Skill state and plays the Skill8_1 phase.
    /// </summary>
    bool bl_Skill8Active;
    /// <summary>
    /// bl_Skill9Limit stays true from activation until makeSkill9Explode is called with position 0,
    /// and while it is true FinishSkill only clears bl_Skill9Active. bl_Skill9Active tracks whether
    /// skill 9 is still in use, so that Stop can finish it.
    /// </summary>
    bool bl_Skill9Limit = false;
    bool bl_Skill9Active = false;

    bool bl_Tunnel = false;
    /// <summary>
    /// Active state of ps_ReinforceEffect saved on entering a tunnel, so the effect is restored
    /// exactly on exit.
    /// </summary>
    bool bl_ReinforceEffectActive;

    /// <summary>
    /// Reset to 0 at the start of every FixedUpdate and incremented by OnFever, Crash and
    /// RockCrash.
    /// </summary>
    int it_Index = 0;
    /// <summary>
    /// Running time that advances only in steps where the runner is moving, so move-list timestamps
    /// exclude paused time.
    /// </summary>
    float fl_Time = 0;
    /// <summary>
    /// Fever countdowns in seconds. Zero means inactive, and FeverActiveTime ends the fever when
    /// both reach zero.
    /// </summary>
    float fl_FeverTime = 0;
    float fl_MiniFeverTime = 0;
    /// <summary>
    /// Shared 3-second countdown, used both for the tunnel and for skill 2's transformed state.
    /// </summary>
    float fl_SkillTime = 0;
    /// <summary>
    /// Start time of the latest invincibility. It is a field, so starting another Invincible
    /// coroutine also restarts the clock seen by any invincibility loop still running.
    /// </summary>
    float fl_InvincibleTime = 0;
    StageData stageData;

    // Use this for initialization
    void Start()
    {
        // Only the presence of each key is checked; RandomBox, Bonus and Colleague dialogs write
        // the value 1 when closed.
        bl_BonusTutorial = PlayerPrefs.HasKey("BonusTutorial");
        bl_ColleagueTutorial = PlayerPrefs.HasKey("ColleagueTutorial");
        bl_RandomBoxTutorial = PlayerPrefs.HasKey("RandomBoxTutorial");
    }

    void FixedUpdate()
    {
        // Cleared at the start of each step, so it only counts the OnFever, Crash and RockCrash
        // calls made since then.
        it_Index = 0;
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            // Stays 0 if no branch below matches the state, for example Invincible while on the
            // ground inside a tunnel is taken by the tunnel branch first.
            float fl_XSpeed = 0;
            // Flight overrides every state: the speed is set, not accelerated, to 1.5 times max
            // speed, or 2.5 × 1.5 = 3.75 times in fever. For example, fl_MaxSpeed 4 gives 6 or 15,
            // plus wind.
            if (bl_Fly)
            {
                if (unitState == Params.UnitState.Fever)
                {
                    v2_CurrentSpeed.x = (fl_MaxSpeed * 2.5f) * 1.5f;
                }
                else
                {
                    v2_CurrentSpeed.x = fl_MaxSpeed * 1.5f;
                }
                fl_XSpeed = v2_CurrentSpeed.x + GoToWorkManager.fl_WindSpeed;
            }
            else if (bl_Tunnel)
            {
                // In a tunnel, speed decays by dividing by 1.2 each step while it is above a tenth
                // of max, with no wind added. When current speed is already at or below the
                // threshold, fl_XSpeed stays 0 and is then raised to the floor.
                if (v2_CurrentSpeed.x > fl_MaxSpeed / 10)
                {
                    fl_XSpeed = (v2_CurrentSpeed.x /= 1.2f);
                }
                // The floor keeps the runner creeping forward in the tunnel; with fl_MaxSpeed 4,
                // the floor is 0.4 units per second.
                if (fl_XSpeed < fl_MaxSpeed / 10)
                {
                    fl_XSpeed = fl_MaxSpeed / 10;
                }
                // The tunnel sprite grows with speed: scale = speed / max / 2 + 0.5. At speed 16
                // after TunnelMove with max 4 this gives 2.5, at speed 4 it gives 1.0, and at the
                // 0.4 floor it gives 0.55.
                float fl_Scale = (fl_XSpeed / fl_MaxSpeed) / 2 + 0.5f;
                go_RunTunnel.transform.localScale = new Vector3(fl_Scale, fl_Scale, fl_Scale);
            }
            else if (unitState == Params.UnitState.Normal || unitState == Params.UnitState.Invincible)
            {
                // Linear acceleration toward max speed; with fl_Accel 4 and a 0.02-second step,
                // speed rises by 0.08 per step. A negative knockback from Crash is climbed back
                // through zero in the same way.
                v2_CurrentSpeed.x += fl_Accel * Time.fixedDeltaTime;
                if(v2_CurrentSpeed.x > fl_MaxSpeed)
                {
                    v2_CurrentSpeed.x = fl_MaxSpeed;
                }
                fl_XSpeed = v2_CurrentSpeed.x + GoToWorkManager.fl_WindSpeed;
            }
            else if (unitState == Params.UnitState.Fever)
            {
                // Fever sets the speed directly to 2.5 times max, with no ramp-up, and the speed
                // stays there after fever until a later state changes it.
                v2_CurrentSpeed.x = fl_MaxSpeed * 2.5f;
                fl_XSpeed = v2_CurrentSpeed.x + GoToWorkManager.fl_WindSpeed;
            }
            else if (unitState == Params.UnitState.Skill)
            {
                // Skill movement uses the fixed fl_SkillSpeed and leaves v2_CurrentSpeed
                // untouched, so FinishSkill decides what speed the runner resumes with.
                fl_XSpeed = fl_SkillSpeed;
            }
            else if (unitState == Params.UnitState.Stun)
            {
                fl_XSpeed = 0;
            }

            // Explicit Euler step of the x position.
            fl_PositionX += fl_XSpeed * Time.fixedDeltaTime;

            float fl_YPosition = 0;

            if (bl_Fly)
            {
                // Vertical motion under a constant gravity of -20 units per second squared,
                // starting from the manhole launch speed.
                fl_YPosition = transform.localPosition.y + v2_CurrentSpeed.y * Time.fixedDeltaTime;
                // Landing clamps to the ground and ends flight. Outside fever it re-enables
                // buttons, queues the Run animation and grants 1 second of invincibility that
                // still allows pickups.
                if (fl_YPosition < 0)
                {
                    fl_YPosition = 0;
                    v2_CurrentSpeed.y = 0;
                    bl_Fly = false;
                    if (unitState != Params.UnitState.Fever)
                    {
                        onButtonActive(Params.ButtonActive.ActiveAll);
                        animatorTrigger = Params.AnimatorTrigger.Run;
                        bl_InvincibleGet = true;
                        StartCoroutine(Invincible(1));
                    }
                }
                else
                {
                    // Gravity is applied after the position step, so velocity lags position by one
                    // step.
                    v2_CurrentSpeed.y += -20 * Time.fixedDeltaTime;
                }
            }
            else
            {
                fl_YPosition = 0;
            }

            // Lane depth is read from the table each step, so a change to it_Pos moves the runner
            // to the new lane in one step.
            float fl_ZPosition = Params.fl_ZPosList[it_Pos];
            transform.localPosition = new Vector3(fl_PositionX, fl_YPosition, fl_ZPosition);

            // FeverActiveTime counts down the fever timers and SkillActiveTime counts down tunnel
            // and skill 2 time; both run only while moving, so pauses freeze them.
            if (!bl_RunFever) FeverActiveTime();
            SkillActiveTime();

            fl_Time += Time.fixedDeltaTime;
        }

        // Runs even while stopped or paused, so triggers queued by Stop, Finish or a dialog
        // callback still reach the animator.
        AnimatorTrigger();
    }

    // Update is called once per frame
    void Update()
    {
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            // Runs per frame rather than per fixed step, so the lane marker follows the rendered
            // position smoothly.
            LineIndicatorControl();
        }
    }

    /// <summary>
    /// Must be called once before running. It stores the owner's callbacks, places the runner on
    /// lane it_Pos at ground level and starts a fresh move list. In AngelCom mode, setUserChrData
    /// first copies the current character's stats into stageData and then calls setUserData; other
    /// modes use the stats already in stageData.
    /// </summary>
    public void setData(GoToWorkManager goToWorkManager, StageData stageData, CameraControl cameraControl, OnSkillEffect onSkillEffect, OnButtonActive onButtonActive, OnComboStop onComboStop, OnUserStateChange onUserStateChange, OnGetItem onGetItem, OnGetBonus onGetBonus, OnGetMoney onGetMoney)
    {
        this.goToWorkManager = goToWorkManager;
        this.cameraControl = cameraControl;
        transform.localPosition = new Vector3(fl_PositionX, 0, Params.fl_ZPosList[it_Pos]);
        this.stageData = stageData;
        this.onSkillEffect = onSkillEffect;
        this.onButtonActive = onButtonActive;
        this.onUserStateChange = onUserStateChange;
        this.onComboStop = onComboStop;
        this.onGetItem = onGetItem;
        this.onGetBonus = onGetBonus;
        this.onGetMoney = onGetMoney;

        ja_MoveList = new JArray();
        if(stageData.it_GameSort == (int)Params.GameSort.AngelCom)
        {
            setUserChrData();
        }
        else
        {
            setUserData();
        }
        
    }

    /// <summary>
    /// Kept separate from setData; only the AngelCom obstacle stun calls this callback.
    /// </summary>
    public void SetOnChangeChr(OnChangeChr onChangeChr)
    {
        this.onChangeChr = onChangeChr;
    }

    /// <summary>
    /// Turns stageData's integer stats into runtime values, loads the skill's prefab and picks the
    /// animator controller and the reinforcement particle tier. setUserChrData calls it again for
    /// each AngelCom character.
    /// </summary>
    public void setUserData()
    {
        // it_UserChrIdx -1 means Devilking. Otherwise the character's ChrSort index plus one is
        // cast to UserSort, and the Skin lookup below subtracts one to go back.
        userSort = stageData.it_UserChrIdx == -1 ? Params.UserSort.Devilking : (Params.UserSort)(SaveData.Instance().getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx + 1);
        // Speed 4.0 at stat 20, plus 0.075 per point; for example, stat 40 gives 5.5 and stat 0
        // gives 2.5.
        fl_MaxSpeed = 4.0f + (stageData.it_UserMaxSpeed - 20) * 0.075f;
        fl_OriginMaxSpeed = fl_MaxSpeed;
        // Acceleration uses the same mapping: 4.0 at stat 20, plus 0.075 per point.
        fl_Accel = 4.0f + (stageData.it_UserAccel - 20) * 0.075f;
        it_ManaFill = stageData.it_UserMana;
        // Percent to probability; for example, stat 25 gives a 0.25 chance of dodging.
        fl_Avoid = stageData.it_UserAvoid / 100f;
        // Stat 50 gives 1.5, so a full fever lasts 3 × 1.5 = 4.5 seconds and a mini fever lasts
        // 0.75 seconds.
        fl_Fury = 1f + stageData.it_UserFury / 100f;
        fl_Strength = 1f - stageData.it_UserStrength / 100f;
        it_Power = 100 + stageData.it_UserPower;
        it_SkillIdx = stageData.it_UserSkillIdx;
        // Only skills 0 and 9 load a prefab here, so oj_Skill9Explode exists only when the skill
        // index is 9.
        if (it_SkillIdx == 0)
        {
            oj_Skill0Projectile = Resources.Load("Prefabs/Projectiles/ProjectileFireBall");
        }
        else if (it_SkillIdx == 9)
        {
            oj_Skill9Explode = Resources.Load("Prefabs/Users/Skill9Explode");
        }
        // Names the sorting layer for lane 1, the initial value of it_Pos. UpZPos and DownZPos
        // later switch to "Line" plus the current lane.
        changeLayer(transform, "Line" + 1);
        // Exactly one of the two run effects is active: the rain variant in rain stages and the
        // normal one otherwise.
        go_Run.SetActive(!(stageData.it_WeatherSort == (int)Params.WeatherSort.Rain));
        go_RunRain.SetActive(stageData.it_WeatherSort == (int)Params.WeatherSort.Rain);
        

        // A Devilking rank of -1 selects the skin-based controller; any other rank selects a
        // controller by rank. Other characters always use their saved skin index.
        if (userSort == Params.UserSort.Devilking)
        {
            if(SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                GetComponent<Animator>().runtimeAnimatorController = Resources.Load(Params.getUserSkinAnimatorPath(userSort, SaveData.Instance().getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            }
            else
            {
                GetComponent<Animator>().runtimeAnimatorController = Resources.Load(Params.getUserDevilkingAnimatorPath(SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank), typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            }
        }
        else
        {
            GetComponent<Animator>().runtimeAnimatorController = Resources.Load(Params.getUserSkinAnimatorPath(userSort, SaveData.Instance().getUserChrDataByChrIdx((Params.ChrSort)userSort - 1).it_UserChrSkinIdx), typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        }
        
        // 강화효과 나타낸다
        if (stageData.it_UserChrIdx == -1)
        {
            // Shows a particle tier from the extra max speed compared with
            // Params.getChrReinforce(-1)[2][0] as a unit u. Exactly 5u gives the top tier, at
            // least 4u, 3u or 2u give the lower tiers, and anything below 2u hides both systems.
            // For example, with u = 10: 50 gives the top tier, 45 the 4u tier, 20 the 2u tier and
            // 15 none; because the top tier needs equality, 55 falls into the 4u tier.
            ps_ReinforceEffect.gameObject.SetActive(true);
            ps_ReinforceEffect2.gameObject.SetActive(true);
            if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed == Params.getChrReinforce(-1)[2][0] * 5)
            {
                // Each tier builds a lifetime gradient from the same gold key at 0.1 to a
                // tier-specific colour at 0.6. The second system always gets the same random start
                // colour between two fixed oranges.
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(255, 0, 255, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= Params.getChrReinforce(-1)[2][0] * 4)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(93, 0, 255, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= Params.getChrReinforce(-1)[2][0] * 3)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(0, 202, 255, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed >= Params.getChrReinforce(-1)[2][0] * 2)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(255, 0, 0, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else
            {
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }
        }
        else
        {
            // The same tiering applies to a regular character, using its own reinforcement unit
            // and saved extra max speed, looked up through the ChrSort index of the selected user
            // character.
            int it_ChrIdx = SaveData.Instance().getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx;
            ps_ReinforceEffect.gameObject.SetActive(true);
            ps_ReinforceEffect2.gameObject.SetActive(true);
            if (SaveData.Instance().getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddMaxSpeed == Params.getChrReinforce(it_ChrIdx)[2][0] * 5)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(255, 0, 255, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else if (SaveData.Instance().getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddMaxSpeed >= Params.getChrReinforce(it_ChrIdx)[2][0] * 4)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(93, 0, 255, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else if (SaveData.Instance().getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddMaxSpeed >= Params.getChrReinforce(it_ChrIdx)[2][0] * 3)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(0, 202, 255, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else if (SaveData.Instance().getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrAddMaxSpeed >= Params.getChrReinforce(it_ChrIdx)[2][0] * 2)
            {
                Gradient gradient = new Gradient();
                gradient.colorKeys = new GradientColorKey[] {
                    new GradientColorKey(new Color32(255, 207, 59, 255),0.1f),
                    new GradientColorKey(new Color32(255, 0, 0, 255),0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = gradient;
                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            }
            else
            {
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Creates the lane marker under tf_Parent. It sits 0.3 units behind the runner's x, just above
    /// the ground at y 0.02, at the indicator depth for the current lane, and gets a fixed tint.
    /// </summary>
    public void setLineIndicator(Object oj_LineIndicator, Transform tf_Parent)
    {
        this.tf_LineIndicator = (Instantiate(oj_LineIndicator) as GameObject).transform;
        tf_LineIndicator.SetParent(tf_Parent);
        tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 0.3f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        tf_LineIndicator.GetComponent<SpriteRenderer>().color = new Color32(44, 93, 0, 255);
    }

    /// <summary>
    /// Repositions the marker the same way as setLineIndicator does; a lane change shows here on
    /// the next frame. It does nothing before setLineIndicator has run.
    /// </summary>
    public void LineIndicatorControl()
    {
        if(tf_LineIndicator != null)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 0.3f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
    }

    /// <summary>
    /// The marker lives under another parent, so it is not destroyed with this object and is
    /// removed explicitly here.
    /// </summary>
    public void OnDestroy()
    {
        if (tf_LineIndicator != null)
        {
            Destroy(tf_LineIndicator.gameObject);
        }
    }

    public float getMaxSpeed()
    {
        return fl_MaxSpeed;
    }

    public float getOriginMaxSpeed()
    {
        return fl_OriginMaxSpeed;
    }

    public float getAccel()
    {
        return fl_Accel;
    }

    /// <summary>
    /// Vector2 is a struct, so callers get a copy and cannot change the runner's speed through it.
    /// </summary>
    public Vector2 getCurrentSpeed()
    {
        return v2_CurrentSpeed;
    }

    /// <summary>
    /// Fires at most one queued trigger per call and then clears the queue. A later assignment in
    /// the same step overwrites an earlier one, so only the last request of a step reaches the
    /// animator.
    /// </summary>
    void AnimatorTrigger()
    {
        if (animatorTrigger != Params.AnimatorTrigger.None)
        {
            // Skills map to animator triggers "Skill0" to "Skill9"; any other skill index queues
            // nothing but is still cleared.
            if (animatorTrigger == Params.AnimatorTrigger.Skill)
            {
                if (it_SkillIdx == 0)
                {
                    GetComponent<Animator>().SetTrigger("Skill0");
                }
                else if (it_SkillIdx == 1)
                {
                    GetComponent<Animator>().SetTrigger("Skill1");
                }
                else if (it_SkillIdx == 2)
                {
                    GetComponent<Animator>().SetTrigger("Skill2");
                }
                else if (it_SkillIdx == 3)
                {
                    GetComponent<Animator>().SetTrigger("Skill3");
                }
                else if (it_SkillIdx == 4)
                {
                    GetComponent<Animator>().SetTrigger("Skill4");
                }
                else if (it_SkillIdx == 5)
                {
                    GetComponent<Animator>().SetTrigger("Skill5");
                }
                else if (it_SkillIdx == 6)
                {
                    GetComponent<Animator>().SetTrigger("Skill6");
                }
                else if (it_SkillIdx == 7)
                {
                    GetComponent<Animator>().SetTrigger("Skill7");
                }
                else if (it_SkillIdx == 8)
                {
                    // Skill 8 alternates phases. Before SkillEffect sets bl_Skill8Active the first
                    // phase plays; afterwards the second phase plays and the flag is cleared.
                    if (!bl_Skill8Active)
                    {
                        GetComponent<Animator>().SetTrigger("Skill8_0");
                    }
                    else
                    {
                        GetComponent<Animator>().SetTrigger("Skill8_1");
                        bl_Skill8Active = false;
                    }
                }
                else if (it_SkillIdx == 9)
                {
                    GetComponent<Animator>().SetTrigger("Skill9");
                }

            }
            else if (animatorTrigger == Params.AnimatorTrigger.SkillHit)
            {
                // Only skill 2 has a hit reaction; SkillHit for other skills is dropped.
                if (it_SkillIdx == 2)
                {
                    GetComponent<Animator>().SetTrigger("Skill2Hit");
                }
            }
            else
            {
                // Other triggers use the enum name as the animator parameter, so names in
                // Params.AnimatorTrigger must match the controller's trigger names.
                GetComponent<Animator>().SetTrigger(animatorTrigger.ToString());
            }
            animatorTrigger = Params.AnimatorTrigger.None;
        }
    }
    

    /// <summary>
    /// Started by name after a boss hit once Finish has run. The 10/60-second wait lets the Hit
    /// trigger play before Stop replaces it.
    /// </summary>
    IEnumerator BossFinish()
    {
        yield return new WaitForSeconds(10.0f / 60.0f);
        animatorTrigger = Params.AnimatorTrigger.Stop;
    }

    /// <summary>
    /// TimeMachine, Boss, BossBigAttack and FallingRock are handled in every state. Other tags are
    /// handled only in Fever, Skill, Normal on the ground, or Invincible with bl_InvincibleGet.
    /// Stun, plain Invincible and Normal while flying ignore them.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            if(col.tag == "TimeMachine")
            {
                // The isGet guard stops a machine being collected twice when OnTriggerStay also
                // sees it.
                if (!col.GetComponent<TimeMachineControl>().isGet())
                {
                    col.GetComponent<TimeMachineControl>().GetItem();
                }
            }
            else if (col.tag == "Boss")
            {
                // Bosses react only while in their Normal state. The Normal branch's Invincible
                // coroutine switches unitState to Invincible before returning, so at most one of
                // the two branches below runs.
                if(col.GetComponent<BossControl>().getBossState() == Params.UnitState.Normal)
                {
                    col.GetComponent<BossControl>().Crash();
                    if (unitState == Params.UnitState.Normal)
                    {
                        animatorTrigger = Params.AnimatorTrigger.Hit;
                        if (bl_Finish)
                        {
                            StartCoroutine("BossFinish");
                        }
                        bl_InvincibleGet = true;
                        StartCoroutine(Invincible(0.5f));
                    }
                    // A boss ends fever at once: both timers are zeroed so FeverActiveTime stays
                    // idle, and this branch performs the fever-exit steps itself.
                    if (unitState == Params.UnitState.Fever)
                    {
                        fl_FeverTime = 0;
                        fl_MiniFeverTime = 0;
                        animatorTrigger = Params.AnimatorTrigger.Run;
                        bl_InvincibleGet = true;
                        StartCoroutine(Invincible(1f));
                        cameraControl("CameraZoomOut");
                        onButtonActive(Params.ButtonActive.ActiveAll);
                        addMoveData(Params.MoveSort.BossHit);
                    }
                }
            }
            else if (col.tag == "BossBigAttack")
            {
                // The big attack reaches the runner in any state; BigCrash itself ignores it
                // during fever.
                onComboStop(Params.CrashSort.None);
                BigCrash();
            }
            else if (col.tag == "FallingRock")
            {
                onComboStop(Params.CrashSort.Rock);
                RockCrash();
            }
            else if (unitState == Params.UnitState.Fever)
            {
                // In fever, people and monsters are knocked aside without penalty, and obstacles,
                // projectiles, tunnels and colleagues are ignored. Only an upward manhole has an
                // effect there, and a downward one does nothing.
                if(col.tag == "People")
                {
                    col.GetComponent<PeopleControl>().FeverCrash();
                }
                else if (col.tag == "RandomBox")
                {
                    if (!col.transform.parent.GetComponent<RandomBoxControl>().isGet())
                    {
                        // First encounter: the game is paused through the static flag, lane
                        // buttons are disabled and a dialog is shown. Its callback resumes the
                        // game, saves the flag and then collects the box. The collider is captured
                        // by the closure, so the box is collected when the dialog closes.
                        if (bl_RandomBoxTutorial)
                        {
                            col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                            ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                        }
                        else
                        {
                            // Clearing the static flag halts FixedUpdate movement and every
                            // trigger handler until the dialog callback sets it back.
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.RandomBox, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("RandomBoxTutorial", 1);
                                bl_RandomBoxTutorial = true;
                                col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                                ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                            });
                        }
                    }
                }
                else if (col.tag == "GetItem")
                {
                    if (!col.transform.parent.GetComponent<GetItemControl>().isGet())
                    {
                        col.transform.parent.GetComponent<GetItemControl>().GetItem();
                        onGetItem();
                    }
                }
                else if (col.tag == "Bonus")
                {
                    if (!col.transform.parent.GetComponent<BonusControl>().isGet())
                    {
                        if (bl_BonusTutorial)
                        {
                            col.transform.parent.GetComponent<BonusControl>().GetItem();
                            onGetBonus(col.transform.parent.gameObject);
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Bonus, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("BonusTutorial", 1);
                                bl_BonusTutorial = true;
                                col.transform.parent.GetComponent<BonusControl>().GetItem();
                                onGetBonus(col.transform.parent.gameObject);
                            });
                        }
                    }
                }
                else if (col.tag == "Money")
                {
                    if (!col.transform.parent.GetComponent<MoneyControl>().isGet())
                    {
                        col.transform.parent.GetComponent<MoneyControl>().GetItem();
                        onGetMoney(col.transform.parent.GetComponent<MoneyControl>().getMoneySort());
                    }
                }
                else if (col.tag == "Monster")
                {
                    col.GetComponent<MonsterControl>().FeverCrash();
                }
                else if (col.tag == "Manhole")
                {
                    ManholeControl manholeControl = col.transform.parent.GetComponent<ManholeControl>();
                    if (!manholeControl.isCrash())
                    {
                        manholeControl.Crash();
                        if (manholeControl.getMonholeSort() == Params.ManholeSort.Up)
                        {
                            // An upward manhole in fever launches flight without leaving the Fever
                            // state, so FixedUpdate uses the 3.75× flight speed and landing skips
                            // the invincibility grant.
                            bl_Fly = true;
                            v2_CurrentSpeed.y = Params.v2_ManholeSpeed.y;
                            addMoveData(Params.MoveSort.Fly);
                        }
                    }
                }
            }
            else if (unitState == Params.UnitState.Skill)
            {
                // Skills 0, 1, 4 and 8 knock people and monsters aside, and only skill 0 is also
                // stunned by obstacles. Skill 2 adds a hit reaction, skills 5 and 6 only stop at
                // obstacles, and the remaining skills react to pickups only.
                if (it_SkillIdx == 0 || it_SkillIdx == 1 || it_SkillIdx == 4 || it_SkillIdx == 8)
                {
                    if(col.tag == "People")
                    {
                        PeopleControl peopleControl = col.GetComponent<PeopleControl>();
                        if (!peopleControl.isCrash())
                        {
                            peopleControl.FeverCrash();
                        }
                    }
                    else if (col.tag == "Monster")
                    {
                        MonsterControl monsterControl = col.GetComponent<MonsterControl>();
                        if (!monsterControl.isCrash())
                        {
                            monsterControl.FeverCrash();
                        }
                    }
                    else if (it_SkillIdx == 0 && col.tag == "Obstacle")
                    {
                        // A CatControl on the obstacle decides whether the combo handler is told
                        // Cat or None.
                        if(col.GetComponent<CatControl>() != null)
                        {
                            onComboStop(Params.CrashSort.Cat);
                        }
                        else
                        {
                            onComboStop(Params.CrashSort.None);
                        }
                        Stun();
                    }
                }
                else if (it_SkillIdx == 2)
                {
                    if(col.tag == "People")
                    {
                        PeopleControl peopleControl = col.GetComponent<PeopleControl>();
                        if (!peopleControl.isCrash())
                        {
                            peopleControl.FeverCrash();
                            animatorTrigger = Params.AnimatorTrigger.SkillHit;
                        }
                    }
                    else if (col.tag == "Monster")
                    {
                        MonsterControl monsterControl = col.GetComponent<MonsterControl>();
                        if (!monsterControl.isCrash())
                        {
                            monsterControl.FeverCrash();
                            animatorTrigger = Params.AnimatorTrigger.SkillHit;
                        }
                    }
                }
                else if (it_SkillIdx == 5 || it_SkillIdx == 6)
                {
                    if (col.tag == "Obstacle")
                    {
                        if (col.GetComponent<CatControl>() != null)
                        {
                            onComboStop(Params.CrashSort.Cat);
                        }
                        else
                        {
                            onComboStop(Params.CrashSort.None);
                        }
                        Stun();
                    }
                }
                // This chain follows the skill-index chain, so random boxes, items and bonuses are
                // collected during any skill; money, tunnels and manholes are not.
                if (col.tag == "RandomBox")
                {
                    if (!col.transform.parent.GetComponent<RandomBoxControl>().isGet())
                    {
                        if (bl_RandomBoxTutorial)
                        {
                            col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                            ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.RandomBox, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("RandomBoxTutorial", 1);
                                bl_RandomBoxTutorial = true;
                                col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                                ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                            });
                        }
                    }
                }
                else if (col.tag == "GetItem")
                {
                    if (!col.transform.parent.GetComponent<GetItemControl>().isGet())
                    {
                        col.transform.parent.GetComponent<GetItemControl>().GetItem();
                        onGetItem();
                    }
                }
                else if (col.tag == "Bonus")
                {
                    if (!col.transform.parent.GetComponent<BonusControl>().isGet())
                    {
                        if (bl_BonusTutorial)
                        {
                            col.transform.parent.GetComponent<BonusControl>().GetItem();
                            onGetBonus(col.transform.parent.gameObject);
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Bonus, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("BonusTutorial", 1);
                                bl_BonusTutorial = true;
                                col.transform.parent.GetComponent<BonusControl>().GetItem();
                                onGetBonus(col.transform.parent.gameObject);
                            });
                        }
                    }
                }
            }
            else if (unitState == Params.UnitState.Normal && !bl_Fly)
            {
                if (col.tag == "People")
                {
                    PeopleControl peopleControl = col.GetComponent<PeopleControl>();
                    // Only people in their own Normal state count. In a tunnel they are knocked
                    // aside freely; otherwise the avoid roll decides. For example, with fl_Avoid
                    // 0.25, about three hits in four crash the runner.
                    if (peopleControl.getPeopleState() == Params.UnitState.Normal)
                    {
                        if (!peopleControl.isCrash())
                        {
                            if (bl_Tunnel)
                            {
                                peopleControl.FeverCrash();
                            }
                            else
                            {
                                peopleControl.Crash();
                                if (Random.Range(0f, 1f) > fl_Avoid)
                                {
                                    onComboStop(Params.CrashSort.None);
                                    Crash();
                                }
                                else
                                {
                                    am_Avoid.SetTrigger("Avoid");
                                }
                            }
                        }
                    }
                }
                else if (col.tag == "RandomBox")
                {
                    if (!col.transform.parent.GetComponent<RandomBoxControl>().isGet())
                    {
                        if (bl_RandomBoxTutorial)
                        {
                            col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                            ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.RandomBox, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("RandomBoxTutorial", 1);
                                bl_RandomBoxTutorial = true;
                                col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                                ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                            });
                        }
                    }
                }
                else if (col.tag == "GetItem")
                {
                    if (!col.transform.parent.GetComponent<GetItemControl>().isGet())
                    {
                        col.transform.parent.GetComponent<GetItemControl>().GetItem();
                        onGetItem();
                    }
                }
                else if (col.tag == "Tunnel")
                {
                    // Enters the tunnel for fl_SkillTime = 3 seconds. The body and effects are
                    // hidden, the tunnel sprite is shown and the reinforcement effect's state is
                    // saved so SkillActiveTime or Stop can restore it.
                    if (!col.transform.parent.GetComponent<TunnelControl>().isCrash())
                    {
                        bl_Tunnel = true;
                        col.transform.parent.GetComponent<TunnelControl>().Crash();
                        onButtonActive(Params.ButtonActive.HitRepeat);
                        fl_SkillTime = 3;
                        cameraControl("CameraZoomIn");
                        go_User.SetActive(false);
                        go_Effect.SetActive(false);
                        go_RunTunnel.SetActive(true);
                        bl_ReinforceEffectActive = ps_ReinforceEffect.gameObject.activeSelf;
                        ps_ReinforceEffect.gameObject.SetActive(false);
                    }
                }
                else if (col.tag == "Bonus")
                {
                    if (!col.transform.parent.GetComponent<BonusControl>().isGet())
                    {
                        if (bl_BonusTutorial)
                        {
                            col.transform.parent.GetComponent<BonusControl>().GetItem();
                            onGetBonus(col.transform.parent.gameObject);
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Bonus, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("BonusTutorial", 1);
                                bl_BonusTutorial = true;
                                col.transform.parent.GetComponent<BonusControl>().GetItem();
                                onGetBonus(col.transform.parent.gameObject);
                            });
                        }
                    }
                }
                else if (col.tag == "Money")
                {
                    if (!col.transform.parent.GetComponent<MoneyControl>().isGet())
                    {
                        col.transform.parent.GetComponent<MoneyControl>().GetItem();
                        onGetMoney(col.transform.parent.GetComponent<MoneyControl>().getMoneySort());
                    }
                }
                else if (col.tag == "Monster")
                {
                    // A monster hit in the Normal state only queues the Hit animation; no crash,
                    // knockback or combo stop follows.
                    MonsterControl monsterControl = col.GetComponent<MonsterControl>();
                    if (!monsterControl.isCrash())
                    {
                        monsterControl.Crash();
                        animatorTrigger = Params.AnimatorTrigger.Hit;
                    }
                }
                else if (col.tag == "Projectile")
                {
                    // Only projectiles travelling in the Enermy direction hurt the runner.
                    if (col.GetComponent<ProjectileControl>().getProjectileDirection() == Params.ProjectileDirection.Enermy)
                    {
                        onComboStop(Params.CrashSort.None);
                        Crash();
                    }
                }
                else if (col.tag == "Obstacle")
                {
                    // Obstacles stun the runner. In AngelCom mode the character order is advanced
                    // before onChangeChr is called, and FinishStun later destroys this runner.
                    if (!bl_Tunnel)
                    {
                        if (col.GetComponent<CatControl>() != null)
                        {
                            onComboStop(Params.CrashSort.Cat);
                        }
                        else
                        {
                            onComboStop(Params.CrashSort.None);
                        }

                        if (stageData.it_GameSort == (int)Params.GameSort.AngelCom)
                        {
                            stageData.it_ChrOrder++;
                            Stun();
                            onChangeChr();
                        }
                        else
                        {
                            Stun();
                        }
                    }
                }
                else if (col.tag == "Colleague")
                {
                    // Colleagues grant a mini fever, except inside a tunnel.
                    if (!bl_Tunnel)
                    {
                        if (bl_ColleagueTutorial)
                        {
                            ColleagueControl colleagueControl = col.GetComponent<ColleagueControl>();
                            colleagueControl.GetComponent<Animator>().SetTrigger("Hit");
                            MiniFever();
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Colleague, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("ColleagueTutorial", 1);
                                bl_ColleagueTutorial = true;
                                ColleagueControl colleagueControl = col.GetComponent<ColleagueControl>();
                                colleagueControl.GetComponent<Animator>().SetTrigger("Hit");
                                MiniFever();
                            });
                        }
                    }
                }
                else if (col.tag == "Manhole")
                {
                    if (!bl_Tunnel)
                    {
                        // An upward manhole launches flight and sets the Invincible state
                        // directly; the Fever check cannot fail here because this branch requires
                        // Normal. The state is left by the 1-second invincibility granted on
                        // landing. A downward manhole is a crash.
                        ManholeControl manholeControl = col.transform.parent.GetComponent<ManholeControl>();
                        if (!manholeControl.isCrash())
                        {
                            manholeControl.Crash();
                            if (manholeControl.getMonholeSort() == Params.ManholeSort.Up)
                            {
                                bl_Fly = true;
                                onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                                if (unitState != Params.UnitState.Fever)
                                {
                                    setUserState(Params.UnitState.Invincible);
                                }
                                v2_CurrentSpeed.y = Params.v2_ManholeSpeed.y;
                                addMoveData(Params.MoveSort.Fly);
                            }
                            else
                            {
                                onComboStop(Params.CrashSort.Manhole);
                                Crash();
                            }
                        }
                    }
                }
            }
            else if (unitState == Params.UnitState.Invincible && bl_InvincibleGet)
            {
                if (col.tag == "RandomBox")
                {
                    if (!col.transform.parent.GetComponent<RandomBoxControl>().isGet())
                    {
                        if (bl_RandomBoxTutorial)
                        {
                            col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                            ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.RandomBox, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("RandomBoxTutorial", 1);
                                bl_RandomBoxTutorial = true;
                                col.transform.parent.GetComponent<RandomBoxControl>().GetItem();
                                ct_RandomBox = StartCoroutine(RandomBoxUse(col.transform.parent.GetComponent<RandomBoxControl>().getRandomBoxSort()));
                            });
                        }
                    }
                }
                else if (col.tag == "GetItem")
                {
                    if (!col.transform.parent.GetComponent<GetItemControl>().isGet())
                    {
                        col.transform.parent.GetComponent<GetItemControl>().GetItem();
                        onGetItem();
                    }
                }
                else if (col.tag == "Tunnel")
                {
                    if (!col.transform.parent.GetComponent<TunnelControl>().isCrash())
                    {
                        bl_Tunnel = true;
                        col.transform.parent.GetComponent<TunnelControl>().Crash();
                        onButtonActive(Params.ButtonActive.HitRepeat);
                        fl_SkillTime = 3;
                        cameraControl("CameraZoomIn");
                        go_User.SetActive(false);
                        go_Effect.SetActive(false);
                        go_RunTunnel.SetActive(true);
                        bl_ReinforceEffectActive = ps_ReinforceEffect.gameObject.activeSelf;
                        ps_ReinforceEffect.gameObject.SetActive(false);
                    }
                }
                else if (col.tag == "Bonus")
                {
                    if (!col.transform.parent.GetComponent<BonusControl>().isGet())
                    {
                        if (bl_BonusTutorial)
                        {
                            col.transform.parent.GetComponent<BonusControl>().GetItem();
                            onGetBonus(col.transform.parent.gameObject);
                        }
                        else
                        {
                            GoToWorkManager.bl_Run = false;
                            goToWorkManager.setEnableMoveUp(false);
                            goToWorkManager.setEnableMoveDown(false);
                            GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                            go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Bonus, false, 0, delegate ()
                            {
                                GoToWorkManager.bl_Run = true;
                                goToWorkManager.setEnableMoveUp(true);
                                goToWorkManager.setEnableMoveDown(true);
                                PlayerPrefs.SetInt("BonusTutorial", 1);
                                bl_BonusTutorial = true;
                                col.transform.parent.GetComponent<BonusControl>().GetItem();
                                onGetBonus(col.transform.parent.gameObject);
                            });
                        }
                    }
                }
                else if (col.tag == "Money")
                {
                    if (!col.transform.parent.GetComponent<MoneyControl>().isGet())
                    {
                        col.transform.parent.GetComponent<MoneyControl>().GetItem();
                        onGetMoney(col.transform.parent.GetComponent<MoneyControl>().getMoneySort());
                    }
                }
                else if (col.tag == "Colleague")
                {
                    // Unlike the Normal branch, colleagues here are not blocked by the tunnel
                    // flag.
                    if (bl_ColleagueTutorial)
                    {
                        ColleagueControl colleagueControl = col.GetComponent<ColleagueControl>();
                        colleagueControl.GetComponent<Animator>().SetTrigger("Hit");
                        MiniFever();
                    }
                    else
                    {
                        GoToWorkManager.bl_Run = false;
                        goToWorkManager.setEnableMoveUp(false);
                        goToWorkManager.setEnableMoveDown(false);
                        GameObject go_DialogInst = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
                        go_DialogInst.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Colleague, false, 0, delegate ()
                        {
                            GoToWorkManager.bl_Run = true;
                            goToWorkManager.setEnableMoveUp(true);
                            goToWorkManager.setEnableMoveDown(true);
                            PlayerPrefs.SetInt("ColleagueTutorial", 1);
                            bl_ColleagueTutorial = true;
                            ColleagueControl colleagueControl = col.GetComponent<ColleagueControl>();
                            colleagueControl.GetComponent<Animator>().SetTrigger("Hit");
                            MiniFever();
                        });
                    }
                }
                else if (col.tag == "Manhole")
                {
                    ManholeControl manholeControl = col.transform.parent.GetComponent<ManholeControl>();
                    if (!manholeControl.isCrash())
                    {
                        manholeControl.Crash();
                        if (manholeControl.getMonholeSort() == Params.ManholeSort.Up)
                        {
                            bl_Fly = true;
                            onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                            if (unitState != Params.UnitState.Fever)
                            {
                                setUserState(Params.UnitState.Invincible);
                            }
                            v2_CurrentSpeed.y = Params.v2_ManholeSpeed.y;
                            addMoveData(Params.MoveSort.Fly);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repeats only the time-machine pickup, so a machine that is already overlapping when running
    /// resumes is still collected.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            if (col.tag == "TimeMachine")
            {
                if (!col.GetComponent<TimeMachineControl>().isGet())
                {
                    col.GetComponent<TimeMachineControl>().GetItem();
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {

    }

    /// <summary>
    /// Applies one random-box buff for 5 seconds and then reverses it. StopRandomBox runs first so
    /// that an earlier buff is undone rather than stacked. Because StartCoroutine runs this body up
    /// to its first yield before returning, ct_RandomBox still refers to the previous coroutine at
    /// this point.
    /// </summary>
    IEnumerator RandomBoxUse(RandomBoxControl.RandomBoxSort randomBoxSort)
    {
        StopRandomBox();
        // Remembered so that StopRandomBox knows which bonus to reverse if the coroutine is
        // interrupted.
        this.randomBoxSort = randomBoxSort;
        go_Trail.SetActive(true);
        Gradient gradient = new Gradient();
        switch (randomBoxSort)
        {
            case RandomBoxControl.RandomBoxSort.MaxSpeed:
                // Each buff's trail is a single colour whose alpha rises to 0.5 at the head and
                // fades to 0 at the tail.
                gradient.SetKeys(new GradientColorKey[] {
                    new GradientColorKey(new Color(1, 0, 0),0),
                    new GradientColorKey(new Color(1, 0, 0), 1)},
                    new GradientAlphaKey[]{
                        new GradientAlphaKey(0f,0.1f),
                        new GradientAlphaKey(0.5f,0.1f),
                        new GradientAlphaKey(0f,1.0f)
                });
                go_Trail.GetComponent<TrailRenderer>().colorGradient = gradient;
                // A temporary +2 to max speed; for example, 5.5 becomes 7.5 for 5 seconds.
                // fl_OriginMaxSpeed keeps the unbuffed value.
                fl_MaxSpeed += 2;
                tx_RandomBox.text = "최고속도 증가!";
                tx_RandomBox.color = Color.red;
                yield return new WaitForSeconds(5f);
                fl_MaxSpeed -= 2;
                break;
            case RandomBoxControl.RandomBoxSort.Accel:
                gradient.SetKeys(new GradientColorKey[] {
                    new GradientColorKey(new Color(1, 0.92f, 0.016f),0),
                    new GradientColorKey(new Color(1, 0.92f, 0.016f), 1)},
                    new GradientAlphaKey[]{
                        new GradientAlphaKey(0f,0.1f),
                        new GradientAlphaKey(0.5f,0.1f),
                        new GradientAlphaKey(0f,1.0f)
                });
                go_Trail.GetComponent<TrailRenderer>().colorGradient = gradient;
                // A temporary +4 to acceleration, reversed after 5 seconds.
                fl_Accel += 4;
                tx_RandomBox.text = "가속도 증가!";
                tx_RandomBox.color = Color.yellow;
                yield return new WaitForSeconds(5f);
                fl_Accel -= 4;
                break;
            case RandomBoxControl.RandomBoxSort.Mana:
                gradient.SetKeys(new GradientColorKey[] {
                    new GradientColorKey(new Color(0, 0, 1),0),
                    new GradientColorKey(new Color(0, 0, 1), 1)},
                    new GradientAlphaKey[]{
                        new GradientAlphaKey(0f,0.1f),
                        new GradientAlphaKey(0.5f,0.1f),
                        new GradientAlphaKey(0f,1.0f)
                });
                go_Trail.GetComponent<TrailRenderer>().colorGradient = gradient;
                // Doubles the mana gain of each FillMana tick for 5 seconds.
                it_ManaBuff = 2;
                tx_RandomBox.text = "마나회복량 증가!";
                tx_RandomBox.color = Color.blue;
                yield return new WaitForSeconds(5f);
                it_ManaBuff = 1;
                break;
            case RandomBoxControl.RandomBoxSort.Avoid:
                gradient.SetKeys(new GradientColorKey[] {
                    new GradientColorKey(new Color(0, 1, 0),0),
                    new GradientColorKey(new Color(0, 1, 0), 1)},
                    new GradientAlphaKey[]{
                        new GradientAlphaKey(0f,0.1f),
                        new GradientAlphaKey(0.5f,0.1f),
                        new GradientAlphaKey(0f,1.0f)
                });
                go_Trail.GetComponent<TrailRenderer>().colorGradient = gradient;
                // Adding 1 pushes the dodge chance above any roll from Random.Range(0f, 1f), so
                // every person hit is dodged while the buff lasts.
                fl_Avoid += 1;
                tx_RandomBox.text = "회피율 증가!";
                tx_RandomBox.color = Color.green;
                yield return new WaitForSeconds(5f);
                fl_Avoid -= 1;
                break;
            // Any other box kind shows nothing and ends after a zero-length wait.
            default:
                yield return new WaitForSeconds(0);
                break;
        }
        go_Trail.SetActive(false);
        tx_RandomBox.text = string.Empty;
        // Clearing the handle stops StopRandomBox from reversing the buff a second time.
        ct_RandomBox = null;
    }

    /// <summary>
    /// Ends an active buff early and reverses its bonus by the same amount RandomBoxUse added. It
    /// does nothing when no buff is running.
    /// </summary>
    public void StopRandomBox()
    {
        if(ct_RandomBox != null)
        {
            StopCoroutine(ct_RandomBox);
            go_Trail.SetActive(false);
            tx_RandomBox.text = string.Empty;
            ct_RandomBox = null;
            switch (randomBoxSort)
            {
                case RandomBoxControl.RandomBoxSort.MaxSpeed:
                    fl_MaxSpeed -= 2;
                    break;
                case RandomBoxControl.RandomBoxSort.Accel:
                    fl_Accel -= 4;
                    break;
                case RandomBoxControl.RandomBoxSort.Mana:
                    it_ManaBuff = 1;
                    break;
                case RandomBoxControl.RandomBoxSort.Avoid:
                    fl_Avoid -= 1;
                    break;

            }
        }
    }

    public float getXPos()
    {
        return fl_PositionX;
    }
    /// <summary>
    /// Moves the runner to a new x while keeping height and lane; FixedUpdate continues integrating
    /// from this value.
    /// </summary>
    public void ChangeMapPos(float fl_PositionX)
    {
        this.fl_PositionX = fl_PositionX;
        transform.localPosition = new Vector3(fl_PositionX, transform.localPosition.y, transform.localPosition.z);
    }

    public int getZPos()
    {
        return it_Pos;
    }

    /// <summary>
    /// Recursively sets the sorting layer of every sprite, particle, trail and canvas renderer in
    /// the hierarchy, except sr_Skill8.
    /// </summary>
    public void changeLayer(Transform transform, string st_Order)
    {
        SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
        if (sr != null && sr != sr_Skill8)
        {
            sr.sortingLayerName = st_Order;
        }
        ParticleSystemRenderer pr = transform.GetComponent<ParticleSystemRenderer>();
        if (pr != null)
        {
            pr.sortingLayerName = st_Order;
        }
        TrailRenderer tr = transform.GetComponent<TrailRenderer>();
        if (tr != null)
        {
            tr.sortingLayerName = st_Order;
        }
        Canvas canvas = transform.GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.sortingLayerName = st_Order;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            changeLayer(transform.GetChild(i), st_Order);
        }
    }
    /// <summary>
    /// The move is recorded even when the lane is already at the top and the clamp leaves it
    /// unchanged.
    /// </summary>
    public void UpZPos()
    {
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            addMoveData(Params.MoveSort.MoveUp);
            it_Pos++;
            if (it_Pos > Params.fl_ZPosList.Length - 1)
            {
                it_Pos = Params.fl_ZPosList.Length - 1;
            }
            changeLayer(transform, "Line" + it_Pos);
        }
    }
    /// <summary>
    /// Moves one lane down, clamped at 0, and switches the hierarchy to that lane's sorting layer.
    /// The move is recorded whether or not the lane changed.
    /// </summary>
    public void DownZPos()
    {
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            addMoveData(Params.MoveSort.MoveDown);
            it_Pos--;
            if (it_Pos < 0)
            {
                it_Pos = 0;
            }
            changeLayer(transform, "Line" + it_Pos);
        }
    }
    public void FeverFull(bool bl_Full)
    {
        go_FeverFull.SetActive(bl_Full);
    }

    /// <summary>
    /// Starts a full fever of 3 × fl_Fury seconds, only on the ground, from Normal or from
    /// Invincible that allows pickups. isFeverEnable also excludes the tunnel.
    /// </summary>
    public void OnFever()
    {
        if (bl_Run && GoToWorkManager.bl_Run && !bl_Fly)
        {
            if (unitState == Params.UnitState.Normal || (unitState == Params.UnitState.Invincible && bl_InvincibleGet))
            {
                FeverFull(false);
                animatorTrigger = Params.AnimatorTrigger.Fever;
                setUserState(Params.UnitState.Fever);
                fl_FeverTime = 3f * fl_Fury;
                cameraControl("CameraZoomIn");
                onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                addMoveData(Params.MoveSort.Fever);
                it_Index++;
            }
        }
    }

    /// <summary>
    /// Sets a 0.5 × fl_Fury-second mini fever without touching fl_FeverTime. It is refused during
    /// an existing fever but allowed while flying.
    /// </summary>
    public void MiniFever()
    {
        if (bl_Run && GoToWorkManager.bl_Run && unitState != Params.UnitState.Fever)
        {
            setUserState(Params.UnitState.Fever);
            fl_MiniFeverTime = 0.5f * fl_Fury;
            animatorTrigger = Params.AnimatorTrigger.Fever;
            cameraControl("CameraZoomIn");
            onButtonActive(Params.ButtonActive.ActiveMoveOnly);
            addMoveData(Params.MoveSort.MiniFever);
        }
    }

    /// <summary>
    /// Counts down both fever timers separately, clamping each at zero. The exit steps run once, in
    /// the step where the last nonzero timer reaches zero. For example, 0.75 seconds at a
    /// 0.02-second step lasts about 38 steps.
    /// </summary>
    void FeverActiveTime()
    {
        if (fl_FeverTime != 0 || fl_MiniFeverTime != 0)
        {
            if (fl_FeverTime != 0)
            {
                fl_FeverTime -= Time.fixedDeltaTime;
                if (fl_FeverTime <= 0)
                {
                    fl_FeverTime = 0;
                }
            }

            if (fl_MiniFeverTime != 0)
            {
                fl_MiniFeverTime -= Time.fixedDeltaTime;
                if (fl_MiniFeverTime <= 0)
                {
                    fl_MiniFeverTime = 0;
                }
            }

            if (fl_FeverTime == 0 && fl_MiniFeverTime == 0)
            {
                animatorTrigger = Params.AnimatorTrigger.Run;
                // Leaving fever through Invincible sets bl_InvincibleGet, so the runner can still
                // collect items while blinking.
                StartCoroutine(Invincible(1f));
                cameraControl("CameraZoomOut");
                onButtonActive(Params.ButtonActive.ActiveAll);
            }
        }
    }

    /// <summary>
    /// In a tunnel this counts down the 3-second tunnel timer; otherwise it counts down skill 2's
    /// transform time. When a timer expires the visuals are restored and invincibility begins.
    /// </summary>
    void SkillActiveTime()
    {
        if (bl_Tunnel)
        {
            if (fl_SkillTime != 0)
            {
                fl_SkillTime -= Time.fixedDeltaTime;
                if (fl_SkillTime <= 0)
                {
                    fl_SkillTime = 0;
                    bl_Tunnel = false;
                    bl_InvincibleGet = true;
                    StartCoroutine(Invincible(1f));
                    animatorTrigger = Params.AnimatorTrigger.Run;
                    cameraControl("CameraZoomOut");
                    onButtonActive(Params.ButtonActive.ActiveAll);
                    go_User.SetActive(true);
                    go_Effect.SetActive(true);
                    go_RunTunnel.SetActive(false);
                    ps_ReinforceEffect.gameObject.SetActive(bl_ReinforceEffectActive);
                    // The runner leaves the tunnel at full max speed rather than the decayed
                    // tunnel speed.
                    v2_CurrentSpeed.x = fl_MaxSpeed;
                }
            }
        }
        else
        {
            if (unitState == Params.UnitState.Skill && it_SkillIdx == 2)
            {
                if (fl_SkillTime != 0)
                {
                    fl_SkillTime -= Time.fixedDeltaTime;
                    if (fl_SkillTime <= 0)
                    {
                        fl_SkillTime = 0;
                        StartCoroutine(Invincible(1f));
                        animatorTrigger = Params.AnimatorTrigger.Run;
                        cameraControl("CameraZoomOut");
                        // Skill 2 enlarged the collider in Skill; it is restored to the initial
                        // size here when the transformation ends.
                        GetComponent<BoxCollider>().center = Params.v3_ColliderInitialCenter;
                        GetComponent<BoxCollider>().size = Params.v3_ColliderInitialSize;
                        v2_CurrentSpeed.x = fl_SkillSpeed;
                    }
                }
            }
        }

    }

    public float getFeverTime()
    {
        return fl_FeverTime;
    }

    /// <summary>
    /// Starts the selected skill when the runner is on the ground, has enough mana and is in
    /// Normal, in Invincible with pickups allowed, or in skill 8's second phase. Each branch sets
    /// the skill speed, records the move and chooses which buttons stay active.
    /// </summary>
    public void Skill()
    {
        if (!bl_Fly)
        {
            if (unitState == Params.UnitState.Normal || (unitState == Params.UnitState.Invincible && bl_InvincibleGet) || (unitState == Params.UnitState.Skill && bl_Skill8Active))
            {
                if (it_Mana >= Params.getSkillMana(it_SkillIdx))
                {
                    setUserState(Params.UnitState.Skill);
                    animatorTrigger = Params.AnimatorTrigger.Skill;
                    if (it_SkillIdx == 0)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                        addMoveData(Params.MoveSort.Skill0);
                        onButtonActive(Params.ButtonActive.InactiveAll);
                    }
                    else if (it_SkillIdx == 1)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        addMoveData(Params.MoveSort.Skill1);
                        onButtonActive(Params.ButtonActive.InactiveAll);
                    }
                    else if (it_SkillIdx == 2)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        fl_SkillTime = 3;
                        setSkillSpeed((int)Params.SkillSpeed.RunSpeed);
                        cameraControl("CameraZoomIn");
                        GetComponent<BoxCollider>().center = Params.v3_ColliderDevilkingTransformCenter;
                        GetComponent<BoxCollider>().size = Params.v3_ColliderDevilkingTransformSize;
                        addMoveData(Params.MoveSort.Skill2);
                        onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                    }
                    else if (it_SkillIdx == 3)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        setSkillSpeed((int)Params.SkillSpeed.AttackSpeed);
                        addMoveData(Params.MoveSort.Skill3);
                        onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                    }
                    else if (it_SkillIdx == 4)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        setSkillSpeed((int)Params.SkillSpeed.CurrentSpeed);
                        addMoveData(Params.MoveSort.Skill4);
                        onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                    }
                    else if (it_SkillIdx == 5)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                        addMoveData(Params.MoveSort.Skill5);
                        onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                    }
                    else if (it_SkillIdx == 6)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                        addMoveData(Params.MoveSort.Skill6);
                        onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                    }
                    else if (it_SkillIdx == 7)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        setSkillSpeed((int)Params.SkillSpeed.NotSpeed);
                        addMoveData(Params.MoveSort.Skill7);
                        onButtonActive(Params.ButtonActive.ActiveMoveOnly);
                    }
                    else if (it_SkillIdx == 8)
                    {
                        it_Mana -= Params.getSkillMana(it_SkillIdx);
                        // Both skill 8 phases pay the full mana cost. The first phase keeps the
                        // previous fl_SkillSpeed, and the second sets speed 0.
                        if (!bl_Skill8Active)
                        {
                            addMoveData(Params.MoveSort.Skill8_0);
                            onButtonActive(Params.ButtonActive.InactiveAll);
                        }
                        else
                        {
                            setSkillSpeed((int)Params.SkillSpeed.NotSpeed);
                            addMoveData(Params.MoveSort.Skill8_1);
                            onButtonActive(Params.ButtonActive.InactiveAll);
                        }
                    }
                    else if(it_SkillIdx == 9)
                    {
                        // Skill 9 deducts no mana here; makeSkill9Explode charges for each
                        // explosion.
                        setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                        bl_Skill9Limit = true;
                        bl_Skill9Active = true;
                        addMoveData(Params.MoveSort.Skill9_0);
                        onButtonActive(Params.ButtonActive.InactiveAll);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every 0.2 seconds adds it_ManaBuff × it_ManaFill, capped at 1000, then restarts itself by
    /// name so Stop can end it with StopCoroutine("FillMana"). For example, a fill of 5 with the
    /// Mana buff gives 10 per tick, or 50 per second.
    /// </summary>
    IEnumerator FillMana()
    {
        yield return new WaitForSeconds(0.2f);
        if (it_Mana != 1000)
        {
            it_Mana += it_ManaBuff * it_ManaFill;
            if (it_Mana > 1000)
            {
                it_Mana = 1000;
            }
        }
        StartCoroutine("FillMana");
    }

    public int getMana()
    {
        return it_Mana;
    }

    public int getPower()
    {
        return it_Power;
    }
    

    /// <summary>
    /// The same conditions Skill checks, plus a tunnel check, so the owner can show whether the
    /// skill button would work.
    /// </summary>
    public bool isSkillEnable()
    {
        return it_Mana >= Params.getSkillMana(it_SkillIdx) && !bl_Fly && !bl_Tunnel && (unitState == Params.UnitState.Normal || (unitState == Params.UnitState.Invincible && bl_InvincibleGet) || (unitState == Params.UnitState.Skill && bl_Skill8Active));
    }

    public bool isFeverEnable()
    {
        return !bl_Fly && !bl_Tunnel && (unitState == Params.UnitState.Normal || (unitState == Params.UnitState.Invincible && bl_InvincibleGet));
    }

    /// <summary>
    /// 0 zooms in, 1 zooms out, and any other value does nothing.
    /// </summary>
    public void SetSkillCamera(int it_SkillCameraSort)
    {
        switch (it_SkillCameraSort)
        {
            case 0:
                cameraControl("CameraZoomIn");
                break;
            case 1:
                cameraControl("CameraZoomOut");
                break;
        }
    }

    /// <summary>
    /// Marks skill 8's first phase as done, enabling the second press, and forwards the skill index
    /// and effect state to the owner.
    /// </summary>
    void SkillEffect(int it_EffectState)
    {
        if (it_SkillIdx == 8)
        {
            bl_Skill8Active = true;
        }

        onSkillEffect(it_SkillIdx, it_EffectState);
    }

    /// <summary>
    /// Cases follow the integer values of Params.SkillSpeed. With fl_MaxSpeed 4, case 3 gives 3,
    /// case 4 gives 3.2 and case 6 gives 6.
    /// </summary>
    void setSkillSpeed(int it_SkillSpeedSort)
    {
        switch (it_SkillSpeedSort)
        {
            case 0:
                fl_SkillSpeed = 0;
                break;
            case 1:
                fl_SkillSpeed = fl_MaxSpeed;
                break;
            case 2:
                fl_SkillSpeed = fl_MaxSpeed * 8f;
                break;
            case 3:
                fl_SkillSpeed = fl_MaxSpeed * 3f / 4f;
                break;
            case 4:
                fl_SkillSpeed = fl_MaxSpeed * 4f / 5f;
                break;
            case 5:
                fl_SkillSpeed = v2_CurrentSpeed.x;
                break;
            case 6:
                fl_SkillSpeed = fl_MaxSpeed * 1.5f;
                break;
            // Besides 8× speed, case 7 moves the runner from either edge lane toward lane 1. That
            // move goes through UpZPos or DownZPos, so it is recorded and needs the runner to be
            // running.
            case 7:
                fl_SkillSpeed = fl_MaxSpeed * 8f;
                if (it_Pos == 0)
                {
                    UpZPos();
                }
                else if (it_Pos == 2)
                {
                    DownZPos();
                }
                break;
        }
    }
    /// <summary>
    /// Ends the current skill. Skills 1 and 8 stop dead and re-accelerate; skills 2, 7 and 9 keep
    /// the skill speed; all four leave Skill through invincibility. The remaining skill indices go
    /// straight to Normal at the skill speed.
    /// </summary>
    public void FinishSkill()
    {
        switch (it_SkillIdx)
        {
            case 1:
                v2_CurrentSpeed.x = 0;
                StartCoroutine(Invincible(1f));
                onButtonActive(Params.ButtonActive.ActiveAll);
                break;
            case 2:
                v2_CurrentSpeed.x = fl_SkillSpeed;
                StartCoroutine(Invincible(1f));
                onButtonActive(Params.ButtonActive.ActiveAll);
                break;
            case 7:
                v2_CurrentSpeed.x = fl_SkillSpeed;
                StartCoroutine(Invincible(0.5f));
                onButtonActive(Params.ButtonActive.ActiveAll);
                break;
            case 8:
                bl_Skill8Active = false;
                v2_CurrentSpeed.x = 0;
                StartCoroutine(Invincible(1f));
                onButtonActive(Params.ButtonActive.ActiveAll);
                break;
            case 9:
                // While bl_Skill9Limit is set, only the active flag is cleared. makeSkill9Explode
                // clears the limit at position 0 and calls back here to complete the exit.
                if (!bl_Skill9Limit)
                {
                    addMoveData(Params.MoveSort.Skill9_1);
                    animatorTrigger = Params.AnimatorTrigger.Run;
                    v2_CurrentSpeed.x = fl_SkillSpeed;
                    StartCoroutine(Invincible(0.5f));
                    onButtonActive(Params.ButtonActive.ActiveAll);
                }
                bl_Skill9Active = false;
                break;
            default:
                v2_CurrentSpeed.x = fl_SkillSpeed;
                setUserState(Params.UnitState.Normal);
                onButtonActive(Params.ButtonActive.ActiveAll);
                break;
        }
    }

    /// <summary>
    /// Knocks the runner backward at -2 × fl_Strength, for example -1.6 at strength 20, and grants
    /// 1 second of invincibility. It has no effect during fever.
    /// </summary>
    public void Crash()
    {
        if (unitState != Params.UnitState.Fever)
        {
            StartCoroutine(Invincible(1));
            v2_CurrentSpeed.x = -2f * fl_Strength;
            addMoveData(Params.MoveSort.Crash);
            animatorTrigger = Params.AnimatorTrigger.Crash;
            onButtonActive(Params.ButtonActive.ActiveMoveOnly);
            it_Index += 1;
        }
    }

    /// <summary>
    /// Stuns without a timer and sets bl_RockCrash. The animator runs at 1 / fl_Strength, so a
    /// stronger character's stun animation ends sooner, and FinishStun resets the speed to 1.
    /// </summary>
    public void RockCrash()
    {
        if (unitState != Params.UnitState.Fever)
        {
            bl_RockCrash = true;
            setUserState(Params.UnitState.Stun);
            v2_CurrentSpeed.x = 0;
            GetComponent<Animator>().speed = 1 / fl_Strength;
            addMoveData(Params.MoveSort.Stun);
            animatorTrigger = Params.AnimatorTrigger.Stun;
            onButtonActive(Params.ButtonActive.InactiveAll);
            it_Index += 1;
        }
    }

    public bool isRockCrash()
    {
        return bl_RockCrash;
    }

    public void setRockCrash(bool bl_RockCrash)
    {
        this.bl_RockCrash = bl_RockCrash;
    }

    /// <summary>
    /// A larger knockback of -5 × fl_Strength with 1.5 seconds of invincibility. Buttons are left
    /// as the Invincible coroutine sets them.
    /// </summary>
    public void BigCrash()
    {
        if (unitState != Params.UnitState.Fever)
        {
            StartCoroutine(Invincible(1.5f));
            v2_CurrentSpeed.x = -5f * fl_Strength;
            addMoveData(Params.MoveSort.BigCrash);
            animatorTrigger = Params.AnimatorTrigger.Crash;
        }
    }

    /// <summary>
    /// Stops the runner and disables all buttons until FinishStun is called. The animator speed is
    /// scaled as in RockCrash.
    /// </summary>
    public void Stun()
    {
        if (unitState != Params.UnitState.Fever)
        {
            setUserState(Params.UnitState.Stun);
            v2_CurrentSpeed.x = 0;
            fl_StunTime = Time.fixedTime;
            GetComponent<Animator>().speed = 1 / fl_Strength;
            addMoveData(Params.MoveSort.Stun);
            animatorTrigger = Params.AnimatorTrigger.Stun;
            onButtonActive(Params.ButtonActive.InactiveAll);
        }
    }

    /// <summary>
    /// In AngelCom mode the stunned runner is destroyed, because onChangeChr has already been told
    /// to bring in the next character. Otherwise the runner gets 2 seconds of invincibility.
    /// </summary>
    public void FinishStun()
    {
        if (stageData.it_GameSort == (int)Params.GameSort.AngelCom)
        {
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(Invincible(2));
            onButtonActive(Params.ButtonActive.ActiveAll);
        }
        GetComponent<Animator>().speed = 1;
    }

    /// <summary>
    /// Every state change is reported to the owner. Normal on the ground outside a tunnel enables
    /// all buttons, and Fever enables only lane moves; other states leave buttons as the caller
    /// sets them.
    /// </summary>
    public void setUserState(Params.UnitState unitState)
    {
        this.unitState = unitState;
        onUserStateChange(unitState);

        if (bl_Run && !bl_Fly && !bl_Tunnel && unitState == Params.UnitState.Normal)
        {
            onButtonActive(Params.ButtonActive.ActiveAll);
        }
        else if(unitState == Params.UnitState.Fever)
        {
            onButtonActive(Params.ButtonActive.ActiveMoveOnly);
        }
    }

    public Params.UnitState getUserState()
    {
        return unitState;
    }

    /// <summary>
    /// Clears the object's tag, so tag-based checks no longer match this runner.
    /// </summary>
    public void setEnermy()
    {
        gameObject.tag = string.Empty;
    }

    /// <summary>
    /// Resumes running. An ongoing fever or skill-2 transformation is kept and only the camera zoom
    /// is reapplied; any other state is reset to Normal. The button mode is then chosen from the
    /// resulting state, and mana refilling starts.
    /// </summary>
    public void Run()
    {
        bl_RunFever = false;
        bl_Run = true;
        if (unitState == Params.UnitState.Fever || (unitState == Params.UnitState.Skill && it_SkillIdx == 2))
        {
            cameraControl("CameraZoomIn");
        }
        else
        {
            setUserState(Params.UnitState.Normal);
            animatorTrigger = Params.AnimatorTrigger.Run;
        }
        if (unitState == Params.UnitState.Fever || unitState == Params.UnitState.Invincible || bl_Fly)
        {
            onButtonActive(Params.ButtonActive.ActiveMoveOnly);
        }
        else if(unitState == Params.UnitState.Stun)
        {
            onButtonActive(Params.ButtonActive.InactiveAll);
        }
        else
        {
            onButtonActive(Params.ButtonActive.ActiveAll);
        }
        StartCoroutine("FillMana");
    }

    /// <summary>
    /// Forces fever with no countdown, because bl_RunFever makes FixedUpdate skip FeverActiveTime.
    /// </summary>
    public void RunFever()
    {
        bl_RunFever = true;
        bl_Run = true;
        FeverFull(false);
        animatorTrigger = Params.AnimatorTrigger.Fever;
        setUserState(Params.UnitState.Fever);
    }

    /// <summary>
    /// Resumes without resetting the state. If no fever timer remains, invincibility is granted
    /// first, so the runner re-enters blinking.
    /// </summary>
    public void RunMiniFever()
    {
        if (fl_MiniFeverTime == 0 && fl_FeverTime == 0)
        {
            StartCoroutine(Invincible(1f));
        }
        bl_RunFever = false;
        bl_Run = true;
        if (unitState == Params.UnitState.Fever || (unitState == Params.UnitState.Skill && it_SkillIdx == 2))
        {
            cameraControl("CameraZoomIn");
        }
        else
        {
            animatorTrigger = Params.AnimatorTrigger.Run;
        }
        if (unitState == Params.UnitState.Fever || unitState == Params.UnitState.Invincible || bl_Fly)
        {
            onButtonActive(Params.ButtonActive.ActiveMoveOnly);
        }
        else if (unitState == Params.UnitState.Stun)
        {
            onButtonActive(Params.ButtonActive.InactiveAll);
        }
        else
        {
            onButtonActive(Params.ButtonActive.ActiveAll);
        }
        StartCoroutine("FillMana");
    }

    public bool isRun()
    {
        return GoToWorkManager.bl_Run && bl_Run;
    }

    /// <summary>
    /// Halts running. An active skill 9 is finished, and a tunnel is left immediately with the same
    /// restore steps SkillActiveTime uses. Buttons are disabled, and the speech and mana coroutines
    /// are stopped by name.
    /// </summary>
    public void Stop(float fl_StageX)
    {
        bl_Run = false;
        this.fl_StageX = fl_StageX;
        if (unitState == Params.UnitState.Fever)
        {
            cameraControl("CameraZoomOut");
        }

        if(it_SkillIdx == 9 && bl_Skill9Active)
        {
            FinishSkill();
        }

        if (bl_Tunnel)
        {
            fl_SkillTime = 0;
            bl_Tunnel = false;
            bl_InvincibleGet = true;
            StartCoroutine(Invincible(1f));
            animatorTrigger = Params.AnimatorTrigger.Run;
            cameraControl("CameraZoomOut");
            go_User.SetActive(true);
            go_Effect.SetActive(true);
            go_RunTunnel.SetActive(false);
            ps_ReinforceEffect.gameObject.SetActive(bl_ReinforceEffectActive);
            v2_CurrentSpeed.x = fl_MaxSpeed;
        }
        onButtonActive(Params.ButtonActive.InactiveAll);
        StopCoroutine("SpeachControl");
        StopCoroutine("FillMana");
    }

    /// <summary>
    /// Ends the stage. Audio is muted and a tunnel is left without granting invincibility.
    /// bl_Finish makes a later boss collision queue the Stop animation again after its hit
    /// animation.
    /// </summary>
    public void Finish()
    {
        audioControl.setBaseVolume(0);
        audioControl.setSubVolume(0);
        bl_Run = false;
        bl_Finish = true;

        if (bl_Tunnel)
        {
            fl_SkillTime = 0;
            bl_Tunnel = false;
            cameraControl("CameraZoomOut");
            go_User.SetActive(true);
            go_Effect.SetActive(true);
            go_RunTunnel.SetActive(false);
            ps_ReinforceEffect.gameObject.SetActive(bl_ReinforceEffectActive);
        }

        animatorTrigger = Params.AnimatorTrigger.Stop;
    }
    
    public void Surprise()
    {
        im_Surprise.GetComponent<Animator>().SetTrigger("Surprise");
    }

    /// <summary>
    /// Creates the Speach helper on first use, picks a line for the current character and state,
    /// and shows it in the bubble. The 3-second wait at the end has no work after it.
    /// </summary>
    IEnumerator SpeachControl()
    {
        if (speach == null)
        {
            speach = new Speach();
        }
        string st_Speach = speach.getSpeach(userSort, unitState);
        im_SpeachBubble.GetComponent<Animator>().SetTrigger("SpeachBubbleUp");
        im_SpeachBubble.transform.GetChild(0).GetComponent<Text>().text = st_Speach;
        yield return new WaitForSeconds(3f);
    }
    /// <summary>
    /// Skipped while either fever timer runs, because Invincible would replace the Fever state and
    /// cut the fever short.
    /// </summary>
    public void SetInvincible(float fl_Time)
    {
        if (fl_MiniFeverTime == 0 && fl_FeverTime == 0)
        {
            StartCoroutine(Invincible(fl_Time));
        }
    }

    public void SetInvincibleGet(bool bl_InvincibleGet)
    {
        this.bl_InvincibleGet = bl_InvincibleGet;
    }

    /// <summary>
    /// Switches to Invincible and blinks the body until the time passes or the state changes.
    /// Coming from Fever or Skill also allows pickups during the blink.
    /// </summary>
    IEnumerator Invincible(float fl_Time)
    {
        if (unitState == Params.UnitState.Fever ||
            unitState == Params.UnitState.Skill)
        {
            bl_InvincibleGet = true;
        }
        setUserState(Params.UnitState.Invincible);
        go_User.SetActive(true);
        fl_InvincibleTime = Time.fixedTime;
        // go_User is visible in even 0.1-second slots: at 0.25 seconds (int)(2.5) = 2 shows the
        // body, and at 0.15 seconds 1 hides it. Entering a tunnel ends the loop early.
        while (unitState == Params.UnitState.Invincible && (Time.fixedTime - fl_InvincibleTime) < fl_Time)
        {
            if (unitState != Params.UnitState.Skill && unitState != Params.UnitState.Fever && !bl_Tunnel)
            {
                yield return null;
                go_User.SetActive(((int)((Time.fixedTime - fl_InvincibleTime) / 0.1f) % 2 == 0));
            }
            else
            {
                break;
            }
        }
        go_User.SetActive(!bl_Tunnel);
        // Only an invincibility that is still current returns the runner to Normal; a state set
        // meanwhile by a stun, fever or skill is kept.
        if (unitState == Params.UnitState.Invincible)
        {
            setUserState(Params.UnitState.Normal);
            if (!bl_Tunnel)
            {
                onButtonActive(Params.ButtonActive.ActiveAll);
            }
        }
        bl_InvincibleGet = false;
    }

    /// <summary>
    /// Each entry is a two-element array of the running time and the MoveSort as an integer.
    /// </summary>
    void addMoveData(Params.MoveSort moveSort)
    {
        JArray ja_MoveData = new JArray();
        ja_MoveData.Add(fl_Time);
        ja_MoveData.Add((int)moveSort);

        ja_MoveList.Add(ja_MoveData);
    }

    public JArray getMoveList()
    {
        return ja_MoveList;
    }

    /// <summary>
    /// Produces compact JSON by removing Windows line breaks and all spaces from the indented
    /// output, for example [[1.52,3],[2.1,5]].
    /// </summary>
    public string getMoveData()
    {
        return ja_MoveList.ToString().Replace("\r\n", string.Empty).Replace(" ", string.Empty);
    }

    /// <summary>
    /// Loads the stats of the character at it_ChrOrder in it_ChrOrderList into stageData and then
    /// applies them through setUserData. An entry of -1 selects the Devilking. Fury, strength and
    /// power keep whatever stageData already holds.
    /// </summary>
    public void setUserChrData()
    {
        SaveData saveData = SaveData.Instance();
        int it_ChrSort = stageData.it_ChrOrderList[stageData.it_ChrOrder];
        if(it_ChrSort == -1)
        {
            stageData.it_UserChrIdx = -1;
            stageData.it_UserMaxSpeed = saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed + saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed;
            stageData.it_UserAccel = saveData.getUserDevilkingData().it_UserDevilkingAccel + saveData.getUserDevilkingData().it_UserDevilkingAddAccel;
            stageData.it_UserMana = saveData.getUserDevilkingData().it_UserDevilkingMana + saveData.getUserDevilkingData().it_UserDevilkingAddMana;
            stageData.it_UserAvoid = saveData.getUserDevilkingData().it_UserDevilkingAvoid + saveData.getUserDevilkingData().it_UserDevilkingAddAvoid;
            stageData.it_UserSkillIdx = saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx;
        }
        else
        {
            stageData.it_UserChrIdx = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_UserChrIdx;
            stageData.it_UserMaxSpeed = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_ChrMaxSpeed + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_UserChrAddMaxSpeed;
            stageData.it_UserAccel = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_ChrAccel + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_UserChrAddAccel;
            stageData.it_UserMana = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_ChrMana + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_UserChrAddMana;
            stageData.it_UserAvoid = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_ChrAvoid + saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_UserChrAddAvoid;
            stageData.it_UserSkillIdx = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrSort).it_ChrSkillIdx;
        }

        setUserData();
    }

    /// <summary>
    /// Spends mana for one skill-9 explosion: the full skill cost at position 0 and a fifth of it
    /// elsewhere. For example, a cost of 300 charges 60 away from 0. Mana is checked on a copy, so
    /// if the result would go below zero nothing is spent, no explosion is spawned and the skill
    /// finishes.
    /// </summary>
    public void makeSkill9Explode(int it_Pos)
    {
        int it_UseMana = it_Mana;
        if (it_Pos == 0)
        {
            it_UseMana -= Params.getSkillMana(it_SkillIdx);
            bl_Skill9Limit = false;
            if (!bl_Skill9Active)
            {
                FinishSkill();
            }
        }
        else
        {
            it_UseMana -= Params.getSkillMana(it_SkillIdx) / 5;
        }

        if (it_UseMana >= 0)
        {
            it_Mana = it_UseMana;
            GameObject go_InstObject = Instantiate(oj_Skill9Explode) as GameObject;
            // The parameter it_Pos shadows the lane field, so the lane is passed through getZPos.
            go_InstObject.GetComponent<Skill9ExplodeControl>().setData(transform.position, it_Pos, getZPos());
        }
        else
        {
            FinishSkill();
        }
    }

    public int getSkillIdx()
    {
        return it_SkillIdx;
    }

    public float getSkillTime()
    {
        return fl_SkillTime;
    }

    /// <summary>
    /// Boosts speed to 4 times max. The tunnel branch of FixedUpdate then divides it by 1.2 each
    /// step; for example, 16 falls to 13.33 after one step and reaches the 0.4 floor after about 20
    /// steps.
    /// </summary>
    public void TunnelMove()
    {
        v2_CurrentSpeed.x = fl_MaxSpeed * 4f;
    }

    public bool isTunnel()
    {
        return bl_Tunnel;
    }

    /// <summary>
    /// Callbacks through which the runner talks to its owner. CameraControl receives the trigger
    /// names "CameraZoomIn" and "CameraZoomOut".
    /// </summary>
    public delegate void CameraControl(string st_Trigger);
    public delegate void OnSkillEffect(int it_SkillIdx, int it_EffectState);
    public delegate void OnButtonActive(Params.ButtonActive buttonActive);
    public delegate void OnComboStop(Params.CrashSort crashSort);
    public delegate void OnUserStateChange(Params.UnitState unitState);
    public delegate void OnGetItem();
    public delegate void OnGetBonus(GameObject go_Bonus);
    public delegate void OnGetMoney(int it_MoneySort);

    public delegate void OnChangeChr();
}
