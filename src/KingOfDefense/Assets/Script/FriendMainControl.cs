/*
 * Shows a full-screen panel with another user's profile summary and a friend-request button, built
 * from the JSON record given to setData. Start switches the main camera to orthographic, attaches
 * the panel under the UI object stretched to fill it, and subscribes OnHttpRequest to the shared
 * WWWHelper; OnDestroy removes that subscription. setData fills in money, rank, devil rank, the
 * main character or devil-king image and the button state. It also keeps a camera mode that Back
 * restores before destroying the panel. The profile, character and com buttons hide this panel and
 * open a sub-screen that receives this object and the same record. A friend request is posted only
 * from state -1, and OnHttpRequest updates the button or shows a popup from the reply code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;

public class FriendMainControl : MonoBehaviour
{
    public GameObject go_DevilPosition;
    public Text tx_UserDevilkingName;
    public Text tx_Money;
    public Text tx_MoneyShadow;
    public Text tx_Position;
    public Text tx_DevilPoint;
    public Button bt_FriendRequest;
    public Image im_Devilking;
    public Image im_DevilPosition;

    AudioControl audioControl;
    JObject jo_FriendData;
    WWWHelper wwwHelper;
    /// <summary>
    /// Camera orthographic value that OnClickBack restores; it is set only through setData.
    /// </summary>
    bool bl_OrthographicFinish;

    // Start is called before the first frame update
    void Start()
    {
        GameObject.Find("Main Camera").GetComponent<Camera>().orthographic = true;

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

        // Zero offsets stretch the panel to fill its new parent. Position, scale and rotation are
        // reset so the prefab's own transform does not carry over.
        transform.SetParent(GameObject.Find("UI").transform);
        GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        GetComponent<RectTransform>().localRotation = Quaternion.identity;

        wwwHelper = WWWHelper.Instance;
        // Removing the handler in OnDestroy with a new delegate works because delegates compare
        // equal when they wrap the same method on the same object. The subscription stays active
        // while the panel is only hidden by the sub-screen buttons, so replies still reach it
        // then.
        wwwHelper.OnHttpRequest += new WWWHelper.HttpRequest(OnHttpRequest);
    }

    private void OnDestroy()
    {
        wwwHelper.OnHttpRequest -= new WWWHelper.HttpRequest(OnHttpRequest);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setData(JObject jo_FriendData, bool bl_OrthographicFinish)
    {
        this.jo_FriendData = jo_FriendData;
        this.bl_OrthographicFinish = bl_OrthographicFinish;

        tx_UserDevilkingName.text = (string)jo_FriendData["jo_UserDevilkingData"]["st_UserDevilkingName"];
        // Money goes through Util.getUnitNumber and gets a Korean unit character appended, on both
        // the text and its shadow copy.
        tx_Money.text = Util.getUnitNumber((long)jo_FriendData["lg_UserMoney"])+"만";
        tx_MoneyShadow.text = Util.getUnitNumber((long)jo_FriendData["lg_UserMoney"]) + "만";

        // Rank takes priority over position, and a rank of 0 shows as 1. With rank -1, a position
        // of 0.125 becomes 12.5 before Util.getFloatNumber formats it with argument 1. When both
        // are -1, the pre-investment label is shown.
        if ((long)jo_FriendData["lg_UserRank"] != -1 || (float)jo_FriendData["fl_UserPosition"] != -1)
        {
            if ((long)jo_FriendData["lg_UserRank"] != -1)
            {
                tx_Position.text = "상위 " + ((long)jo_FriendData["lg_UserRank"] + 1) + "위";
            }
            else
            {
                tx_Position.text = "상위 " + Util.getFloatNumber((float)jo_FriendData["fl_UserPosition"] * 100, 1) + "%";
            }
        }
        else
        {
            tx_Position.text = "투자 전";
        }

        // A devil rank of -1 hides the icon, but the sprite is still loaded with -1 as the rank.
        // The point total is cast from double to int, so 123.9 shows as 123.
        im_DevilPosition.gameObject.SetActive((int)jo_FriendData["it_UserDevilRank"] != -1);
        im_DevilPosition.sprite = Resources.Load(Params.getDevilRankIconPath((int)jo_FriendData["it_UserDevilRank"]), typeof(Sprite)) as Sprite;
        if ((int)jo_FriendData["it_UserDevilRank"] != -1)
        {
            tx_DevilPoint.text = (int)(double)jo_FriendData["db_UserDevilPoint"] + "점";
        }
        else
        {
            tx_DevilPoint.text = "참가 전";
        }

        // With no main character (-1), the image comes from the devil-king data. Rank -1 uses the
        // skin path with -1 and the devil-king skin index; any other rank uses the devil-king path
        // for that rank. Otherwise the skin index is read from jo_UserChrList under the main
        // character's index as a string key, so main 3 reads jo_UserChrList["3"].
        if ((int)jo_FriendData["it_UserChrMain"] == -1)
        {
            if ((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"] == -1)
            {
                im_Devilking.sprite = Resources.Load(Params.getSkinPath(-1, (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingSkinIdx"]), typeof(Sprite)) as Sprite;
            }
            else
            {
                im_Devilking.sprite = Resources.Load(Params.getDevilkingPath((int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"]), typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            im_Devilking.sprite = Resources.Load(Params.getSkinPath((int)jo_FriendData["it_UserChrMain"], (int)jo_FriendData["jo_UserChrList"][(int)jo_FriendData["it_UserChrMain"] + ""]["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
        }

        // On this screen state 1 is the friend state, and state 0 is split by
        // it_FriendRequestFrom: 0 shows the requesting label and any other value the
        // awaiting-acceptance label. Only -1 makes the button usable; other states leave it as the
        // prefab set it.
        if ((int)jo_FriendData["it_FriendState"] == -1)
        {
            bt_FriendRequest.transform.GetChild(0).GetComponent<Text>().text = "친구 요청";
            bt_FriendRequest.interactable = true;
        }
        else if ((int)jo_FriendData["it_FriendState"] == 0)
        {
            bt_FriendRequest.interactable = false;
            if ((int)jo_FriendData["it_FriendRequestFrom"] == 0)
            {
                bt_FriendRequest.transform.GetChild(0).GetComponent<Text>().text = "친구 요청 중";
            }
            else
            {
                bt_FriendRequest.transform.GetChild(0).GetComponent<Text>().text = "친구 수락 대기";
            }
        }
        else if ((int)jo_FriendData["it_FriendState"] == 1)
        {
            bt_FriendRequest.transform.GetChild(0).GetComponent<Text>().text = "내 친구!";
            bt_FriendRequest.interactable = false;
        }
    }

    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        // Destroying the panel also runs OnDestroy, which drops the HTTP subscription.
        GameObject.Find("Main Camera").GetComponent<Camera>().orthographic = bl_OrthographicFinish;
        Destroy(gameObject);
    }

    public void OnClickFriendRequest()
    {
        // Only state -1 sends a request. The label and enabled state change later, in
        // OnHttpRequest, once the reply arrives.
        if ((int)jo_FriendData["it_FriendState"] == -1)
        {
            WWWForm wForm = new WWWForm();
            wForm.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
            wwwHelper.post("FriendRequest", null, true, wForm);
        }
    }

    public void OnClickFriendProfile()
    {
        audioControl.PlayButtonClick();

        // The panel is hidden, not destroyed, so the sub-screen can be handed this object along
        // with the record and the camera.
        gameObject.SetActive(false);
        GameObject go_FriendProfile = Instantiate(Resources.Load("Prefabs/UIs/FriendProfile")) as GameObject;
        go_FriendProfile.GetComponentInChildren<FriendProfileControl>().setData(gameObject, jo_FriendData, GameObject.Find("Main Camera").GetComponent<Camera>());
    }

    public void OnClickFriendChr()
    {
        audioControl.PlayButtonClick();

        gameObject.SetActive(false);
        GameObject go_FriendChr = Instantiate(Resources.Load("Prefabs/UIs/FriendChr")) as GameObject;
        go_FriendChr.GetComponentInChildren<FriendChrControl>().setData(gameObject, jo_FriendData, GameObject.Find("Main Camera").GetComponent<Camera>());
    }

    public void OnClickFriendCom()
    {
        audioControl.PlayButtonClick();

        // Like the other sub-screen buttons, but the com screen is given only this object and the
        // record.
        gameObject.SetActive(false);
        GameObject go_FriendCom = Instantiate(Resources.Load("Prefabs/UIs/FriendCom")) as GameObject;
        go_FriendCom.GetComponentInChildren<FriendComControl>().setData(gameObject, jo_FriendData);
    }

    void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        // Only the URL name is checked, so any reply the shared helper reports as FriendRequest
        // updates this button. OK and ALREADY disable it with the requesting or friend label. FAIL
        // opens a popup saying the other user has turned off receiving friend requests. Other
        // codes change nothing. jo_FriendData is not updated here, so OnClickFriendRequest still
        // reads the old state.
        if (st_Url == "FriendRequest")
        {
            JObject jo_FriendRequest = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jo_FriendRequest["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                bt_FriendRequest.transform.GetChild(0).GetComponent<Text>().text = "친구 요청 중";
                bt_FriendRequest.interactable = false;
            }
            else if (jo_FriendRequest["Header"]["Code"].ToString() == WWWHelper.ALREADY)
            {
                bt_FriendRequest.transform.GetChild(0).GetComponent<Text>().text = "내 친구!";
                bt_FriendRequest.interactable = false;
            }
            else if (jo_FriendRequest["Header"]["Code"].ToString() == WWWHelper.FAIL)
            {
                GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "친구 요청 불가", "상대방의 '친구 요청 받기'가\r\n비활성화 되어있습니다", "확인");
            }
        }
    }
}
