/*
 * Fills one row of a weapon list with a weapon's look, its stats and who holds it, then turns a
 * press of its button into a selection callback. setData must run first, because it sets the audio
 * handle, the weapon record and the callback that OnClickSelect reads. The row reads the
 * character's base stats and the weapon's stat bonuses from the SaveData singleton, alongside the
 * notification list. A weapon that is in use only reaches the callback after the player confirms a
 * popup, and only while composing or decomposing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemControl : MonoBehaviour
{
    public GameObject go_Notif;

    public Text tx_WeaponReinforce;

    public Text tx_Fury;
    public Text tx_Lucky;
    public Text tx_Strength;
    public Text tx_Power;

    public Text tx_AddFury;
    public Text tx_AddLucky;
    public Text tx_AddStrength;
    public Text tx_AddPower;

    public Image im_Weapon;
    public Image im_ChrIcon;

    public Button bt_Select;
    /// <summary>
    /// Called with the weapon index once a selection goes through, either straight from
    /// OnClickSelect or from a popup's confirm action.
    /// </summary>
    OnSelect onSelect;

    /// <summary>
    /// The it_WeaponSelect field holds who uses the weapon: -2 means no one, -1 the devil king, and
    /// any other value a character index.
    /// </summary>
    SaveData.WeaponData weaponData;

    /// <summary>
    /// Decides in OnClickSelect whether selecting an in-use weapon needs a confirmation popup.
    /// </summary>
    ChrManager.WeaponState weaponState;

    AudioControl audioControl;

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// An it_ChrIdx of -1 shows the devil king's base stats. Any other value is cast to
    /// Params.ChrSort to pick a character.
    /// </summary>
    public void setData(int it_ChrIdx, ChrManager.WeaponState weaponState, SaveData.WeaponData weaponData, bool bl_SelectInteractable, OnSelect onSelect)
    {
        // Unity names an instantiated "Audio" prefab "Audio(Clone)", so this finds an instance
        // made earlier. A new one is created, and kept across scenes through DontDestory, only
        // when none exists.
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

        this.weaponData = weaponData;
        this.onSelect = onSelect;
        this.weaponState = weaponState;

        bt_Select.interactable = bl_SelectInteractable;
        // The label switches between the select text and the in-use text, depending on whether the
        // weapon is free (-2).
        bt_Select.transform.GetChild(0).GetComponent<Text>().text = (weaponData.it_WeaponSelect == -2) ? "선택" : " 사용 중";

        im_Weapon.sprite = Resources.Load(Params.getWeaponPath(weaponData.it_WeaponRank, weaponData.it_WeaponStatOrder), typeof(Sprite)) as Sprite;
        tx_WeaponReinforce.text = "+" + weaponData.it_WeaponLevel;

        SaveData saveData = SaveData.Instance();
        // The notification list is stored as one comma-separated string of weapon indexes.
        string[] weaponList = saveData.getNotifData().st_NotifWeaponList.Split(',');
        for (int i = 0; i < weaponList.Length; i++)
        {
            // Whole entries are compared, so weapon 3 matches "3" but not "13". The marker is only
            // ever switched on here, never off.
            if (weaponList[i].Equals(weaponData.it_WeaponIdx + ""))
            {
                go_Notif.SetActive(true);
                break;
            }
        }

        if (it_ChrIdx == -1)
        {
            tx_Fury.text = saveData.getUserDevilkingData().it_UserDevilkingFury + "";
            tx_Lucky.text = saveData.getUserDevilkingData().it_UserDevilkingLucky + "";
            tx_Strength.text = saveData.getUserDevilkingData().it_UserDevilkingStrength + "";
            tx_Power.text = saveData.getUserDevilkingData().it_UserDevilkingPower + "";
        }
        else
        {
            tx_Fury.text = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrFury + "";
            tx_Lucky.text = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrLucky + "";
            tx_Strength.text = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrStrength + "";
            tx_Power.text = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_ChrPower + "";
        }

        tx_AddFury.text = "+" + weaponData.it_WeaponFury;
        tx_AddLucky.text = "+" + weaponData.it_WeaponLucky;
        tx_AddStrength.text = "+" + weaponData.it_WeaponStrength;
        tx_AddPower.text = "+" + weaponData.it_WeaponPower;

        // The holder icon is hidden for a free weapon. Otherwise the icon shows the holder's
        // current skin.
        if (weaponData.it_WeaponSelect == -2)
        {
            im_ChrIcon.gameObject.SetActive(false);
        }
        else
        {
            im_ChrIcon.gameObject.SetActive(true);
            if (weaponData.it_WeaponSelect == -1)
            {
                // The devil king's skin comes from its own record rather than a character record.
                im_ChrIcon.sprite = Resources.Load(Params.getChrIconPath(weaponData.it_WeaponSelect, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
            }
            else
            {
                im_ChrIcon.sprite = Resources.Load(Params.getChrIconPath(weaponData.it_WeaponSelect, saveData.getUserChrDataByChrIdx((Params.ChrSort)weaponData.it_WeaponSelect).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
            }
        }
    }

    public void OnClickSelect()
    {
        audioControl.PlayButtonClick();
        // Selecting an in-use weapon while composing or decomposing opens a confirmation popup
        // instead. The popup's button action then makes the same callback.
        if (weaponData.it_WeaponSelect != -2 && weaponState == ChrManager.WeaponState.Compose)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 선택", "사용 중인 무기입니다\r\n합성 후에는 재료로 사용된 무기가 사라져요\r\n무기를 선택하시겠어요?", "선택");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                onSelect(weaponData.it_WeaponIdx);
            });
            return;
        }
        else if (weaponData.it_WeaponSelect != -2 && weaponState == ChrManager.WeaponState.Decompose)
        {
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 선택", "사용 중인 무기입니다\r\n분해 후에는 해당 무기가 사라져요!\r\n무기를 선택하시겠어요?", "선택");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                onSelect(weaponData.it_WeaponIdx);
            });
            return;
        }
        // Reached for a free weapon, or for any other weapon state.
        onSelect(weaponData.it_WeaponIdx);
    }

    public delegate void OnSelect(int it_WeaponIdx);
}
