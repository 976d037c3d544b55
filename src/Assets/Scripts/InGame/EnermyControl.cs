/*
 * Runs a scripted opponent runner along a lane-based course. setData turns the given data into
 * speed, acceleration, fever and knockback factors, parses a JSON move list and tints the
 * reinforcement particles. On each physics step, while both its own run flag and
 * GoToWorkManager.bl_Run are set, RunUpdate first replays any due move-list entry through
 * AutoMove, then moves the runner forward by a rule chosen from its current state plus any jump
 * arc, places the transform relative to the stage offset and counts down fever time. unitState,
 * v2_CurrentSpeed and the fever timers are shared with the Stun and Skill coroutines, which also
 * change them. setData should run before Run, because max speed and acceleration stay zero until
 * it does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;


public class EnermyControl : MonoBehaviour {

    /// <summary>
    /// Its sorting layer is renamed to "Line" plus the lane index on every step, so the name label
    /// and image draw in the layer of the lane the runner is on.
    /// </summary>
    public Canvas canvas;

    public Text tx_Enermy;
    public Image im_Enermy;

    /// <summary>
    /// Both effects are switched on in setData; only this first one is switched off when the
    /// reinforcement is below the lowest tier.
    /// </summary>
    public ParticleSystem ps_ReinforceEffect;
    public ParticleSystem ps_ReinforceEffect2;

    private bool bl_ChangeZPos = false;
    

    /// <summary>
    /// Chooses the speed rule in RunUpdate; it is written by AutoMove, Fever, MiniFever, Stun,
    /// Skill and FeverActiveTime.
    /// </summary>
    private Params.UnitState unitState;


    /// <summary>
    /// Set in setData as 4 + (stat - 20) * 0.075; a stat of 40 gives 5.5.
    /// </summary>
    private float fl_MaxSpeed;
    private float fl_Accel;
    private float fl_Avoid;
    /// <summary>
    /// Set in setData as 1 + stat / 100 and multiplies fever durations; a stat of 50 gives 1.5, so
    /// a full fever lasts 4.5 seconds.
    /// </summary>
    private float fl_Fury;
    /// <summary>
    /// Set in setData as 1 - stat / 100 and scales crash knockback and stun length; a stat of 20
    /// gives 0.8, so BigCrash sets -4 and a stun lasts 0.8 seconds.
    /// </summary>
    private float fl_Strength;
    private int it_MaxMana;

    /// <summary>
    /// Forward speed used while in Skill state, written only by setSkillSpeed; several skills copy
    /// it into v2_CurrentSpeed.x when they end.
    /// </summary>
    private float fl_SkillSpeed;

    /// <summary>
    /// Resting height computed in setData; it is also added to the lane Z so the runner's depth
    /// matches its size.
    /// </summary>
    private float fl_OffSet;

    private float fl_InvincibleTime;

    /// <summary>
    /// The x part is forward speed; the y part is vertical jump speed and only matters while bl_Fly
    /// is set.
    /// </summary>
    private Vector2 v2_CurrentSpeed = new Vector2(); // 현재 스피드값을 가지고 있음.
    /// <summary>
    /// Index into Params.fl_ZPosList, kept within the list bounds by UpZPos and DownZPos.
    /// </summary>
    private int it_Pos = 1; // 기본적으로 두번째줄에 있에 있음.

    /// <summary>
    /// Set by Run and cleared by Stop and Finish; FixedUpdate also needs the manager's global run
    /// flag.
    /// </summary>
    private bool bl_Run = false;

    private bool bl_Fly = false; // 장애물을 뛰어넘는 상태인지에 대한 repository.

    /// <summary>
    /// Each entry is read as [time in seconds, MoveSort as int] and consumed in order through
    /// it_MoveIndex; it stays null when the data string is empty.
    /// </summary>
    private JArray ja_MoveList;
    private int it_MoveIndex = 0; // 이것은 고정된 행동을 하고 있을 때 다른 행동원칙을 만들어 주도록 함.

    /// <summary>
    /// Grows by speed times the fixed step and is never reset here.
    /// </summary>
    private float fl_PositionX; // 현재 내 위치에 대한 데이터를 저장하고 있음.
    /// <summary>
    /// Subtracted from fl_PositionX whenever the transform is placed, so the stored position does
    /// not depend on the stage.
    /// </summary>
    private float fl_StageX; // 스테이지 자체에서 간직해야될 Position임.

    // Fever시 관련 변수가 필요함.
    private float fl_FeverTime = 0f;
    /// <summary>
    /// A value of zero means that fever kind is not running.
    /// </summary>
    private float fl_MiniFeverTime = 0f;

    private float fl_SkillTime = -1f;

    /// <summary>
    /// Elapsed running time compared against move-list timestamps; it only advances while RunUpdate
    /// runs.
    /// </summary>
    private float fl_Time = 0f; // Time 자체 체크.

	// Use this for initialization
	void Start () {
        
	}

    /// <summary>
    /// Uses the fixed step so move timing and movement both advance by Time.fixedDeltaTime.
    /// </summary>
    private void FixedUpdate()
    {
        // bl_Run이라는 것은 내가 달려갈 수 있는 상태를 말함.
        // Start를 시작함.
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            RunUpdate();
        }
    }

    /// <summary>
    /// AutoMove runs first, so an entry that falls due changes speed in the same step. fl_Time is
    /// increased only at the end, so an entry stamped 0 fires on the first step.
    /// </summary>
    public void RunUpdate()
    {
        // 움직임.
        AutoMove(); // 알아서 자동으로 움직임.

        // Stays zero for any state no branch matches, so such a state does not move forward.
        float fl_UnitSpeedX = 0f;

        // A jump overrides the state rule: speed is fixed at 1.5 times max, or 3.75 times in
        // fever, and any crash knockback is overwritten.
        if (bl_Fly)
        {
            // Crash라는 상태가 되면 난이 뛰어 넘어갑니다.
            // 이때 난 속도 받은 그대로 가는데, 자유 낙하 상태에서 받는 것처럼 y값에 대한 gravity를 저장함.
            // gravity가 저장 되고 중력을 받아 fall down함.

            if (unitState == Params.UnitState.Fever)
            {
                // With a max speed of 4 this is 15 before wind.
                v2_CurrentSpeed.x = fl_MaxSpeed * 2.5f * 1.5f;
            }
            else
            {
                v2_CurrentSpeed.x = fl_MaxSpeed * 1.5f;
            }

            fl_UnitSpeedX = v2_CurrentSpeed.x + GoToWorkManager.fl_WindSpeed;
        }
        else if (unitState == Params.UnitState.Normal || unitState == Params.UnitState.Invincible)
        {
            // After a crash leaves speed negative, this brings it back at fl_Accel per second; a
            // -2 knockback with an acceleration of 4 reaches zero in 0.5 seconds.
            v2_CurrentSpeed.x += fl_Accel * Time.fixedDeltaTime; // 오른쪽으로만 가속을 받는다.

            if (v2_CurrentSpeed.x > fl_MaxSpeed)
            {
                v2_CurrentSpeed.x = fl_MaxSpeed;
            }
            fl_UnitSpeedX = v2_CurrentSpeed.x + GoToWorkManager.fl_WindSpeed;
        }
        else if(unitState == Params.UnitState.Fever)
        {
            // Fever sets a fixed 2.5 times max speed rather than accelerating to it.
            v2_CurrentSpeed.x = fl_MaxSpeed * 2.5f;

            fl_UnitSpeedX = v2_CurrentSpeed.x + GoToWorkManager.fl_WindSpeed;
        }
        else if (unitState == Params.UnitState.Skill)
        {
            // Skill movement ignores wind and leaves v2_CurrentSpeed.x unchanged, so normal
            // running later resumes from whatever the skill hands back.
            fl_UnitSpeedX = fl_SkillSpeed;
        }
        else if (unitState == Params.UnitState.Stun)
        {
            // Stun stops the runner completely, wind included.
            fl_UnitSpeedX = 0f;
        }

        fl_PositionX += fl_UnitSpeedX * Time.fixedDeltaTime;

        float fl_PositionY = 0f;

        if (bl_Fly)
        {
            // Vertical motion is integrated from the current transform height, not from a stored
            // value.
            fl_PositionY = transform.localPosition.y + v2_CurrentSpeed.y * Time.fixedDeltaTime;

            // On reaching the ground the height is clamped, vertical speed is cleared and the jump
            // ends.
            if (fl_PositionY < fl_OffSet)
            {
                fl_PositionY = fl_OffSet;
                v2_CurrentSpeed.y = 0f;
                bl_Fly = false;
            }
            else
            {
                // Gravity of 20 units per second squared is applied after the move, so the new
                // speed takes effect on the next step.
                v2_CurrentSpeed.y += -20f * Time.fixedDeltaTime;
            }
        }
        else
        {
            // On the ground the height is always the resting offset.
            fl_PositionY = fl_OffSet;
        }

        // 현재 자신의 라인 위치에 대한 값을 받음.
        float fl_UnitZ = Params.fl_ZPosList[this.it_Pos] + fl_OffSet + 0.02f;

        // 현재 라인 상에서 가장 앞에 있어야하는 오브젝트도 바꿔줘야합니다.

        // 사다리 타기 방식이기 때문에 우선순위 관련하여서도 같이 바꿔줌..
        canvas.sortingLayerName = "Line" + it_Pos;
        // Both effect renderers use the same lane layer as the canvas, so they stay drawn with the
        // runner when it changes lanes.
        ps_ReinforceEffect.GetComponent<ParticleSystemRenderer>().sortingLayerName = "Line" + it_Pos;
        ps_ReinforceEffect2.GetComponent<ParticleSystemRenderer>().sortingLayerName = "Line" + it_Pos;

        // X is placed relative to the stage offset; Y and Z come from the jump and lane values
        // above.
        transform.localPosition = new Vector3(fl_PositionX - fl_StageX, fl_PositionY, fl_UnitZ);

        // Fever Effect가 끝날 때까지
        FeverActiveTime(); // 피버타임에 대한 값임.

        fl_Time += Time.fixedDeltaTime;
    }

    /// <summary>
    /// Sets up stats, move script and visuals from the opponent data; it does not start running.
    /// </summary>
    public void setData(YourData yourData)
    {
        // Half the Z scale, times cos 45°, times 10; a Z scale of 1 gives about 3.54.
        fl_OffSet = (transform.localScale.z / 2f ) * Mathf.Cos(Mathf.PI / 4f) * 10f;
        // Places the runner at once with the current lane and stored X, before any step has run.
        transform.localPosition = new Vector3(fl_PositionX - fl_StageX, fl_OffSet, Params.fl_ZPosList[it_Pos] + fl_OffSet + 0.02f);

        JArray ja_MoveList = null;
        // An empty data string leaves the move list null, so AutoMove never fires.
        if (yourData.st_YourPVEData != string.Empty)
        {
            ja_MoveList = JArray.Parse(yourData.st_YourPVEData);
        }
        
        // 받아온 데이터를 세팅함.
        fl_MaxSpeed = 4f + (yourData.it_YourMaxSpeed - 20) * 0.075f;
        // Uses the same formula as max speed: a stat of 20 is the baseline 4, and each point above
        // or below shifts it by 0.075.
        fl_Accel = 4f + (yourData.it_YourAccel - 20) * 0.075f;
        fl_Fury = 1f + yourData.it_YourFury / 100f;
        fl_Strength = 1f - yourData.it_YourStrength / 100f;

        this.ja_MoveList = ja_MoveList;

        // 사진만 넣어줍니다!
        this.tx_Enermy.text = yourData.st_YourDevilkingName;
        // The sprite path comes from Params; the as-cast gives null when the loaded asset is not a
        // Sprite.
        im_Enermy.sprite = Resources.Load(Params.getEnermySkinPath(yourData), typeof(Sprite)) as Sprite;


        // Reinforce Value에 따르면 강화수치의 비율에 따라서 Effect단계를 다르게 한다.
        ps_ReinforceEffect.gameObject.SetActive(true);
        ps_ReinforceEffect2.gameObject.SetActive(true);

        // Tiers compare the bonus max speed against multiples of reinforce table entry [2][0],
        // checked from 5 times down so the highest tier reached wins; with an entry of 10 and a
        // bonus of 35 the 3-times branch runs. Only the gradient's end colour differs between
        // tiers; the second effect gets the same start colour in every tier.
        if (yourData.it_YourAddMaxSpeed >= Params.getChrReinforce(yourData.it_YourChrIdx)[2][0] * 5)
        {
            Gradient g = new Gradient();
            g.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 48), 0.1f), new GradientColorKey(new Color32(255, 0, 255, 48), 0.6f) };    // 이 부분이 이펙트 표면의 그라데이션 색상표현
            var ps_ReinforceEffect_colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;    // 파티클은 Start Color가 아니라 Color Over Lifetime을 사용함
            ps_ReinforceEffect_colorOverLifetime.color = g;

            var ps_ReinforceEffect2_main = ps_ReinforceEffect2.main;
            ps_ReinforceEffect2_main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));

        }
        else if (yourData.it_YourAddMaxSpeed >= Params.getChrReinforce(yourData.it_YourChrIdx)[2][0] * 4)
        {
            Gradient g = new Gradient();
            g.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 48), 0.1f), new GradientColorKey(new Color32(93, 0, 255, 48), 0.6f) };    // 이 부분이 이펙트 표면의 그라데이션 색상표현
            var ps_ReinforceEffect_colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;    // 파티클은 Start Color가 아니라 Color Over Lifetime을 사용함
            ps_ReinforceEffect_colorOverLifetime.color = g;


            var ps_ReinforceEffect2_main = ps_ReinforceEffect2.main;
            ps_ReinforceEffect2_main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if (yourData.it_YourAddMaxSpeed >= Params.getChrReinforce(yourData.it_YourChrIdx)[2][0] * 3)
        {
            Gradient g = new Gradient();
            g.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 48), 0.1f), new GradientColorKey(new Color32(0, 202, 255, 48), 0.6f) };    // 이 부분이 이펙트 표면의 그라데이션 색상표현
            var ps_ReinforceEffect_colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;    // 파티클은 Start Color가 아니라 Color Over Lifetime을 사용함
            ps_ReinforceEffect_colorOverLifetime.color = g;


            var ps_ReinforceEffect2_main = ps_ReinforceEffect2.main;
            ps_ReinforceEffect2_main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else if (yourData.it_YourAddMaxSpeed >= Params.getChrReinforce(yourData.it_YourChrIdx)[2][0] * 2)
        {
            Gradient g = new Gradient();
            g.colorKeys = new GradientColorKey[] { new GradientColorKey(new Color32(255, 207, 59, 48), 0.1f), new GradientColorKey(new Color32(255, 0, 0, 48), 0.6f) };    // 이 부분이 이펙트 표면의 그라데이션 색상표현
            var ps_ReinforceEffect_colorOverLifetime = ps_ReinforceEffect.colorOverLifetime;    // 파티클은 Start Color가 아니라 Color Over Lifetime을 사용함
            ps_ReinforceEffect_colorOverLifetime.color = g;


            var ps_ReinforceEffect2_main = ps_ReinforceEffect2.main;
            ps_ReinforceEffect2_main.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
        }
        else
        {
            // Below twice the entry, only the first effect is hidden; the second stays active with
            // its existing colours.
            ps_ReinforceEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles at most one entry per call, so several entries with the same timestamp fire on
    /// consecutive physics steps.
    /// </summary>
    public void AutoMove()
    {
        // Fires only when the list exists, entries remain and the elapsed time has reached the
        // next entry's timestamp.
        if (ja_MoveList != null && it_MoveIndex < ja_MoveList.Count && fl_Time >= (float)ja_MoveList[it_MoveIndex][0])
        {
            switch ((Params.MoveSort)(int)ja_MoveList[it_MoveIndex][1])
            {
                case Params.MoveSort.MoveDown:
                    DownZPos();
                    break;
                case Params.MoveSort.MoveUp:
                    UpZPos();
                    break;
                case Params.MoveSort.Crash:
                    Crash();
                    break;
                case Params.MoveSort.BigCrash:
                    BigCrash();
                    break;
                case Params.MoveSort.Fever:
                    Fever();
                    break;
                case Params.MoveSort.MiniFever:
                    MiniFever();
                    break;
                // Starts a jump with upward speed taken from Params.v2_ManholeSpeed.y; RunUpdate
                // then applies gravity until landing.
                case Params.MoveSort.Fly:
                    bl_Fly = true;
                    v2_CurrentSpeed.y = Params.v2_ManholeSpeed.y;
                    break;
                case Params.MoveSort.Stun:
                    // Started by name and not tracked, unlike skills, so nothing stops an earlier
                    // stun before a new one begins.
                    StartCoroutine("Stun");
                    break;
                case Params.MoveSort.BossHit:
                    // Cancels both fever timers and returns to Normal; a running skill coroutine
                    // is left alone.
                    this.fl_FeverTime = 0f;
                    this.fl_MiniFeverTime = 0f;
                    this.unitState = Params.UnitState.Normal;
                    break;
                case Params.MoveSort.Skill0: // 첫번째 스킬은 DJ지수 초고속 미사일스킬임.
                    // Any running skill is stopped first, so only one skill runs at a time and an
                    // old skill's ending cannot reset state in the middle of the new one.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill0));
                    break;
                case Params.MoveSort.Skill1: // 두번째 스킬은 에스더 빙의시스템임
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill1));
                    break;
                case Params.MoveSort.Skill2: // 세번째 스킬은 블러드 케인 업
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill2));
                    break;
                case Params.MoveSort.Skill3: // 네번째 스킬은 질투의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill3));
                    break;
                case Params.MoveSort.Skill4: // 다섯번째 스킬은 식욕의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill4));
                    break;
                case Params.MoveSort.Skill5: // 여섯번째 스킬은 탐욕의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill5));
                    break;

                case Params.MoveSort.Skill6: // 일곱번째 스킬은 물욕의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill6));
                    break;

                case Params.MoveSort.Skill7: // 여덟번째 스킬은 성욕의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill7));
                    break;
                case Params.MoveSort.Skill8_0: // 아홉번째 스킬은 수면의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill8_0));
                    break;
                case Params.MoveSort.Skill8_1: // 아홉번째 스킬은 수면의 표시.
                    if (ct_Skill != null)
                    {
                        StopCoroutine(ct_Skill);
                    }

                    ct_Skill = StartCoroutine(Skill(Params.MoveSort.Skill8_1));
                    break;
                // Handled inline with no coroutine; the runner stays in Skill state until a
                // Skill9_1 entry arrives.
                case Params.MoveSort.Skill9_0: // 열번째 스킬은 나태의 마력폭발
                    unitState = Params.UnitState.Skill;
                    setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                    break;
                case Params.MoveSort.Skill9_1:
                    // Normal running resumes from the skill speed, so acceleration continues from
                    // there up to max.
                    unitState = Params.UnitState.Normal;
                    v2_CurrentSpeed.x = fl_SkillSpeed;
                    break;
            }

            // Advances even for sort values that match no case, so an unknown entry is skipped.
            it_MoveIndex++;
        }
    }

    void OnTriggerStay(Collider col) // 해당 물체가 접촉하고 있는 물체가 있을때.
    {
    }

    void OnTriggerExit(Collider col) // 접촉을 끝낼때.
    {
    }

    /// <summary>
    /// Returns the stage-independent position, not the transform X.
    /// </summary>
    public float getXPos()
    {
        return fl_PositionX;
    }

    /// <summary>
    /// Re-applies X after fl_StageX has changed, keeping the current height and depth.
    /// </summary>
    public void ChangeMapPos()
    {
        // 맵이 변경되면서 처리해줘야하는 값에 대해서도 적용해줘야함.
        transform.localPosition = new Vector3(fl_PositionX - fl_StageX, this.transform.localPosition.y, this.transform.localPosition.z);
    }

    public int getZPos()
    {
        return it_Pos;
    }

    /// <summary>
    /// Moves one lane toward the end of the list and stays at the last index.
    /// </summary>
    public void UpZPos()
    {
        it_Pos++;

        // 갔을때 제한을 걸어줌.
        if (it_Pos > (Params.fl_ZPosList.Length - 1))
        {
            it_Pos = (Params.fl_ZPosList.Length - 1);
        }

    }

    /// <summary>
    /// Moves one lane toward index 0 and stays at 0.
    /// </summary>
    public void DownZPos()
    {
        it_Pos--;

        if (it_Pos < 0)
        {
            it_Pos = 0;
        }
    }

    /// <summary>
    /// Sets a backward speed; in Normal or Invincible state RunUpdate then accelerates forward
    /// again.
    /// </summary>
    public void Crash()
    {
        v2_CurrentSpeed.x = -2f * fl_Strength;
    }

    public void BigCrash()
    {
        v2_CurrentSpeed.x = -5f * fl_Strength;
    }

    /// <summary>
    /// Lasts 1 second times fl_Strength. On finishing it sets Normal without checking, which
    /// overwrites any fever or skill state entered in the meantime.
    /// </summary>
    public IEnumerator Stun()
    {
        unitState = Params.UnitState.Stun;

        v2_CurrentSpeed.x = 0f;

        yield return new WaitForSeconds(1f * fl_Strength);

        unitState = Params.UnitState.Normal;
    }

    /// <summary>
    /// Lasts 3 seconds times fl_Fury; the timer is counted down in FeverActiveTime.
    /// </summary>
    public void Fever()
    {
        unitState = Params.UnitState.Fever;
        fl_FeverTime = 3f * fl_Fury;
    }

    /// <summary>
    /// Shares the Fever state with a full fever and lasts 0.5 seconds times fl_Fury.
    /// </summary>
    public void MiniFever()
    {
        unitState = Params.UnitState.Fever;
        fl_MiniFeverTime = 0.5f * fl_Fury; 
    }

    /// <summary>
    /// Timers count down only in Fever state, so a fever interrupted by a skill or stun stays
    /// frozen until the next fever call resets it. The state returns to Normal only when both
    /// timers reach zero; with 3 and 0.5 seconds running, fever lasts the full 3.
    /// </summary>
    private void FeverActiveTime()
    {
        if (unitState == Params.UnitState.Fever)
        {
            if (this.fl_FeverTime != 0f)
            {
                fl_FeverTime -= Time.fixedDeltaTime;
                if (fl_FeverTime <= 0f)
                {
                    fl_FeverTime = 0f;
                }
            }

            if (this.fl_MiniFeverTime != 0f)
            {
                fl_MiniFeverTime -= Time.fixedDeltaTime;
                if (fl_MiniFeverTime <= 0f)
                {
                    fl_MiniFeverTime = 0f;
                }
            }


            if (fl_FeverTime == 0f && fl_MiniFeverTime == 0f)
            {
                unitState = Params.UnitState.Normal;
            }
        }
    }

    /// <summary>
    /// Handle of the running skill coroutine; it is cleared when the skill ends so AutoMove knows
    /// nothing needs stopping.
    /// </summary>
    Coroutine ct_Skill;
    /// <summary>
    /// Puts the runner in Skill state and steps fl_SkillSpeed through timed phases. At the end,
    /// most branches hand the last skill speed or zero to v2_CurrentSpeed.x before returning to
    /// Normal. For Skill0 the runner moves at 3/4 of max for 0.51 seconds, then resumes normal
    /// running from that speed.
    /// </summary>
    public IEnumerator Skill(Params.MoveSort moveSort)
    {
        unitState = Params.UnitState.Skill;

        switch (moveSort)
        {
            case Params.MoveSort.Skill0:
                setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                yield return new WaitForSeconds(0.51f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;
            // Runs at max for about 0.47 seconds, bursts at 8 times max for about 0.12 seconds,
            // holds still for 0.25 seconds, then resumes from a standstill.
            case Params.MoveSort.Skill1: // 레검이 둘러싸인 이후 처리.
                setSkillSpeed((int)Params.SkillSpeed.RunSpeed);
                yield return new WaitForSeconds(0.466666666f);
                setSkillSpeed((int)Params.SkillSpeed.ArroundInfiniteSpeed);
                yield return new WaitForSeconds(0.11666666666f);
                setSkillSpeed((int)Params.SkillSpeed.NotSpeed);
                yield return new WaitForSeconds(0.25f);
                v2_CurrentSpeed.x = 0f;
                break;
            case Params.MoveSort.Skill2:
                setSkillSpeed((int)Params.SkillSpeed.RunSpeed);
                yield return new WaitForSeconds(3f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;
            case Params.MoveSort.Skill3: // 질투의 레벨업효과
                setSkillSpeed((int)Params.SkillSpeed.AttackSpeed);
                yield return new WaitForSeconds(0.8333333333f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;
            case Params.MoveSort.Skill4: // 식욕의 발사모드
                setSkillSpeed((int)Params.SkillSpeed.CurrentSpeed);
                yield return new WaitForSeconds(0.8333333333f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;
            case Params.MoveSort.Skill5: // 욕심의 스퍼트
                setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                yield return new WaitForSeconds(0.5833333333f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;
            case Params.MoveSort.Skill6: // 물욕의 스퍼트.
                setSkillSpeed((int)Params.SkillSpeed.NotStrongRunSpeed);
                yield return new WaitForSeconds(0.5f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;
            case Params.MoveSort.Skill7: // 색욕의 스퍼트.
                setSkillSpeed((int)Params.SkillSpeed.NotSpeed);
                yield return new WaitForSeconds(0.5f);
                setSkillSpeed((int)Params.SkillSpeed.BaseSpeed);
                yield return new WaitForSeconds(0.75f);
                v2_CurrentSpeed.x = fl_SkillSpeed;
                break;

            case Params.MoveSort.Skill8_0: // 나태의 잠!
                setSkillSpeed((int)Params.SkillSpeed.RunSpeed);
                yield return new WaitForSeconds(0.466666666f);
                setSkillSpeed((int)Params.SkillSpeed.ArroundInfiniteSpeed);
                yield return new WaitForSeconds(0.11666666666f);
                setSkillSpeed((int)Params.SkillSpeed.NotSpeed);
                yield return new WaitForSeconds(0.41666666666f);
                v2_CurrentSpeed.x = 0f;
                break;
            case Params.MoveSort.Skill8_1: // 나태의 잠!
                setSkillSpeed((int)Params.SkillSpeed.NotSpeed);
                yield return new WaitForSeconds(0.6666666666f);
                v2_CurrentSpeed.x = 0f;
                break;
            // Waits one frame so any other sort still ends in Normal state.
            default:
                yield return null;
                break;
        }

        unitState = Params.UnitState.Normal;
        ct_Skill = null;
    }

    /// <summary>
    /// Takes the int value of a Params.SkillSpeed member and maps it to a speed through the
    /// numbered cases; an unmatched value keeps the previous fl_SkillSpeed.
    /// </summary>
    private void setSkillSpeed(int it_SkillSpeedSort)
    {
        switch (it_SkillSpeedSort) // 스킬스피드 속도는 Acceleration 값과 동일하게 적용함.
        {
            case 0: // Skill 속도 NotSpeed.
                fl_SkillSpeed = 0f;
                break;
            case 1: // Skill 속도 RunSpeed.
                fl_SkillSpeed = fl_MaxSpeed;
                break;
            case 2: // Skill 속도 ArroundInfiniteSpeed
                fl_SkillSpeed = fl_MaxSpeed * 8f;
                break;
            case 3: // Skill 속도 NotStrongRunSpeed
                // With a max speed of 4 this gives 3.
                fl_SkillSpeed = fl_MaxSpeed * 3f / 4f;
                break;
            case 4: // Skill 속도 AttackSpeed
                fl_SkillSpeed = fl_MaxSpeed * 4f / 5f;
                break;
            case 5: // Skill 속도 CurrentSpeed
                // Copies the current forward speed, so the skill keeps the runner's pace from when
                // it started.
                fl_SkillSpeed = v2_CurrentSpeed.x;
                break;
            case 6: // Skill 속도 BaseSpeed
                fl_SkillSpeed = fl_MaxSpeed * 1.5f;
                break;
            default:
                break;
        }
    }

    public Params.UnitState getUnitState()
    {
        return unitState;
    }

    public void Run()
    {
        bl_Run = true;
    }

    /// <summary>
    /// Only stores the stage X; the transform picks it up on the next ChangeMapPos or RunUpdate.
    /// </summary>
    public void Stop(float fl_StageX)
    {
        bl_Run = false;
        this.fl_StageX = fl_StageX;
    }

    public void Finish()
    {
        bl_Run = false;
    }
}
