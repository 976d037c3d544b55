using System.Collections.Generic;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The boot job: Loading (push token, Play Games sign-in, LoginTermCheck, Loading_v2) -> Main, as the host starts it.
public class BootTests
{
    [Fact]
    public void TheGameBootsFromLoadingToMainShowingTheSampleUserItsBadgesAndTheVersionNotices()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");

        Assert.NotNull(mainManager);
        Assert.Equal("token-local-player", SaveData.Instance().getUserToken());
        Assert.True(TestSetup.Shows("125,000만"));
        Assert.True(TestSetup.Shows("피로도 20/100")); // the sample user has just run
        Assert.True(TestSetup.Shows("상위 12위"));
        Assert.True(TestSetup.Shows("x 350"));
        Assert.True(mainManager.go_NotifFatigueRecovery.activeSelf);
        Assert.True(mainManager.go_NotifCard.activeSelf); // 6시간이 지나 새 럭키카드
        Assert.False(mainManager.go_NotifShop.activeSelf);
        TestSetup.RunUntil(() => SaveData.Instance().getNotifData().it_NotifFatigueRecoveryCount == 0); // NotifMain

        foreach (string st_Title in new[] { "마왕군", "마왕군", "회사 관리", "업데이트" })
            TestSetup.Confirm(st_Title);
        Assert.Equal(65, PlayerPrefs.GetInt("Info"));
    }

    [Fact]
    public void AnUnwatchedTutorialTakesTheBootToTheIntro()
    {
        TestSetup.FreshGame();
        Newtonsoft.Json.Linq.JToken watched = Program.Server.Samples["Loading_v2"]["it_UserTutorialWatch"];
        Program.Server.Samples["Loading_v2"]["it_UserTutorialWatch"] = 0;
        Program.Server.Reset();
        try
        {
            Program.Boot();
            TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Intro");
            EngineHost.Frame();
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<IntroManager>());
        }
        finally
        {
            Program.Server.Samples["Loading_v2"]["it_UserTutorialWatch"] = watched;
        }
    }

    [Fact]
    public void ANewPlayerSignsUpWithADevilkingNameThatPassesTheLengthCheck()
    {
        TestSetup.FreshGame();
        Program.Server.Codes["LoginTermCheck"] = "NO REGISTRATION";
        Program.Boot();
        LoadingManager loadingManager = UnityEngine.Object.FindObjectOfType<LoadingManager>();
        try
        {
            TestSetup.RunUntil(() => TestSetup.Shows("마왕 프로필 입력"));
            Assert.True(loadingManager.go_SignUp.activeSelf);

            loadingManager.tg_Agree.isOn = true;
            loadingManager.OnClickSignUp();
            TestSetup.RunUntil(() => loadingManager.go_DevilkingNameSet.activeSelf);

            loadingManager.tx_DevilkingName.text = "";
            loadingManager.OnClickDuplicateCheck();
            Assert.True(TestSetup.Shows("이름을 입력해주세요"));

            loadingManager.tx_DevilkingName.text = "일곱글자의이름";
            loadingManager.OnClickDevilkingNameSet();
            Assert.True(TestSetup.Shows("6글자 이하의 이름을"));

            loadingManager.tx_DevilkingName.text = "마왕";
            loadingManager.OnClickDuplicateCheck();
            TestSetup.RunUntil(() => loadingManager.tx_DuplicateName.text == "사용 가능한 이름입니다");

            loadingManager.OnClickDevilkingNameSet();
            TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main");
        }
        finally
        {
            Program.Server.Codes.Clear();
        }
    }

    [Fact]
    public void AFriendRequestPushUpdatesTheBadgeData()
    {
        TestSetup.BootTo<MainManager>("Main");

        FirebaseMessage message = new FirebaseMessage();
        message.Data = new Dictionary<string, string> {
            { "it_PushSort", "-1" }, { "st_Sort", "FriendRequest" }, { "st_NotifFriendReqList", "7,9" } };
        message.Notification = new FirebaseNotification { Title = "친구 요청", Body = "마왕님께 친구 요청이 왔어요" };
        message.RawData = "{}";
        FirebaseMessaging.Deliver(message);

        Assert.Equal("7,9", SaveData.Instance().getNotifData().st_NotifFriendReqList);
        Assert.Equal("{}", PlayerPrefs.GetString("st_PushData"));
        EngineHost.Frame();
        Assert.True(TestSetup.Shows("친구 요청이 왔어요"));
    }
}
