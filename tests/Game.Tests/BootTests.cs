/*
 * Drives the whole game in the simulated engine and checks what it shows. Each test either boots
 * the known player straight to Main with TestSetup.BootTo, or signs up a new one through SignUp.
 * It then waits with TestSetup.RunUntil, EngineHost.Run or EngineHost.Frame and reads the result
 * from shown texts, SaveData, PlayerPrefs and the active scene's name. The signed-in player is
 * shared process state, namely the PLAYER_ID variable and LoadingManager's static id. SignIn sets
 * both, and Dispose, which xUnit calls after each test, clears them again.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The boot job: Loading (push token, Play Games sign-in, LoginTermCheck, Loading_v2) -> Main, as the host starts it; a new
// player's sign-up and Intro; pushes.
public class BootTests : IDisposable
{
    [Fact]
    public void TheGameBootsFromLoadingToMainShowingTheSampleUserItsBadgesAndTheVersionNotices()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");

        Assert.NotNull(mainManager);
        // PLAYER_ID is unset here, so GetUserId gives "local-player" and the stored token carries
        // that id.
        Assert.Equal("token-local-player", SaveData.Instance().getUserToken());
        Assert.True(TestSetup.Shows("125,000만"));
        Assert.True(TestSetup.Shows("피로도 20/100")); // the sample user has just run
        Assert.True(TestSetup.Shows("상위 12위"));
        Assert.True(TestSetup.Shows("x 350"));
        Assert.True(mainManager.go_NotifFatigueRecovery.activeSelf);
        Assert.True(mainManager.go_NotifCard.activeSelf); // 6시간이 지나 새 럭키카드
        Assert.False(mainManager.go_NotifShop.activeSelf);
        TestSetup.RunUntil(() => SaveData.Instance().getNotifData().it_NotifFatigueRecoveryCount == 0); // NotifMain

        // Confirm is called once per notice title, in this order; the first title comes twice, so
        // two notices share it.
        foreach (string st_Title in new[] { "마왕군", "마왕군", "회사 관리", "업데이트" })
            TestSetup.Confirm(st_Title);
        Assert.Equal(65, PlayerPrefs.GetInt("Info"));
    }

    // a new install signed in as another player (LoadingManager keeps the signed-in id in a static field, as a process does)
    private static void SignIn(string st_PlayerId)
    {
        // PlayGamesPlatform.GetUserId reads this variable at each call; null removes it, which
        // brings back the "local-player" default.
        Environment.SetEnvironmentVariable("PLAYER_ID", st_PlayerId);
        // Cleared so that the next boot takes the id from the variable again rather than one kept
        // from an earlier test.
        typeof(LoadingManager).GetField("st_UserPlayerId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        // Runs after every test, so no test leaves its player signed in for the next one.
        SignIn(null);
    }

    // a player that the game server doesn't know boots to the sign-up panel, agrees and signs up
    private static LoadingManager SignUp()
    {
        TestSetup.FreshGame();
        // This must come before Program.Boot, whose sign-in reads the id.
        SignIn("new-player-77");
        Program.Boot();
        TestSetup.RunUntil(() => TestSetup.Shows("마왕 프로필 입력"));
        LoadingManager loadingManager = UnityEngine.Object.FindObjectOfType<LoadingManager>();
        loadingManager.tg_Agree.isOn = true;
        loadingManager.OnClickSignUp();
        TestSetup.RunUntil(() => loadingManager.go_DevilkingNameSet.activeSelf);
        return loadingManager;
    }

    [Fact]
    public void ANewPlayerSignsUpNamesTheDevilkingAndBootsToTheIntro()
    {
        LoadingManager loadingManager = SignUp();
        loadingManager.tx_DevilkingName.text = "마왕";
        loadingManager.OnClickDuplicateCheck();
        TestSetup.RunUntil(() => loadingManager.tx_DuplicateName.text == "사용 가능한 이름입니다");

        loadingManager.OnClickDevilkingNameSet();
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Intro");

        Assert.Equal("token-new-player-77", SaveData.Instance().getUserToken());
        Assert.Equal("마왕", SaveData.Instance().getUserDevilkingData().st_UserDevilkingName);
        Assert.Equal(0, SaveData.Instance().getUserData().it_UserTutorialWatch);
        // The "$.." path searches the sample data at every depth for either property, and only
        // integer values are kept; the new player's index must be none of them.
        Assert.DoesNotContain(SaveData.Instance().getUserData().it_UserIdx, // no sample player's number: a ranker's rows keep their view buttons
            Program.Server.Samples.SelectTokens("$..['it_UserIdx','it_YourUserIdx']").Where(jt => jt.Type == JTokenType.Integer).Select(jt => (int)jt));
    }

    [Fact]
    public void TheDevilkingsNameTakesOneToSixLettersThatNoSamplePlayerHolds()
    {
        LoadingManager loadingManager = SignUp();
        loadingManager.tx_DevilkingName.text = "";
        loadingManager.OnClickDuplicateCheck();
        // No frame runs between the click and this check, so the empty-name message is shown by
        // the click itself.
        Assert.True(TestSetup.Shows("이름을 입력해주세요"));
        // This name has seven characters, one more than the six allowed, so it is refused at once
        // with the message below.
        loadingManager.tx_DevilkingName.text = "일곱글자의이름";
        loadingManager.OnClickDevilkingNameSet();
        Assert.True(TestSetup.Shows("6글자 이하의 이름을"));

        loadingManager.tx_DevilkingName.text = "레비아탄"; // a PVE opponent
        TestSetup.Reply("DuplicateCheck", loadingManager.OnClickDuplicateCheck);
        Assert.Equal("중복된 이름입니다", loadingManager.tx_DuplicateName.text);
        Assert.False(loadingManager.bt_NameSet.interactable);
        loadingManager.tx_DevilkingName.text = "데빌킹"; // the sample user
        TestSetup.Reply("DevilkingNameSet", loadingManager.OnClickDevilkingNameSet);
        Assert.Equal("중복된 이름입니다", loadingManager.tx_DuplicateName.text);
        // The name set is refused, so the game stays in Loading instead of going on to Intro.
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheIntroTypesItsStoryThenMainOpensTheFirstTutorial()
    {
        LoadingManager loadingManager = SignUp();
        loadingManager.tx_DevilkingName.text = "마왕";
        loadingManager.OnClickDevilkingNameSet();
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Intro");
        EngineHost.Frame();

        Program.Command("call IntroManager.Write"); // the Intro animation's events
        EngineHost.Run(1f);
        Assert.True(TestSetup.Shows("IntroManager/tx_Intro: 마계를 다스리던"));
        // The JObject returned for the TutorialWatch call carries it_UserTutorialWatch 1, up from
        // the 0 a new player starts with.
        JObject jo_Watch = TestSetup.Reply("TutorialWatch", () => Program.Command("call IntroManager.ShowDialog 3"));
        Assert.Equal(1, (int)jo_Watch["it_UserTutorialWatch"]);
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main");
        EngineHost.Frame();

        Assert.False(MainManager.mainManager.go_MainChr.activeSelf);
        UnityEngine.Object.FindObjectOfType<DialogControl>().Next(); // the dialog's opening
        Assert.True(TestSetup.Shows("마왕님, 오늘이 첫 출근날입니다."));
    }

    // pushes as Firebase delivers them to the device (the host's push command)
    [Fact]
    public void AGiftPushShowsItsItemsInMainAndAgainWhenMainStarts()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");

        // st_PushSubSort and st_PushSubCount pair up by position: sort 0 with 5000 is shown as
        // 5,000 만원, and sort 2 with 7 as 7 개. The time window spans the present, so the push is in
        // effect.
        Program.Command("push {\"notification\":{\"title\":\"출근 선물\",\"body\":\"선물을 받으세요\"},\"data\":{\"it_PushSort\":\"1\",\"st_PushSubSort\":\"0,2\","
            + "\"st_PushSubCount\":\"5000,7\",\"dt_PushStartTime\":\"2020-01-01 00:00:00\",\"dt_PushFinishTime\":\"2099-12-31 23:59:59\"}}");
        Assert.True(TestSetup.Shows("PushItem2(Clone)/Child0: 재산 / 5,000 만원"));
        Assert.True(TestSetup.Shows("PushItem2(Clone)/Child0: 스킨 조각 / 7 개"));
        UnityEngine.Object.FindObjectOfType<PushControl>().OnClickAction();
        EngineHost.Run(1f);
        // The gift's action leaves the same MainManager in place, so no scene was reloaded.
        Assert.True(MainManager.mainManager == mainManager);

        mainManager.OnClickSceneLoad("Main");
        // A new MainManager means Main has started over, and the gift must be shown again.
        TestSetup.RunUntil(() => MainManager.mainManager != mainManager);
        Assert.True(TestSetup.Shows("PushItem2(Clone)/Child0: 재산 / 5,000 만원"));
    }

    [Fact]
    public void ASalePushRestartsTheGameAndAFriendRequestPushLeadsToTheFriendScene()
    {
        TestSetup.BootTo<MainManager>("Main");

        // Count 30 becomes the 30% in the shown sale text.
        Program.Command("push {\"notification\":{\"title\":\"세일\",\"body\":\"상점 세일\"},\"data\":{\"it_PushSort\":\"2\",\"st_PushSubSort\":\"0\","
            + "\"st_PushSubCount\":\"30\",\"dt_PushStartTime\":\"2020-01-01 00:00:00\",\"dt_PushFinishTime\":\"2099-12-31 23:59:59\"}}");
        Assert.True(TestSetup.Shows("tx_PushSale: 피로 회복제 30%"));
        UnityEngine.Object.FindObjectOfType<PushControl>().OnClickAction();
        // The sale's action restarts the game: Loading comes first, then Main, and one more frame
        // runs before the next push.
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Loading");
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main");
        EngineHost.Frame();

        // it_PushSort -1 with st_Sort FriendRequest; the request list "7,9" is stored as given in
        // the notification data.
        Program.Command("push {\"notification\":{\"title\":\"친구 요청\",\"body\":\"마왕님께 친구 요청이 왔어요\"},"
            + "\"data\":{\"it_PushSort\":\"-1\",\"st_Sort\":\"FriendRequest\",\"st_NotifFriendReqList\":\"7,9\"}}");
        Assert.Equal("7,9", SaveData.Instance().getNotifData().st_NotifFriendReqList);
        Assert.True(TestSetup.Shows("친구 요청이 왔어요 / 확인하러 가실건가요?"));
        UnityEngine.Object.FindObjectOfType<PushControl>().OnClickAction();
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Friend");
    }
}
