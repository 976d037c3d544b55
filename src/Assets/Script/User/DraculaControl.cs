using UnityEngine;

public class DraculaControl : MonoBehaviour
{
    bool bl_ChangeZPos;

    Params.UnitState unitState;

    float fl_CurrentSpeed;
    int it_Pos = 1;
    float fl_OffSet;

    int it_CrashIndex;

    float fl_PositionX;
    float fl_StageX;

    float fl_DraculaMaxSpeed;

    float fl_SkillTime = -1;

    Crash crash;

    float fl_FeverTime;

    bool bl_DraculaRun;

    void Start()
    {
    }

    void FixedUpdate()
    {
        // Moves while either the shared GoToWorkManager run flag or this object's own run flag is
        // set, so Stop and Finish only halt it when the global flag is also off.
        if (GoToWorkManager.bl_Run || bl_DraculaRun)
        {
            // Keeps a world X separate from the shown position; the display subtracts the stage
            // offset last set by Stop.
            fl_PositionX += fl_DraculaMaxSpeed * Time.fixedDeltaTime;
            transform.localPosition = new Vector3(fl_PositionX - fl_StageX, transform.localPosition.y, Params.fl_ZPosList[it_Pos] + fl_OffSet+0.02f);

            AutoMove();

        }
        
    }

    public void setData(Crash crash)
    {
        this.crash = crash;
        // Half the Z scale, projected at 45 degrees and scaled by 10; a Z scale of 1 gives 0.5 ×
        // 0.7071 × 10 ≈ 3.54.
        fl_OffSet = transform.localScale.z / 2f * Mathf.Cos(Mathf.PI / 4) * 10;


        fl_PositionX = -5;
        // Runs 10% faster than the user's maximum speed, so a user maximum of 10 gives 11.
        fl_DraculaMaxSpeed = GoToWorkManager.userControl.getMaxSpeed() * 1.1f;
        transform.localPosition = new Vector3(fl_PositionX, fl_OffSet, Params.fl_ZPosList[it_Pos] + fl_OffSet);

        GetComponent<Animator>().SetTrigger("Run");
    }

    public void AutoMove()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "User")
        {
            bl_DraculaRun = false;
            // Requires setData to have stored the delegate first. Each contact with a "User"
            // collider passes the next index, starting at 0.
            crash(it_CrashIndex);
            it_CrashIndex++;
        }
    }

    void OnTriggerStay(Collider col)
    { }

    void OnTriggerExit(Collider col)
    {
    }

    public float getXPos()
    {
        return fl_PositionX;
    }

    public void ChangeMapPos()
    {
        transform.localPosition = new Vector3(fl_PositionX-fl_StageX, transform.localPosition.y, transform.localPosition.z);
    }

    public int getZPos()
    {
        return it_Pos;
    }

    public void UpZPos()
    {
        it_Pos++;
        // Clamps the lane index to the last entry of the Z position table.
        if (it_Pos > Params.fl_ZPosList.Length - 1)
        {
            it_Pos = Params.fl_ZPosList.Length - 1;
        }
    }

    public void DownZPos()
    {
        it_Pos--;
        // Clamps the lane index at the first lane.
        if (it_Pos < 0)
        {
            it_Pos = 0;
        }
    }
    
    public Params.UnitState getUnitState()
    {
        return unitState;
    }

    public void Run()
    {
        bl_DraculaRun = true;
    }

    public void Remove()
    {
        fl_DraculaMaxSpeed = 20f;
        GetComponent<Animator>().SetTrigger("Skill3");

    }

    void FinishSkill()
    {
        Destroy(gameObject);
    }

    public void setUserState(Params.UnitState unitState)
    {
        this.unitState = unitState;
    }

    public void Stop(float fl_StageX)
    {
        bl_DraculaRun = false;
        // Stores the stage offset that FixedUpdate and ChangeMapPos subtract from the world X.
        this.fl_StageX = fl_StageX;
    }

    public void Finish()
    {
        bl_DraculaRun = false;
    }

    public delegate void Crash(int it_CrashIndex);
}
