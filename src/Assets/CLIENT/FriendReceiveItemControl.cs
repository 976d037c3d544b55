/*
 * Shows one friend entry in a received-requests list and sends the player's choice to the server.
 * setData marks the entry as new if its friend index appears in the comma-separated notification
 * list, then fills picture, name and fame. Each button handler plays a click and posts a form
 * through the shared WWWHelper using the friend data stored by setData, so setData must run before
 * any click.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FriendReceiveItemControl : MonoBehaviour
{
    public GameObject go_New;
    public Image im_UserPic;
    public Text tx_Name;
    public Text tx_Fame;

    private int it_ChrIdx;
    private WWWHelper wwwHelper;
    private bool bl_Edit;
    private JObject jo_FriendData;
    private AudioControl audioControl;

    void Start()
    {
        wwwHelper = WWWHelper.Instance;
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null)
        {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else audioControl = go_Audio.GetComponent<AudioControl>();
    }

    void Update()
    {

    }

    public void setData(string st_NotifList, JObject jo_FriendData)
    {
        go_New.SetActive(false);

        // An empty list leaves the new marker hidden; otherwise the first entry equal to
        // it_FriendIdx as a string shows it and ends the scan.
        if(st_NotifList != string.Empty)
        {
            string[] st_FriendIdxList = st_NotifList.Split(',');

            for (int i = 0; i < st_FriendIdxList.Length; i++)
                if (st_FriendIdxList[i] == jo_FriendData["it_FriendIdx"].ToString())
                {
                    go_New.SetActive(true);
                    break;
                }
        }

        this.jo_FriendData = jo_FriendData;
        im_UserPic.sprite = Resources.Load(Params.getChrIconPath((int)jo_FriendData["it_UserChrMain"], (int)jo_FriendData["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
        tx_Name.text = jo_FriendData["st_UserDevilkingName"].ToString();
        tx_Fame.text = "마왕 명성 " + (int)jo_FriendData["it_UserDevilkingFame"];
    }

    public void OnClickShowing()
    {
        audioControl.PlayButtonClick();
        WWWForm wf = new WWWForm();
        // This request is keyed by it_UserIdx, while accept and reject send it_FriendIdx.
        wf.AddField("it_UserIdx", jo_FriendData["it_UserIdx"] + "");
        wwwHelper.post("FriendData", null, true, wf);
    }

    public void OnClickFriendAccept()
    {
        audioControl.PlayButtonClick();
        WWWForm wf = new WWWForm();
        wf.AddField("it_FriendIdx", jo_FriendData["it_FriendIdx"] + "");
        wwwHelper.post("FriendAccept", null, true, wf);
    }

    public void OnClickFriendReject()
    {
        audioControl.PlayButtonClick();
        WWWForm wf = new WWWForm();
        wf.AddField("it_FriendIdx", jo_FriendData["it_FriendIdx"] + "");
        wwwHelper.post("FriendReject", null, true, wf);
    }
}
