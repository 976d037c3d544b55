/*
 * Drives the character screen and the profile screen through their public click handlers, as a
 * player would tap them, and checks the drawn text, the SaveData values and the JSON of each
 * server exchange. Each test opens its scene with TestSetup.Open. A click that sends a request is
 * wrapped in TestSetup.Reply, which answers the named request and returns a JObject for the test
 * to inspect. Slides between characters only land when the test calls FinishChange in place of the
 * animation event, and timed steps advance through EngineHost.Run. Row and AchieveRow find list
 * entries by position or by title so the tests can click inside those lists.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The characters (Chr2: ChrManager) and the devil king's profile (Profile: ProfileManager, ProfileAchieveControl),
// reached from Main as a player does, with the sample user of the game server stand-in.
public class ChrProfileTests
{
    // the row of the k-th weapon in the weapon list, as the list shows after the frame
    private static WeaponItemControl Row(ChrManager chrManager, int k)
    {
        // Advances one frame before reading, so the child at index k reflects the list after the
        // preceding click; k counts rows in list order, so Row(chrManager, 2) is the third weapon
        // shown.
        EngineHost.Frame();
        return chrManager.tf_WeaponList.GetChild(k).GetComponent<WeaponItemControl>();
    }

    [Fact]
    public void CharactersAreBrowsedWithTheirStatsAndOneIsMadeTheMainCharacter()
    {
        // Opens on the devil king, who still has all 5 of his reinforce counts.
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        Assert.True(TestSetup.Shows("ChrManager/tx_Name: 데빌킹"));
        Assert.True(TestSetup.Shows("남은 횟수 : 5"));

        chrManager.OnClickRight();
        // triggers[^1] is the newest trigger fired on the Animator, here the one started by the
        // Right click.
        Assert.Equal("Right", chrManager.GetComponent<Animator>().triggers[^1]);
        chrManager.OnClickRight(); // the change is still running
        chrManager.FinishChange(); // the change animation's event
        EngineHost.Run(1f); // ChrTimer
        // Two Right clicks but one FinishChange land on Dracula, the next character, so the click
        // made during the slide was dropped rather than queued.
        Assert.True(TestSetup.Shows("ChrManager/tx_Name: 드라큘라"));
        Assert.True(TestSetup.Shows("ChrManager/tx_Level: 경력 10"));
        // At career 10 the bar is 400 x 10 = 4,000 EXP, and 100 EXP of that is 2.5%, the loss
        // announced for the next three-hour step.
        Assert.Contains(" 후 경험치 2.5% 감소", chrManager.tx_Exe.text); // back from work an hour ago; 100 EXP of 400 x level every 3 hours
        Assert.True(TestSetup.Shows("ChrManager/tx_Weapon: 일반 무기 +2강"));
        Assert.False(chrManager.bt_UserChrMain.interactable); // already the main character

        chrManager.OnClickRight();
        chrManager.FinishChange();
        // Two finished steps right of the devil king.
        Assert.True(TestSetup.Shows("ChrManager/tx_Name: 양동기"));
        // Reply answers the ChrMainSelect request sent by the click; the main index becomes 1, and
        // the button is disabled just as it was for Dracula.
        TestSetup.Reply("ChrMainSelect", chrManager.OnClickUserChrMain);
        Assert.Equal(1, SaveData.Instance().getUserData().it_UserChrMain);
        Assert.False(chrManager.bt_UserChrMain.interactable);

        // Three finished Left steps go from 양동기 to Dracula, then to the devil king, then wrap to
        // the last character.
        chrManager.OnClickLeft();
        chrManager.FinishChange();
        chrManager.OnClickLeft();
        chrManager.FinishChange();
        chrManager.OnClickLeft(); // from the devil king round to the last one, not yet recruited
        chrManager.FinishChange();
        Assert.True(TestSetup.Shows("ChrManager/tx_Name: 아스마다"));
        // An unrecruited character shows -- in place of a career level.
        Assert.True(TestSetup.Shows("ChrManager/tx_Level: --"));
    }

    [Fact]
    public void AMetRecruitMissionIsReportedAndOnlyTheClaimedOneMarkedDone()
    {
        // One finished Left step from the devil king reaches the last, unrecruited character,
        // whose recruit missions sit under tf_Mission as children 0, 1 and 2.
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickLeft();
        chrManager.FinishChange();
        Assert.True(TestSetup.Shows("tf_Mission/Child0/Child0: 마왕 명성 17 달성"));
        Assert.True(TestSetup.Shows("tf_Mission/Child0/Child1/Child0: 달성!")); // fame 850
        Assert.True(TestSetup.Shows("tf_Mission/Child1/Child1/Child0: 17/30"));
        Assert.True(TestSetup.Shows("tf_Mission/Child2/Child1/Child0: 달성!")); // five weapons of +2 or more

        // Claiming mission 2 first sends a request naming character 6; afterwards only mission 2
        // reads as claimed, while mission 0, met but unclaimed, still reads 달성!.
        JObject jo_Data = TestSetup.Reply("ChrActive_v2", () => chrManager.OnClickChrActive(2)); // his first: his row comes along
        Assert.Equal(6, (int)jo_Data["it_ChrIdx"]);
        Assert.True(TestSetup.Shows("tf_Mission/Child2/Child1/Child0: 달성 완료!"));
        Assert.True(TestSetup.Shows("tf_Mission/Child0/Child1/Child0: 달성!"));

        // Skipping the dialog and running two seconds lets the mission popup open.
        UnityEngine.Object.FindObjectOfType<DialogControl>().OnClickSkip(); // Asmodeus speaks
        EngineHost.Run(2f);
        Assert.Equal("영입 미션 달성!", TestSetup.Popup("달성 완료").tx_Content.text);

        // A second claim for the same character, this time mission 0.
        jo_Data = TestSetup.Reply("ChrActive_v2", () => chrManager.OnClickChrActive(0));
        Assert.Null(jo_Data["jo_UserChrData"]); // the server keeps his row
        Assert.Equal(0, (int)jo_Data["it_UserChrActive"]); // two missions of three
        Assert.True(TestSetup.Shows("tf_Mission/Child0/Child1/Child0: 달성 완료!"));
        // Exactly one row for character 6 is left in the user's list, so the second claim added no
        // duplicate.
        Assert.Single(SaveData.Instance().getUserData().ja_UserChrList, userChrData => userChrData.it_ChrIdx == 6);
    }

    [Fact]
    public void TheDevilKingIsReinforcedAndInitialized()
    {
        // Sort 1 is the middle choice, whose cost row reads 400 while no counts are used; the shop
        // reinforce item is switched on before reinforcing.
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickReinforceActive();
        chrManager.OnClickReinforceSortSelect(1); // super: +2 each, 400 만원
        chrManager.OnClickShopReinforceUse();
        chrManager.OnClickReinforce();
        // The 강화 popup's action sends ChrReinforce_v2, and Reply answers it.
        TestSetup.Reply("ChrReinforce_v2", TestSetup.Popup("강화").OnClickAction);
        EngineHost.Run(3f); // ReinforceFinish: the animation, then the new stats
        Assert.Equal("Success", chrManager.am_Reinforce.triggers[^1]);
        // One count spent: 5 becomes 4.
        Assert.True(TestSetup.Shows("ChrManager/tx_ReinforceCount: 남은 횟수 : 4"));
        Assert.True(TestSetup.Shows("ChrManager/tx_AddMaxSpeed: +4"));
        Assert.True(TestSetup.Shows("ChrManager/tx_Reinforce: 1")); // one reinforce item used
        // 125,000 less the 400 this step cost.
        Assert.Equal(124600, SaveData.Instance().getUserData().lg_UserMoney);
        // The next step at sort 1 now costs 400 x 3 = 1,200, since one count is used.
        Assert.True(TestSetup.Shows("go_ReinforceDetail/Child0/Child0/Child2/Child0: 1,200 만원"));

        // Initialize sends ChrInitialize_v2 from its popup and undoes the reinforce: the count is
        // back to 5, the added speed to 0, and sort 0 costs 200 x 3^0 = 200 again.
        chrManager.OnClickInitialize();
        TestSetup.Reply("ChrInitialize_v2", TestSetup.Popup("초기화").OnClickAction);
        Assert.True(TestSetup.Shows("ChrManager/tx_ReinforceCount: 남은 횟수 : 5")); // his maximum
        Assert.Equal(0, SaveData.Instance().getUserDevilkingData().it_UserDevilkingAddMaxSpeed);
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child0/Child0: 비용 200 만원"));
        Assert.True(TestSetup.Shows("ChrManager/tx_Initialize: 0"));
    }

    [Fact]
    public void ReinforceCostTriplesWithEachCountUsedAndTheItemRaisesTheOdds()
    {
        // Each sort costs its base times 3 to the power of the counts used; the devil king has
        // used none, so the three sorts cost 200, 400 and 800.
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickReinforceActive(); // the devil king: 5 of 5 left
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child0/Child0: 비용 200 만원"));
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child1/Child0: 비용 400 만원"));
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child2/Child0: 비용 800 만원"));
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child2/Child1: 확률 20%"));
        // Sort 2 shows its 20% odds in the detail, and turning on the shop item raises the odds to
        // 40% here.
        chrManager.OnClickReinforceSortSelect(2);
        Assert.True(TestSetup.Shows("go_ReinforceDetail/Child0/Child0/Child3/Child0: 20%"));
        chrManager.OnClickShopReinforceUse();
        Assert.True(TestSetup.Shows("go_ReinforceDetail/Child0/Child0/Child3/Child0: 40%"));

        // Closing the panel, moving to Dracula and reopening it recomputes the costs for him.
        chrManager.OnClickReinforceActive();
        chrManager.OnClickRight();
        chrManager.FinishChange();
        chrManager.OnClickReinforceActive(); // Dracula: 3 of 10 left, 200 x 3^7
        // Dracula has used 7 of his 10 counts: 200 x 3^7 = 200 x 2,187 = 437,400, and 800 x 2,187
        // = 1,749,600.
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child0/Child0: 비용 437,400 만원"));
        Assert.True(TestSetup.Shows("tf_ReinforceSelect/Child2/Child0: 비용 1,749,600 만원"));
    }

    [Fact]
    public void TheSpecialBuffComesThroughAnAdATicketOrTheAdFreePassAndWaitsHalfAnHour()
    {
        // Two finished Right steps reach the Human Friend.
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickRight();
        chrManager.FinishChange();
        chrManager.OnClickRight();
        chrManager.FinishChange(); // the Human Friend, level 9, his buff ready
        Assert.True(TestSetup.Shows("ChrManager/tx_Buff: <color=white>특수 버프</color> +9%"));
        // The character image is clickable here because his buff is ready.
        Assert.True(chrManager.im_ChrNow.GetComponent<Button>().interactable);

        // OnClickBuff opens the 버프 받기 popup, and its first action takes the ad path, which sends
        // it_TimeMachineUse 0.
        chrManager.OnClickBuff();
        JObject jo_Data = TestSetup.Reply("ChrBuffReceive", TestSetup.Popup("버프 받기").OnClickAction); // the ad, watched to the end
        Assert.Equal(0, (int)jo_Data["it_TimeMachineUse"]);
        Assert.Equal("버프를 1개 받아서\r\n쌓아두었습니다!", TestSetup.Popup("특수 버프").tx_Content.text);
        Assert.True(TestSetup.Shows("ChrManager/tx_BuffCount: 2"));
        Assert.True(TestSetup.Shows("ChrManager/tx_Buff: <color=white>특수 버프</color> +9%")); // his level stays
        // The next buff waits half an hour, so 29 minutes show once a moment has passed, and the
        // image button stays off for that wait.
        Assert.Contains("남은 시간 29분", chrManager.tx_BuffTime.text);
        Assert.False(chrManager.im_ChrNow.GetComponent<Button>().interactable);

        chrManager.OnClickLeft();
        chrManager.FinishChange(); // Dracula
        chrManager.OnClickBuff();
        // OnClickAction2 spends a time machine ticket in place of the ad; the user held one, so
        // the reply and the shop count both end at 0.
        jo_Data = TestSetup.Reply("ChrBuffReceive", TestSetup.Popup("버프 받기").OnClickAction2); // his one time machine ticket
        Assert.Equal(0, (int)jo_Data["it_UserTimeMachineCount"]);
        Assert.Equal(0, SaveData.Instance().getUserShopCount(Params.ShopSort.TimeMachineTicket));

        chrManager.OnClickRight();
        chrManager.FinishChange();
        chrManager.OnClickRight();
        chrManager.FinishChange(); // the Zombie
        // the ad-free pass, bought in the shop, runs until tomorrow
        SaveData.Instance().getUserData().dt_UserADFreeFinishTime = DateTime.UtcNow.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
        // With the pass in force, the click itself sends ChrBuffReceive with no popup in between,
        // and it_TimeMachineUse reads 2.
        jo_Data = TestSetup.Reply("ChrBuffReceive", chrManager.OnClickBuff);
        Assert.Equal(2, (int)jo_Data["it_TimeMachineUse"]);
        Assert.True(TestSetup.Shows("ChrManager/tx_BuffCount: 2"));
    }

    [Fact]
    public void ASkinIsBoughtWithSkinPiecesAndPutOn()
    {
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickSkinActive(); // the devil king's skins, from the one he wears
        Assert.True(TestSetup.Shows("ChrManager/tx_SkinName: 마왕 기본"));
        chrManager.OnClickRight();
        // The next skin, index 1, can be bought for 5 skin pieces.
        Assert.True(chrManager.bt_SkinPieceBuy.interactable);
        Assert.True(TestSetup.Shows("bt_SkinPieceBuy/Child0: -5 구매"));

        chrManager.OnClickSkinPieceBuy();
        TestSetup.Reply("SkinBuy", TestSetup.Popup("스킨 구매").OnClickAction);
        Assert.True(SaveData.Instance().isExistSkin(-1, 1));
        // The pieces go from 40 to 35 while the devil gold stays at 350.
        Assert.True(TestSetup.Shows("go_DevilGold/Child3: x 35"));
        Assert.True(TestSetup.Shows("go_DevilGold/Child4: x 350")); // only the pieces are paid
        // Once the skin is owned, the button changes from buying to selecting.
        Assert.True(TestSetup.Shows("bt_SkinSelect/Child0: 스킨 선택"));

        // Selecting sends SkinSelect, stores skin 1 as the one worn, and plays SkinFinish on the
        // character animator.
        TestSetup.Reply("SkinSelect", chrManager.OnClickSkinSelect);
        Assert.Equal(1, SaveData.Instance().getUserDevilkingData().it_UserDevilkingSkinIdx);
        Assert.Equal("SkinFinish", chrManager.am_Chr.triggers[^1]);
        // He now owns 2 of his 14 skins.
        Assert.True(TestSetup.Shows("ChrManager/tx_SkinCount: 2/14"));

        chrManager.OnClickSkinActive();
        // Reopening starts from the worn skin 1; 12 Right steps reach index 13, the last one,
        // where the Right arrow is hidden.
        for (int i = 1; i < 13; i++) chrManager.OnClickRight(); // each of his skins has its shop row
        Assert.True(TestSetup.Shows("ChrManager/tx_SkinName: 마왕 스킨 13"));
        Assert.False(chrManager.go_Right.activeSelf);
    }

    [Fact]
    public void DraculasSkinsAreBoughtWithDevilGoldOrPiecesAndHisLastOneBringsHimBack()
    {
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickRight();
        chrManager.FinishChange();
        // One finished Right step selects Dracula before his skins are opened.
        chrManager.OnClickSkinActive(); // from the skin he wears, 1
        chrManager.OnClickRight();
        // Skin 2 is paid in devil gold: 350 becomes 150 and the pieces stay at 40.
        chrManager.OnClickDevilGoldBuy();
        TestSetup.Reply("SkinBuy", TestSetup.Popup("스킨 구매").OnClickAction);
        Assert.True(SaveData.Instance().isExistSkin(0, 2));
        Assert.True(TestSetup.Shows("go_DevilGold/Child3: x 40"));
        Assert.True(TestSetup.Shows("go_DevilGold/Child4: x 150"));

        // Three more steps reach skin 5, which costs 30 pieces: 40 becomes 10 and the devil gold
        // stays at 150.
        for (int i = 2; i < 5; i++) chrManager.OnClickRight();
        Assert.True(TestSetup.Shows("bt_SkinPieceBuy/Child0: -30 구매"));
        chrManager.OnClickSkinPieceBuy();
        TestSetup.Reply("SkinBuy", TestSetup.Popup("스킨 구매").OnClickAction);
        Assert.True(TestSetup.Shows("go_DevilGold/Child3: x 10"));
        Assert.True(TestSetup.Shows("go_DevilGold/Child4: x 150"));
        UnityEngine.Object.FindObjectOfType<DialogControl>().OnClickNext(); // shop item 1105: Dracula speaks
        Assert.True(TestSetup.Shows("마계군 제 2소속 대장, 복귀했습니다!"));
    }

    [Fact]
    public void ASkinDearerThanTheDevilGoldHeldIsNotBought()
    {
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr"); // the scene's other name
        chrManager.OnClickSkinActive();
        chrManager.OnClickRight();
        chrManager.OnClickRight(); // 500 devil gold, 350 held
        chrManager.OnClickDevilGoldBuy();
        // The shortage popup opens and no SkinBuy reply is given.
        Assert.Equal("스킨을 구매할 마계석이 부족합니다\r\n마계석을 구입하러 이동하시겠어요?", TestSetup.Popup("마계석 부족").tx_Content.text);
        // A second later the skin is still not owned and all 350 devil gold remain.
        EngineHost.Run(1f);
        Assert.False(SaveData.Instance().isExistSkin(-1, 2));
        Assert.Equal(350, SaveData.Instance().getUserData().it_UserDevilGold);
    }

    [Fact]
    public void AWeaponIsReinforcedSelectedDecomposedAndThreeComposedIntoOne()
    {
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2"); // the devil king; weapons 11 (his), 12, 13, 15, 16, 17
        chrManager.OnClickWeapon();
        chrManager.OnClickWeaponReinforceActive();
        // Row 2 is weapon 13 at rank 0 and +0, shown with 80% odds and a cost of 200.
        Row(chrManager, 2).OnClickSelect(); // 13, rank 0 +0
        Assert.Equal("80%", chrManager.tx_WaeponReinforceRatio.text);
        Assert.Equal("강화하기 - 비용 200만원", chrManager.tx_WeaponReinfroce.text);
        chrManager.OnClickWeaponReinforce();
        JObject jo_Data = TestSetup.Reply("WeaponReinforce", TestSetup.Popup("무기 강화").OnClickAction);
        Assert.Equal(13, (int)jo_Data["jo_WeaponData"]["it_WeaponIdx"]);
        // After 1.5 seconds the Success trigger has fired and weapon 13 is +1; money is 125,000 -
        // 200 = 124,800.
        EngineHost.Run(1.5f);
        Assert.Equal("Success", chrManager.am_Reinforce.triggers[^1]);
        Assert.Equal(1, SaveData.Instance().getWeaponData(13).it_WeaponLevel);
        Assert.Equal("현재 보유 재산 124,800만원", chrManager.tx_Money.text);
        Assert.Equal(new[] { 4, 2, 0, 0 }, SaveData.Instance().getUserData().ja_UserMaterialList[0]); // one of each

        // Selecting weapon 13 for the devil king removes weapon 11, the one he held, from the save
        // data.
        chrManager.OnClickWeapon();
        Row(chrManager, 2).OnClickSelect();
        jo_Data = TestSetup.Reply("WeaponSelect", TestSetup.Popup("무기 선택").OnClickAction);
        Assert.Equal(11, (int)jo_Data["it_RemoveWeaponIdx"]); // the one he held goes
        Assert.Null(SaveData.Instance().getWeaponData(11));
        Assert.True(TestSetup.Shows("ChrManager/tx_Weapon: 일반 무기 +1강"));

        // Weapon 11 is gone, so row 1 of the decompose list is weapon 13 again.
        chrManager.OnClickWeaponDecomposeActive(); // 12, 13, 15, 16, 17
        Row(chrManager, 1).OnClickSelect();
        // Accepting the 무기 선택 popup, which flags 13 as in use, lets the decompose go ahead.
        TestSetup.Popup("무기 선택").OnClickAction(); // it is in use
        chrManager.OnClickWeaponDecompose();
        TestSetup.Reply("WeaponDecompose", TestSetup.Popup("무기 분해").OnClickAction);
        Assert.Null(SaveData.Instance().getWeaponData(13));
        // Decomposing the weapon he was holding leaves him with none.
        Assert.True(TestSetup.Shows("ChrManager/tx_Weapon: 무기 선택 전"));

        // Row 1 is now weapon 15, at +3.
        chrManager.OnClickWeapon(); // 12, 15, 16, 17
        Row(chrManager, 1).OnClickSelect();
        jo_Data = TestSetup.Reply("WeaponSelect", TestSetup.Popup("무기 선택").OnClickAction);
        Assert.Equal(-1, (int)jo_Data["it_RemoveWeaponIdx"]); // he held none
        Assert.True(TestSetup.Shows("ChrManager/tx_Weapon: 일반 무기 +3강"));

        // Compose takes row 1 (15, accepted past the in-use popup) and rows 2 and 3 (16 and 17).
        chrManager.OnClickWeaponComposeActive();
        Row(chrManager, 1).OnClickSelect(); // 15, his
        TestSetup.Popup("무기 선택").OnClickAction();
        for (int k = 2; k < 4; k++) Row(chrManager, k).OnClickSelect();
        Assert.True(chrManager.bt_WeaponComposeStart.interactable);
        // With three chosen, the start button is enabled at a cost of 400.
        Assert.Equal("합성하기 - 비용 400만원", chrManager.tx_WeaponCompose.text);
        chrManager.OnClickWeaponCompose();
        jo_Data = TestSetup.Reply("WeaponCompose", TestSetup.Popup("무기 합성").OnClickAction);
        Assert.Equal(new[] { -1 }, jo_Data["ja_ChrRemoveWeaponList"].ToObject<int[]>());
        EngineHost.Run(1.5f);
        Assert.Equal("Compose", chrManager.am_Reinforce.triggers[^1]);
        // The result keeps index 15 at rank 1; three of the four weapons were used and one was
        // made, leaving 2 of 20.
        Assert.Equal(1, SaveData.Instance().getWeaponData(15).it_WeaponRank); // the new one
        Assert.Equal("2/20", chrManager.tx_WeaponCount.text);
        // 124,800 - 400 = 124,400.
        Assert.Equal(124400, SaveData.Instance().getUserData().lg_UserMoney);
        // His weapon 15 went into the compose, so he again holds none.
        Assert.True(TestSetup.Shows("ChrManager/tx_Weapon: 무기 선택 전"));
    }

    [Fact]
    public void OnlyThreeOfOneRankAtPlusThreeAreTakenForCompose()
    {
        // Compose offers only +3 weapons that share one rank: row 0 is rank 1 and row 1 only +2,
        // while rows from 3 on qualify; once three are chosen, every row is disabled, the chosen
        // ones included.
        ChrManager chrManager = TestSetup.Open<ChrManager>("Chr2");
        chrManager.OnClickWeapon();
        chrManager.OnClickWeaponComposeActive();
        Assert.False(Row(chrManager, 0).bt_Select.interactable); // rank 1
        Assert.False(Row(chrManager, 1).bt_Select.interactable); // +2
        Assert.True(Row(chrManager, 3).bt_Select.interactable);
        for (int k = 3; k < 6; k++) Row(chrManager, k).OnClickSelect();
        for (int k = 0; k < 6; k++) Assert.False(Row(chrManager, k).bt_Select.interactable); // no fourth
    }

    // the achievement row that shows this title
    private static Transform AchieveRow(ProfileManager profileManager, string st_Title)
    {
        // Each row's child 1 holds the title, child 2 the progress and child 3 the reward button;
        // when no title matches, the method returns null and the caller fails at its next
        // GetChild.
        Transform tf_Content = profileManager.go_Achieve.GetComponent<ProfileAchieveControl>().tf_Content;
        for (int i = 0; i < tf_Content.childCount; i++)
            if (tf_Content.GetChild(i).GetChild(1).GetComponent<Text>().text == st_Title) return tf_Content.GetChild(i);
        return null;
    }

    [Fact]
    public void TheProfileShowsRankAndFameChangesTheSkillAndPaysAnAchievement()
    {
        ProfileManager profileManager = TestSetup.Open<ProfileManager>("Profile");
        Assert.True(TestSetup.Shows("ProfileManager/tx_UserDevilkingRank: 대표"));
        Assert.True(TestSetup.Shows("ProfileManager/tx_UserDevilkingFame: 850"));
        // The fame bar child reads 40.00% at fame 850.
        Assert.True(TestSetup.Shows("go_UserDevilkingFameExe/Child1: 40.00%"));
        Assert.True(TestSetup.Shows("ProfileManager/tx_SkillContent: 빙의"));

        // Choosing skill 3 sends DevilkingSkillSelect and changes the skill text.
        TestSetup.Reply("DevilkingSkillSelect", () => profileManager.OnClickDevilkingSkill(3));
        Assert.True(TestSetup.Shows("ProfileManager/tx_SkillContent: 질투의 표시"));
        TestSetup.Reply("ChrMainSelect", profileManager.OnClickUserChrMain); // the devil king runs himself
        Assert.Equal(-1, SaveData.Instance().getUserData().it_UserChrMain);

        profileManager.OnClickAchieve();
        // The progress reads fame 850 against a goal of 5.
        Transform tf_Row = AchieveRow(profileManager, "마왕 명성 5");
        Assert.Equal("850 / 5", tf_Row.GetChild(2).GetChild(1).GetComponent<Text>().text);
        // Invoking the row's button sends AchieveReward; the reward of 3 time machine tickets
        // takes the count from 1 to 4.
        TestSetup.Reply("AchieveReward", tf_Row.GetChild(3).GetComponent<Button>().onClick.Invoke);
        Assert.Equal("보상\r\n타임머신 티켓 3개", TestSetup.Popup("업적 보상").tx_Content.text);
        Assert.Equal(4, SaveData.Instance().getUserShopCount(Params.ShopSort.TimeMachineTicket));
        Assert.Equal("보상 완료", AchieveRow(profileManager, "마왕 명성 5").GetChild(3).GetChild(0).GetComponent<Text>().text);
        tf_Row = AchieveRow(profileManager, "마왕의 홀로 서기! 회사 첫 설립"); // only the claimed one is done
        Assert.Equal("보상 받기", tf_Row.GetChild(3).GetChild(0).GetComponent<Text>().text);

        TestSetup.Reply("AchieveReward", tf_Row.GetChild(3).GetComponent<Button>().onClick.Invoke);
        // st_UserAchieveList now holds both claims as a comma-separated string.
        Assert.Equal("23,5", SaveData.Instance().getUserData().st_UserAchieveList);
        Assert.Equal("보상 완료", AchieveRow(profileManager, "마왕의 홀로 서기! 회사 첫 설립").GetChild(3).GetChild(0).GetComponent<Text>().text);
        TestSetup.Reply("AchieveReward", AchieveRow(profileManager, "10회 출근").GetChild(3).GetComponent<Button>().onClick.Invoke);
        Assert.Equal("보상\r\n100 만원", TestSetup.Popup("업적 보상").tx_Content.text);
        // 125,000 + 100 = 125,100.
        Assert.Equal(125100, SaveData.Instance().getUserData().lg_UserMoney);

        // Rank opens its panel and Fame opens an explanation popup.
        profileManager.OnClickRank();
        Assert.True(profileManager.go_Rank.activeSelf);
        profileManager.OnClickFame();
        Assert.NotNull(TestSetup.Popup("명성 설명"));
    }

    [Fact]
    public void TheDevilKingBuysASkinWithDevilGoldAndPutsItOn()
    {
        // On the profile's own skin view, the devil king's next skin costs 100 devil gold: 350
        // becomes 250.
        ProfileManager profileManager = TestSetup.Open<ProfileManager>("Profile");
        profileManager.OnClickSkinActive();
        profileManager.OnClickRight();
        Assert.True(TestSetup.Shows("bt_SkinSelect/Child0: 구매 마계석 100개"));

        profileManager.OnClickSkinSelect();
        TestSetup.Reply("SkinBuy", TestSetup.Popup("스킨 구매").OnClickAction);
        Assert.Equal(250, SaveData.Instance().getUserData().it_UserDevilGold);
        Assert.True(TestSetup.Shows("bt_SkinSelect/Child0: 스킨 선택"));

        // Once the skin is owned, the same button selects it, and the profile animator ends on
        // Finish.
        TestSetup.Reply("SkinSelect", profileManager.OnClickSkinSelect);
        Assert.Equal(1, SaveData.Instance().getUserDevilkingData().it_UserDevilkingSkinIdx);
        Assert.Equal("Finish", profileManager.am_Profile.triggers[^1]);
    }
}
