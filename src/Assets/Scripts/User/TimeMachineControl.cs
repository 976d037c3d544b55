/*
 * A time machine pickup that keeps its stage index and a callback, placed at an X and a lane
 * index.
 */
using UnityEngine;

public class TimeMachineControl : MonoBehaviour
{
    public delegate void OnGet(int it_Index, GameObject go_This);

    int it_Index;
    OnGet onGet;
    bool bl_Get = false;

    //시간 기계가 놓인 스테이지, 위치 (스테이지 안의 X, 라인), 얻었을 때 할 일
    public void setData(int it_Index, float fl_XPos, int it_ZPos, OnGet onGet)
    {
        this.it_Index = it_Index;
        this.onGet = onGet;
        transform.localPosition = new Vector3(fl_XPos, 0, Params.fl_ZPosList[it_ZPos]);
    }

    public bool isGet()
    {
        return bl_Get;
    }

    public void GetItem()
    {
        bl_Get = true;
        if (onGet != null)
        {
            // Runs before Destroy, so the receiver gets the stage index and a still-live object it
            // can use or compare.
            onGet(it_Index, gameObject);
        }
        Destroy(gameObject);
    }
}
