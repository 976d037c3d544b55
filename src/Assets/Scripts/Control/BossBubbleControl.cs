/*
 * Places a bubble at a random spot near the player on one of the first three construction lanes.
 */
using UnityEngine;

public class BossBubbleControl : MonoBehaviour {

    private float fl_OffSet;

    private void Start() {

    }

    private void Update() {

    }

    private void Destroy() {
        Destroy(gameObject);
    }

    public void setData() {
        // The offset is half the z-scale times cos 45° times 10, e.g. a scale of 2 gives about
        // 7.07. It lifts y and shifts z by the same amount.
        fl_OffSet = (transform.localScale.z / 2) * Mathf.Cos(Mathf.PI / 4) * 10;
        float fl_XPos = GoToWorkManager.userControl.transform.localPosition.x + UnityEngine.Random.Range(-5f, 10f);
        float fl_ZPos = Params.fl_ConstructionObstacleZPosList[UnityEngine.Random.Range(0, 3)];
        transform.localPosition = new Vector3(fl_XPos, fl_OffSet, fl_ZPos + fl_OffSet);
    }
}
