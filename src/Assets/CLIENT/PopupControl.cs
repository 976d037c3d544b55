/*
 * Drives a reusable popup with up to three action buttons and a close button. setData picks which
 * buttons show from a Mode, re-parents the popup and sets its texts, and the setOnClick methods
 * store one callback per button. Each click handler runs its callback, locks every button and
 * fires the Finish animator trigger, and Close destroys the popup object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupControl : MonoBehaviour
{
    /// <summary>
    /// Chooses which buttons setData shows; AD is the only mode that uses bt_Action1 and
    /// bt_Action2.
    /// </summary>
    public enum Mode
    {
        All,
        NoAction,
        NoClose,
        NoActionClose,
        AD,
    }

    public Animator am_Popup;
    public Text tx_Content;
    public Text tx_Title;
    public Text tx_Action;
    public Button bt_Action;
    public Button bt_Action1;
    public Button bt_Action2;
    public Button bt_Close;

    public Action OnActionClick;
    public Action OnAction2Click;
    public Action OnCloseClick;

    private Mode mode;
    private AudioControl audioControl;

    /// <summary>
    /// Finds the shared audio object by its clone name or creates one; unlike the other controls it
    /// does not call DontDestory here.
    /// </summary>
    private void Awake()
    {
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null)
        {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
        }
        else audioControl = go_Audio.GetComponent<AudioControl>();
    }

    void Update()
    {

    }

    public void Close()
    {
        Destroy(gameObject);
    }

    public void setOnClickAction(Action action)
    {
        // Clearing first means each setter replaces any earlier handler instead of adding a second
        // one.
        OnActionClick = null;
        OnActionClick += action;
    }

    public void setOnClickAction2(Action action2)
    {
        OnAction2Click = null;
        OnAction2Click += action2;
    }

    public void setOnClickClose(Action close)
    {
        OnCloseClick = null;
        OnCloseClick += close;
    }

    public void OnClickAction()
    {
        audioControl.PlayButtonClick();

        if (OnActionClick != null)
        {
            OnActionClick();
        }

        // All four buttons are locked after the callback so a second tap during the Finish
        // animation cannot fire a callback again.
        bt_Action.interactable = false;
        bt_Action1.interactable = false;
        bt_Action2.interactable = false;
        bt_Close.interactable = false;

        am_Popup.SetTrigger("Finish");
    }

    public void OnClickAction2()
    {
        audioControl.PlayButtonClick();

        if (OnAction2Click != null)
        {
            OnAction2Click();
        }

        bt_Action.interactable = false;
        bt_Action1.interactable = false;
        bt_Action2.interactable = false;
        bt_Close.interactable = false;

        am_Popup.SetTrigger("Finish");
    }

    public void OnClickClose()
    {
        audioControl.PlayButtonClick();

        if (OnCloseClick != null)
        {
            OnCloseClick();
        }

        bt_Action.interactable = false;
        bt_Action1.interactable = false;
        bt_Action2.interactable = false;
        bt_Close.interactable = false;

        am_Popup.SetTrigger("Finish");
    }

    public void setData(Mode mode, Transform tf_Parent, string st_Title, string st_Content, string st_Action)
    {
        this.mode = mode;

        if (mode == Mode.All)
        {
            bt_Action.gameObject.SetActive(true);
            bt_Close.gameObject.SetActive(true);
        }
        else if (mode == Mode.NoAction)
        {
            bt_Action.gameObject.SetActive(false);
            bt_Close.gameObject.SetActive(true);
        }
        else if (mode == Mode.NoClose)
        {
            bt_Action.gameObject.SetActive(true);
            bt_Close.gameObject.SetActive(false);
        }
        else if (mode == Mode.NoActionClose)
        {
            bt_Action.gameObject.SetActive(false);
            bt_Close.gameObject.SetActive(false);
        }
        else if (mode == Mode.AD)
        {
            bt_Action.gameObject.SetActive(false);
            bt_Action1.gameObject.SetActive(true);
            bt_Action2.gameObject.SetActive(true);
        }

        // SetParent keeps world position and scale by default, so scale, position and rotation are
        // reset afterward; zero offsets put the rect edges on its anchors.
        transform.SetParent(tf_Parent);
        GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        transform.localPosition = new Vector3(0f, 0f, 0f);
        transform.localRotation = Quaternion.identity;

        tx_Title.text = st_Title;
        tx_Content.text = st_Content;
        tx_Action.text = st_Action;
    }
}
