/*
 * While GoToWorkManager.bl_Run is set, trigger contact with a People or Monster object calls its
 * FeverCrash unless it already reports a crash.
 */
using UnityEngine;

public class ZombieSkill : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}

	/// <summary>
	/// The tag decides which control component is fetched.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (GoToWorkManager.bl_Run) {
			if (col.tag == "People") {
				PeopleControl pc = col.GetComponent<PeopleControl> ();
				if (!pc.isCrash ()) {
					pc.FeverCrash ();
				}
			} else if (col.tag == "Monster") {
				MonsterControl mc = col.GetComponent<MonsterControl> ();
				if (!mc.isCrash ()) {
					mc.FeverCrash ();
				}
			}
		}
	}

	void OnTriggerStay(Collider col){
		
	}

	void OnTriggerExit(Collider col){
		
	}
}
