/*
 * A money pickup that keeps the money sort given to setData and, unlike the other pickups, takes
 * its height too.
 */
using UnityEngine;

public class MoneyControl : MonoBehaviour
{
    int it_MoneySort;
    bool bl_Get = false;

    //돈 종류와 위치 (X, 높이, 라인)
    public void setData(int it_MoneySort, float fl_XPos, float fl_YPos, int it_ZPos)
    {
        this.it_MoneySort = it_MoneySort;
        transform.localPosition = new Vector3(fl_XPos, fl_YPos, Params.fl_ZPosList[it_ZPos]);
    }

    public int getMoneySort()
    {
        return it_MoneySort;
    }

    public bool isGet()
    {
        return bl_Get;
    }

    public void GetItem()
    {
        // Destroy is deferred to frame end, so isGet can report true for the rest of this frame.
        bl_Get = true;
        Destroy(gameObject);
    }
}
