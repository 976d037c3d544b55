/*
 * Settings panel that shows and flips the user's options: background music, effect sound, alarm,
 * move-right, quality and friend-request receiving. Start reads the stored values and paints each
 * toggle. Most click handlers invert the stored flag, save it through Setup and repaint at once.
 * The friend-receive option instead posts to the server and repaints only when the shared
 * WWWHelper delivers a reply with an OK header code.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SetupControl : MonoBehaviour
{
    public Transform tf_BGM;
    public Transform tf_EffectSound;
    public Transform tf_Alarm;
    public Transform tf_FriendReceive;
    public Transform tf_Quality;
    public Transform tf_MoveRight;

    private AudioControl audioControl;
    private SaveData saveData;
    private WWWHelper wwwHelper;

    void Start()
    {
        saveData = SaveData.Instance();
        wwwHelper = WWWHelper.Instance;
        // The helper is a shared instance that reports every request, so OnHttpRequest must filter
        // by URL. Removing a fresh delegate in OnDestroy still detaches it, because delegates
        // compare by target and method.
        wwwHelper.OnHttpRequest += new WWWHelper.HttpRequest(OnHttpRequest);
        setToggle(tf_BGM, Setup.getBGM());
        setToggle(tf_EffectSound, Setup.getEffectSound());
        setToggle(tf_Alarm, Setup.getAlarm());
        // Friend receiving is stored as an int on the user data, where 1 means on.
        setToggle(tf_FriendReceive, saveData.getUserData().it_UserFriendReceive == 1);
        setToggle(tf_MoveRight, Setup.getMoveRight());
        setToggle(tf_Quality, Setup.getQuality());
    }

    void Update()
    {

    }

    private void OnDestroy()
    {
        wwwHelper.OnHttpRequest -= new WWWHelper.HttpRequest(OnHttpRequest);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }


    public void OnClickBGM()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        bool value = !Setup.getBGM();
        Setup.setBGM(value);
        setToggle(tf_BGM, value);

        // Turning music on starts the main track, and turning it off stops the base audio.
        if (value)
        {
            GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayBGM(Params.AudioClip.Main);
        }
        else
        {
            GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().StopBase();
        }


    }


    public void OnClickEffectSound()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        bool value = !Setup.getEffectSound();
        Setup.setEffectSound(value);
        setToggle(tf_EffectSound, value);
    }

    public void OnClickAlarm()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        bool value = !Setup.getAlarm();
        Setup.setAlarm(value);
        setToggle(tf_Alarm, value);
    }

    public void OnClickMoveRight()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        bool value = !Setup.getMoveRight();
        Setup.setMoveRight(value);
        setToggle(tf_MoveRight, value);
    }

    public void OnClickFriendReject()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        // Nothing is sent and the toggle is not changed here; OnHttpRequest sets it from the
        // server's answer.
        wwwHelper.post("FriendReceiveSet", null, true, null);
    }

    public void OnClickQuality()
    {
        GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().PlayButtonClick();
        bool value = !Setup.getQuality();
        Setup.setQuality(value);
        // On maps to quality level 0 and off to level 1.
        QualitySettings.SetQualityLevel(value ? 0 : 1);
        setToggle(tf_Quality, value);
    }


    /// <summary>
    /// Expects four children. Child 0 or child 1 is shown for on or off, and children 2 and 3 are
    /// Text labels where the active side is black and the other gray. For example, true shows child
    /// 0 and colors child 2 black and child 3 gray.
    /// </summary>
    public void setToggle(Transform tf_Toggle, bool bl_State)
    {
        if (bl_State)
        {
            tf_Toggle.transform.GetChild(0).gameObject.SetActive(true);
            tf_Toggle.transform.GetChild(1).gameObject.SetActive(false);
            tf_Toggle.transform.GetChild(2).GetComponent<Text>().color = Color.black;
            tf_Toggle.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
        }
        else
        {
            tf_Toggle.transform.GetChild(0).gameObject.SetActive(false);
            tf_Toggle.transform.GetChild(1).gameObject.SetActive(true);
            tf_Toggle.transform.GetChild(2).GetComponent<Text>().color = Color.gray;
            tf_Toggle.transform.GetChild(3).GetComponent<Text>().color = Color.black;
        }
    }


    //HTTP POST 콜백.
    void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        JObject jsonResult = JObject.Parse(unityWebRequest.downloadHandler.text);

        // Replies to other requests made through the shared helper also arrive here and are
        // ignored.
        if (st_Url == "FriendReceiveSet")
        {
            if (jsonResult["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                saveData.getUserData().it_UserFriendReceive = ((int)jsonResult["Data"]["it_UserFriendReceive"]);
                setToggle(tf_FriendReceive, saveData.getUserData().it_UserFriendReceive == 1);
            }
        }
    }
}
