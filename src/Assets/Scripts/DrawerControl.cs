/*
 * Slides a UI panel by its own width or height along one axis and back, speeding up for the first
 * half of a move and slowing for the second. Move starts a run; each FixedUpdate adds 20 to a time
 * counter and sets the offset from the rest position saved in Start. When the counter reaches the
 * duration, the offset snaps to its end value, the open flag flips and movement stops.
 */
using UnityEngine;

public class DrawerControl : MonoBehaviour {
	
	/// <summary>
	/// Length of one open or close move, in the same units as the 20 added per fixed step.
	/// </summary>
	public int it_MiliSec;
	/// <summary>
	/// Elapsed time of the current move; reset to 0 when a move ends.
	/// </summary>
	public int it_Time;
	/// <summary>
	/// Only "left", "right", "top" and "bottom" do anything; "left" and "bottom" open toward
	/// positive x or y, the other two toward negative.
	/// </summary>
	public string st_Direction;

	private bool bl_Opened;
	private bool bl_Movable;
	private float fl_Width;
	private float fl_Height;
	private float fl_Acceleration;
	private float fl_StartX;
	private float fl_CurrentX;
	private float fl_StartY;
	private float fl_CurrentY;

	void Awake(){
		fl_Width = GetComponent<RectTransform> ().sizeDelta.x;
		fl_Height = GetComponent<RectTransform> ().sizeDelta.y;
		if (st_Direction == "left" || st_Direction == "right") {
			// Chosen so that speeding up for half the duration and braking for the other half
			// covers exactly the size: a·T²/4 = size. E.g. width 400, T 200 gives a = 0.04.
			fl_Acceleration = 4 * fl_Width / it_MiliSec / it_MiliSec;	
		} else if (st_Direction == "top" || st_Direction == "bottom") {
			fl_Acceleration = 4 * fl_Height / it_MiliSec / it_MiliSec;
		}
	}

	// Use this for initialization
	void Start () {
		// Rest position; offsets are added to it, so a closed drawer returns here.
		fl_StartX = transform.localPosition.x;
		fl_StartY = transform.localPosition.y;
	}

	void FixedUpdate () {
		if (bl_Movable) {

			it_Time += 20;

			if (st_Direction == "left") {
				if (!bl_Opened) {
					// Integer half of the duration; at width 400, T 200, t = 100 falls to the else
					// branch, giving 400 − 200 = 200, the midpoint.
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentX = fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentX = fl_Acceleration * it_MiliSec * it_MiliSec / 4 - fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					// The counter can overshoot when T is not a multiple of 20, so the offset is
					// snapped to the exact size here.
					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = true;
						fl_CurrentX = fl_Width;
						it_Time = 0;
					}
				} else {
					// Closing mirrors opening, starting from the full offset and falling to 0.
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentX = fl_Acceleration * it_MiliSec * it_MiliSec / 4 - fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentX = fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = false;
						fl_CurrentX = 0;
						it_Time = 0;
					}
				}
				transform.localPosition = new Vector2 (fl_StartX + fl_CurrentX, transform.localPosition.y);
			} else if (st_Direction == "right") {
				// Same curves with the sign flipped, moving toward negative x.
				if (!bl_Opened) {
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentX = -fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentX = -fl_Acceleration * it_MiliSec * it_MiliSec / 4 + fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = true;
						fl_CurrentX = -fl_Width;
						it_Time = 0;
					}
				} else {
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentX = -fl_Acceleration * it_MiliSec * it_MiliSec / 4 + fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentX = -fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = false;
						fl_CurrentX = 0;
						it_Time = 0;
					}
				}
				transform.localPosition = new Vector2 (fl_StartX + fl_CurrentX, transform.localPosition.y);
			} else if (st_Direction == "bottom") {
				if (!bl_Opened) {
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentY = fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentY = fl_Acceleration * it_MiliSec * it_MiliSec / 4 - fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = true;
						fl_CurrentY = fl_Height;
						it_Time = 0;
					}
				} else {
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentY = fl_Acceleration * it_MiliSec * it_MiliSec / 4 - fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentY = fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = false;
						fl_CurrentY = 0;
						it_Time = 0;
					}
				}
				transform.localPosition = new Vector2 (transform.localPosition.x, fl_StartY + fl_CurrentY);
			} else if (st_Direction == "top") {
				if (!bl_Opened) {
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentY = -fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentY = -fl_Acceleration * it_MiliSec * it_MiliSec / 4 + fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = true;
						fl_CurrentY = -fl_Height;
						it_Time = 0;
					}
				} else {
					if (it_Time < it_MiliSec / 2) {
						fl_CurrentY = -fl_Acceleration * it_MiliSec * it_MiliSec / 4 + fl_Acceleration * it_Time * it_Time / 2;
					} else {
						fl_CurrentY = -fl_Acceleration * (it_MiliSec - it_Time) * (it_MiliSec - it_Time) / 2;
					}

					if (it_Time >= it_MiliSec) {
						bl_Movable = false;
						bl_Opened = false;
						fl_CurrentY = 0;
						it_Time = 0;
					}
				}
				transform.localPosition = new Vector2 (transform.localPosition.x, fl_StartY + fl_CurrentY);
			}
		}
	}

	/// <summary>
	/// Starts a move opposite to the current state; calls while a move runs have no further effect.
	/// </summary>
	public void Move(){
		bl_Movable = true;
	}

	public bool isOpened(){
		return bl_Opened;
	}
}
