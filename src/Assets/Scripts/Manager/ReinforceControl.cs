/*
 * Plays a reinforce sequence on the attached Animator: ReinforceStart keeps the given
 * parameterless callback in a field, then sets the Animator's Start trigger.
 */
using UnityEngine;
using BackEnd;
using LitJson;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DarkTonic.MasterAudio;
using I2.Loc;
using Doozy.Runtime.UIManager.Components;
using Doozy.Runtime.UIManager.Containers;


public class ReinforceControl : MonoBehaviour
{
    private SetReinforceData setReinforceData;
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void ReinforceStart(SetReinforceData setReinforceData)
    {
        this.setReinforceData = setReinforceData;
        // Needs an Animator on the same GameObject; without one, GetComponent finds nothing and
        // this call fails.
        GetComponent<Animator>().SetTrigger("Start");
    }

    public delegate void SetReinforceData();
    public void SetData()
    {
    }

}
