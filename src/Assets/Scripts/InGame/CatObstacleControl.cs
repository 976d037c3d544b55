/*
 * Runs a cat obstacle in two phases from FixedUpdate. While it is not running, it watches the
 * player's distance and fires the bush animation once the player comes close. After Run or CatOut,
 * it slides the cat forward along local z until the cat reaches 4.8.
 */
using UnityEngine;

public class CatObstacleControl : MonoBehaviour {
    public Transform tf_Cat;
    public Transform tf_CatObstacle;

    private bool bl_Run;
    private bool bl_BushMove;

    public CatObstacleControl() {
    }

    private void Start() {
    }

    private void FixedUpdate() {
        if (bl_Run) {
            // The cat moves 2 units per second along z with y held at 0, so a 0.02 s fixed step
            // advances it 0.04.
            tf_Cat.localPosition = new Vector3(tf_Cat.localPosition.x, 0f, tf_Cat.localPosition.z + 2.0f * Time.fixedDeltaTime);

            if (tf_Cat.localPosition.z >= 4.8f) {
                bl_Run = false;
            }
        }
        else {
            if (!bl_BushMove) {
                // The trigger range is max speed times a random factor redrawn each tick. For
                // example, a max speed of 10 starts the bush once the obstacle is less than 5 to
                // 25 units ahead of the player.
                if (GoToWorkManager.userControl.transform.localPosition.x + GoToWorkManager.userControl.getMaxSpeed() * Random.Range(0.5f, 2.5f) > tf_CatObstacle.localPosition.x) {
                    CatBushMove();
                }
            }
        }
    }

    public void setData(float fl_PosX) {
        tf_CatObstacle.localPosition = new Vector3(fl_PosX, 0f, tf_CatObstacle.localPosition.z);
    }

    public void Run() {
        bl_Run = true;
    }

    public void Stop() {
        bl_Run = false;
    }
    
    public void CatBushMove() {
        // Setting this flag first stops FixedUpdate from firing the trigger again on later ticks.
        bl_BushMove = true;
        GetComponent<Animator>().SetTrigger("CatBushStart");
    }

    public void CatOut() {
        bl_Run = true;
    }
}
