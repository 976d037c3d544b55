/*
 * Handles the buttons of a partial ChrManager character screen. It fills the recruit-mission panel
 * for a chosen character, cycles the shown character left and right with an animated swap, toggles
 * the reinforce and weapon sub-panels, and posts the player's choices to the server through
 * wwwHelper. Tutorial steps share state across several handlers: while go_Block is active, a
 * button is moved under go_Block with its former parent kept in tf_Origin, and a later handler
 * moves it back. Navigation sets bl_Change and disables controls until FinishChange completes the
 * swap. Saved progress is read from saveData, and setMission may also reset daily counters in it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class ChrManager : MonoBehaviour {
    /// <summary>
    /// 화면에 보여질 장수의 영입 미션 설정
    /// </summary>
    /// <param name="chrSort">설정할 장수의 인덱스</param>
    public void setMission(Params.ChrSort chrSort) {
        // mainChrSort is the first character in enum order that has no saved data or whose
        // it_UserChrActive is 0, and only that character shows its missions. If every character is
        // active, it stays at Dracula. For example, if indices 0 and 1 are active and index 2 has
        // no data, mainChrSort is 2.
        Params.ChrSort mainChrSort = Params.ChrSort.Dracula;
        for(int i = 0; i < System.Enum.GetNames(typeof(Params.ChrSort)).Length; i++) {
            if(!saveData.hasUserChrDataByChrIdx((Params.ChrSort)i))
            {
                mainChrSort = (Params.ChrSort)i;
                break;
            }
            else
            {
                if(saveData.getUserChrDataByChrIdx((Params.ChrSort)i).it_UserChrActive == 0)
                {
                    mainChrSort = (Params.ChrSort)i;
                    break;
                }
            }
        }
        // Missions are drawn only for that next character to recruit, and only when Params
        // supplies a required-count list for it. Every other case falls to the else branch, which
        // hides the mission list and shows a text message instead.
        if(chrSort == mainChrSort && Params.getChrActiveCountList(chrSort) != null)
            {
            tf_Mission.gameObject.SetActive(true);
            tx_Schedule.gameObject.SetActive(false);
            go_NoGain.SetActive(true);
            // The panel has three fixed mission slots, and any slot past the length of the count
            // list is hidden. For example, a list of length 2 shows slots 0 and 1 and hides slot
            // 2.
            for(int i = 0; i < 3; i++) {
                if (i < Params.getChrActiveCountList(chrSort).Length)
                {
                    tf_Mission.GetChild(i).gameObject.SetActive(true);
                    tf_Mission.GetChild(i).GetChild(0).GetComponent<Text>().text = Params.getChrActiveList(chrSort)[i];
                    // bl_Active is set when the saved flag for this slot is 1, meaning the mission
                    // is already cleared. Slot 0 reads it_UserChrActive1, slot 1 reads
                    // it_UserChrActive2 and slot 2 reads it_UserChrActive3. With no saved data the
                    // flag stays false.
                    bool bl_Active = false;
                    if ((i == 0 && saveData.getUserChrDataByChrIdx(chrSort) != null && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive1 == 1) ||
                        (i == 1 && saveData.getUserChrDataByChrIdx(chrSort) != null && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive2 == 1) ||
                        (i == 2 && saveData.getUserChrDataByChrIdx(chrSort) != null && saveData.getUserChrDataByChrIdx(chrSort).it_UserChrActive3 == 1))
                    {
                        bl_Active = true;
                    }

                    // it_ActiveMaxCount holds the player's current progress for this slot, which
                    // is compared below with the required count. A character or slot that none of
                    // the branches handles keeps 0 here.
                    int it_ActiveMaxCount = 0;
                    #region Mission Viewer
                    if (chrSort == Params.ChrSort.Dracula) {
                        if (i == 0)
                        {
                            // Dracula's first mission is a 0/1 flag. It is met when the devil king
                            // rank is -1 or above 2, or when the rank is exactly 2 and EXE is at
                            // least 600. Any other rank, such as 1, or rank 2 with EXE 599, gives
                            // 0.
                            if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                                it_ActiveMaxCount = 1;
                            else if (saveData.getUserDevilkingData().it_UserDevilkingRank > 2)
                                it_ActiveMaxCount = 1;
                            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 600)
                                it_ActiveMaxCount = 1;
                            else
                                it_ActiveMaxCount = 0;
                            
                        }
                        if (i == 1)
                        {
                            // Dracula's second mission is also a 0/1 flag. It needs the first
                            // mission's flag (it_UserChrActive1) already set and money of at least
                            // 4000. Without saved Dracula data it is 0.
                            if (saveData.hasUserChrDataByChrIdx(Params.ChrSort.Dracula))
                            {
                                if(saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive1 == 1 && saveData.getUserData().lg_UserMoney >= 4000)
                                    it_ActiveMaxCount = 1;
                                else
                                    it_ActiveMaxCount = 0;
                            }
                            else
                                it_ActiveMaxCount = 0;
                        }
                    }
                    else if (chrSort == Params.ChrSort.HumanFriend) {
                        // HumanFriend's three missions read saved counters directly: the count of
                        // it_UserComCount, the devil king's fame, and the rule-the-world count.
                        switch(i) {
                            case 0:
                                it_ActiveMaxCount = saveData.getUserData().it_UserComCount;
                                break;

                            case 1:
                                it_ActiveMaxCount = saveData.getUserDevilkingData().it_UserDevilkingFame;
                                break;

                            case 2:
                                it_ActiveMaxCount = saveData.getUserData().it_UserRuleTheWorldCount;
                                break;
                        }
                    }
                    else if (chrSort == Params.ChrSort.Zombie)
                    {
                        switch(i) {
                            case 0:
                                it_ActiveMaxCount = saveData.getUserDevilkingData().it_UserDevilkingFame;
                                break;

                            case 1:
                                System.DateTime dt_LastLoginTime;
                                // The stored daily-mission time is parsed first, so that the PVE
                                // progress below reflects the current day's counters.
                                dt_LastLoginTime = Util.getParsedDate(saveData.getUserData().dt_UserDailyMissionTime);
                                Util.ChageTime(dt_LastLoginTime);

                                // The reset runs when either the year or the day-of-year of the
                                // stored time is smaller than the current time's. Merely viewing
                                // this slot therefore changes saveData: all daily counters go to
                                // 0, the mission index goes to -1, and the stamp is renewed.
                                if (dt_LastLoginTime.Year < Util.NowTime().Year || dt_LastLoginTime.DayOfYear < Util.NowTime().DayOfYear)
                                {
                                    saveData.getUserData().it_UserDailyMissionRun = 0;
                                    saveData.getUserData().it_UserDailyMissionCombo = 0;
                                    saveData.getUserData().it_UserDailyMissionPVE = 0;
                                    saveData.getUserData().it_UserDailyMissionRuleTheWorld = 0;
                                    saveData.getUserData().it_UserDailyMissionInsentive = 0;
                                    saveData.getUserData().it_UserDailyMissionIdx = -1;
                                    // The new stamp is current UTC time in "yyyy-MM-dd HH:mm:ss"
                                    // form, the same field that getParsedDate reads on the next
                                    // check.
                                    saveData.getUserData().dt_UserDailyMissionTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                
                                it_ActiveMaxCount = saveData.getUserData().it_UserDailyMissionPVE;
                                break;

                            case 2:
                                // Zombie's third mission counts the entries in ja_ComList.
                                it_ActiveMaxCount = saveData.getUserData().ja_ComList.Length;
                                break;
                        }
                    }
                    else if (chrSort == Params.ChrSort.Butler)
                    {
                        switch(i) {
                            case 0:
                                it_ActiveMaxCount = saveData.getUserDevilkingData().it_UserDevilkingFame;
                                break;

                            case 1:
                                System.DateTime dt_LastLoginTime;
                                // Butler repeats Zombie's daily-counter reset before reading the
                                // incentive counter for its second mission.
                                dt_LastLoginTime = Util.getParsedDate(saveData.getUserData().dt_UserDailyMissionTime);
                                Util.ChageTime(dt_LastLoginTime);

                                if (dt_LastLoginTime.Year < Util.NowTime().Year || dt_LastLoginTime.DayOfYear < Util.NowTime().DayOfYear)
                                {
                                    saveData.getUserData().it_UserDailyMissionRun = 0;
                                    saveData.getUserData().it_UserDailyMissionCombo = 0;
                                    saveData.getUserData().it_UserDailyMissionPVE = 0;
                                    saveData.getUserData().it_UserDailyMissionRuleTheWorld = 0;
                                    saveData.getUserData().it_UserDailyMissionInsentive = 0;
                                    saveData.getUserData().it_UserDailyMissionIdx = -1;
                                    saveData.getUserData().dt_UserDailyMissionTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
                                }

                                it_ActiveMaxCount = saveData.getUserData().it_UserDailyMissionInsentive;
                                break;

                            case 2:
                                // Butler's third mission uses the highest selling level reached,
                                // taken from it_UserComSellMaxLevel.
                                it_ActiveMaxCount = saveData.getUserData().it_UserComSellMaxLevel;
                                break;
                        }
                    }
                    else if(chrSort == Params.ChrSort.Domperignon) {
                        switch(i) {
                            case 0:
                                it_ActiveMaxCount = saveData.getUserDevilkingData().it_UserDevilkingFame;
                                break;

                            case 1:
                                it_ActiveMaxCount = saveData.getUserData().ja_ComList.Length;
                                break;

                            case 2:
                                // Domperignon's missions are fame, the number of ja_ComList
                                // entries, and a dedicated counter.
                                it_ActiveMaxCount = saveData.getUserData().it_UserDomperignonCount;
                                break;
                        }
                    }
                    else if(chrSort == Params.ChrSort.Dragon) {
                        switch(i) {
                            case 0:
                                it_ActiveMaxCount = saveData.getUserDevilkingData().it_UserDevilkingFame;
                                break;

                            case 1:
                                // Dragon's second mission reads Domperignon's saved level.
                                it_ActiveMaxCount = saveData.getUserChrDataByChrIdx(Params.ChrSort.Domperignon).it_UserChrLevel;
                                break;

                            case 2:
                                // This is a 0/1 flag that is 1 when the best rule-the-world rank
                                // saved is above 1.
                                it_ActiveMaxCount = saveData.getUserData().it_UserRuleTheWorldMaxRank > 1 ? 1 : 0;
                                break;
                        }
                    }
                    else if(chrSort == Params.ChrSort.Asmodeus) {
                        switch(i) {
                            case 0:
                                it_ActiveMaxCount = saveData.getUserDevilkingData().it_UserDevilkingFame;
                                break;

                            case 1:
                                // Asmodeus's second mission sums it_ComLevel over every entry of
                                // getComList. For example, levels 3, 5 and 2 give 10.
                                int it_ComMaxTotalLevel = 0;
                                for(int j = 0; j < saveData.getComList().Length; j++){
                                    it_ComMaxTotalLevel += saveData.getComList()[j].it_ComLevel;
                                }
                                it_ActiveMaxCount = it_ComMaxTotalLevel;
                                break;

                            case 2:
                                int it_MaxWeaponCount = 0;
                                for(int j = 0; j < saveData.getUserData().ja_WeaponList.Length; j++) {
                                    // Each weapon's combined level is rank * 10 + level, and the
                                    // weapon counts when that value is at least 2. For example,
                                    // rank 0 level 1 gives 1 and is skipped, rank 0 level 2 gives
                                    // 2 and counts, and rank 1 level 0 gives 10 and counts.
                                    int it_WeaponTotalLevel = saveData.getUserData().ja_WeaponList[j].it_WeaponRank * 10 + saveData.getUserData().ja_WeaponList[j].it_WeaponLevel;
                                    if(it_WeaponTotalLevel >= 2) {
                                        it_MaxWeaponCount++;
                                    }
                                }
                                it_ActiveMaxCount = it_MaxWeaponCount;
                                break;
                        }
                    }
                    #endregion
                    // An uncleared slot (no saved data, or its flag not set) is checked against
                    // the required count. If progress meets it, the button becomes clickable with
                    // "달성!". Otherwise the button is disabled and shows progress against the
                    // target. A cleared slot shows a disabled "달성 완료!".
                    if (saveData.getUserChrDataByChrIdx(chrSort) == null || (saveData.getUserChrDataByChrIdx(chrSort) != null && !bl_Active))
                    {
                        if (it_ActiveMaxCount >= Params.getChrActiveCountList(chrSort)[i])
                        {
                            tf_Mission.GetChild(i).GetChild(1).GetComponent<Button>().interactable = true;
                            tf_Mission.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = "달성!";
                        }
                        else
                        {
                            tf_Mission.GetChild(i).GetChild(1).GetComponent<Button>().interactable = false;
                            // For example, progress 3 against a required count of 5 shows "3/5".
                            tf_Mission.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = it_ActiveMaxCount + "/" + Params.getChrActiveCountList(chrSort)[i];
                        }
                    }
                    else
                    {
                        tf_Mission.GetChild(i).GetChild(1).GetComponent<Button>().interactable = false;
                        tf_Mission.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = "달성 완료!";
                    }
                }
                else {
                    tf_Mission.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else {
            // With no count list, both text fields show a "coming soon" message. When a list
            // exists but this is not the next character to recruit, they say missions appear after
            // the previous character is recruited. In both cases go_NoGain is hidden.
            if (Params.getChrActiveCountList(chrSort) == null) {
                tf_Mission.gameObject.SetActive(false);
                tx_Yet.gameObject.SetActive(true);
                tx_Yet.text = "곧 공개 예정!";
                tx_Schedule.gameObject.SetActive(true);
                tx_Schedule.text = "곧 공개 예정!";
                go_NoGain.SetActive(false);
            }
            else {
                tf_Mission.gameObject.SetActive(false);
                tx_Yet.gameObject.SetActive(true);
                tx_Yet.text = "<size=60>이전 마왕군을 영입 후\r\n영입 미션이 표기 됩니다!</size>";
                tx_Schedule.gameObject.SetActive(true);
                tx_Schedule.text = "<size=60>이전 마왕군을 영입 후\r\n영입 미션이 표기 됩니다!</size>";
                go_NoGain.SetActive(false);
            }
        }

        // This is a tutorial step: devil king rank 2, go_Block shown, EXE exactly 600, tutorial
        // step 6, and viewing index 0. The first mission button is moved onto go_Block, and its
        // original parent is kept in tf_Origin so a later handler can move it back.
        if(saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && saveData.getUserData().it_UserTutorialWatch == 6 && it_ChrIdx == 0)
        {
            tf_Origin = bt_FirstActive.transform.parent;
            bt_FirstActive.transform.SetParent(go_Block.transform);
        }
        else if(saveData.getUserData().lg_UserMoney >= 4000 && it_ChrIdx == 0 && go_Block.activeSelf && saveData.hasUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx) && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrActive1 == 1 && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrActive2 == 0)
        {
            // This tutorial case applies when Dracula's first mission is cleared, the second is
            // not, and money is at least 4000. It lifts the second mission button instead, again
            // saving the old parent in tf_Origin.
            tf_Origin = bt_SecondActive.transform.parent;
            bt_SecondActive.transform.SetParent(go_Block.transform);
        }
    }

    /// <summary>
    /// On Android only, the Escape key, which is the hardware back key, loads the "Main" scene. The
    /// key is checked each frame with GetKey.
    /// </summary>
    private void Update()
    {
        // Android Back Key
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene("Main");
            }
        }
    }

    /// <summary>
    /// 오른쪽 버튼 클릭 시 발동 함수
    /// </summary>
    public void OnClickRight() {
        audioControl.PlayButtonClick();

        // Before navigating, the tutorial branches return go_Right to tf_Origin and re-enable
        // am_Chr. Only the tutorial-step-3 branch also hides the block and posts TutorialWatch
        // step 3 to the server. The last branch applies whenever PlayerPrefs has "ChrBuff" and
        // also hides the block.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100 && saveData.getUserData().it_UserTutorialWatch == 3)
        {
            go_Right.transform.SetParent(tf_Origin);
            go_Block.SetActive(false);
            am_Chr.enabled = true;

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("it_UserTutorialWatch", 3);
            wwwHelper.post("TutorialWatch", null, true, wwwForm);
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && saveData.getUserData().it_UserTutorialWatch == 6)
        {
            go_Right.transform.SetParent(tf_Origin);
            am_Chr.enabled = true;
        }
        else if(saveData.getUserData().lg_UserMoney >= 4000 && go_Block.activeSelf && saveData.hasUserChrDataByChrIdx(Params.ChrSort.Dracula) && saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive1 == 1 && saveData.getUserChrDataByChrIdx(Params.ChrSort.Dracula).it_UserChrActive2 == 0)
        {
            go_Right.transform.SetParent(tf_Origin);
            am_Chr.enabled = true;
        }
        else if(PlayerPrefs.HasKey("ChrBuff"))
        {
            go_Right.transform.SetParent(tf_Origin);
            go_Block.SetActive(false);
            am_Chr.enabled = true;
        }

        // An active bt_Skin means the arrows browse characters. Otherwise they step through skins
        // via it_SkinIdx, and SkinState redraws the view from it.
        if (bt_Skin.IsActive())
        {
            // bl_Change blocks a second swap until FinishChange clears it, so clicks during the
            // animation are ignored.
            if (!bl_Change)
            {
                tx_BuffTime.text = string.Empty;
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Initial");
                // Nulling ct_ChrTimer and stopping the "ChrTimer" coroutine halts the outgoing
                // character's buff countdown. Leaving reinforce mode restarts the coroutine only
                // when ct_ChrTimer is null.
                ct_ChrTimer = null;
                StopCoroutine("ChrTimer");
                // it_ChrIdx runs from -1, which is the devil king, up to the enum count minus 1.
                // Stepping past the end wraps to -1. For example, with 7 enum names, 6 becomes 7
                // and wraps to -1.
                it_ChrIdx++;

                if(it_ChrIdx == System.Enum.GetNames(typeof(Params.ChrSort)).Length){
                    it_ChrIdx = -1;
                }

                GetComponent<Animator>().SetTrigger("Right");

                bl_Change = true;
                // Every interactive control is disabled and the reinforce effects are hidden for
                // the length of the swap. FinishChange re-enables the left and right arrows.
                im_ChrNow.GetComponent<Button>().interactable = false;
                bt_UserChrMain.interactable = false;
                bt_Reinforce.interactable = false;
                im_Weapon.GetComponent<Button>().interactable = false;
                bt_Skin.interactable = false;
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
                go_Left.GetComponent<Button>().interactable = false;
                go_Right.GetComponent<Button>().interactable = false;
                // im_ChrNext is set up with the incoming character's pivot and sprite.
                // FinishChange later copies both into im_ChrNow.
                im_ChrNext.GetComponent<RectTransform>().pivot = new Vector2(Params.getChrSkinPivot(it_ChrIdx), 0);

                // Index -1 shows the devil king: its skin sprite while the rank is -1, and
                // otherwise the sprite for its current rank.
                if (it_ChrIdx == -1)
                {
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                    {
                        im_ChrNext.sprite = Resources.Load(Params.getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        im_ChrNext.sprite = Resources.Load(Params.getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
                    }
                    im_ChrNext.color = Color.white;
                }
                else if (saveData.hasUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx) && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrActive == 1)
                {
                    // A recruited (active) character shows its chosen skin in white. Any other
                    // character gets its base sprite tinted black, because the three-argument
                    // Color has alpha 1, which draws it as an opaque silhouette.
                    im_ChrNext.sprite = Resources.Load(Params.getSkinPath(it_ChrIdx, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = Color.white;
                }
                else
                {
                    im_ChrNext.sprite = Resources.Load(Params.getChrPath((Params.ChrSort)it_ChrIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = new Color(0, 0, 0);
                }
            }

            // The handler returns after browsing whether or not a swap started, so the
            // skin-stepping branch never runs in this mode.
            return;
        }
        else
        {
            it_SkinIdx++;
            SkinState();
        }
    }

    /// <summary>
    /// 왼쪽 버튼 클릭 시 발동 함수
    /// </summary>
    public void OnClickLeft() {
        audioControl.PlayButtonClick();

        if (bt_Skin.IsActive())
        {
            if (!bl_Change)
            {
                tx_BuffTime.text = string.Empty;
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Initial");
                ct_ChrTimer = null;
                StopCoroutine("ChrTimer");
                // This mirrors OnClickRight. Stepping below -1 reaches -2, which wraps to the last
                // enum index; for example, with 7 names, -1 becomes -2 and then 6. Unlike
                // OnClickRight, this handler has no tutorial handling.
                it_ChrIdx --;

                if(it_ChrIdx == -2){
                    it_ChrIdx = System.Enum.GetNames(typeof(Params.ChrSort)).Length - 1;
                }

                GetComponent<Animator>().SetTrigger("Left");

                bl_Change = true;
                im_ChrNow.GetComponent<Button>().interactable = false;
                bt_UserChrMain.interactable = false;
                bt_Reinforce.interactable = false;
                im_Weapon.GetComponent<Button>().interactable = false;
                bt_Skin.interactable = false;
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
                go_Left.GetComponent<Button>().interactable = false;
                go_Right.GetComponent<Button>().interactable = false;
                im_ChrNext.GetComponent<RectTransform>().pivot = new Vector2(Params.getChrSkinPivot(it_ChrIdx), 0);

                // The sprite and tint rules for the incoming character are the same as in
                // OnClickRight.
                if (it_ChrIdx == -1)
                {
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
                    {
                        im_ChrNext.sprite = Resources.Load(Params.getSkinPath(-1, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        im_ChrNext.sprite = Resources.Load(Params.getDevilkingPath(saveData.getUserDevilkingData().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
                    }
                    im_ChrNext.color = Color.white;
                }
                else if (saveData.hasUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx) && saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrActive == 1)
                {
                    im_ChrNext.sprite = Resources.Load(Params.getSkinPath(it_ChrIdx, saveData.getUserChrDataByChrIdx((Params.ChrSort)it_ChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = Color.white;
                }
                else
                {
                    im_ChrNext.sprite = Resources.Load(Params.getChrPath((Params.ChrSort)it_ChrIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = new Color(0, 0, 0);
                }
            }

            return;
        }
        else
        {
            // In skin mode the left arrow decrements it_SkinIdx, and SkinState applies the new
            // value.
            it_SkinIdx--;
            SkinState();
        }
    }

    /// <summary>
    /// 주장으로 지정 버튼 클릭 시 발동 함수
    /// </summary>
    public void OnClickUserChrMain() {
        audioControl.PlayButtonClick();

        WWWForm wwwForm = new WWWForm();
        // The current it_ChrIdx is sent as a string, so the devil king posts "-1". No callback is
        // passed to wwwHelper.post.
        wwwForm.AddField("it_ChrIdx", it_ChrIdx + string.Empty);
        wwwHelper.post("ChrMainSelect", null, true, wwwForm);
    }

    /// <summary>
    /// 채인지 종료 후 데이터 리셋
    /// </summary>
    public void FinishChange() {
        // FinishChange ends a swap started by either arrow. It re-enables the arrows, moves the
        // next image's pivot and sprite into the current image, clears the next sprite, and resets
        // bl_Change so the arrows respond again. SetChrData then refreshes the view for the new
        // it_ChrIdx.
        go_Left.GetComponent<Button>().interactable = true;
        go_Right.GetComponent<Button>().interactable = true;
        im_ChrNow.GetComponent<RectTransform>().pivot = im_ChrNext.GetComponent<RectTransform>().pivot;
        im_ChrNow.sprite = im_ChrNext.sprite;
        im_ChrNext.sprite = null;
        bl_Change = false;
        SetChrData();
    }

    /// <summary>
    /// 버프타임 조정 버튼 클릭 시 함수
    /// </summary>
    /// <param name="it_ChrActiveIdx">광고, 루비에 맞는 Index</param>
    public void OnClickChrActive(int it_ChrActiveIdx) {
        audioControl.PlayButtonClick();
        WWWForm wwwForm = new WWWForm();
        // The chosen option index is posted together with the current character index to
        // "ChrActive_v2".
        wwwForm.AddField("it_ChrIdx", it_ChrIdx + string.Empty);
        wwwForm.AddField("it_ChrActiveIdx", it_ChrActiveIdx + string.Empty);
        wwwHelper.post("ChrActive_v2", null, true, wwwForm);
    }

    /// <summary>
    /// Reinforce Active Button Click Action
    /// </summary>
    public void OnClickReinforceActive()
    {
        // This tutorial step applies at rank 1 and tutorial step 1. It restores the reinforce
        // button, hides the block and opens dialog 14. That dialog's callback re-shows the block
        // and lifts bt_NormalReinforce. OnClickReinforceSortSelect continues the chain with dialog
        // 15 and the shop button, and OnClickShopReinforceUse continues it with dialog 16 and the
        // send button.
        if(go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingRank == 1)
        {
            if (go_Block.activeSelf && saveData.getUserData().it_UserTutorialWatch == 1)
            {
                bt_Reinforce.transform.SetParent(tf_Origin);

                go_Block.SetActive(false);
                GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, 14, () =>
                {
                    go_Block.SetActive(true);
                    tf_Origin = bt_NormalReinforce.transform.parent;
                    bt_NormalReinforce.transform.SetParent(go_Block.transform);
                });
            }
        }

        audioControl.PlayButtonClick();

        // bl_Reinforce toggles reinforce mode. Entering it clears the shop-capsule flag and its
        // image, shows the selection panel, hides navigation, and stops the buff timer and its
        // text.
        if (!bl_Reinforce)
        {
            bl_ShopReinforceUse = false;
            im_ShopReinforce.sprite = Resources.Load("Images/UIs/Button/ReinforceDisable", typeof(Sprite)) as Sprite;

            bl_Reinforce = true;

            am_Chr.SetTrigger("Active");

            go_ReinforceSelect.SetActive(true);
            go_ReinforceDetail.SetActive(false);
            bt_Initialize.gameObject.SetActive(true);
            bt_UserChrMain.gameObject.SetActive(false);
            go_Right.SetActive(false);
            go_Left.SetActive(false);
            SetReinforceInitialData();

            im_ChrNow.GetComponent<Button>().interactable = false;
            ct_ChrTimer = null;
            StopCoroutine("ChrTimer");
            tx_BuffTime.gameObject.SetActive(false);
        }
        else
        {
            // Leaving reinforce mode restores navigation and starts ChrTimer only if it is not
            // already running. If a buff is active, the buff text's "Active" animation is
            // replayed.
            bl_Reinforce = false;

            bt_Initialize.gameObject.SetActive(false);

            bt_UserChrMain.gameObject.SetActive(true);
            go_Right.SetActive(true);
            go_Left.SetActive(true);
            if (ct_ChrTimer == null)
            {
                StartCoroutine("ChrTimer");
            }
            tx_BuffTime.gameObject.SetActive(true);
            if(bl_BuffActive)
            {
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
            }
            am_Chr.SetTrigger("Finish");
        }

        // The skin button is hidden while reinforcing. At rank -1 the main-select button follows
        // the same rule.
        bt_Skin.gameObject.SetActive(!bl_Reinforce);
        if(saveData.getUserDevilkingData().it_UserDevilkingRank == -1)
            bt_UserChrMain.gameObject.SetActive(!bl_Reinforce);
    }

    /// <summary>
    /// Reinforce Active Action Back
    /// </summary>
    public void OnClickBackReinforceActive()
    {
        audioControl.PlayButtonClick();
        // Going back returns to the sort selection and resets the reinforce data while staying in
        // reinforce mode.
        go_ReinforceSelect.SetActive(true);
        go_ReinforceDetail.SetActive(false);
        SetReinforceInitialData();
    }

    /// <summary>
    /// Reinforcement include Sort 
    /// </summary>
    /// <param name="it_ReinforceSort">Reinforce Index</param>
    public void OnClickReinforceSortSelect(int it_ReinforceSort)
    {
        if(go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingRank == 1)
        {
            if (go_Block.activeSelf && saveData.getUserData().it_UserTutorialWatch == 1)
            {
                bt_NormalReinforce.transform.SetParent(tf_Origin);
                go_Block.SetActive(false);
                GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, 15, () =>
                {
                    go_Block.SetActive(true);
                    tf_Origin = bt_ShopReinforce.transform.parent;
                    bt_ShopReinforce.transform.SetParent(go_Block.transform);
                });
            }
        }

        audioControl.PlayButtonClick();

        // The chosen sort is stored so that OnClickShopReinforceUse can pick the matching rate
        // text.
        this.it_ReinforceSort = it_ReinforceSort;
        SetReinforceData();

        go_ReinforceSelect.SetActive(false);
        go_ReinforceDetail.SetActive(true);
        bt_Reinforce.interactable = true;
        bt_Initialize.gameObject.SetActive(true);
    }

    /// <summary>
    /// 상점 강화 타임캡슐 사용하기
    /// </summary>
    public void OnClickShopReinforceUse()
    {
        if (go_Block.activeSelf && saveData.getUserDevilkingData().it_UserDevilkingRank == 1)
        {
            if (go_Block.activeSelf && saveData.getUserData().it_UserTutorialWatch == 1)
            {
                bt_ShopReinforce.transform.SetParent(tf_Origin);
                go_Block.SetActive(false);
                GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, 16, () =>
                {
                    go_Block.SetActive(true);
                    tf_Origin = bt_ReinforceSend.transform.parent;
                    bt_ReinforceSend.transform.SetParent(go_Block.transform);
                });
            }
        }

        audioControl.PlayButtonClick();
        // Each click flips the shop-capsule flag and sets the rate label. Sorts 0, 1 and 2 show
        // 100%, 80% and 40% with the capsule, and 80%, 40% and 20% without it. A sort outside 0–2
        // leaves the label unchanged.
        bl_ShopReinforceUse = !bl_ShopReinforceUse;

        if (bl_ShopReinforceUse)
        {
            im_ShopReinforce.sprite = Resources.Load("Images/UIs/Button/ReinforceEnable", typeof(Sprite)) as Sprite;

            // The rate label is found by child position (child 3, then its child 0, under the
            // detail panel's first grandchild), so it depends on that hierarchy order.
            Transform tf_NormalReinforce = go_ReinforceDetail.transform.GetChild(0).GetChild(0);

            if(it_ReinforceSort == 0)
                tf_NormalReinforce.GetChild(3).GetChild(0).GetComponent<Text>().text = "100%\r\n";
            else if(it_ReinforceSort == 1)
                tf_NormalReinforce.GetChild(3).GetChild(0).GetComponent<Text>().text = "80%\r\n";
            else if(it_ReinforceSort == 2)
                tf_NormalReinforce.GetChild(3).GetChild(0).GetComponent<Text>().text = "40%\r\n";
        }
        else
        {
            im_ShopReinforce.sprite = Resources.Load("Images/UIs/Button/ReinforceDisable", typeof(Sprite)) as Sprite;

            Transform tf_NormalReinforce = go_ReinforceDetail.transform.GetChild(0).GetChild(0);

            if(it_ReinforceSort == 0)
                tf_NormalReinforce.GetChild(3).GetChild(0).GetComponent<Text>().text = "80%\r\n";
            else if(it_ReinforceSort == 1)
                tf_NormalReinforce.GetChild(3).GetChild(0).GetComponent<Text>().text = "40%\r\n";
            else if(it_ReinforceSort == 2)
                tf_NormalReinforce.GetChild(3).GetChild(0).GetComponent<Text>().text = "20%\r\n";
        }
    }

    /// <summary>
    /// 무기창 활성화 버튼 함수
    /// </summary>
    public void OnClickWeapon() {
        audioControl.PlayButtonClick();
        // weaponState selects which view setWeaponDialog draws. The four weapon handlers differ
        // only in the state they set.
        weaponState = WeaponState.Select;
        if(!go_WeaponSelect.activeSelf) {
            go_WeaponSelect.SetActive(true);
        }
        setWeaponDialog();
        // The "WeaponTutorial" key is written only in the dialog's callback, so the dialog keeps
        // appearing on each open until that callback runs.
        if(!PlayerPrefs.HasKey("WeaponTutorial"))
        {
            GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
            go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Weapon, false, 0, () =>
            {
                PlayerPrefs.SetInt("WeaponTutorial", 1);
            });
        }
    }

    /// <summary>
    /// 무기 강화 버튼 함수
    /// </summary>
    public void OnClickWeaponReinforceActive() {
        audioControl.PlayButtonClick();
        weaponState = WeaponState.Reinforce;
        setWeaponDialog();
    }

    /// <summary>
    /// 무기 합성 버튼 함수
    /// </summary>
    public void OnClickWeaponComposeActive() {
        audioControl.PlayButtonClick();
        weaponState = WeaponState.Compose;
        setWeaponDialog();
    }

    /// <summary>
    /// 무기 분해 버튼 함수
    /// </summary>
    public void OnClickWeaponDecomposeActive() {
        audioControl.PlayButtonClick();
        weaponState = WeaponState.Decompose;
        setWeaponDialog();
    }

    public void OnClickWeaponReinforce() {
        audioControl.PlayButtonClick();
        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        // The confirmation popup is parented under the object named "UI".
        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "무기 강화", "선택한 무기를 강화할까요?", "확인");
        // The reinforce request runs only when the popup's confirm action fires. It posts
        // it_ReinfroceWeaponIdx, the weapon selected before this button was pressed.
        go_Popup.GetComponent<PopupControl>().setOnClickAction(() => {
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("it_WeaponIdx", it_ReinfroceWeaponIdx + string.Empty);
            wwwHelper.post("WeaponReinforce", null, true, wwwForm);
        });
    }
}
