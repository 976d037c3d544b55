/*
 * Drops a rock onto a lane, with a shadow that grows as the rock nears the ground. A setData
 * overload must run first to set the start height and place the rock. FixedUpdate then lowers it
 * at fl_Gravity units per second and scales the shadow by how far it has fallen. On landing, it
 * fires the Attack animation and enables the hit collider. Remove destroys the whole object.
 */
using UnityEngine;

public class FallingRockControl : MonoBehaviour {
    public GameObject go_Collider;
    public Transform tf_Rock;
    public Transform tf_Shadow;

    private float fl_Height;
    private float fl_Distance = 5.0f;
    private float fl_Gravity = 30f;

    public FallingRockControl() {
    }

    private void Start() {
    }

    private void FixedUpdate() {
        // Once the rock reaches y 0, this check fails, so the landing code runs only on the tick
        // that crosses the ground.
        if (tf_Rock.localPosition.y > 0f) {
            tf_Rock.localPosition -= new Vector3(0f, fl_Gravity * Time.fixedDeltaTime, 0f);

            if (tf_Rock.localPosition.y <= 0f) {
                tf_Rock.localPosition = new Vector3(0f, 0f, -0.5f);

                GetComponent<Animator>().SetTrigger("Attack");
                go_Collider.SetActive(true);
            }

            // The shadow scale is 1 − y / fl_Height. With a height of 10 and the rock at y 5 it is
            // 0.5, and it grows to 1 at the ground.
            tf_Shadow.localScale = new Vector3(1.0f - (1.0f / fl_Height) * tf_Rock.localPosition.y, 1.0f - (1.0f / fl_Height) * tf_Rock.localPosition.y, 1f);
        }
    }

    public void setData() {
        // The fall takes fl_Height / fl_Gravity = fl_Distance / speed seconds, which equals the
        // player's travel time over fl_Distance. At a speed of 15, the height is 5 × 30 / 15 = 10,
        // and the fall takes 1/3 s.
        fl_Height = fl_Distance * fl_Gravity / GoToWorkManager.userControl.getCurrentSpeed().x;

        // This overload drops the rock at the player's current x in the player's lane. The 0.02
        // offset puts it just above the lane's z.
        transform.localPosition = new Vector3(GoToWorkManager.userControl.transform.localPosition.x, 0, Params.fl_ZPosList[GoToWorkManager.userControl.getZPos()] + 0.02f);
        tf_Rock.localPosition = new Vector3(0f, fl_Height, -0.5f);
    }

    public void setData(int it_ZPos) {
        fl_Height = fl_Distance * fl_Gravity / GoToWorkManager.userControl.getCurrentSpeed().x;

        // Placing the rock fl_Distance ahead makes it land as the player arrives, if the speed
        // stays unchanged.
        transform.localPosition = new Vector3(GoToWorkManager.userControl.transform.localPosition.x + fl_Distance, 0, Params.fl_ZPosList[it_ZPos] + 0.02f);
        tf_Rock.localPosition = new Vector3(0f, fl_Height, -0.5f);

        tf_Rock.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_ZPos;
    }

    public void setData(float fl_Pos, int it_ZPos) {
        // A fixed height of 10 gives a fall time of 10 / 30 ≈ 0.33 s, regardless of the player's
        // speed.
        fl_Height = 10f;

        transform.localPosition = new Vector3(fl_Pos, 0, Params.fl_ZPosList[it_ZPos] + 0.02f);
        tf_Rock.localPosition = new Vector3(0f, fl_Height, -0.5f);

        tf_Rock.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_ZPos;
    }

    public void Remove() {
        Destroy(gameObject);
    }
}
