/*
 * Drives one obstacle on the running track, whose kind comes from Params.PeopleSort. A spawner
 * calls setData to choose its lane, speed and position, then setLineIndicator to create its lane
 * marker sprites, and may also call setMovePos, setSkill or setSkillMove. While
 * GoToWorkManager.bl_Run is set, each FixedUpdate moves it according to its state: walking left
 * toward the player, a knockback arc, a fever-crash flight, a stun hold or a skill drift. It then
 * gives the addFever reward once when the player passes it. Every kind except Bycicle is destroyed
 * when more than 20 units from the player. Update keeps the markers under it, and OnDestroy
 * removes them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PeopleControl : MonoBehaviour
{
    /// <summary>
    /// Callback invoked on a fever crash and on a Skill5 hit.
    /// </summary>
    public delegate void AddCombo();
    /// <summary>
    /// Callback receiving the fever amount: 6 for Bulldozer, 2 otherwise.
    /// </summary>
    public delegate void AddFever(int it_AddFever);

    /// <summary>
    /// Lane index used in Params.fl_ZPosList and Params.fl_IndicatorZposList, and as the suffix of
    /// the "Line" + n sorting layer.
    /// </summary>
    private int it_Pos = 0;
    /// <summary>
    /// Lane a WelshCorgi jumps to when the player comes within 8.5 units. It must be a valid index
    /// by then.
    /// </summary>
    private int it_MovePos;

    /// <summary>
    /// Knockback velocity: KnockBack sets X to four times the distance, and gravity subtracts 40
    /// per second from Y each step. Starting from Y = 5, it rises about 5²/(2·40) ≈ 0.31 units and
    /// lands after about 0.25 s.
    /// </summary>
    float fl_SpeedX;
    float fl_SpeedY = 5.0f;
    float fl_Gravity = 40f;

    Params.UserSort userSort;

    /// <summary>
    /// Gates trigger handling; set by Run, Stop and FinishStune.
    /// </summary>
    bool bl_Run = true;
    Params.UnitState unitState = Params.UnitState.Normal;
    /// <summary>
    /// Makes the pass reward one-time. The skill triggers also set it, so a skill-hit obstacle
    /// gives nothing when passed later.
    /// </summary>
    bool bl_AddFever = false;
    /// <summary>
    /// Counted down in the Skill state. The class never raises it above its initial 0, so the Skill
    /// state reverts to Normal on the first FixedUpdate spent in it.
    /// </summary>
    float fl_SkillTime = 0f;
    /// <summary>
    /// Once set, overrides every state, and isCrash returns true. Nothing in this class clears it.
    /// </summary>
    bool bl_FeverCrash = false;
    bool bl_KnockBack = false;
    bool bl_Crash;
    Params.PeopleSort peopleSort;
    AddFever addFever;
    AddCombo addCombo;

    Params.WeatherSort weatherSort;
    Params.Stage stage;

    /// <summary>
    /// Leftward walking speed, chosen by setData from the sort.
    /// </summary>
    float fl_PeopleSpeed;

    Transform tf_LineIndicator;
    Transform tf_LineIndicator2;

    /// <summary>
    /// Skill object kept beside this one by SkillMoveControl; only setSkillMove assigns it.
    /// </summary>
    GameObject go_Skill;

    /// <summary>
    /// True once a WelshCorgi has made its one lane switch.
    /// </summary>
    bool bl_Move = false;

    bool bl_SkillSet = false;

    float fl_WindSpeed;

    void Start()
    {
        // Reads fields that setData fills, so setData must run before Start, for example right
        // after Instantiate. Note the stage test here is "not SubWay", while the crash and stun
        // animations test "equals Ground".
        if (peopleSort == Params.PeopleSort.Human && weatherSort == Params.WeatherSort.Rain && stage != Params.Stage.SubWay)
        {
            GetComponent<Animator>().SetTrigger("RainWalk");
        }
    }

    void FixedUpdate()
    {

        if (GoToWorkManager.bl_Run)
        {
            if(peopleSort == Params.PeopleSort.Human)
            {
                // For a Human in the Normal state under Wind, the animation is re-triggered every
                // step from the wind's sign: WindWalk when it is positive, Walk otherwise.
                if (unitState == Params.UnitState.Normal)
                {
                    if (GoToWorkManager.weatherSort == Params.WeatherSort.Wind)
                    {
                        if (GoToWorkManager.fl_WindSpeed > 0)
                        {
                            GetComponent<Animator>().SetTrigger("WindWalk");
                        }
                        else
                        {
                            GetComponent<Animator>().SetTrigger("Walk");
                        }

                        fl_WindSpeed = GoToWorkManager.fl_WindSpeed;
                    };
                }
            }

            // Each state branch below fills these before the position is written.
            float fl_PosX = 0;
            float fl_PosY = 0;




            if (bl_FeverCrash)
            {
                // Flies up and right at 40 units/s in x and 20 in y, whatever the unit state.
                fl_PosX = transform.localPosition.x + 40f * Time.fixedDeltaTime;
                fl_PosY = transform.localPosition.y + 40f * Time.fixedDeltaTime / 2;
            }
            else
            {
                if (unitState == Params.UnitState.Normal)
                {
                    if (bl_KnockBack == true)
                    {
                        // A Slime holds its position for as long as the knockback flag stays set.
                        if (peopleSort != Params.PeopleSort.Slime)
                        {
                            fl_PosX = transform.localPosition.x + fl_SpeedX * Time.fixedDeltaTime;
                            fl_PosY = transform.localPosition.y + fl_SpeedY * Time.fixedDeltaTime;
                            fl_SpeedY -= fl_Gravity * Time.fixedDeltaTime;

                            // On landing, y is clamped to 0 and walking resumes on the next step.
                            if (fl_PosY <= 0)
                            {
                                fl_PosY = 0;
                                bl_KnockBack = false;
                            }
                        }
                        else
                        {
                            fl_PosX = transform.localPosition.x;
                            fl_PosY = transform.localPosition.y;
                        }
                    }
                    else
                    {
                        // Wind is subtracted from speed. For example, a Human at 2.2 with wind 1
                        // moves 1.2 units/s left, and with wind −1 it moves 3.2. Wind above the
                        // speed makes it drift right.
                        fl_PosX = transform.localPosition.x - (fl_PeopleSpeed - GoToWorkManager.fl_WindSpeed) * Time.fixedDeltaTime;
                        fl_PosY = 0;
                    }
                }
                else if (unitState == Params.UnitState.Stun)
                {
                    fl_PosX = transform.localPosition.x;
                    fl_PosY = 0;
                }
                else if (unitState == Params.UnitState.Skill)
                {
                    // Moves with the player's current x speed, so it keeps its distance from the
                    // player.
                    fl_PosX = transform.localPosition.x + GoToWorkManager.userControl.getCurrentSpeed().x * Time.fixedDeltaTime;
                    fl_PosY = 0;

                    fl_SkillTime -= Time.fixedDeltaTime;
                    if (fl_SkillTime < 0)
                    {
                        fl_SkillTime = 0;
                        setPeopleState(Params.UnitState.Normal);
                    }
                }
            }

            float fl_PosZ = transform.localPosition.z;

            if (peopleSort == Params.PeopleSort.WelshCorgi && bl_Move == false)
            {
                // The test is true whenever it is less than 8.5 units ahead of the player,
                // including when it is already behind. The switch updates it_Pos, z and the
                // sorting layer together.
                if (transform.localPosition.x - GoToWorkManager.userControl.transform.localPosition.x < 8.5f)
                {
                    bl_Move = true;
                    it_Pos = it_MovePos;
                    fl_PosZ = Params.fl_ZPosList[it_MovePos] + 0.01f;

                    SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sortingLayerName = "Line" + it_MovePos;
                    }
                }
            }

            transform.localPosition = new Vector3(fl_PosX, fl_PosY, fl_PosZ);

            // Runs after the position write so the skill object follows this step's position.
            SkillMoveControl();

            if (GoToWorkManager.bl_Run)
            {
                // Rewards fever once when the player has passed it while the player is Normal. If
                // the player is not Normal at that moment, the reward is checked again on later
                // steps.
                if (transform.localPosition.x < GoToWorkManager.userControl.transform.localPosition.x)
                {
                    if (GoToWorkManager.userControl.getUserState() == Params.UnitState.Normal)
                    {
                        if (bl_AddFever == false)
                        {
                            bl_AddFever = true;

                            if (peopleSort == Params.PeopleSort.Bulldozer)
                            {
                                addFever(6);
                            }
                            else
                            {
                                addFever(2);
                            }
                        }
                    }
                }
            }

            // Bycicle is exempt and is never removed by distance here. Every other kind is
            // destroyed at more than 20 units from the player, on either side.
            if (peopleSort != Params.PeopleSort.Bycicle)
            {
                if (Mathf.Abs(transform.localPosition.x - GoToWorkManager.userControl.transform.localPosition.x) > 20)
                {
                    Destroy(gameObject);
                }
            }
        }
        
    }

    private void Update()
    {
        if (GoToWorkManager.bl_Run)
        {
            // Markers are moved in Update, so they track every rendered frame. This assumes
            // setLineIndicator has already created them.
            LineIndicatorControl();
        }
    }

    /// <summary>
    /// Spawns 15 units ahead of the player. Bycicle and Bulldozer get speed 6; Giraffe, WelshCorgi
    /// and Elephant get 4.5; everything else gets 2.2.
    /// </summary>
    public void setData(Params.PeopleSort peopleSort, int it_ZPos, Params.WeatherSort weatherSort, Params.Stage stage,AddFever addFever,AddCombo addCombo)
    {
        this.addFever = addFever;
        this.addCombo = addCombo;
        this.peopleSort = peopleSort;
        it_Pos = it_ZPos;
        this.weatherSort = weatherSort;
        this.stage = stage;

        if (peopleSort == Params.PeopleSort.Bycicle)
        {
            fl_PeopleSpeed = 6;
        }
        else if (peopleSort == Params.PeopleSort.Bulldozer)
        {
            fl_PeopleSpeed = 6;
        }
        else if(peopleSort == Params.PeopleSort.Giraffe || peopleSort == Params.PeopleSort.WelshCorgi || peopleSort == Params.PeopleSort.Elephant)
        {
            fl_PeopleSpeed = 4.5f;
        }
        else
        {
            fl_PeopleSpeed = 2.2f;
        }

        // The z value is offset by +0.01 from the lane, while skill objects use −0.01, so the two
        // never share a depth.
        transform.localPosition = new Vector3(GoToWorkManager.userControl.transform.localPosition.x + 15, 0, Params.fl_ZPosList[it_Pos] + 0.01f);

        SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = "Line" + it_Pos;
        }
    }

    /// <summary>
    /// Like the other overload, but at a given x. Here only Giraffe and WelshCorgi get 4.5, so
    /// Elephant takes the 2.2 default.
    /// </summary>
    public void setData(Params.PeopleSort peopleSort,float fl_XPos, int it_ZPos, Params.WeatherSort weatherSort, Params.Stage stage, AddFever addFever, AddCombo addCombo)
    {
        this.addFever = addFever;
        this.addCombo = addCombo;
        this.peopleSort = peopleSort;
        it_Pos = it_ZPos;
        this.weatherSort = weatherSort;
        this.stage = stage;

        if (peopleSort == Params.PeopleSort.Bycicle)
        {
            fl_PeopleSpeed = 6;
        }
        else if (peopleSort == Params.PeopleSort.Bulldozer)
        {
            fl_PeopleSpeed = 6;
        }
        else if (peopleSort == Params.PeopleSort.Giraffe || peopleSort == Params.PeopleSort.WelshCorgi)
        {
            fl_PeopleSpeed = 4.5f;
        }
        else
        {
            fl_PeopleSpeed = 2.2f;
        }

        transform.localPosition = new Vector3(fl_XPos, 0, Params.fl_ZPosList[it_Pos] + 0.01f);

        SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = "Line" + it_Pos;
        }
    }

    public void setMovePos(int it_MovePos)
    {
        this.it_MovePos = it_MovePos;
    }

    public void setLineIndicator(UnityEngine.Object oj_LineIndicator, Transform tf_Parent)
    {
        // Depends on peopleSort, it_Pos and the position, so call it after setData. The marker is
        // parented to tf_Parent, not to this object, which is why OnDestroy removes it.
        tf_LineIndicator = (Instantiate(oj_LineIndicator) as GameObject).transform;
        tf_LineIndicator.SetParent(tf_Parent);

        tf_LineIndicator.localRotation = Quaternion.Euler(tf_LineIndicator.localRotation.eulerAngles + new Vector3(-180,180,0));
        tf_LineIndicator.GetComponent<SpriteRenderer>().color = new Color32(136,0,2,255);
        if(peopleSort == Params.PeopleSort.Bulldozer)
        {
            // A Bulldozer covers two lanes, so it gets a second marker on it_Pos + 1; that index
            // must exist in fl_IndicatorZposList.
            tf_LineIndicator2 = (Instantiate(oj_LineIndicator) as GameObject).transform;
            tf_LineIndicator2.SetParent(tf_Parent);

            tf_LineIndicator2.localRotation = Quaternion.Euler(tf_LineIndicator2.localRotation.eulerAngles + new Vector3(-180, 180, 0));
            tf_LineIndicator2.GetComponent<SpriteRenderer>().color = new Color32(136, 0, 2, 255);

            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 4, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
            tf_LineIndicator2.localPosition = new Vector3(transform.localPosition.x - 4.5f, 0.02f, Params.fl_IndicatorZposList[it_Pos + 1]);
        }
        else if(peopleSort == Params.PeopleSort.Bycicle)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 0.7f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if(peopleSort == Params.PeopleSort.Giraffe)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 1.5f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if (peopleSort == Params.PeopleSort.WelshCorgi)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if (peopleSort == Params.PeopleSort.Elephant)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x-1.75f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if (peopleSort == Params.PeopleSort.Slime)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x-1.3f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
    }

    public void LineIndicatorControl()
    {
        if (peopleSort == Params.PeopleSort.Bulldozer)
        {
            // Uses the same per-sort x offsets as setLineIndicator, so markers do not jump after
            // spawning.
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 4, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
            tf_LineIndicator2.localPosition = new Vector3(transform.localPosition.x - 4.5f, 0.02f, Params.fl_IndicatorZposList[it_Pos + 1]);
        }
        else if (peopleSort == Params.PeopleSort.Bycicle)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 0.7f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if (peopleSort == Params.PeopleSort.Giraffe)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 1.5f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if (peopleSort == Params.PeopleSort.WelshCorgi)
        {
            if(bl_Move == true)
            {
                // After the switch, it_Pos already equals it_MovePos, so both branches point at
                // the current lane.
                tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_MovePos]);
            }
            else
            {
                tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
            }
        }
        else if (peopleSort == Params.PeopleSort.Elephant)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 1.75f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else if (peopleSort == Params.PeopleSort.Slime)
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x - 1.3f, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
        else
        {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
    }

    public void setSkillMove(GameObject go_Skill)
    {
        // The sorting layer goes on the object's own SpriteRenderer, or on its first child's if it
        // has none, so it draws in this obstacle's lane.
        bl_SkillSet = true;

        this.go_Skill = go_Skill;

        if (go_Skill.transform.GetComponent<SpriteRenderer>() != null)
        {
            go_Skill.transform.GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }
        else
        {
            go_Skill.transform.GetChild(0).GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }

        SkillMoveControl();
    }

    /// <summary>
    /// Places the skill object once, without storing it, so unlike setSkillMove it does not follow
    /// afterwards.
    /// </summary>
    public void setSkill(GameObject go_Skill)
    {
        bl_SkillSet = true;

        if (go_Skill.transform.GetComponent<SpriteRenderer>() != null)
        {
            go_Skill.transform.GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }
        else
        {
            go_Skill.transform.GetChild(0).GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }

        go_Skill.transform.localPosition = new Vector3(transform.localPosition.x, 0, Params.fl_ZPosList[getZPos()] - 0.01f);
    }

    public bool isSkillSet()
    {
        return bl_SkillSet;
    }

    public void SkillMoveControl()
    {
        if(go_Skill != null)
        {
            go_Skill.transform.localPosition = new Vector3(transform.localPosition.x, 0, Params.fl_ZPosList[getZPos()] - 0.01f);
        }
    }

    public void OnDestroy()
    {
        // Markers live under a different parent, so they must be destroyed explicitly here.
        if (tf_LineIndicator != null)
        {
            Destroy(tf_LineIndicator.gameObject);
        }

        if(peopleSort == Params.PeopleSort.Bulldozer || peopleSort == Params.PeopleSort.Elephant)
        {
            if (tf_LineIndicator2 != null)
            {
                Destroy(tf_LineIndicator2.gameObject);
            }
        }
    }

    public int getZPos()
    {
        return it_Pos;
    }

    public void setData(Params.UserSort userSort)
    {
        this.userSort = userSort;
    }

    public void Run()
    {
        bl_Run = true;
    }

    public void Stop()
    {
        bl_Run = false;
    }

    public void KnockBack(float fl_Distance)
    {
        // The rain crash animation is used only on the Ground stage.
        if (peopleSort == Params.PeopleSort.Human && weatherSort == Params.WeatherSort.Rain && stage == Params.Stage.Ground)
        {
            GetComponent<Animator>().SetTrigger("RainCrash");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("Crash");
        }

        bl_KnockBack = true;

        fl_SpeedX = fl_Distance*4;
    }


    public void Crash()
    {
        // A Bulldozer is not knocked back but still counts as crashed. For any other kind,
        // KnockBack(1) gives fl_SpeedX 4, which pushes it about 1 unit right during the roughly
        // 0.25 s arc.
        if(peopleSort != Params.PeopleSort.Bulldozer)
        {
            KnockBack(1);
        }

        bl_Crash = true;
    }

    public void Remove()
    {
        Destroy(gameObject);
    }

    public void FeverCrash()
    {
        // Does nothing unless the player is running. Each successful call adds a combo, and it
        // requires an AudioControl on this same GameObject.
        if (GoToWorkManager.userControl.isRun() == true)
        {
            Run();
            bl_FeverCrash = true;


            if (peopleSort == Params.PeopleSort.Human && weatherSort == Params.WeatherSort.Rain && stage == Params.Stage.Ground)
            {
                GetComponent<Animator>().SetTrigger("RainCrash");
            }
            else
            {
                GetComponent<Animator>().SetTrigger("Crash");
            }

            GetComponent<AudioControl>().PlayEffectSound(Params.AudioClip.Hit);
            addCombo();
        }
        
    }

    public bool isCrash()
    {
        if(bl_Crash || bl_FeverCrash)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (bl_Run && GoToWorkManager.bl_Run)
        {
            // Every sort except Bulldozer is in this list, so a Bulldozer ignores Skill5. A listed
            // sort gives 2 fever and a combo, then is destroyed.
            if (col.tag == "Skill5")
            {
                if (getPeopleSort() == Params.PeopleSort.Human || getPeopleSort() == Params.PeopleSort.Bycicle || getPeopleSort() == Params.PeopleSort.Slime || getPeopleSort() == Params.PeopleSort.WelshCorgi || getPeopleSort() == Params.PeopleSort.Giraffe || getPeopleSort() == Params.PeopleSort.Elephant)
                {
                    bl_AddFever = true;

                    if (peopleSort == Params.PeopleSort.Bulldozer)
                    {
                        addFever(6);
                    }
                    else
                    {
                        addFever(2);
                    }

                    addCombo();
                    Destroy(gameObject);
                    // Destroy is deferred to the end of the frame, so this return keeps the Skill7
                    // check from also running.
                    return;
                }
            }

            if (col.tag == "Skill7")
            {
                // Set first, so the player passing this obstacle later does not add fever again.
                bl_AddFever = true;
                FeverCrash();
            }
        }
    }

    void OnTriggerStay(Collider col)
    {

    }

    void OnTriggerExit(Collider col)
    {

    }

    public void setPeopleState(Params.UnitState unitState)
    {
        this.unitState = unitState;
    }

    public Params.UnitState getPeopleState()
    {
        return unitState;
    }

    public Params.PeopleSort getPeopleSort()
    {
        return peopleSort;
    }

    public void Stun()
    {
        // FixedUpdate then holds its x. Only setPeopleState changes this state again, because
        // FinishStune re-enables only bl_Run.
        setPeopleState(Params.UnitState.Stun);

        if (peopleSort == Params.PeopleSort.Human && weatherSort == Params.WeatherSort.Rain && stage == Params.Stage.Ground)
        {
            GetComponent<Animator>().SetTrigger("RainStun");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("Stun");
        }
    }


    public void FinishStune()
    {
        bl_Run = true;
    }

    public void setPosition(float fl_PosX, int it_PosZ)
    {
        it_Pos = it_PosZ;

        // Unlike setData, no +0.01 is added to the lane z.
        transform.localPosition = new Vector3(fl_PosX, 0, Params.fl_ZPosList[it_Pos]);

        SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = "Line" + it_PosZ;
        }
    }
}
