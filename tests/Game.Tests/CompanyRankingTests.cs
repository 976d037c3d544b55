/*
 * Drives the company editor, the work and race preparation screens, Rule the World, the older
 * Ranking screen and a ranker's popups through their public handlers, as xUnit facts. Each test
 * opens a scene with TestSetup.Open and calls the handlers in the order a player's taps would.
 * Server calls are wrapped in TestSetup.Reply, which names the call expected, and assertions then
 * read either the screen text through TestSetup.Shows or SaveData. OpenTired changes the shared
 * sample fatigue only while a scene opens. HandedStageData is shared by the tests that leave for a
 * stage and reads the StageData passed to GoToWork. Money sums across the tests start from
 * 125,000: for example 134,000 − 9,000, 125,600 − 600 and 87,500 + 37,500.
 */
using System.Collections.Generic;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The company (ComEdit), preparing to work (PrepareToWork) and to race (PrepareToPVE), Rule the World, the older
// Ranking screen and a ranker's popups, reached from Main as a player does, with the sample user of the game server stand-in.
public class CompanyRankingTests
{
    // the sample user has just run that much fatigue (a sample the test changes), and the scene is opened from Main
    private static T OpenTired<T>(string st_Scene, int it_Fatigue) where T : Component
    {
        // The sample's own value is kept so the finally block can put it back; Program.Server is
        // static, so without restoring it the changed fatigue would stay for every later test.
        JToken jt_Fatigue = Program.Server.Samples["Loading_v2"]["it_UserFatigue"];
        Program.Server.Samples["Loading_v2"]["it_UserFatigue"] = it_Fatigue;
        // The fatigue only needs to be in the sample while the scene loads. It is restored whether
        // Open returns or throws, and the tests rely on the value the scene already took in, as
        // 피로도 95/100 shows.
        try { return TestSetup.Open<T>(st_Scene); }
        finally { Program.Server.Samples["Loading_v2"]["it_UserFatigue"] = jt_Fatigue; }
    }

