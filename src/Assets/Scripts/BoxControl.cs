/*
 * Shows an item icon chosen from an encoded index, and on the first click plays a button sound,
 * runs the stored callback and fires the Animator's Active trigger. setData should run before any
 * click so that onGetItem holds a callback when OnClickItem invokes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoxControl : MonoBehaviour {
    public delegate void OnGetItem();

    public Image im_Item;

    public OnGetItem onGetItem = null;

    public AudioControl audioControl;

    bool bl_Active = false;

    public void setData(int it_ItemdIdx, OnGetItem onGetItem)
    {
        this.onGetItem = onGetItem;
        // The index splits into kind (hundreds and up) and a two-digit index, e.g. 102 gives kind
        // 1 and index 2; kinds other than 0 to 2 leave the sprite unchanged.
        int nKind = it_ItemdIdx / 100;
        int nIdx = it_ItemdIdx % 100;

        switch (nKind)
        {
            case 0: //축복 획득
                if (nIdx == 0) //궁극의 기운
                {
                    im_Item.sprite = Resources.Load("Images/UIs/Icons/SkinPiece1", typeof(Sprite)) as Sprite;
                }
                else if (nIdx == 1) //PVE티켓
                {
                    im_Item.sprite = Resources.Load("Images/UIs/Icons/PVETicket1", typeof(Sprite)) as Sprite;
                }
                else if (nIdx == 2) //돌골드
                {
                    im_Item.sprite = Resources.Load("Images/UIs/Icons/DevilGold1", typeof(Sprite)) as Sprite;
                }
                break;
            case 1: //소재 획득
                im_Item.sprite = Resources.Load(Params.getMaterialPath(nIdx), typeof(Sprite)) as Sprite;
                break;
            case 2: //무기 획득
                // Two digits are always built, so 203 loads Weapon/03 and 215 loads Weapon/15.
                im_Item.sprite = Resources.Load("Images/UIs/Weapon/" + (nIdx / 10 % 10).ToString() + (nIdx % 10).ToString(), typeof(Sprite)) as Sprite;
                break;
        }
    }

    public void OnClickItem()
    {
        if (bl_Active == false)
        {
            audioControl.PlayButtonClick();
            // Set before the callback, so any later click does nothing.
            bl_Active = true;
            onGetItem();
            GetComponent<Animator>().SetTrigger("Active");
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
