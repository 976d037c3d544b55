/*
 * Each frame, pins a tunnel effect to the player's x and lane. It scales the effect's first child
 * by current speed relative to max speed. The sorting layer is set once, in Start, from the
 * player's lane at that time.
 */
using UnityEngine;

public class TunnelMoveControl : MonoBehaviour {
    public TunnelMoveControl() {
    }

    private void Start () {
        this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Line" + GoToWorkManager.userControl.getZPos();
    }
	
	private void Update () {
        transform.localPosition = new Vector3(GoToWorkManager.userControl.getXPos(), 0, Params.fl_ConstructionObstacleZPosList[GoToWorkManager.userControl.getZPos()]);

        float fl_Speed = GoToWorkManager.userControl.getCurrentSpeed().x;
        // The scale runs from 0.5 when stopped to 1 at max speed. Half of max speed gives 0.5 +
        // 0.25 = 0.75.
        float fl_Scale = 0.5f + ((fl_Speed / GoToWorkManager.userControl.getMaxSpeed()) / 2.0f);

        this.transform.GetChild(0).localScale = new Vector3(fl_Scale, fl_Scale, fl_Scale);
    }
}
