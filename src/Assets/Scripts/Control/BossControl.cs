/*
 * Holds the boss behaviour shared by concrete bosses, which supply LoadData and the Attack
 * coroutine. setData stores the run configuration, calls LoadData so the subclass can register
 * callbacks on transformControl, and places the boss at its start x in lane it_Pos. It then either
 * attacks at once or waits for the intro dialog and the Transform animation. Crash takes damage
 * from the player and makes the boss invincible while FixedUpdate slides it forward to its next
 * rest position, then fires onCrashAfter. Movement and per-step callbacks pause while
 * GoToWorkManager.bl_Run is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BossControl : MonoBehaviour {

    public TransformControl transformControl;
    private float fl_BossSpeed;
    private float fl_BossAccel;
    protected Params.Boss boss;

    /// <summary>
    /// Lane index into Params.fl_ZPosList that sets the boss's z position; getZPos returns it.
    /// </summary>
    private int it_Pos = 1;
    private int it_BossHP = 5;
    /// <summary>
    /// Counts hits survived. The boss's rest x is fl_BossStartXPos + it_BossPos *
    /// fl_CrashMoveDistanceX.
    /// </summary>
    private int it_BossPos;
    private float fl_BossStartXPos;
    private float fl_CrashMoveDistanceX;
    private bool bl_CrashMotion = true;
    private bool bl_Transform = true;
    private object oj_Dialog;
    private Params.UnitState unitState = Params.UnitState.Normal;

    private OnFixedUpdate onFixedUpdate;
    private CameraControl cameraControl;
    private UIControl uiControl;
    private BossDie bossDie;

    /// <summary>
    /// When true, HP reaching zero neither kills the boss nor stops the movement after a hit.
    /// </summary>
    private bool bl_BossInfinity = false;

    public OnCrashAfter onCrashAfter;
    public Transform tf_Projectiles;

    private void Start() {
        oj_Dialog = Resources.Load("Prefabs/UIs/Dialog");
    }

    private void FixedUpdate() {
        if (GoToWorkManager.bl_Run) {
            // Movement only runs while the boss is invincible after a hit. A dead boss that is not
            // infinite has HP 0 and is skipped here.
            if (bl_BossInfinity || it_BossHP != 0) {
                if (unitState == Params.UnitState.Invincible) {
                    // Moves 80 units per second, e.g. 1.6 units per step at a fixedDeltaTime of
                    // 0.02.
                    transform.localPosition = new Vector3(transform.localPosition.x + 80 * Time.fixedDeltaTime, transform.localPosition.y, Params.fl_ZPosList[it_Pos]);

                    // Stops at the next rest x and snaps to it to remove any overshoot, e.g. a
                    // start of 100, a distance of 30 and two hits give 160. Returning to Normal
                    // lets Crash count hits again.
                    if (transform.localPosition.x >= fl_BossStartXPos + (it_BossPos * fl_CrashMoveDistanceX)) {
                        transform.localPosition = new Vector3(fl_BossStartXPos + (it_BossPos * fl_CrashMoveDistanceX), transform.localPosition.y, Params.fl_ZPosList[it_Pos]);
                        unitState = Params.UnitState.Normal;
                        if (onCrashAfter != null) {
                            onCrashAfter();
                        }
                    }
                }
            }
            if (onFixedUpdate != null) {
                onFixedUpdate();
            }
        }
    }

    public void setData(
        bool bl_BossInfinity,
        Params.Boss boss, int it_BossHP, float fl_BossStartXPos, float fl_CrashMoveDistanceX, 
        bool bl_Transform, Transform tf_Projectile,
        CameraControl cameraControl, UIControl uiControl, 
        BossDie bossDie) {

        this.bl_BossInfinity = bl_BossInfinity;

        this.cameraControl = cameraControl;
        this.uiControl = uiControl;
        this.boss = boss;
        fl_BossSpeed = GoToWorkManager.userControl.getMaxSpeed() / 4 * 3;
        fl_BossAccel = fl_BossSpeed * 1.5f * Time.fixedDeltaTime;
        this.it_BossHP = it_BossHP;
        this.fl_BossStartXPos = fl_BossStartXPos;
        this.fl_CrashMoveDistanceX = fl_CrashMoveDistanceX;
        this.bl_Transform = bl_Transform;
        this.bossDie = bossDie;
        // Found before LoadData runs so subclasses can parent their projectiles to it.
        tf_Projectiles = GameObject.Find("Projectiles").transform;

        // transformControl must already be assigned, since the subclass registers its callbacks on
        // it here.
        LoadData(boss);

        transform.localPosition = new Vector3(fl_BossStartXPos, 0, Params.fl_ZPosList[it_Pos]);

        // Without the transform intro the Attack coroutine starts immediately; otherwise
        // TransformFinish starts it.
        if (!bl_Transform) {
            GetComponent<Animator>().SetTrigger("Attack");
            StartCoroutine("Attack");
        }
    }

    public void setOnFixedUpdate(OnFixedUpdate onFixedUpdate) {
        // Handlers are added with +=, so each call stacks another handler. The setters below do
        // the same on transformControl's events.
        this.onFixedUpdate += onFixedUpdate;
    }

    public delegate void OnFixedUpdate();

    public void setOnAttackStart(TransformControl.OnAttackStart onAttackStart) {
        transformControl.onAttackStart += onAttackStart;
    }

    public void setOnAttackEffectStart(TransformControl.OnAttackEffectStart onAttackEffectStart) {
        transformControl.onAttackEffectStart += onAttackEffectStart;
    }

    public void setOnAttackEffectFinish(TransformControl.OnAttackEffectFinish onAttackEffectFinish) {
        transformControl.onAttackEffectFinish += onAttackEffectFinish;
    }

    public void setOnAttackFinish(TransformControl.OnAttackFinish onAttackFinish) {
        transformControl.onAttackFinish += onAttackFinish;
    }

    public void setOnCrash(TransformControl.OnCrash onCrash) {
        transformControl.onCrash += onCrash;
    }

    public void setOnRemove(TransformControl.OnRemove onRemove) {
        transformControl.onRemove += onRemove;
    }

    public delegate void OnCrashAfter();
    public void setOnCrashAfter(OnCrashAfter onCrashAfter) {
        this.onCrashAfter += onCrashAfter;
    }

    /// <summary>
    /// Starts attacking. For two specific rank and EXE pairs in the save data, it zooms in and
    /// shows a dialog that zooms back out when closed. In every other case it zooms out at once.
    /// cameraControl must be set before this runs.
    /// </summary>
    private void TransformFinish() {
        StartCoroutine("Attack");
        if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank == 1
            && SaveData.Instance().getUserDevilkingData().it_UserDevilkingEXE == 300) {
            cameraControl("CameraBossZoom");
            GameObject go_Dialog = Instantiate(oj_Dialog as GameObject) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 4, delegate () {
                cameraControl("CameraBossZoomOut");
            });
        } else if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank == 3
            && SaveData.Instance().getUserDevilkingData().it_UserDevilkingEXE == 700) {
            cameraControl("CameraBossZoom");
            GameObject go_Dialog = Instantiate(oj_Dialog as GameObject) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 8, delegate () {
                cameraControl("CameraBossZoomOut");
            });
        } else {
            cameraControl("CameraBossZoomOut");
        }
    }

    public int getZPos() {
        return it_Pos;
    }

    public void InitialSpeach() {
        // Each dialog's close callback starts the transformation. A boss value not listed below
        // still gets a dialog instantiated, but SetData is not called on it.
        GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;

        if (boss == Params.Boss.AbilityBoost) {
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 3, delegate () {
                TransformStart();
            });
        } else if (boss == Params.Boss.Beelzebub) {
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State8, false, 0, delegate () {
                TransformStart();
            });
        } else if (boss == Params.Boss.Poseidon) {
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 7, delegate () {
                TransformStart();
            });
        } else if (boss == Params.Boss.Guardian) {
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 5, delegate () {
                TransformStart();
            });
        }  else if (boss == Params.Boss.Domperignon) {
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 13, delegate () {
                TransformStart();
            });
        }
    }

    public void TransformStart() {
        GetComponent<Animator>().SetTrigger("Transform");
        cameraControl("CameraBossShake");
    }

    public void Run() {
        GoToWorkManager.bl_Run = true;
    }

    public void Stop() {
        GoToWorkManager.bl_Run = false;
    }

    public void SetCrashMotion(bool bl_Enable) {
        this.bl_CrashMotion = bl_Enable;
    }

    public void Crash() {
        // Only hits in Normal state count, so hits during the invincible slide are ignored.
        if (unitState == Params.UnitState.Normal) {
            // Damage equals the player's power, e.g. HP 5 with power 2 goes 3, 1, -1 and dies on
            // the third hit.
            it_BossHP -= GoToWorkManager.userControl.getPower();
            if (uiControl != null) {
                uiControl("BossHP");
            }
            unitState = Params.UnitState.Invincible;
            // On death HP is clamped to 0 and unitState stays Invincible, so FixedUpdate and Crash
            // no longer act.
            if (it_BossHP <= 0 && (!bl_BossInfinity)) {
                it_BossHP = 0;
                transformControl.Remove();
                bossDie();
            } else {
                // Advancing the rest index sets the target that FixedUpdate moves toward.
                // SetCrashMotion(false) skips only the crash animation, not this movement.
                it_BossPos++;
                if (bl_CrashMotion) {
                    transformControl.Crash();
                }
            }
        }
    }

    public Params.UnitState getBossState() {
        return unitState;
    }

    public void EnableBigAttack() {
    }

    private void OnTriggerStay(Collider col) {
    }

    private void OnTriggerExit(Collider col) {
    }

    public int getBossHP() {
        return it_BossHP;
    }

    public void Destroy() {
        Destroy(gameObject);
    }

    /// <summary>
    /// True during the slide after a hit.
    /// </summary>
    public bool isCrash() {
        return unitState == Params.UnitState.Invincible;
    }

    public abstract void LoadData(Params.Boss boss);

    public abstract IEnumerator Attack();

    public delegate void CameraControl(string st_Trigger);
    public delegate void UIControl(string st_Trigger);
    public delegate void BossDie();
}
