/*
 * Holds four callbacks supplied by another object and forwards calls to them. This lets the
 * component trigger stage building, run start and result handling without knowing who owns that
 * work.
 */
using UnityEngine;

public class NextStageControl : MonoBehaviour {

    //Start is called before the first frame update
    void Start() {
    }

    //Update is called once per frame
    void Update() {
    }

    public delegate void MakeStage();
    public delegate void StartRun();
    public delegate void VisibleResult();
    public delegate void SetResult();

    MakeStage makeStage;
    StartRun startRun;
    VisibleResult visibleResult;
    SetResult setResult;

    /// <summary>
    /// Must run before any Call method, because an unset delegate makes that call throw.
    /// </summary>
    public void setCallMakeStage(MakeStage makeStage, StartRun startRun, VisibleResult visibleResult, SetResult setResult)
    {
        this.makeStage = makeStage;
        this.startRun = startRun;
        this.visibleResult = visibleResult;
        this.setResult = setResult;
    }

    public void CallMakeStage()
    {
        makeStage();
    }

    public void CallStartRun()
    {
        startRun();
    }

    public void CallVisibleResult()
    {
        visibleResult();
    }

    public void CallSetResult()
    {
        setResult();
    }
}
