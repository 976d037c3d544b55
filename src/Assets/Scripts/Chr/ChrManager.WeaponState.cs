using UnityEngine;
using BackEnd;
using LitJson;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DarkTonic.MasterAudio;
using I2.Loc;
using Firebase.Messaging;

/// <summary>
/// 각 캐릭터마다 들어가는 스크립트 
/// 주로 UI 컨트롤에 사용
/// </summary>
public partial class ChrManager : MonoBehaviour
{

    #region 변수



    /// <summary>
    /// Weapon panel modes, numbered in declaration order from Select = 0 to Close = 4; reordering
    /// changes their int values.
    /// </summary>
    public enum WeaponState{Select,Reinforce,Compose,Decompose,Close};

    #endregion
}
