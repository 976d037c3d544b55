/*
 * A bonus pickup placed at an X and a lane index into Params.fl_ZPosList.
 */
using UnityEngine;

public class BonusControl : MonoBehaviour
{
    bool bl_Get = false;

    //보너스 위치 (스테이지 안의 X, 라인)
    public void setData(float fl_XPos, int it_ZPos)
    {
        transform.localPosition = new Vector3(fl_XPos, 0, Params.fl_ZPosList[it_ZPos]);
    }

    public bool isGet()
    {
        return bl_Get;
    }

    public void GetItem()
    {
        // Set before Destroy, which Unity carries out at frame end.
        bl_Get = true;
        Destroy(gameObject);
    }
}
