/*
 * Makes a construction object drop into place when the player enters this trigger. The contact
 * hides the alarm and this sprite and activates the object. FixedUpdate then lowers the object at
 * 100 units per second until it rests at a height derived from its scale, and enables its box
 * collider there. Stop freezes the drop.
 */
using UnityEngine;

public class ConstructionObstacleControl : MonoBehaviour {
    public GameObject Alarm;
    public Rigidbody rb_Object;

    private float fl_OffSet;
    
    private bool bl_Run = true;

    public ConstructionObstacleControl() {
    }

    private void Start () {
        // The resting height is half the z-scale times cos 45°, as for a box tilted 45°. A z-scale
        // of 2 gives 1 × 0.707 ≈ 0.707.
        fl_OffSet = rb_Object.transform.localScale.z / 2f * Mathf.Cos(45 * Mathf.Deg2Rad);
    }

    private void FixedUpdate() {
        if (bl_Run) {
            // The drop is applied through the transform, not through physics, and runs only while
            // the object is active.
            if (rb_Object.gameObject.activeSelf && rb_Object.transform.localPosition.y > fl_OffSet) {
                float fl_PosY = rb_Object.transform.localPosition.y - 100f * Time.fixedDeltaTime;
                // Clamping to exactly fl_OffSet is what lets the equality check below succeed,
                // which enables the collider.
                if (fl_PosY <= fl_OffSet) {
                    fl_PosY = fl_OffSet;
                }

                // The drop also pins x and z to 0 in the parent's space.
                rb_Object.transform.localPosition = new Vector3(0f, fl_PosY, 0f);
            }
            else {
                if (rb_Object.gameObject.activeSelf && rb_Object.transform.localPosition.y == fl_OffSet) {
                    rb_Object.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Only colliders tagged "User" start the drop. A repeat entry just sets the same states again.
    /// </summary>
    private void OnTriggerEnter(Collider col) {
        if (col.tag == "User") {
            Alarm.SetActive(false);
            rb_Object.gameObject.SetActive(true);
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void Run() {
        bl_Run = true;
    }

    public void Stop() {
        bl_Run = false;
    }
}
