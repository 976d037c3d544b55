/*
 * Fills one row of a cooperation list from a server JSON record and handles that row's buttons.
 * setData must run before any click handler, because it stores the record and the accept callback
 * that those handlers read. Start finds or creates the shared audio object. Showing and rejecting
 * post the record's indices through the shared web helper. Accepting is handed to the callback
 * supplied by whoever filled the row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using Newtonsoft.Json.Linq;
using System.Linq;

public class CooperationItemControl : MonoBehaviour
{
    public GameObject go_New;
    public Image im_UserPic;
    public GameObject go_Accept, go_Reject;
    public Text tx_Name, tx_Fame, tx_Cooperation;

    int it_ChrIdx;
    WWWHelper wwwHelper;

    JObject jo_CooperationData;
    SaveData saveData;
    AudioControl audioControl;
    public delegate void OnAccept(int it_CooperationIdx);
    OnAccept onAccept;

    // Start is called before the first frame update
    void Start()
    {
        wwwHelper = WWWHelper.Instance;

        // Reuses an existing audio object found by its clone name; only when none exists is one
        // instantiated and marked to persist, so scenes share a single instance.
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
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(string st_NotifList, JObject jo_CooperationData, OnAccept onAccept)
    {
        go_New.SetActive(false);
        // The notification list is a comma-separated string of cooperation indices, and the new
        // badge shows when any entry equals this record's index exactly. For example, "3,17" with
        // index 17 shows the badge. An empty string skips the check and leaves the badge hidden.
        if (st_NotifList != string.Empty)
        {
            string[] list = st_NotifList.Split(',');
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == jo_CooperationData["it_CooperationIdx"].ToString())
                {
                    go_New.SetActive(true);
                    break;
                }
            }
        }

        saveData = SaveData.Instance();
        this.jo_CooperationData = jo_CooperationData;
        this.onAccept = onAccept;

        im_UserPic.sprite = Resources.Load(Params.getChrIconPath((int)jo_CooperationData["it_UserChrMain"], (int)jo_CooperationData["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;

        // State 1 takes precedence over request direction. Otherwise, it_RequestFrom 0 shows the
        // pending status text and 1 shows the accept and reject buttons. Any other value leaves
        // the buttons and text as they were.
        if ((int)jo_CooperationData["it_CooperationState"] == 1)
        {
            go_Accept.SetActive(false);
            go_Reject.SetActive(false);
            tx_Cooperation.gameObject.SetActive(true);
            tx_Cooperation.text = "협력 중";
        }
        else if ((int)jo_CooperationData["it_RequestFrom"] == 0)
        {
            go_Accept.SetActive(false);
            go_Reject.SetActive(false);
            tx_Cooperation.gameObject.SetActive(true);
            tx_Cooperation.text = "협력 요청 중";
        }
        else if ((int)jo_CooperationData["it_RequestFrom"] == 1)
        {
            go_Accept.SetActive(true);
            go_Reject.SetActive(true);
            tx_Cooperation.gameObject.SetActive(false);
        }

        tx_Name.text = jo_CooperationData["st_UserDevilkingName"].ToString();
        tx_Fame.text = "마왕 명성 " + (int)jo_CooperationData["it_UserDevilkingFame"];
    }

    public void OnClickShowing()
    {
        audioControl.PlayButtonClick();

        WWWForm form = new WWWForm();
        // Concatenating with string.Empty turns each JSON token into the string the form field
        // needs.
        form.AddField("it_UserIdx", jo_CooperationData["it_UserIdx"] + string.Empty);
        form.AddField("it_CooperationIdx", jo_CooperationData["it_CooperationIdx"] + string.Empty);

        wwwHelper.post("CooperationComList", null, true, form);
    }

    public void OnClickAccept()
    {
        // Passes the index back to whoever supplied the callback; this control posts nothing
        // itself when accepting.
        onAccept((int)jo_CooperationData["it_CooperationIdx"]);
    }

    public void OnClickReject()
    {
        GameObject popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "협력 거절", "협력 요청을 거절할까요?", "확인");
        // The reject request is sent only if the popup invokes this confirm action.
        popup.GetComponent<PopupControl>().setOnClickAction(() => 
        {
            audioControl.PlayButtonClick();

            WWWForm form = new WWWForm();
            form.AddField("it_CooperationIdx", jo_CooperationData["it_CooperationIdx"] + string.Empty);

            wwwHelper.post("CooperationReject", null, true, form);
        });
    }
}