    /// <summary>
    /// Waits until the GoToWork scene is active, then takes what the preparing scene stored in
    /// SceneTransport under the key StageData. The assert fails the test if nothing was stored, and
    /// the cast throws if another type was stored.
    /// </summary>
    private static StageData HandedStageData()
    {
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "GoToWork");
        Assert.True(SceneTransport.getObject("StageData", out object oj_StageData));
        return (StageData)oj_StageData;
    }

    [Fact]
    public void ACompanyIsFoundedWithTheTypedNameInTheChosenArea()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        // Two slides right bring the editor to the third slot, which has no company yet: after
        // founding there are 3. FinishChange is called by hand after each OnClickRight, as the
        // animation would call it in play.
        for (int i = 0; i < 2; i++)
        {
            comEditManager.OnClickRight();
            comEditManager.FinishChange(); // the slide animation's event
        }
        comEditManager.OnClickFunction();
        Assert.True(comEditManager.go_ComMake.activeSelf);

        // The name has nine characters, one over the limit, so the refusal comes before any
        // ComMake call. Confirm with 회사 이름 closes that popup.
        comEditManager.if_ComName.text = "아홉글자의회사이름";
        comEditManager.OnClickComMake();
        Assert.True(TestSetup.Shows("최대 8글자까지 가능합니다"));
        TestSetup.Confirm("회사 이름");

        comEditManager.if_ComName.text = "마왕전자";
        comEditManager.OnClickAreaRight();
        Assert.Equal("유럽", comEditManager.tx_Area.text);
        // After the area is moved right to 유럽, ComMake is sent. The result is a third company and
        // money falling from 125,000 to 122,000, a founding cost of 3,000.
        TestSetup.Reply("ComMake", comEditManager.OnClickComMake);
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child1: [<color=#FEB030FF>유럽</color>] 마왕전자"));
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child5: 회사 레벨 1"));
        Assert.Equal(3, SaveData.Instance().getComList().Length);
        Assert.Equal(122000, SaveData.Instance().getUserData().lg_UserMoney);
        Assert.False(TestSetup.Shows("세계정복 개방!")); // no tutorial rank-up: the devil king is already the head
    }

    [Fact]
    public void TheFullCompanyIsUpgradedMovedAndBoosted()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        // The first slot holds a company, so the same OnClickFunction that opened the founding
        // panel on the empty slot leads here to the upgrade confirmation.
        Assert.True(comEditManager.bt_Function.interactable); // at full size the upgrade is offered
        comEditManager.OnClickFunction();
        TestSetup.Reply("ComUpgrade", () => TestSetup.Confirm("업그레이드"));
        Assert.True(TestSetup.Shows("업그레이드 완료! / 회사 레벨 13"));
        // 125,000 − 117,000: the upgrade to level 13 costs 8,000.
        Assert.Equal(117000, SaveData.Instance().getUserData().lg_UserMoney);

        // Moving takes a move item. OnClickUseComMove opens the area choice and OnClickComMove
        // sends it, after which the item count reads 0 and the company is listed in 유럽.
        comEditManager.OnClickUseComMove();
        comEditManager.OnClickAreaRight();
        TestSetup.Reply("ComMove", comEditManager.OnClickComMove);
        Assert.True(TestSetup.Shows("[<color=#FEB030FF>유럽</color>] 마왕물산"));
        Assert.Equal("0", comEditManager.tx_ComMoveCount.text);

        comEditManager.OnClickUseComBoost();
        TestSetup.Reply("ComBoost", () => TestSetup.Confirm("부스터 적용"));
        // The boost uses one item, leaving 1. Child 9's button of the card is no longer
        // interactable while the boost runs, and the countdown reads 59분 just after the hour
        // starts.
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child4/Child0: 남은 시간 / 59분")); // an hour from now
        Assert.False(comEditManager.tf_CurrentCom.GetChild(9).GetComponent<Button>().interactable);
        Assert.Equal("1", comEditManager.tx_ComBoostCount.text);
    }

    [Fact]
    public void ACompanyIsSoldButTheLastOneIsRefused()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        comEditManager.OnClickRight();
        comEditManager.FinishChange();
        // Slot 1's company is sold through the 회사 매각 confirmation, which leaves the slot empty and
        // raises the money from 125,000.
        comEditManager.OnClickComSell();
        TestSetup.Reply("ComSell", () => TestSetup.Confirm("회사 매각"));
        Assert.False(SaveData.Instance().hasComDataByComPos(1));
        Assert.Equal(134000, SaveData.Instance().getUserData().lg_UserMoney); // the company's value, 9,000

        // Back on slot 0, the only remaining company is offered for sale. The refusal is shown on
        // the client, and the list still holds one company.
        comEditManager.OnClickLeft();
        comEditManager.FinishChange();
        comEditManager.OnClickComSell();
        Assert.True(TestSetup.Shows("마지막 회사는 매각할 수 없습니다"));
        Assert.Single(SaveData.Instance().getComList());
    }

    [Fact]
    public void AColleagueJoinsTheCompanyAndLeavesWithSeverancePay()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        // ChrSelect(2) opens the picker for the card's second colleague place.
        comEditManager.ChrSelect(2);
        Assert.True(comEditManager.go_ChrSelect.activeSelf);
        Assert.True(TestSetup.Shows("go_ChrSelect/Child0/Child2/Child0/Child0/Child2/Child8/Child0: 회사 입사")); // the zombie's row
        TestSetup.Reply("ComChrSet", () => comEditManager.ComChrSet((int)Params.ChrSort.Zombie));
        // After ComChrSet, the company with index 21 stores 103 in it_ComChr2, and the zombie's
        // name appears on the card.
        Assert.Equal(103, SaveData.Instance().getComDataByComIdx(21).it_ComChr2);
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child3/Child2: " + Params.getChrName(Params.ChrSort.Zombie)));

        // Picking the same zombie again for the same place lets him go. The 1,500만원 severance is
        // shown first, and only the 퇴직금 confirmation sends ComChrSet, after which it_ComChr2 is
        // -1.
        comEditManager.ChrSelect(2);
        comEditManager.ComChrSet((int)Params.ChrSort.Zombie);
        Assert.True(TestSetup.Shows("퇴직금 1,500만원"));
        TestSetup.Reply("ComChrSet", () => TestSetup.Confirm("퇴직금"));
        Assert.Equal(-1, SaveData.Instance().getComDataByComIdx(21).it_ComChr2);
    }

    [Fact]
    public void ThePickerMarksTheColleagueOfACompanyInASlotPastTheCompanyCount()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        // Selling slot 0 first leaves one company, in slot 1, so from here on the slot number is
        // past the length of the company list.
        TestSetup.Reply("ComSell", () => { comEditManager.OnClickComSell(); TestSetup.Confirm("회사 매각"); }); // slot 0: one company is left, in slot 1
        comEditManager.OnClickRight();
        comEditManager.FinishChange();
        comEditManager.ChrSelect(2);
        Assert.True(TestSetup.Shows("go_ChrSelect/Child0/Child2/Child0/Child0/Child1/Child1/Child0: 회사 동료")); // its first worker
        // The picker still finds the colleague of the slot 1 company although the list has one
        // entry: his row is labelled 회사 동료 and its button reads 선택 불가.
        Assert.True(TestSetup.Shows("go_ChrSelect/Child0/Child2/Child0/Child0/Child1/Child8/Child0: 선택 불가"));
    }

    [Fact]
    public void TheIncentiveIsPaidAfterAnAdOrForATicket()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        comEditManager.OnClickInsentive();
        // The first incentive takes the ad path. The returned data has it_TimeMachineUse 0, the
        // money rises by 5,000 to 130,000, and the taxi tickets stand at 4.
        JObject jo_Data = TestSetup.Reply("ComInsentive_v3", () => TestSetup.Confirm("인센티브")); // the ad, watched to the end
        Assert.Equal(0, (int)jo_Data["it_TimeMachineUse"]);
        Assert.True(TestSetup.Shows("인센티브 5,000 만원"));
        Assert.Equal(130000, SaveData.Instance().getUserData().lg_UserMoney);
        Assert.Equal(4, SaveData.Instance().getUserData().it_UserTaxiTicket);
        TestSetup.Confirm("인센티브");
        // A second tap during the half-hour wait shows the time left instead of paying again.
        comEditManager.OnClickInsentive(); // the next one in half an hour
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child12/Child0: 남은 시간 / 29분"));

        comEditManager.OnClickRight();
        comEditManager.FinishChange();
        comEditManager.OnClickInsentive();
        // On slot 1, the popup's second action pays with a time machine ticket. it_TimeMachineUse
        // is 1, the ticket count falls to 0, and this company's incentive is 900.
        PopupControl popup = TestSetup.Popup("인센티브");
        jo_Data = TestSetup.Reply("ComInsentive_v3", () => { popup.OnClickAction2(); popup.Close(); });
        Assert.Equal(1, (int)jo_Data["it_TimeMachineUse"]);
        Assert.True(TestSetup.Shows("인센티브 900 만원"));
        Assert.Equal(0, SaveData.Instance().getUserShopCount(Params.ShopSort.TimeMachineTicket));
    }

    [Fact]
    public void AnAcceptedCooperationRefreshesTheList()
    {
        // The message is handed in through the open callback, so it arrives while ComEdit is open,
        // as a push would in play.
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit", () =>
        {
            FirebaseMessage message = new FirebaseMessage();
            message.Data = new Dictionary<string, string> { { "it_PushSort", "-1" }, { "st_Sort", "CooperationAccept" } };
            message.Notification = new FirebaseNotification { Title = "협력 수락", Body = "아스타로트 마왕님이 협력을 수락했어요" };
            message.RawData = "{}";
            FirebaseMessaging.Deliver(message);
        });
        // Waiting for it_CooperationRefresh to disappear gives the refresh time to finish before
        // slot 1's card is read.
        TestSetup.RunUntil(() => !PlayerPrefs.HasKey("it_CooperationRefresh")); // CooperationData answered
        comEditManager.OnClickRight();
        comEditManager.FinishChange();
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child7/Child1: 아스타로트"));
    }

    [Fact]
    public void AfterTheFatigueBlockAndTheRecoveryItemTheChosenWorkerGoesToWorkWithTheServersStageData()
    {
        // At fatigue 95 the screen opens, but going to work stays blocked until the recovery item
        // lowers it.
        PrepareToWorkManager prepareToWorkManager = OpenTired<PrepareToWorkManager>("PrepareToWork", 95);
        Assert.True(TestSetup.Shows("피로도 95/100"));
        prepareToWorkManager.OnClickModeChange(); // hard: 1.5 times the pay
        Assert.True(TestSetup.Shows("tf_ComList0/Child5/Child0: 1,800 만원"));
        // In worked numbers, hard mode shows 1,800 (1.5 × 1,200). The level change to 60% of the
        // top pay gives 1,800 × 0.6 = 1,080, the same lg_Money the StageData carries at the end.
        prepareToWorkManager.OnClickLevelChange();
        Assert.True(TestSetup.Shows("최대 월급의 60%"));
        Assert.True(TestSetup.Shows("tf_ComList0/Child5/Child0: 1,080 만원"));

        prepareToWorkManager.OnClickGoToWork(0);
        Assert.True(TestSetup.Shows("마왕의 피로도가 최대치에요"));
        TestSetup.Confirm("피로 최대치");
        // The recovery item takes off 30 points, 95 → 65, after which going to work is no longer
        // refused for fatigue.
        prepareToWorkManager.OnClickFatigueRecovery();
        TestSetup.Reply("FatigueRecovery", () => TestSetup.Confirm("피로 회복제 사용"));
        Assert.True(TestSetup.Shows("피로도 65/100"));

        // With fatigue lowered, going to work without a chosen worker asks for one. The worker is
        // picked on the company card through OnClickCom and OnClickChrSelect, and that pick sends
        // GoToWork.
        prepareToWorkManager.OnClickGoToWork(0);
        Assert.True(TestSetup.Shows("출근 할 마왕군을 / 선택하세요!")); // the chief picks on the company card
        TestSetup.Confirm("출근자 선택");
        prepareToWorkManager.OnClickCom();
        Assert.True(TestSetup.Shows("tf_ChrList1/Child1: 드라큘라")); // the picker opens with the company's workers
        TestSetup.Reply("GoToWork", () => prepareToWorkManager.OnClickChrSelect(1));
        // The StageData reaches GoToWork with company index 21, the key from the server's answer,
        // and the mode, level and pay set above.
        StageData stageData = HandedStageData();
        Assert.Equal(21, stageData.it_ComIdx);
        Assert.Equal("sample-secret-key", stageData.st_SecretKey);
        Assert.Equal((int)Params.GameSort.Boss, stageData.it_GameSort); // the hard mode's boss stage
        Assert.Equal(108, stageData.it_Difficulty); // the stage level the card showed at 60%
        Assert.Equal(1080, stageData.lg_Money);
    }

    [Fact]
    public void TheWorkerPickedWhileTooTiredGoesToWorkFromTheGoToWorkButtonInTheChosenMode()
    {
        // Here the worker is picked first, while still at 95, which hits the fatigue block. After
        // recovery, the plain go-to-work button sends GoToWork with the worker already chosen.
        PrepareToWorkManager prepareToWorkManager = OpenTired<PrepareToWorkManager>("PrepareToWork", 95);
        prepareToWorkManager.OnClickModeChange();
        prepareToWorkManager.OnClickCom();
        prepareToWorkManager.OnClickChrSelect(1);
        TestSetup.Confirm("피로 최대치");
        prepareToWorkManager.OnClickFatigueRecovery();
        TestSetup.Reply("FatigueRecovery", () => TestSetup.Confirm("피로 회복제 사용"));

        TestSetup.Reply("GoToWork", () => prepareToWorkManager.OnClickGoToWork(0));
        StageData stageData = HandedStageData();
        Assert.Equal(101, stageData.it_UserChrIdx); // 드라큘라, the company's first worker
        Assert.Equal((int)Params.GameSort.Boss, stageData.it_GameSort);
    }

    [Fact]
    public void AnEmployeeGoesToWorkAtDomperignonsCompanyForHisRanksPay()
    {
        PrepareToWorkManager prepareToWorkManager = TestSetup.Open<PrepareToWorkManager>("PrepareToWork", () =>
        {
            // Rank 2 and it_ComSort -1 on slot 0 make the first card the NPC company. Its pay
            // comes from Params.it_NPCMoneyList at index 2, the rank.
            SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank = 2;
            SaveData.Instance().getComDataByComPos(0).it_ComSort = -1;
        });
        Assert.Equal("돔페리뇽의 회사", prepareToWorkManager.tx_StageLevel.text);
        Assert.True(TestSetup.Shows("tf_ComList0/Child5/Child0: " + Util.getUnitNumber(Params.it_NPCMoneyList[2]) + " 만원"));

        // This case sends GoToWorkNPC, and the StageData carries no company of the player's:
        // it_ComIdx is -1.
        TestSetup.Reply("GoToWorkNPC", () => prepareToWorkManager.OnClickGoToWork(0));
        StageData stageData = HandedStageData();
        Assert.Equal("sample-secret-key", stageData.st_SecretKey);
        Assert.Equal(-1, stageData.it_ComIdx);
    }

    [Fact]
    public void AnEmployeeInTheHardModeGoesToTheBossStageAtDomperignonsCompany()
    {
        PrepareToWorkManager prepareToWorkManager = TestSetup.Open<PrepareToWorkManager>("PrepareToWork", () =>
        {
            SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank = 2;
            SaveData.Instance().getComDataByComPos(0).it_ComSort = -1;
        });
        prepareToWorkManager.OnClickModeChange();
        // In hard mode the same NPC card shows 7,500, and the stage becomes the boss stage.
        Assert.True(TestSetup.Shows("tf_ComList0/Child5/Child0: 7,500 만원"));

        TestSetup.Reply("GoToWorkNPC", () => prepareToWorkManager.OnClickGoToWork(0));
        StageData stageData = HandedStageData();
        Assert.Equal((int)Params.GameSort.Boss, stageData.it_GameSort);
    }

    [Fact]
    public void TheTaxiTakesTheChiefToWorkAfterItsTwoMinuteWait()
    {
        // the company that the chief last went to work at, as the game keeps it
        PrepareToWorkManager prepareToWorkManager = TestSetup.Open<PrepareToWorkManager>("PrepareToWork", () => PlayerPrefs.SetInt("it_PrepareComPos", 1));
        // With it_PrepareComPos set to 1, slot 1 is the preselected company, and after OnClickCom
        // the taxi button is usable.
        prepareToWorkManager.OnClickCom();
        Assert.True(prepareToWorkManager.bt_Taxi.interactable);
        TestSetup.Reply("GoToWorkTaxi", prepareToWorkManager.OnClickTaxi);
        Assert.True(TestSetup.Shows("지옥택시 / 회사 출근 중"));
        Assert.True(TestSetup.Shows("남은 택시 이용권 2개"));
        Assert.True(TestSetup.Shows("피로도 25/100"));

        // The taxi ride is timed. Running the engine for 120 seconds ends the two-minute wait, and
        // the result call adds 600 to 125,000, giving 125,600.
        TestSetup.Reply("GoToWorkResultTaxi", () => EngineHost.Run(120f));
        Assert.True(TestSetup.Shows("지옥택시 출근 완료!"));
        Assert.True(TestSetup.Shows("재산 +600만원 / 스킨 조각 획득!"));
        Assert.Equal(125600, SaveData.Instance().getUserData().lg_UserMoney);
    }

    [Fact]
    public void DraculaRacesForAThreePercentStakeAndTheRaceStartsInVersus()
    {
        // The racer list starts on the devil king. One slide right shows 드라큘라, whose index 101 is
        // sent in GoToPVE.
        PrepareToPVEManager prepareToPVEManager = TestSetup.Open<PrepareToPVEManager>("PrepareToPVE");
        Assert.True(TestSetup.Shows("tx_Name: 마왕"));
        prepareToPVEManager.OnClickRight();
        prepareToPVEManager.FinishChange(); // the slide animation's event
        Assert.True(TestSetup.Shows("tx_Name: 드라큘라"));
        // OnClickBattingChange switches the stake to 3% of the money. The reward list then pays by
        // place in equal steps of 1,700, from 6,800 down to 0.
        prepareToPVEManager.OnClickBattingChange();
        Assert.Equal("재산의 3%", prepareToPVEManager.tx_Reward.text);
        prepareToPVEManager.OnClickRewardList();
        Assert.True(TestSetup.Shows("tx_RewardList: 6,800 만원 / 5,100 만원 / 3,400 만원 / 1,700 만원 / 0 만원"));

        JObject jo_Data = TestSetup.Reply("GoToPVE", prepareToPVEManager.OnClickGoToPVE);
        Assert.Equal(101, (int)jo_Data["it_UserChrIdx"]);
        StageData stageData = HandedStageData();
        Assert.Equal((int)Params.GameSort.Versus, stageData.it_GameSort);
        Assert.Equal("벨제붑", stageData.ja_YourList[0].st_YourDevilkingName);
        Assert.Equal(0, PlayerPrefs.GetInt("it_PreparePVEPos"));
    }

    [Fact]
    public void FatigueAboveEightyBlocksARace()
    {
        // 85 is above the race limit of 80. The tap shows the fatigue popup, and a second of
        // engine time later the scene is still PrepareToPVE, so no race started.
        PrepareToPVEManager prepareToPVEManager = OpenTired<PrepareToPVEManager>("PrepareToPVE", 85);
        prepareToPVEManager.OnClickGoToPVE();
        Assert.True(TestSetup.Shows("마왕의 피로도가 최대치에요"));
        EngineHost.Run(1f);
        Assert.Equal("PrepareToPVE", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheRankDetailShowsTheSevenRanksAndEachRacersPoints()
    {
        TestSetup.Open<PrepareToPVEManager>("PrepareToPVE").OnClickDetail();
        // OnClickDetail fills tf_RankList0 to tf_RankList6 with the seven ranks, the last needing
        // 20000 points. tf_UserChrRankList gets one row per racer, and a racer not yet hired shows
        // 영입 전.
        Assert.True(TestSetup.Shows("tf_RankList6/Child0: 20000점 / <size=35>상위 0.1%</size>"));
        Assert.True(TestSetup.Shows("tf_UserChrRankList0/Child0: 300점")); // the devil king
        Assert.True(TestSetup.Shows("tf_UserChrRankList7/Child0: 영입 전")); // Asmodeus
    }

    [Fact]
    public void TheChiefInvestsInEuropeAndSeesTheResult()
    {
        RuleTheWorldManager ruleTheWorldManager = TestSetup.Open<RuleTheWorldManager>("RuleTheWorld");
        // RankingInitial is answered during opening, and RunUntil waits for its rank text before
        // the timer and the speech bubble are read.
        TestSetup.RunUntil(() => TestSetup.Shows("세계정복률 <size=60>12위</size>")); // RankingInitial
        Assert.StartsWith("남은 시간 ", ruleTheWorldManager.tx_LeftTime.text);
        RuleTheWorldSpeachControl speachControl = ruleTheWorldManager.GetComponent<RuleTheWorldSpeachControl>();
        speachControl.ChangeSpeach(); // the adviser's bubble
        Assert.StartsWith("식량과 에너지 시장을", speachControl.tx_Speach.text);

        // Area 1 shows 30.00% share. One OnClickApprovalChange sets the stake to 30%, so the offer
        // is 30% of 125,000 = 37,500, and after RankingApprovalAdd with it_ApprovalSort 1 the
        // money is 87,500.
        ruleTheWorldManager.OnClickArea(1);
        Assert.Equal("30<size=100>.00%</size>", ruleTheWorldManager.tx_AreaPosition.text);
        ruleTheWorldManager.OnClickApprovalChange(); // 30 %
        ruleTheWorldManager.OnClickApproval();
        Assert.Contains("37,500 만원", ruleTheWorldManager.tx_ApprovalAddFinish.text);
        JObject jo_Data = TestSetup.Reply("RankingApprovalAdd", ruleTheWorldManager.OnClickApprovalAdd);
        Assert.Equal(1, (int)jo_Data["it_ApprovalSort"]);
        Assert.Equal(87500, SaveData.Instance().getUserData().lg_UserMoney);

        // Four seconds of engine time let the result panel fill in the invested total and the new
        // share.
        EngineHost.Run(4f); // the money rain, then the result
        RuleTheWorldAreaControl areaControl = ruleTheWorldManager.ruleTheWorldAreaControl;
        Assert.Equal("총 투자 금액 37,500 만원", areaControl.tx_ApprovalMoney.text);
        Assert.Equal("유럽 점유율 상위 30.0%", areaControl.tx_NewPosition.text);
        Assert.True(TestSetup.Shows("세계정복률 <size=60>12위</size>"));
        // AddFame and CloseResult are called by hand, as the result animation would call them.
        // After closing, bl_Back is set and the offer is recalculated on the smaller money: 30% of
        // 87,500 = 26,250.
        areaControl.AddFame(); // the result animation's events
        EngineHost.Run(1.5f);
        Assert.Equal("다음 명성까지 필요 투자 금액 1,180만원", areaControl.tx_UserDevilkingFameMoney.text);
        areaControl.CloseResult();
        Assert.True(RuleTheWorldManager.bl_Back);
        Assert.True(TestSetup.Shows("<color=#eba93f>26,250 만원</color> 을")); // 30% of what is left, offered again

        RuleTheWorldUIControl uiControl = ruleTheWorldManager.am_RuleTheWorldUI.GetComponent<RuleTheWorldUIControl>();
        // EventSystemOff disables input while the area animation plays, and EventSystemOn turns it
        // back on. Between them OnClickAreaClose starts closing, and a second later bl_AreaOn is
        // false.
        uiControl.EventSystemOff(); // the area animation's events
        Assert.False(uiControl.eventSystem.enabled);
        ruleTheWorldManager.OnClickAreaClose();
        uiControl.EventSystemOn();
        EngineHost.Run(1f);
        Assert.False(RuleTheWorldManager.bl_AreaOn);
    }

    [Fact]
    public void TheRankingListsAndLastWeeksRewardAreShown()
    {
        RuleTheWorldManager ruleTheWorldManager = TestSetup.Open<RuleTheWorldManager>("RuleTheWorld");
        TestSetup.RunUntil(() => TestSetup.Shows("데빌킹 마왕님은 / 1 등을 하셨습니다"));
        // RankingAll fills the top three, with 1st in child 2 and 3rd in child 0, plus the rows
        // below.
        TestSetup.Reply("RankingAll", ruleTheWorldManager.OnClickRanking);
        Assert.True(TestSetup.Shows("rt_TopRankList/Child2/Child0: 1위 벨제붑"));
        Assert.True(TestSetup.Shows("rt_TopRankList/Child0/Child0: 3위 레비아탄")); // the player is 12th
        Assert.True(TestSetup.Shows("RankItem(Clone)/tx_Fame: 마왕 명성 1900"));
        // OnClickChange switches to the friends' ranking, and one frame lets the list redraw
        // before its label and rows are read.
        ruleTheWorldManager.OnClickChange();
        EngineHost.Frame();
        Assert.Equal("친구 전체 순위", ruleTheWorldManager.tx_Label.text);
        Assert.True(TestSetup.Shows("rt_TopRankList/Child0/Child0: 3위 데빌킹")); // the player among the three friends, by fame
        Assert.True(TestSetup.Shows("tx_MyPosition: 3위"));
        Assert.Equal(6, Program.Screen().FindAll(st_Line => st_Line.Contains("RankItem(Clone)/tx_Name")).Count); // the friends and the player, the Facebook friend and the player

        // RankingReward pays last week's reward of 100 마계석, bringing it_UserDevilGold to 450.
        TestSetup.Reply("RankingReward", ruleTheWorldManager.OnClickGetReward);
        Assert.True(TestSetup.Shows("지난주 보상을 받았어요! / 마계석 100개"));
        Assert.Equal(450, SaveData.Instance().getUserData().it_UserDevilGold);

        // Going back to Main and returning reloads RuleTheWorld with a fresh RankingInitial. This
        // checks that a taken reward is not offered again across scene loads.
        ruleTheWorldManager.OnClickBack();
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main");
        EngineHost.Frame();
        UnityEngine.Object.FindObjectOfType<MainManager>().OnClickSceneLoad("RuleTheWorld");
        TestSetup.Reply("RankingInitial", () => TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "RuleTheWorld"));
        Assert.False(TestSetup.Shows("세계를 정복하였습니다")); // taken: not offered again
    }

    [Fact]
    public void TheOlderRankingScreenListsTheRankersAndInvestsAShare()
    {
        // The older screen loads its list on opening, and waiting for a row's name makes sure the
        // rankers are drawn.
        RankingManager rankingManager = TestSetup.Open<RankingManager>("Ranking");
        TestSetup.RunUntil(() => TestSetup.Shows("RankItem(Clone)/tx_Name: 마몬"));
        Assert.True(TestSetup.Shows("rt_TopRankList/Child2/Child0: 1위 벨제붑"));
        // Two taps set the share to 50%, so 62,500 of 125,000 is invested and 62,500 remains, as
        // the confirmation text states.
        rankingManager.OnClickApprovalChange();
        rankingManager.OnClickApprovalChange(); // 50 %
        rankingManager.OnClickApprovalAdd();
        TestSetup.Reply("RankingApprovalAdd", () => TestSetup.Confirm("투자 확인"));
        Assert.True(TestSetup.Shows("재산의 50 % 투자 완료! / 투자금 - 62,500만원 / 남은 재산 - 62,500만원"));
        Assert.Equal(3, Program.Screen().FindAll(st_Line => st_Line.Contains("RankItem(Clone)/tx_Name")).Count); // redrawn, not added

        // The older screen takes the same RankingReward call, with its own wording for the 100
        // 마계석.
        TestSetup.Reply("RankingReward", rankingManager.OnClickGetReward);
        Assert.True(TestSetup.Shows("지난주 보상을 받았어요! / 마계석 +100"));
    }

    [Fact]
    public void ARankersPopupsShowTheProfileCharactersAndCompanyAndTakeAFriendRequest()
    {
        TestSetup.Open<RankingManager>("Ranking");
        // The rows are spawned only after the ranking arrives. One more frame lets them finish
        // setting up before the first row's OnClickShowing sends FriendData.
        TestSetup.RunUntil(() => UnityEngine.Object.FindObjectOfType<RankItemControl>() != null);
        EngineHost.Frame();
        TestSetup.Reply("FriendData", UnityEngine.Object.FindObjectOfType<RankItemControl>().OnClickShowing); // the first row, 바알
        FriendMainControl friendMainControl = UnityEngine.Object.FindObjectOfType<FriendMainControl>();
        Assert.True(TestSetup.Shows("FriendMain(Clone)/tx_UserDevilkingName: 바알"));
        Assert.True(TestSetup.Shows("FriendMain(Clone)/tx_Position: 상위 11위"));
        Assert.True(TestSetup.Shows("bt_FriendRequest/Child0: 친구 수락 대기")); // his request waits in the player's list

        // Each sub-popup is opened from FriendMain and closed with its own OnClickBack. The frame
        // after lets it be removed, so FriendMain is active again and the profile text is gone.
        friendMainControl.OnClickFriendProfile();
        Assert.True(TestSetup.Shows("FriendProfile(Clone)/tx_UserDevilkingRank: " + Params.getUserDevilkingRank(3)));
        EngineHost.Frame();
        UnityEngine.Object.FindObjectOfType<FriendProfileControl>().OnClickBack();
        EngineHost.Frame();
        Assert.True(friendMainControl.gameObject.activeSelf);
        Assert.False(TestSetup.Shows("FriendProfile(Clone)"));

        friendMainControl.OnClickFriendChr();
        FriendChrControl friendChrControl = UnityEngine.Object.FindObjectOfType<FriendChrControl>();
        Assert.Equal("바알", friendChrControl.tx_Name.text);
        EngineHost.Frame();
        // The view starts on 바알 himself, so (int)Dragon + 1 slides, each followed by FinishChange,
        // land on the dragon, shown at 경력 8.
        for (int i = 0; i <= (int)Params.ChrSort.Dragon; i++)
        {
            friendChrControl.OnClickRight();
            friendChrControl.FinishChange();
        }
        Assert.Equal(Params.getChrName(Params.ChrSort.Dragon), friendChrControl.tx_Name.text);
        Assert.Equal("경력 8", friendChrControl.tx_Level.text);
        friendChrControl.OnClickBack();
        EngineHost.Frame();
        Assert.False(TestSetup.Shows("FriendChr(Clone)"));

        // The company popup shows the ranker's company and, on its card, the same pending friend
        // state as FriendMain.
        friendMainControl.OnClickFriendCom();
        Assert.True(TestSetup.Shows("[<color=#FEB030FF>북아메리카</color>] 바알상사"));
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child7/Child0: 친구 수락 대기"));
        EngineHost.Frame();
        UnityEngine.Object.FindObjectOfType<FriendComControl>().OnClickBack();
        friendMainControl.OnClickBack();

        RankingManager rankingManager = UnityEngine.Object.FindObjectOfType<RankingManager>();
        // OoClickVeiwing(2) opens row 2, a ranker who is no friend. FriendRequest sends the
        // request, and reopening with a new FriendData shows the button as 친구 요청 중.
        TestSetup.Reply("FriendData", () => rankingManager.OoClickVeiwing(2)); // 레비아탄, no friend
        Assert.True(TestSetup.Shows("bt_FriendRequest/Child0: 친구 요청"));
        TestSetup.Reply("FriendRequest", UnityEngine.Object.FindObjectOfType<FriendMainControl>().OnClickFriendRequest);
        UnityEngine.Object.FindObjectOfType<FriendMainControl>().OnClickBack();
        TestSetup.Reply("FriendData", () => rankingManager.OoClickVeiwing(2));
        Assert.True(TestSetup.Shows("bt_FriendRequest/Child0: 친구 요청 중")); // the request is kept
    }
}
