/*
 * Drives the Domperignon boss. Each Attack run spawns two projectiles ahead of the player under
 * the shared projectile parent. Every return to rest after a hit starts another attack animation
 * through transformControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DomperignonControl : BossControl {

    private UnityEngine.Object oj_DomperignonProjectile;
    private float fl_ProectilePosX;

    public override void LoadData(Params.Boss boss) {
        // The prefab must be loaded here before Attack runs; it is also passed on to each
        // projectile.
        oj_DomperignonProjectile = Resources.Load(Params.getProjectilePath(boss));
        setOnCrashAfter(delegate () {
            transformControl.AttackStart();
        });
    }

    public override IEnumerator Attack() {
        GameObject go_DomperignonProjectile = Instantiate(oj_DomperignonProjectile, tf_Projectiles) as GameObject;
        // Targets the player's x plus 0.8 and 1.6 times the original max speed, e.g. x 50 and
        // speed 20 give 66 and 82.
        go_DomperignonProjectile.GetComponent<DomperignonProjectileControl>().setData(GoToWorkManager.userControl.transform.position.x + (GoToWorkManager.userControl.getOriginMaxSpeed() * 0.8f), this, oj_DomperignonProjectile, tf_Projectiles);

        go_DomperignonProjectile = Instantiate(oj_DomperignonProjectile, tf_Projectiles) as GameObject;
        go_DomperignonProjectile.GetComponent<DomperignonProjectileControl>().setData(GoToWorkManager.userControl.transform.position.x + (GoToWorkManager.userControl.getOriginMaxSpeed() * 1.6f), this, oj_DomperignonProjectile, tf_Projectiles);
        // Yields once and ends; this Attack does not restart itself.
        yield return null;
    }
}
