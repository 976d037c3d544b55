/*
 * Runs an intro scene: it starts the intro background music, then shows three dialogs, each of
 * which moves an Animator to its next state, and finally leaves for the Main scene. If the saved
 * tutorial-watch value is 0, it first sends a "TutorialWatch" post through the shared WWWHelper
 * and loads Main only when the response handler sees an OK code. The handler is subscribed in
 * Start and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class IntroManager : MonoBehaviour {
    public Text tx_Intro;
    public Animator am_Intro;

    private WWWHelper wwwHelper;
    private int it_Index = 0;
    private int it_Word = 0;
    private AudioControl audioControl;

    private void Start()
    {
        // Reuses an audio object made by an earlier Instantiate (hence the "(Clone)" name).
        // Otherwise it creates one and calls DontDestory on it.
        GameObject go_AudioControl = GameObject.Find("Audio(Clone)");

        if (go_AudioControl == null)
        {
            go_AudioControl = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_AudioControl.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
        {
            audioControl = go_AudioControl.GetComponent<AudioControl>();
        }

        audioControl.PlayBGM(Params.AudioClip.Intro);

        wwwHelper = WWWHelper.Instance;
        wwwHelper.OnHttpRequest += OnHttpRequest;
    }

    public void ShowDialog(int it_Index)
    {
        if(it_Index < 3)
        {
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            // The callback reads the parameter it_Index, not the field. For example, closing
            // dialog 1 sets trigger State2. Index 3 or higher skips the dialog and exits instead.
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State0, false, it_Index, () =>
            {
                if(it_Index == 0)
                    am_Intro.SetTrigger("State1");
                else if (it_Index == 1)
                    am_Intro.SetTrigger("State2");
                else if (it_Index == 2)
                    am_Intro.SetTrigger("State3");
            });
        }
        else
        {
            // A value of 0 means the watch is not yet recorded, so the scene change waits for the
            // server reply.
            if(SaveData.Instance().getUserData().it_UserTutorialWatch == 0)
            {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_UserTutorialWatch", 0);
                wwwHelper.post("TutorialWatch", null, true, wwwForm);
            }
            else
                SceneManager.LoadScene("Main");
        }
    }

    private void Update()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            // The Android back key maps to Escape and goes straight to Main without posting.
            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene("Main");
            }
        }
    }

    private void OnDestroy()
    {
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    public void OnClickIntroSkip()
    {
        if (SaveData.Instance().getUserData().it_UserTutorialWatch == 0)
        {
            wwwHelper.post("TutorialWatch", null, true, null);
        }
        else
            SceneManager.LoadScene("Main");
    }

    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        // Runs for every request the event reports, so it parses the body before checking the URL.
        JObject jo = JObject.Parse(unityWebRequest.downloadHandler.text);

        if (st_Url == "TutorialWatch")
        {
            if (jo["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // LoadScene finishes on a later frame, so the saved value below is still updated
                // here.
                SceneManager.LoadScene("Main");
                SaveData.Instance().getUserData().it_UserTutorialWatch = (int)jo["Data"]["it_UserTutorialWatch"];
            }
        }
    }

    private IEnumerator Write()
    {
        while(it_Index < Params.st_IntroList.Length)
        {
            // Reveals one more character every 0.1s. A 5-character line takes 0.5s, then pauses
            // 2s.
            while (it_Word < Params.st_IntroList[it_Index].Length)
            {
                tx_Intro.text = Params.st_IntroList[it_Index].Substring(0, it_Word + 1);
                it_Word++;
                yield return new WaitForSeconds(0.1f);
            }

            it_Word = 0;
            it_Index++;
            yield return new WaitForSeconds(2f);
        }

        wwwHelper.post("TutorialWatch", null, true, null);
    }

}
