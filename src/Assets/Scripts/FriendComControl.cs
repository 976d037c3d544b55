/*
 * Shows one friend's companies in a carousel with four positions (0 to 3) and labels the action
 * button by friendship and cooperation state. setData must run first: it caches the friend's
 * company list, character list, cooperation entries and friend state, then paints the current
 * panel through setCurrentCom. An arrow click paints the neighbouring company into the second
 * panel with setNextCom, moves it_ComPos, disables input and fires an Animator trigger.
 * FinishChange then restores the arrows and repaints the current panel for the new position. Both
 * panels are filled through fixed child indices, so the prefab's child order must match them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

/// <summary>
/// All state lives in fields filled by setData and Start. The click handlers read the cached JSON
/// and audioControl, so they need both to have run.
/// </summary>
public class FriendComControl : MonoBehaviour
{
    /// <summary>
    /// Carries the Animator that receives the Left and Right triggers. This script has no movement
    /// code of its own; the slide is in that animation.
    /// </summary>
    public Transform tf_Com;
    /// <summary>
    /// Panel for the company at it_ComPos. Both panels share one child layout, read by index: 0
    /// company image, 1 area and name title, 2 and 3 character slots, 4 level text, 5 size bar
    /// (child 0 fill image, child 1 text), 6 cooperation partner card, 7 function button with its
    /// label at child 0.
    /// </summary>
    public Transform tf_CurrentCom;
    /// <summary>
    /// Filled with the neighbouring company just before the slide trigger fires, so it holds the
    /// destination while the animation plays.
    /// </summary>
    public Transform tf_NextCom;
    /// <summary>
    /// Root of this screen. Start moves it under the scene object named UI, and OnClickBack
    /// destroys it.
    /// </summary>
    public GameObject go_Backgournd;
    /// <summary>
    /// FinishChange shows or hides this arrow depending on whether it_ComPos is at an end of the
    /// 0..3 range.
    /// </summary>
    public GameObject go_Left;
    public GameObject go_Right;
    /// <summary>
    /// Action button. setCurrentCom enables it only when a company exists at the current position,
    /// and the arrow handlers disable it during a slide.
    /// </summary>
    public Button bt_Function;

    /// <summary>
    /// Screen that OnClickBack reactivates; setData stores it.
    /// </summary>
    GameObject go_FriendMain;

    /// <summary>
    /// Carousel position from 0 to 3, used as the string key into jo_ComList. The arrow handlers
    /// keep it inside that range.
    /// </summary>
    int it_ComPos = 0;
    /// <summary>
    /// -1 means no friendship, and setData then skips reading it_FriendRequestFrom. 0 means a
    /// pending request whose direction is it_FriendRequestFrom (0 or 1). Any other value leaves the
    /// cooperation label on the button.
    /// </summary>
    int it_FriendState = 0;
    int it_FriendRequestFrom = 0;

    /// <summary>
    /// Companies keyed by position string, "0" to "3". A missing key is shown as a company not yet
    /// founded.
    /// </summary>
    JObject jo_ComList;
    /// <summary>
    /// Characters keyed by character index as a string. Each entry supplies it_UserChrSkinIdx for
    /// the icon and it_UserChrLevel for the level, booster and buff texts. Every character a
    /// company references must be present here, or the member access on the missing entry throws.
    /// </summary>
    JObject jo_UserChrList;

    /// <summary>
    /// Optional and the same for every company position. While it is null, the button reads as an
    /// offer to cooperate.
    /// </summary>
    JObject jo_CooperationState;
    /// <summary>
    /// Never null after setData: an empty array replaces a missing key, so the lookup loops need no
    /// null check.
    /// </summary>
    JArray ja_CooperationList;

    int it_SelectComIdx = 0;
    int it_ComChr;
    /// <summary>
    /// Rank and fame come from the friend's devil king data. Rank picks the icon on the partner
    /// card, and fame is the baseline of the booster formula.
    /// </summary>
    int it_DevilkingRank;
    int it_DevilkingFame;

    /// <summary>
    /// Found or created in Start and used by every click handler, so no click may be handled before
    /// Start.
    /// </summary>
    AudioControl audioControl;

    private void Start()
    {
        // Looks for an audio object made by an earlier instantiation (Unity appends "(Clone)" to
        // instantiated prefab names). One is created from Resources only when none exists.
        GameObject audioObject = GameObject.Find("Audio(Clone)");
        if (audioObject == null)
        {
            audioObject = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Audio"));
            audioControl = audioObject.GetComponent<AudioControl>();
            // Only the newly created instance gets DontDestory; an existing one is used as it is.
            audioControl.DontDestory();
        }
        else
        {
            audioControl = audioObject.GetComponent<AudioControl>();
        }
        // Moves the background under the scene's UI object. With stretching anchors, zero offsets,
        // zero local position, unit scale and identity rotation make it cover that parent exactly,
        // whatever transform it had before the move.
        go_Backgournd.transform.SetParent(GameObject.Find("UI").transform);

        go_Backgournd.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        go_Backgournd.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        go_Backgournd.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        go_Backgournd.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        go_Backgournd.GetComponent<RectTransform>().localRotation = Quaternion.identity;
    }

    private void Update()
    {

    }

    /// <summary>
    /// Fills every cached field from the friend JSON and paints position it_ComPos, which is 0 on a
    /// fresh instance. Required keys are jo_UserDevilkingData, jo_ComList, jo_UserChrList and
    /// it_FriendState, plus it_FriendRequestFrom unless the state is -1. A missing required key
    /// makes a cast or member access throw before anything is painted.
    /// </summary>
    public void setData(GameObject go_FriendMain, JObject jo_FriendData)
    {
        this.go_FriendMain = go_FriendMain;

        it_DevilkingRank = (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingRank"];
        it_DevilkingFame = (int)jo_FriendData["jo_UserDevilkingData"]["it_UserDevilkingFame"];

        jo_ComList = (JObject)jo_FriendData["jo_ComList"];

        jo_UserChrList = (JObject)jo_FriendData["jo_UserChrList"];

        // The out variable shares the field's name, so the field needs the explicit this.
        if(jo_FriendData.TryGetValue("ja_CooperationList", out JToken ja_CooperationList))
        {
            this.ja_CooperationList = (JArray)ja_CooperationList;
        }
        else
        {
            this.ja_CooperationList = new JArray();
        }

        // There is no else branch. When the key is absent, the field keeps what it held before,
        // which is null on a fresh instance.
        if (jo_FriendData.TryGetValue("jo_CooperationState", out JToken jo_CooperationState))
        {
            this.jo_CooperationState = (JObject)jo_CooperationState;
        }

        it_FriendState = (int)jo_FriendData["it_FriendState"];
        // With state -1 the request direction is not read and keeps its earlier value (0
        // initially). setCurrentCom reads it only when the state is 0.
        if (it_FriendState != -1)
        {
            it_FriendRequestFrom = (int)jo_FriendData["it_FriendRequestFrom"];
        }

        // A fresh instance starts at position 0, the left end, so only the right arrow is switched
        // on here.
        go_Right.SetActive(true);
        setCurrentCom();
    }

    /// <summary>
    /// Leaves the screen: reactivates the stored friend screen and destroys the background that
    /// Start moved under UI.
    /// </summary>
    public void OnClickBack()
    {
        audioControl.PlayButtonClick();
        go_FriendMain.SetActive(true);
        Destroy(go_Backgournd);
    }

    /// <summary>
    /// Repaints tf_CurrentCom from jo_ComList at it_ComPos. It is the only place that re-enables
    /// bt_Function, so FinishChange relies on it after a slide. A found company fills every child;
    /// a missing key resets them all to the not-founded look and disables the button.
    /// </summary>
    public void setCurrentCom()
    {
        // Keys are decimal position strings, so it_ComPos 2 looks up "2".
        if (jo_ComList.TryGetValue($"{it_ComPos}", out JToken jo_SelectCom))
        {
            JObject jo_Com = (JObject)jo_SelectCom;

            // White removes the grey tint that the empty branch applies, because the same panel is
            // reused for every position.
            tf_CurrentCom.GetChild(0).GetComponent<Image>().color = Color.white;
            tf_CurrentCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath((int)jo_Com["it_ComLevel"]), typeof(Sprite)) as Sprite;

            // Re-shows the size bar. bt_Function is enabled for any existing company, whatever
            // label child 7 ends up showing.
            tf_CurrentCom.GetChild(5).gameObject.SetActive(true);
            bt_Function.interactable = true;

            // Builds a rich-text title from an orange colour tag, the area name, the closing tag
            // and the company name, e.g. "[<color=#FEB030FF>아시아</color>] Name". An area that
            // matches no case still gets both tags, which shows as "[] Name".
            tf_CurrentCom.GetChild(1).GetComponent<Text>().text =
                "[<color=#FEB030FF>";

            switch ((int)jo_Com["it_ComArea"])
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "오세아니아";
                    break;
            }

            tf_CurrentCom.GetChild(1).GetComponent<Text>().text += "</color>] ";

            tf_CurrentCom.GetChild(1).GetComponent<Text>().text += (string)jo_Com["st_ComName"];

            // it_ComChrIdx1 of -1 marks an empty first slot. It gets the placeholder background, a
            // blank icon, a hidden level badge, white placeholder text and empty booster and buff
            // lines.
            if ((int)jo_Com["it_ComChrIdx1"] == -1)
            {
                tf_CurrentCom.GetChild(2).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);

                tf_CurrentCom.GetChild(2).GetChild(1).gameObject.SetActive(false);

                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";

                tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text =
                    string.Empty;

                tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text =
                    string.Empty;
            }
            else
            {
                // Filled slot. The icon path needs the character index plus that character's skin
                // from jo_UserChrList, looked up by the index as a string.
                tf_CurrentCom.GetChild(2).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load(
                        Params.getChrIconPath(
                            (int)jo_Com["it_ComChrIdx1"],
                            (int)jo_UserChrList[((int)jo_Com["it_ComChrIdx1"]).ToString()]["it_UserChrSkinIdx"]),
                        typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);

                // The character level is used three times: as badge text, as a booster line that
                // shows the level itself as a percentage (level 7 gives "추가 부스터 7%"), and as the
                // input to Params.getChrBuffCom.
                tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "경력 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx1"]]["it_UserChrLevel"];

                // Child 1 of a slot stays hidden in both the empty and the filled branch.
                tf_CurrentCom.GetChild(2).GetChild(1).gameObject.SetActive(false);

                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().text =
                    Params.getChrName((Params.ChrSort)(int)jo_Com["it_ComChrIdx1"]);

                tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text =
                    "추가 부스터 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx1"]]["it_UserChrLevel"] + "%";

                tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text =
                    Params.getChrBuffCom(
                        (Params.ChrSort)(int)jo_Com["it_ComChrIdx1"],
                        (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx1"]]["it_UserChrLevel"]);
            }

            // The second slot mirrors the first exactly, reading it_ComChrIdx2 and writing child
            // 3.
            if ((int)jo_Com["it_ComChrIdx2"] == -1)
            {
                tf_CurrentCom.GetChild(3).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);

                tf_CurrentCom.GetChild(3).GetChild(1).gameObject.SetActive(false);

                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";

                tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text =
                    string.Empty;

                tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text =
                    string.Empty;
            }
            else
            {
                tf_CurrentCom.GetChild(3).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load(
                        Params.getChrIconPath(
                            (int)jo_Com["it_ComChrIdx2"],
                            (int)jo_UserChrList[((int)jo_Com["it_ComChrIdx2"]).ToString()]["it_UserChrSkinIdx"]),
                        typeof(Sprite)) as Sprite;

                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(true);

                tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "경력 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx2"]]["it_UserChrLevel"];

                tf_CurrentCom.GetChild(3).GetChild(1).gameObject.SetActive(false);

                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().text =
                    Params.getChrName((Params.ChrSort)(int)jo_Com["it_ComChrIdx2"]);

                tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text =
                    "추가 부스터 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx2"]]["it_UserChrLevel"] + "%";

                tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text =
                    Params.getChrBuffCom(
                        (Params.ChrSort)(int)jo_Com["it_ComChrIdx2"],
                        (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx2"]]["it_UserChrLevel"]);
            }

            // Level text only; the same it_ComLevel already chose the company sprite above.
            tf_CurrentCom.GetChild(4).GetComponent<Text>().text =
                "회사 레벨 " + (int)jo_Com["it_ComLevel"];

            // Both sizes are cast to int before formatting and before the ratio, so they must fit
            // in an int or the cast throws. The text reads current over max, with
            // Util.getUnitNumber formatting each number.
            tf_CurrentCom.GetChild(5).GetChild(1).GetComponent<Text>().text =
                "현재 " + Util.getUnitNumber((int)jo_Com["lg_ComCurrentSize"]) +
                " / 최대 " + Util.getUnitNumber((int)jo_Com["lg_ComMaxSize"]) + " 만원";
            // Fill is current divided by max: 500 of 2000 gives 0.25.
            tf_CurrentCom.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount =
                (float)(int)jo_Com["lg_ComCurrentSize"] / (float)(int)jo_Com["lg_ComMaxSize"];

            // Finds this company's cooperation partner by matching it_ComIdx. The first match
            // wins, and a fame of -1 marks "not found".
            string friendDevilkingName = string.Empty;
            int friendDevilkingFame = -1;
            for (int i = 0; i < ja_CooperationList.Count; i++)
            {
                if ((int)jo_Com["it_ComIdx"] == (int)ja_CooperationList[i]["it_ComIdx"])
                {
                    friendDevilkingName = (string)ja_CooperationList[i]["st_UserDevilkingName"];
                    friendDevilkingFame = (int)ja_CooperationList[i]["it_UserDevilkingFame"];
                    break;
                }
            }
            // Partner card: icon from it_DevilkingRank as stored by setData, the partner's name
            // and fame, and a booster percentage.
            if (friendDevilkingFame != -1)
            {
                tf_CurrentCom.GetChild(6).GetChild(0).GetComponent<Image>().sprite =
                                    Resources.Load(Params.getDevilkingIconPath(it_DevilkingRank), typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().color = Color.black;
                tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().text = friendDevilkingName;
                tf_CurrentCom.GetChild(6).GetChild(2).GetComponent<Text>().text = "마왕 명성 " + friendDevilkingFame;
                tf_CurrentCom.GetChild(6).GetChild(3).GetComponent<Text>().text = "추가 부스터";
                // The booster is 20 plus twice the fame difference, clamped to 1..40. Partner fame
                // 15 against it_DevilkingFame 10 gives 20 + 10 = 30%. A gap of +12 gives 44,
                // capped at 40. Partner 0 against 20 gives -20, raised to 1.
                int enhencementPer = (friendDevilkingFame - it_DevilkingFame) * 2 + 20;
                if (enhencementPer > 40)
                {
                    enhencementPer = 40;
                }
                else if (enhencementPer < 1)
                {
                    enhencementPer = 1;
                }
                tf_CurrentCom.GetChild(6).GetChild(4).GetComponent<Text>().text = enhencementPer + "%";
            }
            else
            {
                // No partner: blank icon, and white placeholder text on the card.
                tf_CurrentCom.GetChild(6).GetChild(0).GetComponent<Image>().sprite =
                                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().color = Color.white;
                tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().text = "\r\n협력 친구\r\n\r\n선택 전";
                tf_CurrentCom.GetChild(6).GetChild(2).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(6).GetChild(3).GetComponent<Text>().text = string.Empty;
                tf_CurrentCom.GetChild(6).GetChild(4).GetComponent<Text>().text = string.Empty;
            }

            // The cooperation state picks a first label: it_RequestFrom 0 gives one text and any
            // other value gives another. With no state, the offer label is used.
            if (jo_CooperationState != null) 
            {
                if((int)jo_CooperationState["it_RequestFrom"] == 0)
                {
                    tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 요청 중";
                }
                else
                {
                    tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 수락 대기";
                }
            }
            else
            {
                tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 제안";
            }

            // This runs after the cooperation label, so friendship status overwrites it. The
            // cooperation label stays visible only for friend states other than 0 and -1, or for
            // state 0 with a direction other than 0 or 1.
            if (it_FriendState == 0)
            {
                if(it_FriendRequestFrom == 0)
                {
                    tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "친구 요청 중";
                }
                else if(it_FriendRequestFrom == 1)
                {
                    tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "친구 수락 대기";
                }
            }
            else if(it_FriendState == -1)
            {
                tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "친구 필요";
            }
        }
        else
        {
            // No company at this position. The button is disabled, the level-0 company sprite gets
            // a grey tint, and every other child is blanked. The size bar is not hidden; only its
            // text and fill are cleared.
            tf_CurrentCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "회사 설립 전";
            bt_Function.interactable = false;
            tf_CurrentCom.GetChild(0).GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            tf_CurrentCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(0), typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(1).GetComponent<Text>().text = "설립 전";

            tf_CurrentCom.GetChild(2).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(2).GetChild(1).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(2).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(2).GetChild(4).GetComponent<Text>().text = string.Empty;

            tf_CurrentCom.GetChild(3).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(3).GetChild(1).gameObject.SetActive(false);
            tf_CurrentCom.GetChild(3).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(3).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(3).GetChild(4).GetComponent<Text>().text = string.Empty;

            tf_CurrentCom.GetChild(4).GetComponent<Text>().text = string.Empty;

            tf_CurrentCom.GetChild(5).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;

            tf_CurrentCom.GetChild(6).GetChild(0).GetComponent<Image>().sprite =
                                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().color = Color.white;
            tf_CurrentCom.GetChild(6).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(6).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(6).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_CurrentCom.GetChild(6).GetChild(4).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Paints tf_NextCom for position it_ComPos + it_Direction, the same way setCurrentCom paints
    /// the current panel. Callers run it before changing it_ComPos. It leaves bt_Function alone,
    /// and in the empty case it clears the title instead of writing the not-founded text.
    /// </summary>
    public void setNextCom(int it_Direction)
    {
        // The arrow handlers pass -1 or +1, so from position 1 a -1 looks up "0".
        if (jo_ComList.TryGetValue($"{it_ComPos + it_Direction}", out JToken jo_SelectCom))
        {
            JObject jo_Com = (JObject)jo_SelectCom;

            tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 제안";

            tf_NextCom.GetChild(0).GetComponent<Image>().color = Color.white;
            tf_NextCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath((int)jo_Com["it_ComLevel"]), typeof(Sprite)) as Sprite;

            tf_NextCom.GetChild(5).gameObject.SetActive(true);

            tf_NextCom.GetChild(1).GetComponent<Text>().text =
                "[<color=#FEB030FF>";

            switch ((int)jo_Com["it_ComArea"])
            {
                case (int)Params.RuleTheWorldArea.Asia:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "아시아";
                    break;
                case (int)Params.RuleTheWorldArea.Europe:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "유럽";
                    break;
                case (int)Params.RuleTheWorldArea.Africa:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "아프리카";
                    break;
                case (int)Params.RuleTheWorldArea.MiddlEast:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "중동";
                    break;
                case (int)Params.RuleTheWorldArea.NorthAmerica:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "북아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.SouthAmerica:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "남아메리카";
                    break;
                case (int)Params.RuleTheWorldArea.Oceania:
                    tf_NextCom.GetChild(1).GetComponent<Text>().text += "오세아니아";
                    break;
            }

            tf_NextCom.GetChild(1).GetComponent<Text>().text += "</color>] ";

            tf_NextCom.GetChild(1).GetComponent<Text>().text += (string)jo_Com["st_ComName"];

            // Slot handling matches the current panel: -1 shows the placeholder, and any other
            // index must exist in jo_UserChrList.
            if ((int)jo_Com["it_ComChrIdx1"] == -1)
            {
                tf_NextCom.GetChild(2).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);

                tf_NextCom.GetChild(2).GetChild(1).gameObject.SetActive(false);

                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";

                tf_NextCom.GetChild(2).GetChild(3).GetComponent<Text>().text =
                    string.Empty;

                tf_NextCom.GetChild(2).GetChild(4).GetComponent<Text>().text =
                    string.Empty;
            }
            else
            {
                tf_NextCom.GetChild(2).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load(
                        Params.getChrIconPath(
                            (int)jo_Com["it_ComChrIdx1"],
                            (int)jo_UserChrList[((int)jo_Com["it_ComChrIdx1"]).ToString()]["it_UserChrSkinIdx"]),
                        typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);

                tf_NextCom.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "경력 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx1"]]["it_UserChrLevel"];

                tf_NextCom.GetChild(2).GetChild(1).gameObject.SetActive(false);

                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().text =
                    Params.getChrName((Params.ChrSort)(int)jo_Com["it_ComChrIdx1"]);

                tf_NextCom.GetChild(2).GetChild(3).GetComponent<Text>().text =
                    "추가 부스터 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx1"]]["it_UserChrLevel"] + "%";

                tf_NextCom.GetChild(2).GetChild(4).GetComponent<Text>().text =
                    Params.getChrBuffCom(
                        (Params.ChrSort)(int)jo_Com["it_ComChrIdx1"],
                        (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx1"]]["it_UserChrLevel"]);
            }

            if ((int)jo_Com["it_ComChrIdx2"] == -1)
            {
                tf_NextCom.GetChild(3).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);

                tf_NextCom.GetChild(3).GetChild(1).gameObject.SetActive(false);

                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.white;
                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().text = "마왕군\r\n\r\n선택 전";

                tf_NextCom.GetChild(3).GetChild(3).GetComponent<Text>().text =
                    string.Empty;

                tf_NextCom.GetChild(3).GetChild(4).GetComponent<Text>().text =
                    string.Empty;
            }
            else
            {
                tf_NextCom.GetChild(3).GetComponent<Image>().sprite =
                    Resources.Load("Images/UIs/Background/ComChrSelect", typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite =
                    Resources.Load(
                        Params.getChrIconPath(
                            (int)jo_Com["it_ComChrIdx2"],
                            (int)jo_UserChrList[((int)jo_Com["it_ComChrIdx2"]).ToString()]["it_UserChrSkinIdx"]),
                        typeof(Sprite)) as Sprite;

                tf_NextCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(true);

                tf_NextCom.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "경력 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx2"]]["it_UserChrLevel"];

                tf_NextCom.GetChild(3).GetChild(1).gameObject.SetActive(false);

                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().color = Color.black;
                tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().text =
                    Params.getChrName((Params.ChrSort)(int)jo_Com["it_ComChrIdx2"]);

                tf_NextCom.GetChild(3).GetChild(3).GetComponent<Text>().text =
                    "추가 부스터 " + (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx2"]]["it_UserChrLevel"] + "%";

                tf_NextCom.GetChild(3).GetChild(4).GetComponent<Text>().text =
                    Params.getChrBuffCom(
                        (Params.ChrSort)(int)jo_Com["it_ComChrIdx2"],
                        (int)jo_UserChrList[(string)jo_Com["it_ComChrIdx2"]]["it_UserChrLevel"]);
            }

            tf_NextCom.GetChild(4).GetComponent<Text>().text =
                "회사 레벨 " + (int)jo_Com["it_ComLevel"];

            tf_NextCom.GetChild(5).GetChild(1).GetComponent<Text>().text =
                "현재 " + Util.getUnitNumber((int)jo_Com["lg_ComCurrentSize"]) +
                " / 최대 " + Util.getUnitNumber((int)jo_Com["lg_ComMaxSize"]) + " 만원";
            // Same ratio as the current panel, so the bar shows the destination's fill while the
            // slide runs.
            tf_NextCom.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount =
                (float)(int)jo_Com["lg_ComCurrentSize"] / (float)(int)jo_Com["lg_ComMaxSize"];

            // Same partner lookup by it_ComIdx and the same 1..40 booster clamp as for the current
            // panel.
            string friendDevilkingName = string.Empty;
            int friendDevilkingFame = -1;
            for (int i = 0; i < ja_CooperationList.Count; i++)
            {
                if ((int)jo_Com["it_ComIdx"] == (int)ja_CooperationList[i]["it_ComIdx"])
                {
                    friendDevilkingName = (string)ja_CooperationList[i]["st_UserDevilkingName"];
                    friendDevilkingFame = (int)ja_CooperationList[i]["it_UserDevilkingFame"];
                    break;
                }
            }
            if (friendDevilkingFame != -1)
            {
                tf_NextCom.GetChild(6).GetChild(0).GetComponent<Image>().sprite =
                                    Resources.Load(Params.getDevilkingIconPath(it_DevilkingRank), typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().color = Color.black;
                tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().text = friendDevilkingName;
                tf_NextCom.GetChild(6).GetChild(2).GetComponent<Text>().text = "마왕 명성 " + friendDevilkingFame;
                tf_NextCom.GetChild(6).GetChild(3).GetComponent<Text>().text = "추가 부스터";
                int enhencementPer = (friendDevilkingFame - it_DevilkingFame) * 2 + 20;
                if (enhencementPer > 40)
                {
                    enhencementPer = 40;
                }
                else if (enhencementPer < 1)
                {
                    enhencementPer = 1;
                }
                tf_NextCom.GetChild(6).GetChild(4).GetComponent<Text>().text = enhencementPer + "%";
            }
            else
            {
                tf_NextCom.GetChild(6).GetChild(0).GetComponent<Image>().sprite =
                                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
                tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().color = Color.white;
                tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().text = "\r\n협력 친구\r\n\r\n선택 전";
                tf_NextCom.GetChild(6).GetChild(2).GetComponent<Text>().text = string.Empty;
                tf_NextCom.GetChild(6).GetChild(3).GetComponent<Text>().text = string.Empty;
                tf_NextCom.GetChild(6).GetChild(4).GetComponent<Text>().text = string.Empty;
            }

            // Same label order: friendship status is written after cooperation status and
            // overrides it.
            if (jo_CooperationState != null)
            {
                if ((int)jo_CooperationState["it_RequestFrom"] == 0)
                {
                    tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 요청 중";
                }
                else
                {
                    tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 수락 대기";
                }
            }
            else
            {
                tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "협력 제안";
            }

            if (it_FriendState == 0)
            {
                if (it_FriendRequestFrom == 0)
                {
                    tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "친구 요청 중";
                }
                else if (it_FriendRequestFrom == 1)
                {
                    tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "친구 수락 대기";
                }
            }
            else if (it_FriendState == -1)
            {
                tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "친구 필요";
            }
        }
        else
        {
            // Empty destination: grey-tinted level-0 sprite and cleared children. Unlike the
            // current panel, the title is left empty.
            tf_NextCom.GetChild(7).GetChild(0).GetComponent<Text>().text = "회사 설립 전";
            tf_NextCom.GetChild(0).GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            tf_NextCom.GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getComPath(0), typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(1).GetComponent<Text>().text = string.Empty;

            tf_NextCom.GetChild(2).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(2).GetChild(0).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_NextCom.GetChild(2).GetChild(1).gameObject.SetActive(false);
            tf_NextCom.GetChild(2).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(2).GetChild(4).GetComponent<Text>().text = string.Empty;

            tf_NextCom.GetChild(3).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/Background/ComChrNoSelect", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(3).GetChild(0).GetComponent<Image>().sprite =
                Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
            tf_NextCom.GetChild(3).GetChild(1).gameObject.SetActive(false);
            tf_NextCom.GetChild(3).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(3).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(3).GetChild(4).GetComponent<Text>().text = string.Empty;

            tf_NextCom.GetChild(4).GetComponent<Text>().text = string.Empty;

            tf_NextCom.GetChild(5).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(5).GetChild(0).GetComponent<Image>().fillAmount = 0;

            tf_NextCom.GetChild(6).GetChild(0).GetComponent<Image>().sprite =
                                    Resources.Load("Images/UIs/CharacterIcons/Blank", typeof(Sprite)) as Sprite;
            tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().color = Color.white;
            tf_NextCom.GetChild(6).GetChild(1).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(6).GetChild(2).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(6).GetChild(3).GetComponent<Text>().text = string.Empty;
            tf_NextCom.GetChild(6).GetChild(4).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Slides one position left unless it is already at 0. Both arrows and the action button are
    /// disabled first, so no second click can land mid-slide. FinishChange turns the arrows back
    /// on, and setCurrentCom decides the button.
    /// </summary>
    public void OnClickLeft()
    {
        audioControl.PlayButtonClick();
        if (it_ComPos != 0)
        {
            go_Left.GetComponent<Button>().interactable = false;
            go_Right.GetComponent<Button>().interactable = false;
            bt_Function.interactable = false;

            // Paints the destination before it_ComPos changes, because setNextCom adds the
            // direction to the current position.
            setNextCom(-1);

            it_ComPos--;

            tf_Com.GetComponent<Animator>().SetTrigger("Left");
        }
    }

    /// <summary>
    /// Mirror of OnClickLeft with 3 as the last position, which gives the carousel four positions,
    /// 0 to 3.
    /// </summary>
    public void OnClickRight()
    {
        audioControl.PlayButtonClick();
        if (it_ComPos != 3)
        {
            go_Left.GetComponent<Button>().interactable = false;
            go_Right.GetComponent<Button>().interactable = false;
            bt_Function.interactable = false;

            setNextCom(+1);

            it_ComPos++;

            tf_Com.GetComponent<Animator>().SetTrigger("Right");
        }
    }

    /// <summary>
    /// Ends a slide. It re-enables both arrow buttons, hides the arrow that would leave the 0..3
    /// range and repaints tf_CurrentCom, which also sets bt_Function again. Nothing in this class
    /// calls it, so input stays disabled until it is invoked after the animation.
    /// </summary>
    public void FinishChange()
    {
        go_Left.GetComponent<Button>().interactable = true;
        go_Right.GetComponent<Button>().interactable = true;

        // Example: a right click from position 2 leaves it_ComPos at 3, so the right arrow is
        // hidden and the left one shown.
        if(it_ComPos == 0)
        {
            go_Left.SetActive(false);
            go_Right.SetActive(true);
        }
        else if(it_ComPos == 3)
        {
            go_Left.SetActive(true);
            go_Right.SetActive(false);
        }
        else
        {
            go_Left.SetActive(true);
            go_Right.SetActive(true);
        }

        // Repaints after the position change, so the current panel matches the company the slide
        // ended on.
        setCurrentCom();
    }
}
