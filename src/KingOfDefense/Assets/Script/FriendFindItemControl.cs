/*
 * Fills one row of a friend-search list from a JSON record and turns its buttons into server
 * posts. A caller passes the record to setData, which draws the icon, name and fame and then sets
 * the request button through setState. The record is kept so that getUserIdx and the click
 * handlers can read the user index and friend state later. Both click handlers play a click sound
 * through an AudioControl that Start finds or creates, so Start must have run before a click. They
 * then send the user index through the shared WWWHelper singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class FriendFindItemControl : MonoBehaviour
{
    public Image im_UserPic;
    public GameObject go_Showing;
    public GameObject go_FriendReq;
    public Text tx_Name;
    public Text tx_Fame;
    int it_ChrIdx;
    WWWHelper wwwHelper;
    bool bl_Edit = false;
    /// <summary>
    /// Record kept from setData and read by getUserIdx and both click handlers, so setData must be
    /// called before any of them.
    /// </summary>
    JObject jo_FriendData;

    AudioControl audioControl;

    // Start is called before the first frame update
    void Start()
    {
        wwwHelper = WWWHelper.Instance;

        // Unity names an instantiated copy of the Audio prefab "Audio(Clone)". The first row to
        // start creates it and marks it to survive scene loads, and later rows find and reuse it.
        GameObject go_Audio= GameObject.Find("Audio(Clone)");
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
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(JObject jo_FriendData)
    {
        this.jo_FriendData = jo_FriendData;
        im_UserPic.sprite = Resources.Load(Params.getChrIconPath((int)jo_FriendData["it_UserChrMain"], (int)jo_FriendData["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
        tx_Name.text = jo_FriendData["st_UserDevilkingName"].ToString();
        tx_Fame.text = "마왕 명성 " + (int)jo_FriendData["it_UserDevilkingFame"];

        // A record with no it_FriendState key is treated as state -1, so the button offers a
        // friend request.
        if (jo_FriendData.TryGetValue("it_FriendState", out JToken jt_FriendState))
        {
            setState((int)jo_FriendData["it_FriendState"]);
        }
        else
        {
            setState(-1);
        }
    }

    public int getUserIdx()
    {
        return (int)jo_FriendData["it_UserIdx"];
    }

    /// <summary>
    /// -1 = 친구 아님
    ///  0 = 대기중
    ///  1 = 수락대기
    ///  2 = 친구
    /// </summary>
    /// <param name="it_FriendState"></param>
    public void setState(int it_FriendState)
    {
        // Only -1 and 1 leave the button clickable. Values outside -1 to 2 match no branch and
        // keep the button's previous label and interactable flag.
        if (it_FriendState == -1)
        {
            go_FriendReq.GetComponent<Button>().interactable = true;
            go_FriendReq.transform.GetChild(0).GetComponent<Text>().text = "친구 요청";
        }
        else if (it_FriendState == 0)
        {
            go_FriendReq.GetComponent<Button>().interactable = false;
            go_FriendReq.transform.GetChild(0).GetComponent<Text>().text = "응답 대기 중";
        }
        else if (it_FriendState == 1)
        {
            go_FriendReq.GetComponent<Button>().interactable = true;
            go_FriendReq.transform.GetChild(0).GetComponent<Text>().text = "친구 수락";
        }
        else if (it_FriendState == 2)
        {
            go_FriendReq.GetComponent<Button>().interactable = false;
            go_FriendReq.transform.GetChild(0).GetComponent<Text>().text = "친구";
        }
    }

    public void OnClickShowing()
    {
        audioControl.PlayButtonClick();

        // Asks the server for this user's data by it_UserIdx; the reply is not read in this class.
        WWWForm wForm = new WWWForm();
        wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"]+"");
        wwwHelper.post("FriendData", null, true, wForm);
    }

    public void OnClickFriendReq()
    {
        audioControl.PlayButtonClick();

        // The post is chosen from the stored record, not from the button. State -1 or a missing
        // key posts FriendRequest, state 1 posts FriendAccept, and any other state sends nothing.
        // A later setState call does not change the record, so it does not change which post is
        // sent.
        if (jo_FriendData.TryGetValue("it_FriendState", out JToken jt_FriendState))
        {
            if ((int)jo_FriendData["it_FriendState"] == -1)
            {
                WWWForm wForm = new WWWForm();
                wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
                wwwHelper.post("FriendRequest", null, true, wForm);
            }
            else if ((int)jo_FriendData["it_FriendState"] == 1)
            {
                WWWForm wForm = new WWWForm();
                wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
                wwwHelper.post("FriendAccept", null, true, wForm);
            }
        }
        else
        {
            WWWForm wForm = new WWWForm();
            wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
            wwwHelper.post("FriendRequest", null, true, wForm);
        }
    }

}
