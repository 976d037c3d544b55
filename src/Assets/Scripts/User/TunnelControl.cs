/*
 * A tunnel placed at an X and a lane index, with a crash flag nothing here clears.
 */
using UnityEngine;

public class TunnelControl : MonoBehaviour
{
    bool bl_Crash = false;

    //터널 위치 (스테이지 안의 X, 라인)
    public void setData(float fl_XPos, int it_ZPos)
    {
        transform.localPosition = new Vector3(fl_XPos, 0, Params.fl_ZPosList[it_ZPos]);
    }

    public bool isCrash()
    {
        return bl_Crash;
    }

    public void Crash()
    {
        bl_Crash = true;
    }
}
