/*
 * Runs the weapon panel of the character screen, with four modes: equip, reinforce, compose and
 * decompose. `setWeaponDialog` reads `weaponState` to pick which sub-panels and mode buttons show,
 * resets that mode's selection and previews, then calls `setWeaponList`. `setWeaponList` rebuilds
 * one item per owned weapon and decides per mode which items can be clicked. Each item's click
 * callback updates the previews and the shared selection (`it_ReinfroceWeaponIdx`,
 * `al_ComposeWeaponList`, `it_DecomposeWeaponIdx`), then rebuilds the list so the eligibility
 * rules see the new selection. The confirm handlers open a popup whose confirm action posts a form
 * through `wwwHelper`. `weaponState` must be set before `setWeaponDialog` runs.
 */
using UnityEngine;
using UnityEngine.UI;

////////////////////////////////////////////////////
// 캐릭터 선택에 대한 매니저 스크립트
////////////////////////////////////////////////////
public partial class ChrManager : MonoBehaviour
{
    // 무기 합성 버튼 누름
    public void OnClickWeaponCompose()
    {
        // 소리
        audioControl.PlayButtonClick();

        // 팝업 생성
        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        // The popup is parented under the object named "UI" and shows the compose warning; nothing
        // is sent until its confirm action runs.
        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 합성", "합성에 사용된 무기는 사라집니다!\r\n무기를 합성할까요?", "확인");
        // The lambda runs only when the popup is confirmed. It reads `al_ComposeWeaponList` at
        // that moment, not when the popup opens, so a material removed in between changes what is
        // posted.
        go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
        {
            // 무기 합성
            WWWForm f_Post = new WWWForm();
            // Reads exactly the first three picks, cast to int and turned into strings by
            // concatenation. With fewer than three entries this indexing throws before anything is
            // posted.
            f_Post.AddField("it_WeaponIdx1", (int)al_ComposeWeaponList[0] + string.Empty);
            f_Post.AddField("it_WeaponIdx2", (int)al_ComposeWeaponList[1] + string.Empty);
            f_Post.AddField("it_WeaponIdx3", (int)al_ComposeWeaponList[2] + string.Empty);
            wwwHelper.post("WeaponCompose", null, true, f_Post);
        });
    }

    // 무기 합성 재료 무기 취소
    public void OnClickWeaponComposeOff(int it_Index)
    {
        // 소리
        audioControl.PlayButtonClick();

        // 무기 합성 재료 무기 취소
        al_ComposeWeaponList.RemoveAt(it_Index);

        // 남은 재료 무기 재배치
        for (int i = it_Index; i < al_ComposeWeaponList.Count; i++)
        {
            // `RemoveAt` shifted every later pick one place left, so each slot from the removed
            // index onward is redrawn with its new weapon. Example: picks [a, b, c] with index 0
            // removed become [b, c]; slot 0 is redrawn as b and slot 1 as c.
            int it_Idx = (int)al_ComposeWeaponList[i];
            im_WeaponComposeList[i].sprite = Resources.Load(Params.getWeaponPath(saveData.getWeaponData(it_Idx).it_WeaponRank, saveData.getWeaponData(it_Idx).it_WeaponStatOrder), typeof(Sprite)) as Sprite;
            im_WeaponComposeList[i].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+" + saveData.getWeaponData(it_Idx).it_WeaponLevel;
        }

        // 재료 무기 초기화
        im_WeaponComposeList[al_ComposeWeaponList.Count].sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
        // After removal, `Count` indexes the last slot that was filled before, which is now empty.
        // Its level badge and its second child are hidden and its button is disabled, so an empty
        // slot cannot be removed again. At most three picks exist, so `Count` here is at most 2
        // and stays inside the three slots.
        im_WeaponComposeList[al_ComposeWeaponList.Count].transform.GetChild(0).gameObject.SetActive(false);
        im_WeaponComposeList[al_ComposeWeaponList.Count].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+0";
        im_WeaponComposeList[al_ComposeWeaponList.Count].transform.GetChild(1).gameObject.SetActive(false);
        im_WeaponComposeList[al_ComposeWeaponList.Count].GetComponent<Button>().interactable = false;

        // 완성 무기 초기화
        if (al_ComposeWeaponList.Count == 0)
        {
            // The compose result preview goes back to the placeholder only when no picks remain.
            // Otherwise it keeps the rank-based sprite set when a weapon was picked.
            im_WeaponCompose.sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
        }

        // 줄 비활성화
        im_WeaponComposeLineList[al_ComposeWeaponList.Count].GetComponent<Animator>().SetTrigger("Initial");

        // 합성 버튼 비활성화
        bt_WeaponComposeStart.interactable = false;

        // 비용 초기화
        tx_WeaponCompose.text = "합성하기";

        // 무기 리스트 셋팅
        setWeaponList();
    }

    // 무기 분해 버튼 누름
    public void OnClickWeaponDecompose()
    {
        // 소리
        audioControl.PlayButtonClick();

        // -1 means no weapon is picked for decomposing. `setWeaponDialog` sets it when entering
        // decompose mode, and the item click callback replaces it, so the popup only opens after a
        // pick.
        if (it_DecomposeWeaponIdx != -1)
        {
            // 팝업 생성
            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 분해", "분해한 무기는 사라집니다!\r\n무기를 분해할까요?", "확인");
            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
            {
                // 무기 분해
                WWWForm f_Post = new WWWForm();
                // Like the compose action, this reads `it_DecomposeWeaponIdx` when the popup is
                // confirmed, so it posts the pick current at that time.
                f_Post.AddField("it_WeaponIdx", it_DecomposeWeaponIdx + string.Empty);
                wwwHelper.post("WeaponDecompose", null, true, f_Post);
            });
        }
    }

    // 무기 취소 버튼 누름
    public void OnClickWeaponClose()
    {
        // 소리
        audioControl.PlayButtonClick();

        // 취소
        go_WeaponSelect.GetComponent<Animator>().SetTrigger("Finish");

        // 무기 장착
        tf_Weapon.SetParent(tf_ChrStat);

        // 무기 알림 비활성화
        go_NotifWeapon.SetActive(false);

        // 알림 확인
        if (saveData.getNotifData().st_NotifWeaponList.Length > 0)
        {
            // The notification request is sent only when the save data holds pending weapon
            // notifications; the badge itself is hidden either way.
            wwwHelper.post("NotifWeapon", null, true, null);
        }
    }

    // 무기에 대한 다이얼로그 셋팅
    public void setWeaponDialog()
    {
        // 셋팅
        switch (weaponState)
        {
            // Select mode shows only the base panel and the three mode buttons. Unlike the other
            // modes, it moves `tf_Weapon` under the selection panel, and `OnClickWeaponClose` or
            // any other mode moves it back to `tf_ChrStat`.
            case WeaponState.Select:
                // 오브젝트 셋팅
                go_WeaponSelect.SetActive(true);
                go_WeaponReinforce.SetActive(false);
                go_WeaponCompose.SetActive(false);
                go_WeaponDecompose.SetActive(false);
                // The reinforce, compose and decompose entry buttons appear only in this mode;
                // every other mode hides them.
                bt_WeaponReinforce.gameObject.SetActive(true);
                bt_WeaponCompose.gameObject.SetActive(true);
                bt_WeaponDecompose.gameObject.SetActive(true);

                // 무기 이동
                tf_Weapon.SetParent(tf_WeaponSelect);

                // 보유 재산
                tx_Money.text = string.Empty;

                // 무기 설명 변경
                tx_WeaponInfo.text = string.Empty;

                // 무기 수량
                tx_WeaponCount.text = saveData.getUserData().ja_WeaponList.Length + "/20";

                // 무기 리스트 셋팅
                setWeaponList();

                break;

            // Reinforce mode resets `it_ReinfroceWeaponIdx` to -1, so `setWeaponList` excludes no
            // weapon as the current pick. It also blanks both previews and the ratio until a
            // weapon is clicked.
            case WeaponState.Reinforce:
                // 오브젝트 셋팅
                go_WeaponSelect.SetActive(true);
                go_WeaponReinforce.SetActive(true);
                go_WeaponCompose.SetActive(false);
                go_WeaponDecompose.SetActive(false);

                // 강화 버튼 비활성화
                bt_WeaponReinforceStart.interactable = false;

                // 보유 재산
                tx_Money.text = "현재 보유 재산 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원";

                // 무기 설명 변경
                tx_WeaponInfo.text = "강화할 무기를 선택해 주세요";

                // 강화 확률
                tx_WaeponReinforceRatio.text = "--%";

                // 강화할 무기 초기화
                it_ReinfroceWeaponIdx = -1;
                // Image 0 previews the weapon at its current level and image 1 at the next level,
                // as the click callback fills them. Both go back to the placeholder sprite with
                // "+0".
                im_WeaponReinforce0.sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
                im_WeaponReinforce0.color = Color.white;
                im_WeaponReinforce0.transform.GetChild(0).gameObject.SetActive(false);
                im_WeaponReinforce0.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+0";
                im_WeaponReinforce1.sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
                im_WeaponReinforce1.color = Color.white;
                im_WeaponReinforce1.transform.GetChild(0).gameObject.SetActive(false);
                im_WeaponReinforce1.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+0";

                // 무기 강화 소재 셋팅
                for (int i = 0; i < 2; i++)
                {
                    // The materials form two rows of four, and row i, column j is child i*4+j.
                    // Each text shows the owned amount plus a line break, so a picked weapon can
                    // append its required amount on the second line.
                    for (int j = 0; j < 4; j++)
                    {
                        // 보유 재료
                        tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().text = saveData.getUserData().ja_UserMaterialList[i][j] + "\r\n";
                        tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = Color.white;
                    }
                }

                // 무기 이동
                tf_Weapon.SetParent(tf_ChrStat);

                // 강화 버튼 비활성화
                bt_WeaponReinforce.gameObject.SetActive(false);
                bt_WeaponCompose.gameObject.SetActive(false);
                bt_WeaponDecompose.gameObject.SetActive(false);

                // 강화 비용 초기화
                tx_WeaponReinfroce.text = "강화하기";

                // 무기 리스트 셋팅
                setWeaponList();

                break;

            // Compose mode empties the pick list, then resets all three material slots and their
            // connecting lines. This keeps the slot visuals in step with the empty list, because
            // later slot updates index by list count.
            case WeaponState.Compose:
                // 오브젝트 셋팅
                go_WeaponSelect.SetActive(true);
                go_WeaponReinforce.SetActive(false);
                go_WeaponCompose.SetActive(true);
                go_WeaponDecompose.SetActive(false);

                // 합성 버튼 비활성화
                bt_WeaponComposeStart.interactable = false;

                // 보유 재산
                tx_Money.text = "현재 보유 재산 " + Util.getUnitNumber(saveData.getUserData().lg_UserMoney) + "만원";

                // 무기 설명 변경
                tx_WeaponInfo.text = "합성할 무기를 선택해 주세요";

                // 무기 수량
                tx_WeaponCount.text = saveData.getUserData().ja_WeaponList.Length + "/20";

                // 합성할 무기
                al_ComposeWeaponList.Clear();
                im_WeaponCompose.sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
                // There are exactly three material slots, matching the three picks the compose
                // post sends.
                for (int i = 0; i < 3; i++)
                {
                    im_WeaponComposeList[i].sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
                    im_WeaponComposeList[i].transform.GetChild(0).gameObject.SetActive(false);
                    im_WeaponComposeList[i].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+0";
                    im_WeaponComposeList[i].transform.GetChild(1).gameObject.SetActive(false);
                    im_WeaponComposeList[i].GetComponent<Button>().interactable = false;
                    im_WeaponComposeLineList[i].GetComponent<Animator>().SetTrigger("Initial");
                }

                // 합성 비용 초기화
                tx_WeaponCompose.text = "합성하기";

                // 무기 이동
                tf_Weapon.SetParent(tf_ChrStat);

                // 강화 버튼 비활성화
                bt_WeaponReinforce.gameObject.SetActive(false);
                bt_WeaponCompose.gameObject.SetActive(false);
                bt_WeaponDecompose.gameObject.SetActive(false);

                // 무기 리스트 셋팅
                setWeaponList();

                break;

            // Decompose mode clears the pick to -1, resets the preview and shows owned materials
            // with no change yet. The start button stays disabled until a weapon is clicked.
            case WeaponState.Decompose:
                // 오브젝트 셋팅
                go_WeaponSelect.SetActive(true);
                go_WeaponReinforce.SetActive(false);
                go_WeaponCompose.SetActive(false);
                go_WeaponDecompose.SetActive(true);

                // 분해 버튼 비활성화
                bt_WeaponDecomposeStart.interactable = false;

                // 보유 재산
                tx_Money.text = string.Empty;

                // 무기 설명 변경
                tx_WeaponInfo.text = "분해할 무기를 선택해 주세요";

                // 무기 수량
                tx_WeaponCount.text = saveData.getUserData().ja_WeaponList.Length + "/20";

                // 선택한 무기 초기화
                it_DecomposeWeaponIdx = -1;
                im_WeaponDecompose.sprite = Resources.Load("Images/UIs/Weapon/0", typeof(Sprite)) as Sprite;
                im_WeaponDecompose.transform.GetChild(0).gameObject.SetActive(false);
                im_WeaponDecompose.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+0";

                // 무기 분해 소재 셋팅
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // 보유 재료
                        tf_DecomposeWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().text = saveData.getUserData().ja_UserMaterialList[i][j] + "\r\n";
                        tf_DecomposeWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = Color.white;
                    }
                }

                // 무기 이동
                tf_Weapon.SetParent(tf_ChrStat);

                // 강화 버튼 비활성화
                bt_WeaponReinforce.gameObject.SetActive(false);
                bt_WeaponCompose.gameObject.SetActive(false);
                bt_WeaponDecompose.gameObject.SetActive(false);

                // 무기 리스트 셋팅
                setWeaponList();

                break;

            // Close only hides the sub-panels and moves the weapon back. It does not rebuild the
            // list, and the base panel stays active here; `OnClickWeaponClose` hides it through
            // the animator's Finish trigger.
            case WeaponState.Close:
                // 오브젝트 셋팅
                go_WeaponSelect.SetActive(true);
                go_WeaponReinforce.SetActive(false);
                go_WeaponCompose.SetActive(false);
                go_WeaponDecompose.SetActive(false);

                // 무기 이동
                tf_Weapon.SetParent(tf_ChrStat);

                break;
        }
    }

    // 무기 리스트 셋팅
    public void setWeaponList()
    {
        // 초기화
        for (int i = 0; i < tf_WeaponList.childCount; i++)
        {
            // `Destroy` takes effect at the end of the frame, so `childCount` and `GetChild(i)`
            // stay stable during this loop. The new items created below are appended after the old
            // ones until those are removed.
            Destroy(tf_WeaponList.GetChild(i).gameObject);
        }

        // 무기
        for (int k = 0; k < saveData.getUserData().ja_WeaponList.Length; k++)
        {
            // 인스턴스 생성
            GameObject go_Temp = Instantiate(oj_WeaponItem, tf_WeaponList) as GameObject;

            // 선택 상태
            bool bl_Interactable = false;
            // Eligibility depends on the current mode and, except in Select, on the selection
            // already made. This is why every click callback calls `setWeaponList` again after
            // changing the selection.
            switch (weaponState)
            {
                case WeaponState.Select:
                    // In Select mode only weapons whose `it_WeaponSelect` equals -2 can be
                    // clicked.
                    bl_Interactable = saveData.getUserData().ja_WeaponList[k].it_WeaponSelect == -2;
                    break;

                case WeaponState.Reinforce:
                    // A weapon can be reinforced while its level is below 3, except the one
                    // already shown as the current pick.
                    bl_Interactable = it_ReinfroceWeaponIdx != saveData.getUserData().ja_WeaponList[k].it_WeaponIdx && saveData.getUserData().ja_WeaponList[k].it_WeaponLevel < 3;
                    break;

                case WeaponState.Compose:
                    // With three picks the list locks. The first pick must have rank below 1 and
                    // level 3. Later picks must be level 3, not already picked, and of the same
                    // rank as the first pick. Example: a first pick of rank 0 allows only other
                    // level-3 rank-0 weapons.
                    if (al_ComposeWeaponList.Count == 3)
                    {
                        bl_Interactable = false;
                    }
                    else if (al_ComposeWeaponList.Count == 0)
                    {
                        bl_Interactable = !al_ComposeWeaponList.Contains(saveData.getUserData().ja_WeaponList[k].it_WeaponIdx) && saveData.getUserData().ja_WeaponList[k].it_WeaponRank < 1 && saveData.getUserData().ja_WeaponList[k].it_WeaponLevel == 3;
                    }
                    else
                    {
                        bl_Interactable = !al_ComposeWeaponList.Contains(saveData.getUserData().ja_WeaponList[k].it_WeaponIdx) && saveData.getUserData().ja_WeaponList[k].it_WeaponLevel == 3
                            && saveData.getWeaponData((int)al_ComposeWeaponList[0]).it_WeaponRank == saveData.getUserData().ja_WeaponList[k].it_WeaponRank;
                    }
                    break;

                case WeaponState.Decompose:
                    bl_Interactable = it_DecomposeWeaponIdx != saveData.getUserData().ja_WeaponList[k].it_WeaponIdx;
                    break;
            }

            // Each item receives the weapon's data, its clickability and a callback that gets the
            // clicked weapon index. The callback reads `weaponState` when the item is clicked, not
            // when the item was built.
            go_Temp.GetComponent<WeaponItemControl>().setData(it_ChrIdx, weaponState, saveData.getUserData().ja_WeaponList[k], bl_Interactable, (it_WeaponIdx) =>
            {
                switch (weaponState)
                {
                    case WeaponState.Select:
                        // 무기를 이미 다른 곳에 사용 중인지
                        bool bl_Waring = false;
                        // An `it_ChrIdx` of -1 checks the devil-king weapon slot; any other value
                        // is cast to `Params.ChrSort` to look up that character's equipped weapon.
                        // In both cases -1 means nothing is equipped.
                        if (it_ChrIdx == -1)
                        {
                            // 군신
                            bl_Waring = saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx != -1;
                        }
                        else
                        {
                            // 플레이어 캐릭터
                            bl_Waring = saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrWeaponIdx != -1;
                        }

                        // Both branches post the same equip request; they differ only in the
                        // warning shown when a weapon is already equipped.
                        if (bl_Waring)
                        {
                            // 팝업 생성
                            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 선택", "기존에 사용 중인 무기는 사라지고\r\n선택한 무기는 귀속됩니다!\r\n무기를 선택할까요?\r\n(귀속된 무기도 강화, 합성, 분해 가능)", "선택");
                            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                            {
                                // 무기 장착
                                WWWForm f_Post = new WWWForm();
                                f_Post.AddField("it_ChrIdx", it_ChrIdx + string.Empty);
                                f_Post.AddField("it_WeaponIdx", it_WeaponIdx + string.Empty);
                                wwwHelper.post("WeaponSelect", null, true, f_Post);
                            });
                        }
                        else
                        {
                            // 팝업 생성
                            GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                            go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 선택", "선택한 무기는 귀속됩니다!\r\n무기를 선택할까요?\r\n(귀속된 무기도 강화, 합성, 분해 가능) ", "선택");
                            go_Popup.GetComponent<PopupControl>().setOnClickAction(() =>
                            {
                                // 무기 장착
                                WWWForm f_Post = new WWWForm();
                                f_Post.AddField("it_ChrIdx", it_ChrIdx + string.Empty);
                                f_Post.AddField("it_WeaponIdx", it_WeaponIdx + string.Empty);
                                wwwHelper.post("WeaponSelect", null, true, f_Post);
                            });
                        }
                        break;

                    case WeaponState.Reinforce:
                        // 강화할 무기 셋팅
                        it_ReinfroceWeaponIdx = it_WeaponIdx;
                        im_WeaponReinforce0.sprite = Resources.Load(Params.getWeaponPath(saveData.getWeaponData(it_WeaponIdx).it_WeaponRank, saveData.getWeaponData(it_WeaponIdx).it_WeaponStatOrder), typeof(Sprite)) as Sprite;
                        im_WeaponReinforce0.color = Color.white;
                        im_WeaponReinforce0.transform.GetChild(0).gameObject.SetActive(true);
                        im_WeaponReinforce0.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+" + saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel;
                        // The second preview shows the same sprite with the level plus one.
                        // Example: a +1 weapon shows +1 and +2.
                        im_WeaponReinforce1.sprite = Resources.Load(Params.getWeaponPath(saveData.getWeaponData(it_WeaponIdx).it_WeaponRank, saveData.getWeaponData(it_WeaponIdx).it_WeaponStatOrder), typeof(Sprite)) as Sprite;
                        im_WeaponReinforce1.color = Color.white;
                        im_WeaponReinforce1.transform.GetChild(0).gameObject.SetActive(true);
                        im_WeaponReinforce1.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+" + (saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel + 1);

                        // 무기 강화 확률
                        if (saveData.getWeaponData(it_WeaponIdx).it_WeaponRank == 0)
                        {
                            // Ranks 0 to 3 map to 80, 60, 40 and 20 percent. Any other rank leaves
                            // the previous text, which is "--%" right after entering the mode.
                            tx_WaeponReinforceRatio.text = "80%";
                        }
                        else if (saveData.getWeaponData(it_WeaponIdx).it_WeaponRank == 1)
                        {
                            tx_WaeponReinforceRatio.text = "60%";
                        }
                        else if (saveData.getWeaponData(it_WeaponIdx).it_WeaponRank == 2)
                        {
                            tx_WaeponReinforceRatio.text = "40%";
                        }
                        else if (saveData.getWeaponData(it_WeaponIdx).it_WeaponRank == 3)
                        {
                            tx_WaeponReinforceRatio.text = "20%";
                        }

                        // 무기 강화 소재 셋팅
                        bool bl_MaterialNull = false;
                        for (int i = 0; i < 2; i++)
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                // Only rows up to the weapon's rank need materials. Rank 0 uses
                                // row 0 alone; rank 1 or above uses both rows.
                                if (i <= saveData.getWeaponData(it_WeaponIdx).it_WeaponRank)
                                {
                                    // 무기 강화
                                    int it_Quantity = ((1 + ((saveData.getWeaponData(it_WeaponIdx).it_WeaponStatOrder / (int)Mathf.Pow(10, j) % 10) - (i + 1)) * 4) + saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel) * 5;
                                    // The amount never falls below rank*3 + level + 1. Example:
                                    // digit 1 in row 1 at rank 1, level 0 gives (1 - 4 + 0) * 5 =
                                    // -15, which is raised to 1*3 + 0 + 1 = 4.
                                    it_Quantity = it_Quantity < saveData.getWeaponData(it_WeaponIdx).it_WeaponRank * 3 + saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel + 1 ? saveData.getWeaponData(it_WeaponIdx).it_WeaponRank * 3 + saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel + 1 : it_Quantity;

                                    // 보유 재료
                                    tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().text = saveData.getUserData().ja_UserMaterialList[i][j] + "\r\n-" + it_Quantity;
                                    // Enough stock colours the text with the highlight colour. Any
                                    // single shortage sets `bl_MaterialNull`, which changes the
                                    // cost text and blocks the start button.
                                    if (saveData.getUserData().ja_UserMaterialList[i][j] >= it_Quantity)
                                    {
                                        tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = new Color(255 / 255.0f, 204 / 255.0f, 76 / 255.0f, 255 / 255.0f);
                                    }
                                    else
                                    {
                                        bl_MaterialNull = true;
                                        tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = Color.red;
                                    }
                                }
                                else
                                {
                                    // 보유 재료
                                    tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().text = saveData.getUserData().ja_UserMaterialList[i][j] + "\r\n-0";
                                    tf_ReinforceWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = Color.white;
                                }
                            }
                        }

                        // 강화 비용 셋팅
                        if (!bl_MaterialNull)
                        {
                            // The cost shown is (rank + 1) * 200 in 만원 units, formatted by
                            // `Util.getUnitNumber`. Example: rank 2 shows 600.
                            tx_WeaponReinfroce.text = "강화하기 - 비용 " + Util.getUnitNumber((saveData.getWeaponData(it_WeaponIdx).it_WeaponRank + 1) * 200) + "만원";
                        }
                        else
                        {
                            tx_WeaponReinfroce.text = "강화하기 - 재료가 부족합니다";
                        }

                        // 강화 버튼 활성화
                        bt_WeaponReinforceStart.interactable = !bl_MaterialNull && saveData.getUserData().lg_UserMoney >= ((saveData.getWeaponData(it_WeaponIdx).it_WeaponRank) * 200);

                        // 무기 리스트 셋팅
                        setWeaponList();

                        break;

                    case WeaponState.Compose:
                        // 합성할 무기 추가
                        if (al_ComposeWeaponList.Count < 3)
                        {
                            // The list never grows past three. The slot updates below use `Count -
                            // 1`, the slot of the newest pick.
                            al_ComposeWeaponList.Add(it_WeaponIdx);
                        }

                        // 구성 무기 변경
                        im_WeaponCompose.sprite = Resources.Load("Images/UIs/Weapon/-" + (saveData.getWeaponData(it_WeaponIdx).it_WeaponRank + 2), typeof(Sprite)) as Sprite;

                        // 재료 무기 셋팅
                        im_WeaponComposeList[al_ComposeWeaponList.Count - 1].sprite = Resources.Load(Params.getWeaponPath(saveData.getWeaponData(it_WeaponIdx).it_WeaponRank, saveData.getWeaponData(it_WeaponIdx).it_WeaponStatOrder), typeof(Sprite)) as Sprite;
                        // Fills the slot just appended: level badge, the second child that removes
                        // the pick through `OnClickWeaponComposeOff`, and an enabled button.
                        im_WeaponComposeList[al_ComposeWeaponList.Count - 1].transform.GetChild(0).gameObject.SetActive(true);
                        im_WeaponComposeList[al_ComposeWeaponList.Count - 1].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+" + saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel;
                        im_WeaponComposeList[al_ComposeWeaponList.Count - 1].transform.GetChild(1).gameObject.SetActive(true);
                        im_WeaponComposeList[al_ComposeWeaponList.Count - 1].GetComponent<Button>().interactable = true;

                        // 실선 활성화
                        im_WeaponComposeLineList[al_ComposeWeaponList.Count - 1].GetComponent<Animator>().SetTrigger("Active");

                        // 합성 비용 셋팅
                        tx_WeaponCompose.text = "합성하기 - 비용 " + Util.getUnitNumber((saveData.getWeaponData(it_WeaponIdx).it_WeaponRank + 2) * 200) + "만원";

                        // 합성 버튼 활성화
                        bt_WeaponComposeStart.interactable = al_ComposeWeaponList.Count == 3 && saveData.getUserData().lg_UserMoney >= (((saveData.getWeaponData(it_WeaponIdx).it_WeaponRank + 1) / 100) * 200);
                        if (al_ComposeWeaponList.Count == 3)
                        {
                            bt_WeaponComposeStart.interactable = true;
                        }

                        // 무기 리스트 셋팅
                        setWeaponList();

                        break;

                    case WeaponState.Decompose:
                        // 분해할 무기 셋팅
                        it_DecomposeWeaponIdx = it_WeaponIdx;
                        // Storing the pick makes the rebuilt list grey out this weapon, and it is
                        // what `OnClickWeaponDecompose` posts.
                        im_WeaponDecompose.sprite = Resources.Load(Params.getWeaponPath(saveData.getWeaponData(it_WeaponIdx).it_WeaponRank, saveData.getWeaponData(it_WeaponIdx).it_WeaponStatOrder), typeof(Sprite)) as Sprite;
                        im_WeaponDecompose.color = Color.white;
                        im_WeaponDecompose.transform.GetChild(0).gameObject.SetActive(true);
                        im_WeaponDecompose.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "+" + saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel;

                        // 무기 분해 소재 셋팅
                        int it_WeaponStatOrder = saveData.getWeaponData(it_WeaponIdx).it_WeaponStatOrder;
                        // Stat order, rank and level are read once here and reused through the
                        // material loop below.
                        int it_WeaponRank = saveData.getWeaponData(it_WeaponIdx).it_WeaponRank;
                        int it_WeaponLevel = saveData.getWeaponData(it_WeaponIdx).it_WeaponLevel;
                        for (int i = 0; i < 2; i++)
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                if (i <= it_WeaponRank)
                                {
                                    // 무기 분해
                                    int it_Quantity = ((1 + (((it_WeaponStatOrder / (int)Mathf.Pow(10, j)) % 10) - (i + 1)) * 4) + it_WeaponLevel) * 3;
                                    // Negative yields are clamped to 0. Example: digit 1 in row 1
                                    // at level 0 gives (1 - 4) * 3 = -9, shown as +0.
                                    it_Quantity = it_Quantity < 0 ? 0 : it_Quantity;

                                    // 보유 재료
                                    tf_DecomposeWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().text = saveData.getUserData().ja_UserMaterialList[i][j] + "\r\n+" + it_Quantity;
                                    // Rows within the weapon's rank use the highlight colour to
                                    // mark a gain; rows above the rank show +0 in white.
                                    tf_DecomposeWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = new Color(255 / 255.0f, 204 / 255.0f, 76 / 255.0f, 255 / 255.0f);
                                }
                                else
                                {
                                    // 보유 재료
                                    tf_DecomposeWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().text = saveData.getUserData().ja_UserMaterialList[i][j] + "\r\n+0";
                                    tf_DecomposeWeaponMaterialList.GetChild(i * 4 + j).GetChild(0).GetComponent<Text>().color = Color.white;
                                }
                            }
                        }

                        // 분해 버튼 셋팅
                        bt_WeaponDecomposeStart.interactable = saveData.getUserData().lg_UserMoney >= ((saveData.getWeaponData(it_WeaponIdx).it_WeaponRank) * 200);
                        bt_WeaponDecomposeStart.interactable = true;

                        // 무기 리스트 셋팅
                        setWeaponList();

                        break;
                }
            });
        }
    }
}
