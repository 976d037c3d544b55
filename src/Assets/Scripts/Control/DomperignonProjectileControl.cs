/*
 * Moves a boss projectile, placed by setData at the boss's X in the user's current lane, leftward
 * each physics step while the run is on, until it rests at the target X.
 */
using UnityEngine;

public class DomperignonProjectileControl : MonoBehaviour {

    private float fl_TargetXPos;
    private float fl_ProjectileSpeed = 20f;

    private void FixedUpdate() {
        if (GoToWorkManager.bl_Run) {
            //목표 위치로 날아가서 떨어진다
            if (transform.localPosition.x > fl_TargetXPos) {
                float fl_PosX = transform.localPosition.x - fl_ProjectileSpeed * Time.fixedDeltaTime;
                // Clamp so the last step stops exactly on the target: at speed 20 and a 0.02 s
                // step it moves 0.4, so from 5.3 it lands on 5.0, not 4.9.
                if (fl_PosX <= fl_TargetXPos) {
                    fl_PosX = fl_TargetXPos;
                }
                transform.localPosition = new Vector3(fl_PosX, transform.localPosition.y, transform.localPosition.z);
            }
            //유저가 지나가면 제거
            if (GoToWorkManager.userControl.transform.localPosition.x - transform.localPosition.x > 20) {
                // Removed once the user is more than 20 units to its right.
                Destroy(gameObject);
            }
        }
    }

    public void setData(float fl_TargetXPos, DomperignonControl domperignonControl, Object oj_Projectile, Transform tf_Projectiles) {
        this.fl_TargetXPos = fl_TargetXPos;
        transform.localPosition = new Vector3(domperignonControl.transform.localPosition.x, 0, Params.fl_ZPosList[GoToWorkManager.userControl.getZPos()]);
    }
}
