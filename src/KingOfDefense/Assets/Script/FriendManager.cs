/*
 * Runs the friend screen. It chooses a list to show (the SceneTransport value "st_Start", or
 * FriendList by default), requests it by name through the shared WWWHelper, and rebuilds tf_List
 * from the reply. A single response handler routes each reply by its request name. The current
 * list's name rebuilds the rows, FriendData and CooperationComList open popups, and FriendRequest
 * updates a search row. Accept, reject, remove, hide and cooperation actions refresh whatever list
 * is shown. Replies whose Header Code is not OK are dropped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;

public class FriendManager : MonoBehaviour
{
    public Transform tf_List;
    public InputField if_FriendFind;

    SaveData saveData;
    WWWHelper wwwHelper;
    AudioControl audioControl;

    /// <summary>
    /// These are row and item prefabs, loaded once in Start and reused by every setList call.
    /// </summary>
    Object oj_FriendItem, oj_FriendFindItem, oj_FriendReceiveItem, oj_CooperationItem;

    // 보이는 목록 (그 이름의 요청): FriendList, FriendReceiveList, CooperationReceiveList, FriendFindList
    string st_List;
    /// <summary>
    /// Edit mode persists across tab changes because setList applies the current value to each new
    /// friend row.
    /// </summary>
    bool bl_Edit = false;

    void Start()
    {
        // Reuses the audio object left by an earlier scene, found by the name Instantiate gives a
        // clone. Otherwise it creates one and marks it to persist.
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

        oj_FriendItem = Resources.Load("Prefabs/UIs/FriendItem");
        oj_FriendFindItem = Resources.Load("Prefabs/UIs/FriendFindItem");
        oj_FriendReceiveItem = Resources.Load("Prefabs/UIs/FriendReceiveItem");
        oj_CooperationItem = Resources.Load("Prefabs/UIs/CooperationItem");

        saveData = SaveData.Instance();

        wwwHelper = WWWHelper.Instance;
        // Subscribing means replies to every caller of the shared helper arrive here. OnDestroy
        // removes the handler so the helper, which outlives the scene, holds no dead scene.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        // 푸시에서 오면 그 목록, 회사에서 오면 친구 목록
        if (!SceneTransport.getString("st_Start", out st_List))
        {
            st_List = "FriendList";
        }
        SceneTransport.Initialize();
        Refresh();
    }

    private void OnDestroy()
    {
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        SceneManager.LoadScene("Main");
    }

    // 탭과 찾기 버튼
    public void OnClickList(string st_List)
    {
        audioControl.PlayButtonClick();
        // Setting st_List before Refresh also means a late reply for the previous tab no longer
        // matches st_List and is ignored.
        this.st_List = st_List;
        Refresh();
    }

    public void OnClickEdit()
    {
        audioControl.PlayButtonClick();
        bl_Edit = !bl_Edit;
        foreach (FriendItemControl friendItemControl in tf_List.GetComponentsInChildren<FriendItemControl>())
        {
            friendItemControl.setEdit(bl_Edit);
        }
    }

    void Refresh()
    {
        // Only the search request carries the typed name. An empty field is still sent as an empty
        // value.
        if (st_List == "FriendFindList")
        {
            WWWForm form = new WWWForm();
            form.AddField("st_UserDevilkingName", if_FriendFind.text);
            wwwHelper.post(st_List, null, true, form);
        }
        else
        {
            wwwHelper.post(st_List, null, true, null);
        }
    }

    /// <summary>
    /// Given to friend rows as their request callback. The cooperation request is posted only when
    /// the popup's confirm action runs.
    /// </summary>
    void OnRequest(int it_UserIdx, string st_UserDevilkingName)
    {
        audioControl.PlayButtonClick();
        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "협력 요청", st_UserDevilkingName + " 마왕님께\r\n협력을 요청할까요?", "확인");
        go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
        {
            WWWForm form = new WWWForm();
            form.AddField("it_UserIdx", it_UserIdx);
            // The reply comes back as "CooperationRequest", which makes OnHttpRequest refresh the
            // shown list.
            wwwHelper.post("CooperationRequest", null, true, form);
        });
    }

    void OnAccept(int it_CooperationIdx)
    {
        audioControl.PlayButtonClick();
        WWWForm form = new WWWForm();
        form.AddField("it_CooperationIdx", it_CooperationIdx);
        wwwHelper.post("CooperationAccept", null, true, form);
    }

    void setList(JObject jo_Data)
    {
        // Walks the children backwards so the indexes still ahead are unaffected while old rows
        // are destroyed.
        for (int i = tf_List.childCount - 1; i >= 0; i--)
        {
            Destroy(tf_List.GetChild(i).gameObject);
        }

        if (st_List == "FriendList")
        {
            // 게임, 페이스북, 트위터 친구 (FriendSort 순서)
            string[] st_Lists = { "ja_FriendList", "ja_FacebookFriendList", "ja_TwitterFriendList" };
            // The loop index is cast to FriendSort, so this array's order must match that enum: 0
            // is the game list, 1 Facebook, 2 Twitter.
            for (int i = 0; i < st_Lists.Length; i++)
            {
                foreach (JObject jo_FriendData in (JArray)jo_Data[st_Lists[i]])
                {
                    FriendItemControl friendItemControl = (Instantiate(oj_FriendItem, tf_List) as GameObject).GetComponent<FriendItemControl>();
                    friendItemControl.setData(jo_FriendData, (FriendItemControl.FriendSort)i, saveData.getNotifData().st_NotifFriendList, () => OnClickList("CooperationReceiveList"), OnRequest);
                    // New rows take the current edit mode, so switching tabs doesn't reset the
                    // edit buttons.
                    friendItemControl.setEdit(bl_Edit);
                }
            }
        }
        else if (st_List == "FriendReceiveList")
        {
            foreach (JObject jo_FriendData in (JArray)jo_Data["ja_FriendReceiveList"])
            {
                (Instantiate(oj_FriendReceiveItem, tf_List) as GameObject).GetComponent<FriendReceiveItemControl>().setData(saveData.getNotifData().st_NotifFriendReqList, jo_FriendData);
            }
        }
        else if (st_List == "CooperationReceiveList")
        {
            foreach (JObject jo_CooperationData in (JArray)jo_Data["ja_CooperationReceiveList"])
            {
                (Instantiate(oj_CooperationItem, tf_List) as GameObject).GetComponent<CooperationItemControl>().setData(saveData.getNotifData().st_NotifComCooperationReqList, jo_CooperationData, OnAccept);
            }
        }
        else if (st_List == "FriendFindList")
        {
            foreach (JObject jo_FriendData in (JArray)jo_Data["ja_FriendFindList"])
            {
                (Instantiate(oj_FriendFindItem, tf_List) as GameObject).GetComponent<FriendFindItemControl>().setData(jo_FriendData);
            }
        }
    }

    void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        // Assumes every body is JSON with Header.Code; a body that is not JSON makes Parse throw.
        JObject jo_Result = JObject.Parse(unityWebRequest.downloadHandler.text);
        if (jo_Result["Header"]["Code"].ToString() != WWWHelper.OK)
        {
            return;
        }

        // Checked first, so a reply for the shown list's name always rebuilds the rows.
        if (st_Url == st_List)
        {
            setList((JObject)jo_Result["Data"]);
        }
        else if (st_Url == "FriendData")
        {
            GameObject go_FriendMain = Instantiate(Resources.Load("Prefabs/UIs/FriendMain")) as GameObject;
            go_FriendMain.GetComponentInChildren<FriendMainControl>().setData((JObject)jo_Result["Data"], false);
        }
        else if (st_Url == "CooperationComList")
        {
            GameObject go_FriendCom = Instantiate(Resources.Load("Prefabs/UIs/FriendCom")) as GameObject;
            go_FriendCom.GetComponentInChildren<FriendComControl>().setData(gameObject, (JObject)jo_Result["Data"]);
        }
        else if (st_Url == "FriendRequest")
        {
            foreach (FriendFindItemControl friendFindItemControl in tf_List.GetComponentsInChildren<FriendFindItemControl>())
            {
                // The server's Data echoes it_UserIdx, and only the search row with that index is
                // set to state 0.
                if (friendFindItemControl.getUserIdx() == (int)jo_Result["Data"]["it_UserIdx"])
                {
                    friendFindItemControl.setState(0);
                }
            }
        }
        else if (st_Url == "FriendAccept" || st_Url == "FriendReject" || st_Url == "FriendRemove" || st_Url == "FriendHide"
            || st_Url == "CooperationRequest" || st_Url == "CooperationAccept" || st_Url == "CooperationReject")
        {
            // All of these actions change membership, so the list currently shown is requested
            // again.
            Refresh();
        }
    }
}
