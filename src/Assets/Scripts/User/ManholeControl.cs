using UnityEngine;

public class ManholeControl : MonoBehaviour
{
    //Dry: 마른 맨홀 (넘어짐), Splash: 물이 솟는 맨홀 (날아오름), Item: 튜토리얼 맨홀
    public enum ManholeSort { Dry, Splash, Item }

    /// <summary>
    /// Defaults to Splash until setManholeSort runs.
    /// </summary>
    ManholeSort manholeSort = ManholeSort.Splash;
    bool bl_Crash = false;

    //맨홀 위치 (스테이지 안의 X, 라인)
    public void setData(float fl_XPos, int it_ZPos)
    {
        transform.localPosition = new Vector3(fl_XPos, 0, Params.fl_ZPosList[it_ZPos]);
    }

    public void setManholeSort(ManholeSort manholeSort)
    {
        this.manholeSort = manholeSort;
    }

    /// <summary>
    /// Converted by underlying value, so this enum's order must match Params.ManholeSort.
    /// </summary>
    public Params.ManholeSort getMonholeSort()
    {
        return (Params.ManholeSort)manholeSort;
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
