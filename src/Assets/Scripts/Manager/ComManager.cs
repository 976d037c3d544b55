/*
 * Declares an empty MonoBehaviour component with no fields or methods, so attaching it adds no
 * behaviour of its own.
 */
using UnityEngine;
using BackEnd;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using I2.Loc;
using Firebase.Messaging;
using CodeStage.AntiCheat.ObscuredTypes;
using Doozy.Runtime.UIManager.Components;
using Doozy.Runtime.UIManager.Containers;


public class ComManager : MonoBehaviour
{
}
