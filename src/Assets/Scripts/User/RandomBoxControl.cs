/*
 * A random box that keeps which of the four stats it affects, placed at an X and a lane index.
 */
using UnityEngine;

public class RandomBoxControl : MonoBehaviour
{
    public enum RandomBoxSort { MaxSpeed, Accel, Mana, Avoid }

    RandomBoxSort randomBoxSort;
    bool bl_Get = false;

    //랜덤 상자 종류와 위치 (스테이지 안의 X, 라인)
    public void setData(RandomBoxSort randomBoxSort, float fl_XPos, int it_ZPos)
    {
        this.randomBoxSort = randomBoxSort;
        transform.localPosition = new Vector3(fl_XPos, 0, Params.fl_ZPosList[it_ZPos]);
    }

    public RandomBoxSort getRandomBoxSort()
    {
        return randomBoxSort;
    }

    public bool isGet()
    {
        return bl_Get;
    }

    public void GetItem()
    {
        // Marked taken first, because Destroy only runs at frame end and isGet may still be asked
        // this frame.
        bl_Get = true;
        Destroy(gameObject);
    }
}
