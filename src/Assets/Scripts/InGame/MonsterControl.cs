/*
 * Moves a lane-bound enemy toward the player and keeps its lane indicator and any attached skill
 * object beside it. It reports hits through fever and combo callbacks. setData must run first,
 * because it stores the lane and the callbacks that OnTriggerEnter, Crash and FeverCrash invoke.
 * Each fixed tick while GoToWorkManager.bl_Run is set, FixedUpdate picks a motion by state
 * (crashed, normal, or held by a skill) and drags the attached skill along. It destroys the unit
 * once it is more than 20 units from the player in x. Mosquitoes also hop to an adjacent lane
 * every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterControl : MonoBehaviour {
    public delegate void AddFever(int it_AddFever);
    public delegate void AddCombo();

    private Params.MonsterSort monsterSort;

    private int it_Pos;

    private Params.UserSort userSort;
    private Params.UnitState unitState;

    private bool bl_Run = true;
    private bool bl_Crash;
    private float fl_SkillTime;

    private AddFever addFever;
    private AddCombo addCombo;

    private Transform tf_LineIndicator;

    public void setData(Params.MonsterSort monsterSort, int it_Pos, AddFever addFever, AddCombo addCombo) {
        this.addFever = addFever;
        this.addCombo = addCombo;

        this.monsterSort = monsterSort;
        this.it_Pos = it_Pos;
        // The unit spawns 15 units ahead of the player, 0.02 above the lane's z.
        this.transform.localPosition = new Vector3(GoToWorkManager.userControl.transform.localPosition.x + 15.0f, 0f, Params.fl_ZPosList[it_Pos] + 0.02f);

        if (monsterSort == Params.MonsterSort.Mosquito) {
            // The coroutine is started by name, which MoveZPos reuses to restart itself after each
            // hop.
            StartCoroutine("MoveZPos");
        }

        SpriteRenderer sprite = transform.GetComponent<SpriteRenderer>();
        if (sprite != null) {
            sprite.sortingLayerName = "Line" + it_Pos;
        }
    }

    public void setLineIndicator(Object oj_LineIndicator, Transform tf_Parent) {
        tf_LineIndicator = (Instantiate(oj_LineIndicator) as GameObject).transform;
        tf_LineIndicator.SetParent(tf_Parent);
        // Adds −180° pitch and 180° yaw to the prefab's own rotation.
        tf_LineIndicator.localRotation = Quaternion.Euler(tf_LineIndicator.localRotation.eulerAngles + new Vector3(-180f, 180f, 0f));
        // The indicator uses its own z table, indexed by lane. LineIndicatorControl keeps its x in
        // step with the unit every Update.
        tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        tf_LineIndicator.GetComponent<SpriteRenderer>().color = new Color32(44, 93, 0, 255);
    }

    public void LineIndicatorControl() {
        if (tf_LineIndicator != null) {
            tf_LineIndicator.localPosition = new Vector3(transform.localPosition.x, 0.02f, Params.fl_IndicatorZposList[it_Pos]);
        }
    }

    GameObject go_Skill;
    bool bl_SkillSet;
    public void setSkillMove(GameObject go_Skill) {
        // Unlike setSkill, this keeps the reference, so FixedUpdate repositions the skill every
        // tick.
        bl_SkillSet = true;

        this.go_Skill = go_Skill;

        if (go_Skill.transform.GetComponent<SpriteRenderer>() != null) {
            // The skill takes this unit's lane sorting layer, on its own sprite or, failing that,
            // on its first child's.
            go_Skill.transform.GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }
        else {
            go_Skill.transform.GetChild(0).GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }

        SkillMoveControl();
    }

    public void setSkill(GameObject go_Skill) {
        bl_SkillSet = true;

        if (go_Skill.transform.GetComponent<SpriteRenderer>() != null) {
            go_Skill.transform.GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }
        else {
            go_Skill.transform.GetChild(0).GetComponent<SpriteRenderer>().transform.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_Pos;
        }

        // The skill is placed once at 0.01 below the lane's z, just behind the unit at +0.02.
        go_Skill.transform.localPosition = new Vector3(transform.localPosition.x, 0f, Params.fl_ZPosList[getZPos()] - 0.01f);
    }

    public bool isSkillSet() {
        return bl_SkillSet;
    }

    public void SkillMoveControl() {
        if (go_Skill != null) {
            go_Skill.transform.localPosition = new Vector3(transform.localPosition.x, 0f, Params.fl_ZPosList[getZPos()] - 0.01f);
        }
    }

    public void OnDestroy() {
        if (tf_LineIndicator != null) {
            // The indicator lives under another parent, so it must be destroyed explicitly here.
            Destroy(tf_LineIndicator.gameObject);
        }
    }

    private void Start () {
		
	}

    private void FixedUpdate() {
        if (GoToWorkManager.bl_Run) {
            float fl_PosX = 0f;
            float fl_PosY = 0f;

            if (bl_Crash) {
                // A crashed unit flies off at 40 units per second in x and rises at half that
                // rate, whatever its state.
                fl_PosX = transform.localPosition.x + 40f * Time.fixedDeltaTime;
                fl_PosY = transform.localPosition.y + (40f * Time.fixedDeltaTime) / 2.0f;
            }
            else if (unitState == Params.UnitState.Normal) {
                if (monsterSort == Params.MonsterSort.Skater) {
                    // Speeds are leftward and reduced by wind. With a wind of 1, a skater moves at
                    // 7 and others at 4 units per second.
                    fl_PosX = transform.localPosition.x - (8.0f - GoToWorkManager.fl_WindSpeed) * Time.fixedDeltaTime;
                }
                else {
                    fl_PosX = transform.localPosition.x - (5.0f - GoToWorkManager.fl_WindSpeed) * Time.fixedDeltaTime;
                }

                fl_PosY = transform.localPosition.y;
            }
            else if (unitState == Params.UnitState.Skill) {
                // Held in place at y 0 until fl_SkillTime drops below 0, then it returns to
                // Normal.
                fl_PosX = transform.localPosition.x;
                fl_PosY = 0.0f;

                fl_SkillTime -= Time.fixedDeltaTime;
                if (fl_SkillTime < 0f) {
                    fl_SkillTime = 0f;
                    setMonsterState(Params.UnitState.Normal);
                }
            }
            
            transform.localPosition = new Vector3(fl_PosX, fl_PosY, transform.localPosition.z);
            
            SkillMoveControl();

            // The distance is checked on either side of the player, so units left behind are also
            // removed.
            if (Mathf.Abs(transform.localPosition.x - GoToWorkManager.userControl.transform.localPosition.x) > 20f) {
                Destroy(gameObject);
            }
        }
    }

    private void Update() {
        if (GoToWorkManager.bl_Run) {
            LineIndicatorControl();
        }
    }

    private IEnumerator MoveZPos() {
        yield return new WaitForSeconds(0.5f);

        // The edge lanes always step inward. Middle lanes step ±1 at random, since Random.Range(0,
        // 2) yields 0 or 1.
        if (it_Pos == 0) {
            it_Pos = 1;
        }
        else if (it_Pos == Params.fl_ZPosList.Length - 1) {
            it_Pos = Params.fl_ZPosList.Length - 2;
        }
        else {
            it_Pos = it_Pos + (Random.Range(0, 2) == 0 ? -1 : 1);
        }

        transform.localPosition = new Vector3(transform.localPosition.x, 0, Params.fl_ZPosList[it_Pos] + 0.02f);

        SpriteRenderer sprite = transform.GetComponent<SpriteRenderer>();
        if (sprite != null) {
            sprite.sortingLayerName = "Line" + it_Pos;
        }

        // Restarting by name repeats the hop every 0.5 s for as long as the unit exists.
        StartCoroutine("MoveZPos");
    }

    public int getZPos() {
        return it_Pos;
    }

    public void setSort(Params.UserSort userSort) {
        this.userSort = userSort;
    }

    public void Run() {
        bl_Run = true;
    }

    public void Stop() {
        bl_Run = false;
    }

    private void OnTriggerEnter(Collider col) {
        // Both this unit's bl_Run and the global run flag must be set. Skill5 awards 6 fever plus
        // a combo and removes the unit, while Skill7 goes through FeverCrash.
        if (bl_Run && GoToWorkManager.bl_Run) {
            if (col.tag == "Skill5") {
                addFever(6);
                addCombo();

                Destroy(gameObject);
            }
            else if (col.tag == "Skill7") {
                FeverCrash();
            }
        }
    }

    private void OnTriggerStay(Collider col) {
        
    }

    private void OnTriggerExit(Collider col) {
    }

    public void setMonsterState(Params.UnitState unitState) {
        this.unitState = unitState;
    }

    public void Crash() {
        // A crash counts only while the player is running. bl_Crash switches FixedUpdate to the
        // fly-off motion.
        if (GoToWorkManager.userControl.isRun()) {
            Run();

            bl_Crash = true;

            addFever(6);
            addCombo();

            GetComponent<Animator>().SetTrigger("Crash");
        }
    }

    public void FeverCrash() {
        // Like Crash, but this awards no fever, only a combo, and plays the hit sound.
        if (GoToWorkManager.userControl.isRun()) {
            Run();

            bl_Crash = true;

            addCombo();

            GetComponent<Animator>().SetTrigger("Crash");
            GetComponent<AudioControl>().PlayEffectSound(Params.AudioClip.Hit);
        }
    }

    public bool isCrash() {
        return bl_Crash;
    }
}
