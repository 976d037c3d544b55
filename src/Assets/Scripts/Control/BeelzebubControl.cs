/*
 * Runs the Beelzebub boss's attack loop. While the player is within 20 units on x and the run flag
 * is set, it marks one or two of three lanes, fires blasts on them a second later, then restarts
 * itself by name. The crash and remove callbacks stop that loop and reset every lane animator, and
 * the crash-after callback starts it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeelzebubControl : BossControl {

    public Animator[] am_BlastList;
    public Animator[] am_BlastSpellList;
    private ArrayList al_AttackList = new ArrayList();
    private static TransformControl.OnAttackEffectStart onAttackEffectStart;

    public override void LoadData(Params.Boss boss) {
        setOnAttackEffectStart(delegate() {
        });
        // Crash and remove stop the loop by its string name. This works because Attack is always
        // started with StartCoroutine("Attack"). Resetting to Initial clears any telegraph or
        // blast that is still mid-animation.
        setOnCrash(delegate() {
            StopCoroutine("Attack");
            al_AttackList.Clear();
            for (int i = 0; i < am_BlastList.Length; i++) {
                am_BlastList[i].SetTrigger("Initial");
            }
            for (int i = 0; i < am_BlastSpellList.Length; i++) {
                am_BlastSpellList[i].SetTrigger("Initial");
            }
        });
        setOnRemove(delegate() {
            StopCoroutine("Attack");
            al_AttackList.Clear();
            for (int i = 0; i < am_BlastList.Length; i++) {
                am_BlastList[i].SetTrigger("Initial");
            }
            for (int i = 0; i < am_BlastSpellList.Length; i++) {
                am_BlastSpellList[i].SetTrigger("Initial");
            }
        });
        setOnCrashAfter(delegate () {
            StartCoroutine("Attack");
        });
    }

    public override IEnumerator Attack() {
        if (Mathf.Abs(transform.position.x - GoToWorkManager.userControl.transform.position.x) <= 20 && GoToWorkManager.bl_Run) {
            ArrayList al_NewAttackList = new ArrayList();
            al_NewAttackList.Add(0);
            al_NewAttackList.Add(1);
            al_NewAttackList.Add(2);

            // The int overload of Range excludes its maximum, and the list always holds three
            // lanes here, so this picks 1 or 2 lanes to target.
            int it_AttackCount = UnityEngine.Random.Range(1, al_NewAttackList.Count > 1 ? 3 : 2);
            int[] it_NewAttackList = new int[it_AttackCount];

            if (it_AttackCount == 1) {
                it_NewAttackList[0] = GoToWorkManager.userControl.getZPos();
            } else if (it_AttackCount == 2) {
                // The first lane is always the player's. It is removed from the candidates so the
                // second pick is a different lane, e.g. a player on lane 1 leaves {0, 2}. Lane
                // values index both animator arrays, so each array needs at least three entries.
                it_NewAttackList[0] = GoToWorkManager.userControl.getZPos();
                al_NewAttackList.Remove(it_NewAttackList[0]);
                it_NewAttackList[1] = (int)al_NewAttackList[UnityEngine.Random.Range(0, al_NewAttackList.Count)];
            }

            for (int i = 0; i < it_NewAttackList.Length; i++) {
                am_BlastSpellList[it_NewAttackList[i]].SetTrigger("Alarm");
            }

            transformControl.AttackStart();
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < it_NewAttackList.Length; i++) {
                am_BlastSpellList[it_NewAttackList[i]].SetTrigger("Initial");
                am_BlastList[it_NewAttackList[i]].SetTrigger("Active");
                GetComponent<AudioControl>().PlayEffectSound(Params.AudioClip.BossBeelzebub);
            }
            // After the blasts there is a random pause of 0.2 s or 0.7 s before the next cycle.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 2) == 0 ? 0.2f : 0.7f);
        } else {
            // When the player is out of range or the run is paused, wait one frame and let the
            // restart below check again.
            yield return null;
        }
        // The next cycle is started as a new coroutine named "Attack", so StopCoroutine("Attack")
        // in the callbacks can still end it.
        StartCoroutine("Attack");
    }
}
