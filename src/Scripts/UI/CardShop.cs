/*
 * Shows one card as either a clickable face-down back or a face-up reward with its rank's frame,
 * an icon and a label. setData and Select both store the card data; setData clears the obtained
 * flag and draws the card at once, while Select sets the flag, locks the button and starts
 * animations without drawing. setCard reads the stored data and flag to choose the sprites, the
 * text, the sound and the rank effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CardControl : MonoBehaviour
{
    public Image im_Item;
    public Text tx_ItemName;
    public Animator am_CardEffect;
    /// <summary>
    /// Card being shown; null means face down.
    /// </summary>
    public SaveData.UserCardData userCardData;
    /// <summary>
    /// True only after Select, so setCard plays the item-get sound only for a card just picked and
    /// not for one shown by setData.
    /// </summary>
    bool bl_GetCard;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the data straight away with no sound, because the flag is cleared before setCard runs.
    /// </summary>
    public void setData(SaveData.UserCardData userCardData)
    {
        bl_GetCard = false;
        this.userCardData = userCardData;

        setCard();
    }

    /// <summary>
    /// Stores the picked card but does not call setCard, so the face stays as it was until setCard
    /// is called separately.
    /// </summary>
    public void Select(SaveData.UserCardData userCardData)
    {
        bl_GetCard = true;
        this.userCardData = userCardData;
        // Locks the card so it cannot be picked twice while the animations run.
        GetComponent<Button>().interactable = false;
        GetComponent<Animator>().SetTrigger("Select");
        am_CardEffect.SetTrigger("Start");
    }

    /// <summary>
    /// Redraws the card from userCardData, with child 0 as the icon Image and child 1 as the label
    /// Text.
    /// </summary>
    public void setCard()
    {
        if (bl_GetCard && userCardData.it_CardRank > 1)
        {
            // If no object has this name, the sound is skipped and the rest still runs.
            GameObject go = GameObject.Find("Audio(Clone)");
            if (go != null)
            {
                go.GetComponent<AudioControl>().SubPlayEffectSound(Params.AudioClip.ItemGet);
            }
        }
        // A null card shows the back sprite, hides icon and label, and stays clickable.
        if (userCardData == null)
        {
            GetComponent<Button>().interactable = true;

            GetComponent<Image>().sprite = Resources.Load("Images/UIs/Card/CardBack", typeof(Sprite)) as Sprite;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            GetComponent<Button>().interactable = false;

            // The frame sprite is named after the rank, so rank 3 loads Card3.
            GetComponent<Image>().sprite = Resources.Load("Images/UIs/Card/Card" + userCardData.it_CardRank, typeof(Sprite)) as Sprite;
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);

            // Sorts 0, 1 and 2 are single rewards with fixed icons; sorts in the hundreds encode a
            // category.
            if (userCardData.it_CardItemSort == 0)
            {
                transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(140f, 140f);
                transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Money2", typeof(Sprite)) as Sprite;
                transform.GetChild(1).GetComponent<Text>().text = "재산\r\n<size=35>" + Util.getUnitNumber(userCardData.it_CardItemCount) + "만원</size>";
            }
            else if (userCardData.it_CardItemSort == 1)
            {
                transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(148f, 148f);
                transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/DevilGold3", typeof(Sprite)) as Sprite;
                transform.GetChild(1).GetComponent<Text>().text = "마계석\r\n<size=35>" + userCardData.it_CardItemCount + "" +
                    "개</size>";
            }
            else if (userCardData.it_CardItemSort == 2)
            {
                transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(148f, 148f);
                transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/SkinPiece3", typeof(Sprite)) as Sprite;
                transform.GetChild(1).GetComponent<Text>().text = "스킨조각\r\n<size=35>" + userCardData.it_CardItemCount + "개</size>";
            }
            else if (userCardData.it_CardItemSort / 100 == 1)
            {
                transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(148f, 148f);
                // For 1xx the sprite is the tens digit followed by the units digit, so sort 112
                // loads Material/12.
                transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Material/" +
                    ((userCardData.it_CardItemSort / 10) % 10) + (userCardData.it_CardItemSort % 10), typeof(Sprite)) as Sprite;
                // The tens digit picks the label tier, 0 for the plain label and 1 for the higher
                // one; any other digit leaves the label text unchanged.
                if ((userCardData.it_CardItemSort / 10) % 10 == 0)
                {
                    transform.GetChild(1).GetComponent<Text>().text = "일반 재료\r\n<size=35>" + userCardData.it_CardItemCount + "개</size>";
                }
                else if ((userCardData.it_CardItemSort / 10) % 10 == 1)
                {
                    transform.GetChild(1).GetComponent<Text>().text = "고급 재료\r\n<size=35>" + userCardData.it_CardItemCount + "개</size>";
                }
            }
            else if (userCardData.it_CardItemSort / 100 == 2)
            {
                transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(148f, 148f);
                // Weapons (2xx) use the same digit rule, so sort 203 loads Weapon/03 with the
                // plain weapon label.
                transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Weapon/" +
                    ((userCardData.it_CardItemSort / 10) % 10) + (userCardData.it_CardItemSort % 10), typeof(Sprite)) as Sprite;
                if ((userCardData.it_CardItemSort / 10) % 10 == 0)
                {
                    transform.GetChild(1).GetComponent<Text>().text = "일반 무기\r\n<size=35>" + userCardData.it_CardItemCount + "개</size>";
                }
                else if ((userCardData.it_CardItemSort / 10) % 10 == 1)
                {
                    transform.GetChild(1).GetComponent<Text>().text = "고급 무기\r\n<size=35>" + userCardData.it_CardItemCount + "개</size>";
                }
            }

            // Ranks above 1 also get the High card effect, whether the card was set by setData or
            // after Select.
            if (userCardData.it_CardRank > 1)
            {
                am_CardEffect.SetTrigger("High");
            }
        }
    }
}
