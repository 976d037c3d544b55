/*
 * Drives the Friend scene from the company edit screen, a delivered push and direct opening, and
 * checks its friend, request, cooperation and search lists against the sample user's friends held
 * by the game server. Rows are found through Row, which reads the live FriendManager's list, so
 * each lookup waits until the expected name shows on screen. Taps that post to the server are
 * passed to TestSetup.Reply with the request name whose answer the next assertions depend on.
 * Screen text is matched by TestSetup.Shows, either as a bare label or as a path and label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Friend scene: its lists (friends, friend requests, cooperations) reached from the company, a push and Main, with the
// sample user's friends on the game server stand-in.
public class FriendTests
{
    // the row of the list that shows that name
    private static T Row<T>(Func<T, bool> which) where T : Component
    {
        // GetComponentsInChildren skips inactive objects by default, so hidden rows never match.
        // First throws when no row matches, which fails the test at the lookup rather than at a
        // later assertion.
        return UnityEngine.Object.FindObjectOfType<FriendManager>().tf_List.GetComponentsInChildren<T>().First(which);
    }

    [Fact]
    public void TheCompanysCooperationButtonShowsTheFriendsAndAFriendsCooperationTheCooperationList()
    {
        ComEditManager comEditManager = TestSetup.Open<ComEditManager>("ComEdit");
        comEditManager.OnClickCooperation();
        TestSetup.Confirm("협력 친구");
        // The list loads after the confirmation. Waiting on one row's name ensures the rows exist
        // before the two labels below are checked.
        TestSetup.RunUntil(() => TestSetup.Shows("FriendItem(Clone)/tx_Name: 마몬"));
        // These two assertions expect one friend marked as cooperating and another offering a
        // cooperation check.
        Assert.True(TestSetup.Shows("FriendItem(Clone)/go_CooperationReq/Child0: 협력 중"));
        Assert.True(TestSetup.Shows("FriendItem(Clone)/go_CooperationReq/Child0: 협력 확인"));

        // Tapping that friend's cooperation button leaves the friend list for the cooperation
        // list. That row shows an accept button because the request is still pending.
        Row<FriendItemControl>(row => row.tx_Name.text == "마몬").OnClickCooperationReq();
        TestSetup.RunUntil(() => TestSetup.Shows("CooperationItem(Clone)/tx_Name: 마몬"));
        Assert.True(Row<CooperationItemControl>(row => row.tx_Name.text == "마몬").go_Accept.activeSelf);
        Assert.True(TestSetup.Shows("CooperationItem(Clone)/tx_Cooperation: 협력 요청 중"));
    }

    [Fact]
    public void AFriendRequestPushShowsTheRequestsAndAcceptingOneRefreshesThem()
    {
        TestSetup.BootTo<MainManager>("Main");
        FirebaseMessage message = new FirebaseMessage();
        // The push carries only data fields and a notification. PushControl appears for it on the
        // next frame, and its action opens the friend request list.
        message.Data = new Dictionary<string, string> { { "it_PushSort", "-1" }, { "st_Sort", "FriendRequest" }, { "st_NotifFriendReqList", "14" } };
        message.Notification = new FirebaseNotification { Title = "친구 요청", Body = "바알 마왕님이 친구 요청을 했어요" };
        message.RawData = "{}";
        FirebaseMessaging.Deliver(message);
        EngineHost.Frame();
        UnityEngine.Object.FindObjectOfType<PushControl>().OnClickAction();
        TestSetup.RunUntil(() => TestSetup.Shows("FriendReceiveItem(Clone)/tx_Name: 바알"));
        EngineHost.Frame(); // the rows start
        FriendReceiveItemControl friendReceiveItemControl = Row<FriendReceiveItemControl>(row => row.tx_Name.text == "바알");
        Assert.True(friendReceiveItemControl.go_New.activeSelf);

        TestSetup.Reply("FriendReceiveList", friendReceiveItemControl.OnClickFriendAccept);
        // A bare name with no path fails if the name appears anywhere on screen. It proves the
        // accepted request left every list.
        Assert.False(TestSetup.Shows("바알"));
        // Switching to the friend list posts FriendList. The accepted requester then appears as a
        // friend.
        TestSetup.Reply("FriendList", () => UnityEngine.Object.FindObjectOfType<FriendManager>().OnClickList("FriendList"));
        Assert.True(TestSetup.Shows("FriendItem(Clone)/tx_Name: 바알"));
    }

    [Fact]
    public void RemovingAFriendRefreshesTheFriendList()
    {
        FriendManager friendManager = TestSetup.Open<FriendManager>("Friend");
        TestSetup.RunUntil(() => TestSetup.Shows("FriendItem(Clone)/tx_Name: 아스타로트"));
        EngineHost.Frame(); // the rows start
        friendManager.OnClickEdit();
        FriendItemControl friendItemControl = Row<FriendItemControl>(row => row.tx_Name.text == "아스타로트");
        Assert.True(friendItemControl.go_Remove.activeSelf);

        // The remove button only shows in edit mode, which OnClickEdit turned on. The refreshed
        // list keeps edit mode, as the last assertion checks.
        TestSetup.Reply("FriendList", friendItemControl.OnClickRemove);
        Assert.False(TestSetup.Shows("아스타로트"));
        Assert.True(TestSetup.Shows("FriendItem(Clone)/tx_Name: 마몬"));
        Assert.True(Row<FriendItemControl>(row => row.tx_Name.text == "마몬").go_Remove.activeSelf); // still editing
    }

    [Fact]
    public void RejectingACooperationRequestRefreshesTheCooperationList()
    {
        FriendManager friendManager = TestSetup.Open<FriendManager>("Friend");
        TestSetup.Reply("CooperationReceiveList", () => friendManager.OnClickList("CooperationReceiveList"));
        Assert.True(TestSetup.Shows("CooperationItem(Clone)/tx_Name: 마몬"));

        Row<CooperationItemControl>(row => row.tx_Name.text == "마몬").OnClickReject();
        // The reject tap only opens a confirmation. The refresh is posted when that popup is
        // confirmed, so the confirmation is what goes to Reply.
        TestSetup.Reply("CooperationReceiveList", () => TestSetup.Confirm("협력 거절"));
        Assert.False(TestSetup.Shows("마몬"));
        Assert.True(TestSetup.Shows("CooperationItem(Clone)/tx_Name: 벨제붑"));
    }

    [Fact]
    public void AFriendsProfileAndCompaniesAgreeWithTheListOnTheFriendshipAndTheCooperation()
    {
        FriendManager friendManager = TestSetup.Open<FriendManager>("Friend");
        TestSetup.RunUntil(() => TestSetup.Shows("FriendItem(Clone)/tx_Name: 벨제붑"));
        EngineHost.Frame(); // the rows start
        // The friend row's showing posts FriendData. The cooperation row at the end posts
        // CooperationComList instead, yet both must show the same partner on the friend's company.
        TestSetup.Reply("FriendData", Row<FriendItemControl>(row => row.tx_Name.text == "벨제붑").OnClickShowing);
        Assert.True(TestSetup.Shows("bt_FriendRequest/Child0: 내 친구!"));
        UnityEngine.Object.FindObjectOfType<FriendMainControl>().OnClickFriendCom();
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child6/Child1: 데빌킹")); // his company's partner: the player, 협력 중 in the list
        EngineHost.Frame();
        UnityEngine.Object.FindObjectOfType<FriendComControl>().OnClickBack();
        // The company view and then the profile are closed, innermost first. The extra frame lets
        // them leave before the list is used again.
        UnityEngine.Object.FindObjectOfType<FriendMainControl>().OnClickBack();
        EngineHost.Frame();

        TestSetup.Reply("CooperationReceiveList", () => friendManager.OnClickList("CooperationReceiveList"));
        TestSetup.Reply("CooperationComList", Row<CooperationItemControl>(row => row.tx_Name.text == "벨제붑").OnClickShowing);
        Assert.True(TestSetup.Shows("tf_CurrentCom/Child6/Child1: 데빌킹"));
    }

    [Fact]
    public void TheSearchFindsARankerWhoKeepsTheRequestSent()
    {
        FriendManager friendManager = TestSetup.Open<FriendManager>("Friend");
        // The search field is set directly, as typed text would be, before the search is posted.
        friendManager.if_FriendFind.text = "레비아탄";
        TestSetup.Reply("FriendFindList", () => friendManager.OnClickList("FriendFindList"));
        EngineHost.Frame(); // the row starts
        Assert.True(TestSetup.Shows("FriendFindItem(Clone)/go_FriendReq/Child0: 친구 요청"));
        TestSetup.Reply("FriendRequest", Row<FriendFindItemControl>(row => row.tx_Name.text == "레비아탄").OnClickFriendReq);
        // The search is posted again, so the pending label must come from the server's answer and
        // not from the tapped row.
        TestSetup.Reply("FriendFindList", () => friendManager.OnClickList("FriendFindList"));
        Assert.True(TestSetup.Shows("FriendFindItem(Clone)/go_FriendReq/Child0: 응답 대기 중"));
    }

    [Fact]
    public void AHiddenFacebookFriendLeavesTheList()
    {
        FriendManager friendManager = TestSetup.Open<FriendManager>("Friend");
        TestSetup.RunUntil(() => TestSetup.Shows("FriendItem(Clone)/tx_Name: 레비아탄")); // a Facebook friend
        EngineHost.Frame(); // the rows start
        friendManager.OnClickEdit();
        // A Facebook friend is removed with the same button and refresh as any other friend.
        TestSetup.Reply("FriendList", Row<FriendItemControl>(row => row.tx_Name.text == "레비아탄").OnClickRemove);
        Assert.False(TestSetup.Shows("레비아탄"));
        Assert.True(TestSetup.Shows("FriendItem(Clone)/tx_Name: 벨제붑"));
    }

    [Fact]
    public void BackReturnsToMain()
    {
        TestSetup.Open<FriendManager>("Friend").OnClickBack();
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main");
    }
}
