/*
 * Drives the Main hub through the methods its buttons and animation events call, each test booting
 * Main with TestSetup.BootTo and then checking shown text, widget state, PlayerPrefs and SaveData.
 * Steps that finish later are awaited with TestSetup.RunUntil, popups are answered with
 * TestSetup.Confirm or TestSetup.Reply, and animation events are called by hand, so the call order
 * in each test follows what a player and the animations would do. The asserted totals agree with a
 * booted save holding 125,000만 money, 350 devil gold and 3 fatigue recovery items.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The Main hub's jobs: the methods that its buttons and animation events call (the boot to Main is BootTests').
public class MainJobsTests
{
    [Fact]
    public void TheMonthlyAttendanceShowsTheDaysTakenAndCloses()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");

        Assert.True(TestSetup.Shows("12월 출석보상"));
        Assert.True(TestSetup.Shows("경쟁전 티켓 / 2 개"));
        // Taken days carry the Finish trigger on their stamp, while the first day not yet taken is
        // still at Initial.
        Assert.Contains("Finish", mainManager.tf_AttendanceList.GetChild(2).GetChild(1).GetComponent<Animator>().triggers);
        Assert.Contains("Initial", mainManager.tf_AttendanceList.GetChild(3).GetChild(1).GetComponent<Animator>().triggers);
        Assert.False(SceneTransport.hasKey("it_UserAttendanceIdx"));

        mainManager.OnClickAttendanceClose();
        // Close is the closing animation's event, called by hand after the button; the popup is
        // checked one frame later.
        Object.FindObjectOfType<AttendanceControl>().Close();
        EngineHost.Frame();
        // Uses == null rather than Assert.Null, because Unity's overloaded equality reports a
        // destroyed object as null while the C# reference is still set.
        Assert.True(mainManager.go_Attendance == null);
    }

    [Fact]
    public void ADoneDailyMissionIsRewarded()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickDailyMission();
        Assert.True(TestSetup.Shows("12 / 30")); // today's counts
        Assert.True(mainManager.bt_DailyMissionGet.interactable); // 10 runs done

        mainManager.OnClickDailyMissionGet();
        TestSetup.RunUntil(() => TestSetup.Shows("미션 아이템을 모두 받았습니다!"));
        // 125,000만 from boot plus the mission reward of 1,000만.
        Assert.Equal("126,000만", mainManager.tx_Money.text);
        Assert.True(TestSetup.Shows("12 / 30")); // still today
        // Once the reward is taken the button stays off for the rest of the day, though the counts
        // are unchanged.
        Assert.False(mainManager.bt_DailyMissionGet.interactable);

        mainManager.OnClickDailyMissionClose();
        Object.FindObjectOfType<DailyMissionControl>().Close();
        Assert.False(mainManager.go_DailyMission.activeSelf);
    }

    [Fact]
    public void TheEventsAreRefreshedAndTheirItemsReceived()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        Assert.True(TestSetup.Shows("[아이템] 출근 선물"));
        Assert.True(mainManager.bt_EventItemReceive.interactable);
        int it_Weapons = SaveData.Instance().getUserData().ja_WeaponList.Length;

        PlayerPrefs.SetString("st_PushData", "{}"); // a notice came by push
        mainManager.OnClickEvent();
        mainManager.OnClickEventRefesh();
        // The refresh counts as done when the push key is deleted, and the refresh notice is then
        // hidden.
        TestSetup.RunUntil(() => !PlayerPrefs.HasKey("st_PushData"));
        Assert.False(mainManager.go_NotifEeventRefresh.activeSelf);

        mainManager.OnClickEventItemReceive();
        TestSetup.RunUntil(() => TestSetup.Shows("이벤트 아이템을 모두 받았습니다!"));
        // One more frame lets the shown counters catch up before they are read.
        EngineHost.Frame();
        // 125,000만 plus 1,000만, and 350 devil gold plus 10.
        Assert.Equal("126,000만", mainManager.tx_Money.text);
        Assert.Equal("x 360", mainManager.tx_DevilGold.text);
        Assert.Equal("x 3", mainManager.tx_FatigueRecovery.text); // the event's rewards only
        // The weapon list keeps its length, so these rewards add no weapon.
        Assert.Equal(it_Weapons, SaveData.Instance().getUserData().ja_WeaponList.Length);
        Assert.False(TestSetup.Shows("출근 선물"));
        Assert.False(mainManager.bt_EventItemReceive.interactable);
    }

    [Fact]
    public void ALuckyCardIsPickedUpToThreeAndTheCardsAreRefreshed()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickDailyCard();
        CardControl card = mainManager.go_DailyCard.transform.GetChild(1).GetComponent<CardControl>();
        Assert.True(card.GetComponent<Button>().interactable); // 6시간이 지나 모두 새 카드

        mainManager.OnClickCardSelect(1);
        // userCardData is filled only when the pick completes, after which setCard is called as
        // the Select animation would.
        TestSetup.RunUntil(() => card.userCardData != null);
        card.setCard(); // the Select animation's event
        Assert.True(TestSetup.Shows("마계석 / <size=35>5개</size>"));
        // 350 plus the card's 5, while money stays at its booted 125,000만.
        Assert.Equal("x 355", mainManager.tx_DevilGold.text); // the picked card's reward only
        Assert.Equal("125,000만", mainManager.tx_Money.text);

        mainManager.OnClickCardSelect(1);
        Assert.True(TestSetup.Shows("이미 열어본 카드입니다"));
        // Cards 3 and 5 are picked through the CardSelect popup, so with card 1 three are open and
        // a fourth pick is refused.
        TestSetup.Reply("CardSelect", () => mainManager.OnClickCardSelect(3));
        TestSetup.Reply("CardSelect", () => mainManager.OnClickCardSelect(5));
        mainManager.OnClickCardSelect(4);
        Assert.True(TestSetup.Shows("이미 3장의 카드를 / 열어보셨어요!"));

        mainManager.OnClickCardRefresh();
        TestSetup.Confirm("즉시 초기화");
        // An immediate refresh costs 10 devil gold, 355 down to 345, and empties the saved card
        // list.
        TestSetup.RunUntil(() => mainManager.tx_DevilGold.text == "x 345");
        Assert.Empty(SaveData.Instance().getUserData().ja_UserCardList);
    }

    [Fact]
    public void AFatigueRecoveryItemLowersTheFatigue()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickFatigueRecovery();
        TestSetup.Confirm("피로 회복제 사용");
        // Using one item takes the count from 3 to 2.
        TestSetup.RunUntil(() => mainManager.tx_FatigueRecovery.text == "x 2");
        Assert.True(TestSetup.Shows("피로도 0/100")); // 20 less 30, not below 0

        mainManager.OnClickFatigueRecovery();
        // With fatigue already at 0, a second use is refused with a message instead of spending an
        // item.
        Assert.True(TestSetup.Shows("마왕의 피로도가 0 입니다"));
    }

    [Fact]
    public void LastWeeksConquerorGivesEveryoneTheBuff()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        Assert.True(mainManager.go_RuleTheWorldBuff.activeSelf); // 지난주 1위
        mainManager.OnClickRuleTheWorldBoost();
        TestSetup.Confirm("정복자 버프");
        TestSetup.RunUntil(() => TestSetup.Shows("정복자 버프가 적용됩니다!"));
        // After use the button is disabled and its first child's label counts down to when the
        // buff can be used again.
        Assert.False(mainManager.go_RuleTheWorldBuff.GetComponent<Button>().interactable); // used today: again tomorrow
        Assert.StartsWith("버프 사용 가능까지", mainManager.go_RuleTheWorldBuff.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void TheAssetListAndTheMainCharactersSpeech()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickMaterialList();
        Assert.True(TestSetup.Shows("125,000만원"));
        Assert.True(TestSetup.Shows("40개"));

        Text tx_Speach = mainManager.speachControl.transform.GetChild(0).GetComponent<Text>();
        string st_Before = tx_Speach.text;
        // The character cannot be pressed right after boot; it becomes pressable once 2 seconds of
        // engine time have run.
        Assert.False(mainManager.go_MainChr.GetComponent<Button>().interactable);
        EngineHost.Run(2f);
        Assert.True(mainManager.go_MainChr.GetComponent<Button>().interactable);
        mainManager.OnClickMainChr();
        Assert.NotEqual(st_Before, tx_Speach.text); // never the same line twice
    }

    [Fact]
    public void ThePlayerSignsOutWithTheNameAndAReason()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickSignOut();
        // Confirm checks the devilking name first and the reason second, each empty field stopping
        // it with its own message.
        mainManager.OnClickSignOutConfirm();
        Assert.True(TestSetup.Shows("마왕 이름을 입력해주세요!"));
        mainManager.tx_UserDevilkingName.text = "데빌킹";
        mainManager.OnClickSignOutConfirm();
        Assert.True(TestSetup.Shows("탈퇴 사유를 입력해주세요!"));

        mainManager.tx_SignOutReason.text = "시간이 없어요";
        mainManager.OnClickSignOutConfirm();
        // Two confirmations are needed: one before signing out, one on the farewell message, which
        // ends in a quit request.
        TestSetup.Confirm("게임 탈퇴");
        TestSetup.RunUntil(() => TestSetup.Shows("게임을 즐겨주셔서 감사합니다!"));
        TestSetup.Confirm("게임 탈퇴");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TheSettingsAreToggledAndFriendRequestsRefused()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickSetup();
        SetupControl setupControl = Object.FindObjectOfType<SetupControl>();
        Assert.True(setupControl.tf_BGM.GetChild(0).gameObject.activeSelf);

        // Each call flips one setting, so the first panel child of BGM goes from shown to hidden
        // and the base music stops.
        setupControl.OnClickBGM();
        setupControl.OnClickEffectSound();
        setupControl.OnClickAlarm();
        setupControl.OnClickMoveRight();
        setupControl.OnClickQuality();
        Assert.False(setupControl.tf_BGM.GetChild(0).gameObject.activeSelf);
        Assert.False(GameObject.Find("Audio(Clone)").GetComponent<AudioControl>().isBasePlaying());
        // Read back as 0 0 0 1 1: BGM, effect sound and alarm switched off, right-hand movement
        // and low quality switched on.
        Assert.Equal("0 0 0 1 1", string.Join(" ", new[] { "BGM", "EffectSound", "Alarm", "MoveRight", "LowQuality" }.Select(st_Key => PlayerPrefs.GetInt(st_Key))));

        // Each reject toggles it_UserFriendReceive, 1 to 0 and back to 1, and the panel shows
        // child 1 for 0 and child 0 for 1.
        setupControl.OnClickFriendReject();
        TestSetup.RunUntil(() => SaveData.Instance().getUserData().it_UserFriendReceive == 0);
        Assert.True(setupControl.tf_FriendReceive.GetChild(1).gameObject.activeSelf);
        setupControl.OnClickFriendReject();
        TestSetup.RunUntil(() => SaveData.Instance().getUserData().it_UserFriendReceive == 1);
        Assert.True(setupControl.tf_FriendReceive.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TheCreditsAndQaOpenAndClose()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");

        Assert.False(mainManager.go_Credit.activeSelf || mainManager.go_QA.activeSelf); // closed, as the scene has them
        mainManager.OnClickCredit();
        mainManager.OnClickQA();
        Assert.True(mainManager.go_Credit.activeSelf && mainManager.go_QA.activeSelf);

        mainManager.OnClickCreditClose();
        mainManager.OnClickQAClose();
        // Finish is called for each panel through Program.Command before checking that both are
        // inactive.
        Program.Command("call StoryControl[go_Credit].Finish"); // the closing animations' event
        Program.Command("call StoryControl[go_QA].Finish");
        Assert.False(mainManager.go_Credit.activeSelf || mainManager.go_QA.activeSelf);
    }

    [Fact]
    public void TheShopSellsFromOneToTwentyForMoneyOrDevilGold()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickShop();
        EngineHost.Frame();
        ShopControl shop = Object.FindObjectOfType<ShopControl>();
        // The paths are the first shop row's children: how many are held, the sale badge, and the
        // price.
        Assert.True(TestSetup.Shows("go_ShopList/Child0/Child0/Child0/Child3: 현재 보유 : 3 개"));
        Assert.True(TestSetup.Shows("go_ShopList/Child0/Child0/Child0/Child5/Child0: 10% 할인")); // the sale's badge
        Assert.True(TestSetup.Shows("go_ShopList/Child0/Child0/Child0/Child4/Child0/Child0: 450 만원"));

        shop.OnClickShopItem(0);
        Assert.Equal("450 만원", shop.tx_ShopCountMoney.text); // 10% 할인
        // The count cannot go below 1.
        shop.OnClickShopCountDown();
        Assert.Equal("1", shop.tx_ShopCount.text);
        // Twenty-five presses stop at the cap of 20, and one press down leaves 19.
        for (int i = 0; i < 25; i++) shop.OnClickShopCountUp();
        Assert.Equal("20", shop.tx_ShopCount.text);
        shop.OnClickShopCountDown();
        shop.OnClickBuyMoney();
        TestSetup.RunUntil(() => !shop.go_ShopCount.activeSelf);
        // 125,000만 less 19 x 450 = 8,550 gives 116,450만.
        Assert.Equal("116,450 만원", shop.tx_Money.text); // 19 x 450
        // The 3 held plus the 19 bought.
        Assert.Equal("x 22", mainManager.tx_FatigueRecovery.text);

        shop.OnClickShopItem(1);
        shop.OnClickBuyDevilGold();
        TestSetup.RunUntil(() => !shop.go_ShopCount.activeSelf);
        Assert.Equal(3, SaveData.Instance().getUserShopCount((Params.ShopSort)1));
        // Devil gold goes from 350 to 340, and money stays at 116,450만.
        Assert.Equal("340 개", shop.tx_DevilGold.text);
        Assert.Equal("116,450 만원", shop.tx_Money.text);

        shop.OnClickShopItem(8); // 광고 제거
        TestSetup.Reply("ShopBuy", shop.OnClickBuyDevilGold);
        Assert.Equal("240 개", shop.tx_DevilGold.text);
        // Buying the ad removal sets the ad-free end time more than six days from now, and devil
        // gold drops from 340 to 240.
        Assert.True(Util.getParsedDate(SaveData.Instance().getUserData().dt_UserADFreeFinishTime) > Util.NowTime().AddDays(6));
    }

    [Fact]
    public void TheDevilkingsNameIsChangedInTheShop()
    {
        TestSetup.BootTo<MainManager>("Main").OnClickShop();
        EngineHost.Frame();
        ShopControl shop = Object.FindObjectOfType<ShopControl>();
        shop.OnClickShopItem(10);
        Assert.True(shop.go_NameChange.activeSelf);

        // An empty name and then a seven-character name are each refused with their own message.
        shop.OnClickDuplicateCheck();
        Assert.True(TestSetup.Shows("이름을 입력해주세요"));
        shop.tx_DevilkingName.text = "일곱글자의이름";
        shop.OnClickDuplicateCheck();
        Assert.True(TestSetup.Shows("6글자 이하의 이름을"));

        shop.tx_DevilkingName.text = "마왕";
        shop.OnClickDuplicateCheck();
        // The set button is enabled only after a name passes the duplicate check.
        TestSetup.RunUntil(() => shop.bt_NameSet.interactable);
        shop.OnClickDevilkingNameSet();
        TestSetup.RunUntil(() => TestSetup.Shows("마왕 이름 변경 완료!"));
        Assert.Equal("마왕", SaveData.Instance().getUserDevilkingData().st_UserDevilkingName);
        // 350 less the 50 charged for the change.
        Assert.Equal("300 개", shop.tx_DevilGold.text); // 50, as the button showed
    }

    [Fact]
    public void APaidDevilGoldPackIsCheckedByTheServerAndCredited()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickShop();
        EngineHost.Frame();
        ShopControl shop = Object.FindObjectOfType<ShopControl>();
        // The paid packs are hidden until OnClickChange switches the list, and the shop's held
        // counts are hidden after it.
        Assert.False(TestSetup.Shows("3300원"));
        shop.OnClickChange();
        Assert.Equal("상점으로 이동", shop.tx_Change.text);
        Assert.True(TestSetup.Shows("go_ExchangeList/Child0/tx_Exchange60Money: 3300원")); // the packs
        Assert.False(TestSetup.Shows("현재 보유"));

        Assert.False(shop.go_LoadingShop.activeSelf); // until a pack is pressed
        CompleteProject.Purchaser.bl_Paid = true; // the store answers unpaid unless a test says otherwise
        shop.purchaser.BuyConsumable(1); // 마계석 300 개
        Assert.True(shop.go_LoadingShop.activeSelf);
        TestSetup.RunUntil(() => TestSetup.Shows("마계석 충전이"));
        Assert.False(shop.go_LoadingShop.activeSelf);
        // Once credited, the pending-purchase key is cleared and 350 plus the pack's 300 gives
        // 650.
        Assert.False(PlayerPrefs.HasKey("it_DevilGoldBuying"));
        Assert.Equal("x 650", mainManager.tx_DevilGold.text);
    }

    [Fact]
    public void AScreenshotIsTakenAndTheSharesEndInTheirFailurePaths()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        mainManager.OnClickCapture();
        // The capture button is hidden while the screenshot is taken, and CaptureControl is looked
        // up a frame later.
        Assert.False(mainManager.go_CaptureOn.activeSelf);
        EngineHost.Frame();
        CaptureControl capture = Object.FindObjectOfType<CaptureControl>();
        Assert.NotNull(capture.im_Capture.sprite);
        Assert.True(capture.go_Popup.activeSelf);

        // Facebook stops at once with a policy message, while Twitter asks for confirmation and
        // then ends in a login failure.
        capture.OnClickFacebookUpload();
        Assert.True(TestSetup.Shows("페이스북 정책 변경으로"));
        capture.OnClickTwitterUpload();
        TestSetup.Confirm("자랑하기");
        TestSetup.RunUntil(() => TestSetup.Shows("로그인에 실패하였습니다"));

        capture.OnClickClose();
        // Closing the capture popup shows the capture button again.
        Assert.True(mainManager.go_CaptureOn.activeSelf);
    }
}
