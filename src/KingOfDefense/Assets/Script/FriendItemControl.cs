/*
 * Drives one row of the friend list. setData stores the friend's JSON record, the list it came
 * from and two callbacks, and Refresh then draws the row. setEdit switches between normal mode,
 * which shows the view and cooperation buttons, and edit mode, which shows the remove button, and
 * then redraws. The cooperation button either hands the user to the OnRequest callback or calls
 * ChangeToCooperation, depending on the stored cooperation state. The view and remove buttons post
 * to the server through the shared WWWHelper singleton, and the remove post and its fields depend
 * on the row's list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class FriendItemControl : MonoBehaviour
{
    /// <summary>
    /// Called when the cooperation button is pressed on a friend whose cooperation state is
    /// anything other than -1.
    /// </summary>
    public delegate void ChangeToCooperation();
    /// <summary>
    /// Called with it_UserIdx and st_UserDevilkingName from the record when cooperation is
    /// requested on a row in state -1.
    /// </summary>
    public delegate void OnRequest(int it_UserIdx, string st_UserDevilkingName);

    public GameObject go_New;
    public Image im_UserPic;
    public GameObject go_Showing;
    public GameObject go_CooperationReq;
    public GameObject go_Remove;
    public GameObject go_Cooperation;
    public Text tx_Name;
    public Text tx_Fame;

    /// <summary>
    /// Which list the row belongs to. OnClickRemove picks its post by it, and only Game rows can
    /// show the new marker.
    /// </summary>
    public enum FriendSort
    {
        Game, Facebook, Twitter
    }

    int it_ChrIdx;
    WWWHelper wwwHelper;
    bool bl_Edit = false;
    JObject jo_FriendData;

    ChangeToCooperation changeToCooperation;
    FriendSort friendSort;

    AudioControl audioControl;

    Coroutine ct_UserPicLoad;
    bool bl_LoadComplete = false;

    OnRequest onRequest;

    void Start()
    {
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null)
        {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
        {
            audioControl = go_Audio.GetComponent<AudioControl>();
        }

        wwwHelper = WWWHelper.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setData(JObject jo_FriendData, FriendSort friendSort, string st_NotifList, ChangeToCooperation changeToCooperation, OnRequest onRequest)
    {
        go_New.SetActive(false);
        // The new marker is shown when the comma-separated st_NotifList holds this friend's
        // it_FriendIdx as an exact token. For example, with "12,34" and index 34 the second token
        // matches and the loop stops. An empty list leaves the marker hidden.
        if (friendSort == FriendSort.Game && st_NotifList != string.Empty)
        {
            string[] st_NotifArr = st_NotifList.Split(',');
            for (int i = 0; i < st_NotifArr.Length; i++)
            {
                if (st_NotifArr[i] == jo_FriendData["it_FriendIdx"].ToString())
                {
                    go_New.SetActive(true);
                    break;
                }
            }
        }

        // Stored before Refresh because Refresh and every click handler read these fields.
        this.jo_FriendData = jo_FriendData;
        this.friendSort = friendSort;
        this.changeToCooperation = changeToCooperation;
        this.onRequest = onRequest;

        Refresh();
    }

    public void setEdit(bool bl_Edit)
    {
        // Edit mode only changes which buttons are visible. Refresh redraws everything from the
        // stored record, so setData must have run first.
        this.bl_Edit = bl_Edit;
        Refresh();
    }

    public void Refresh()
    {
        // When the record has st_UserPicPath, the row shows st_UserName instead of
        // st_UserDevilkingName. The icon is loaded the same way in both branches.
        if (jo_FriendData.TryGetValue("st_UserPicPath", out JToken jt_UserPicPath))
        {
            tx_Name.text = jo_FriendData["st_UserName"].ToString();
            im_UserPic.sprite = Resources.Load(Params.getChrIconPath((int)jo_FriendData["it_UserChrMain"], (int)jo_FriendData["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
        }
        else
        {
            tx_Name.text = jo_FriendData["st_UserDevilkingName"].ToString();
            im_UserPic.sprite = Resources.Load(Params.getChrIconPath((int)jo_FriendData["it_UserChrMain"], (int)jo_FriendData["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
        }

        // Edit mode hides the view and cooperation buttons and shows remove. The cooperation
        // marker is cleared here and turned back on only for state 1, so a redraw after a state
        // change does not leave it showing.
        go_Showing.SetActive(!bl_Edit);
        go_CooperationReq.SetActive(!bl_Edit);
        go_Remove.SetActive(bl_Edit);
        go_Cooperation.SetActive(false);

        /// 협력 X : -1
        /// 협력 대기 : 0
        /// 협력 확인 : 0
        /// 협력 중 : 1
        if ((int)jo_FriendData["it_CooperationState"] == -1)
        {
            go_CooperationReq.transform.GetChild(0).GetComponent<Text>().text = "협력 요청";
        }
        else if ((int)jo_FriendData["it_CooperationState"] == 0 && (int)jo_FriendData["it_RequestFrom"] == 0)
        {
            // State 0 is split by it_RequestFrom: 0 gives the waiting label and 1 the confirm
            // label. State 0 with any other it_RequestFrom, or a state outside -1 to 1, keeps the
            // label text from before.
            go_CooperationReq.transform.GetChild(0).GetComponent<Text>().text = "협력 대기";
        }
        else if ((int)jo_FriendData["it_CooperationState"] == 0 && (int)jo_FriendData["it_RequestFrom"] == 1)
        {
            go_CooperationReq.transform.GetChild(0).GetComponent<Text>().text = "협력 확인";
        }
        else if ((int)jo_FriendData["it_CooperationState"] == 1)
        {
            go_Cooperation.SetActive(true);
            go_CooperationReq.transform.GetChild(0).GetComponent<Text>().text = "협력 중";
        }
        // Fame is drawn in both modes, after the buttons.
        tx_Fame.text = "마왕 명성 " + (int)jo_FriendData["it_UserDevilkingFame"];
    }

    void OnBecameVisible()
    {
    }

    private void OnBecameInvisible()
    {
        if(ct_UserPicLoad != null)
        {
            StopCoroutine(ct_UserPicLoad);
        }
    }

    IEnumerator UserPicLoad()
    {
        Texture2D texture = new Texture2D(50, 50, TextureFormat.DXT1, false);
        WWW www = new WWW((string)jo_FriendData["st_UserPicPath"]);
        yield return www;
        www.LoadImageIntoTexture(texture);
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        Sprite sp_UserPic = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), 100);
        im_UserPic.sprite = sp_UserPic;
        bl_LoadComplete = true;
    }

    public void OnClickShowing()
    {
        audioControl.PlayButtonClick();

        // Same lookup as in the search row: posts FriendData by it_UserIdx, and the reply is not
        // read in this class.
        WWWForm wForm = new WWWForm();
        wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
        wwwHelper.post("FriendData", null, true, wForm);
    }

    public void OnClickCooperationReq()
    {
        // State -1 passes the request to onRequest. Any other state, waiting or active, calls
        // changeToCooperation. Both callbacks must have been supplied through setData.
        if ((int)jo_FriendData["it_CooperationState"] == -1)
        {
            onRequest((int)jo_FriendData["it_UserIdx"], jo_FriendData["st_UserDevilkingName"].ToString());
        }
        else
        {
            changeToCooperation();
        }
    }

    public void OnClickRemove()
    {
        audioControl.PlayButtonClick();
        // Game rows post FriendRemove keyed by it_FriendIdx. Facebook and Twitter rows post
        // FriendHide with it_UserIdx and an it_FriendSort of 0 or 1. That number is not the enum's
        // own value, since Facebook is 1 and Twitter is 2 in FriendSort.
        if (friendSort == FriendSort.Game)
        {
            WWWForm wForm = new WWWForm();
            wForm.AddField("it_FriendIdx", jo_FriendData["it_FriendIdx"] + "");
            wwwHelper.post("FriendRemove", null, true, wForm);
        }
        else if (friendSort == FriendSort.Facebook)
        {
            WWWForm wForm = new WWWForm();
            wForm.AddField("it_FriendSort", 0);
            wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
            wwwHelper.post("FriendHide", null, true, wForm);
        }
        else if (friendSort == FriendSort.Twitter)
        {
            WWWForm wForm = new WWWForm();
            wForm.AddField("it_FriendSort", 1);
            wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
            wwwHelper.post("FriendHide", null, true, wForm);
        }
    }
}
