/*
 * Places an effect sprite beside the user and, while GoToWorkManager.bl_Run is set, hands any
 * People or Monster collider it enters to that target's FeverCrash, unless the target already
 * reports a crash.
 */
using UnityEngine;

public class Skill9ExplodeControl : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// Each index step moves the sprite 1.5 further on x: user x 1, index 2 gives 1 + 2.44 + 3 =
    /// 6.44, with y fixed at 0.
    /// </summary>
    public void setData(Vector3 v3_UserPos, int it_Index, int it_ZPos)
    {
        // 유저 크기에 따라서 거리를 설정해야함.
        transform.position = new Vector3(v3_UserPos.x + 2.44f + it_Index * 1.5f, 0f, v3_UserPos.z);

        // Line주변에 적용해야지 Rendering애들이 깨지지 않습니다.
        GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_ZPos;
    }

    public void Finish()
    {
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        if (GoToWorkManager.bl_Run)
        {// 게임이 시작되었습니다.
            if (col.tag == "People")
            { // 부딪힌게 사람인 경우!
                PeopleControl peopleControl = col.GetComponent<PeopleControl>();
                // The isCrash check keeps a target already crashed from being crashed again.
                if (!peopleControl.isCrash())
                {
                    peopleControl.FeverCrash();
                }
            }
            else if (col.tag == "Monster")
            { // 부딪힌게 몬스터인 경우!
                MonsterControl monsterControl = col.GetComponent<MonsterControl>();
                if (!monsterControl.isCrash())
                {
                    monsterControl.FeverCrash();
                }
            }
        }
    }

    void OnTriggerStay(Collider col)
    {

    }

    void OnTriggerExit(Collider col)
    {
        
    }
}
