using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// A request posted through WWWHelper reaches the game server stand-in, and its answer reaches the job's own handler.
public class WWWHelperTests
{
    public WWWHelperTests()
    {
        TestSetup.FreshGame();
        TestSetup.Server();
    }

    [Fact]
    public void FriendReceiveSetAnswerReachesSetupControl()
    {
        TestSetup.SampleUser();
        Assert.Equal(1, SaveData.Instance().getUserData().it_UserFriendReceive);

        UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIs/Audio"));
        SetupControl setupControl = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIs/Setup")) as GameObject).GetComponent<SetupControl>();
        EngineHost.Frame(); // Start: subscribes to WWWHelper

        setupControl.OnClickFriendReject();
        Assert.Equal(1, SaveData.Instance().getUserData().it_UserFriendReceive); // the answer comes in a later frame
        EngineHost.Frame();

        Assert.Equal(0, SaveData.Instance().getUserData().it_UserFriendReceive);
        Assert.False(setupControl.tf_FriendReceive.GetChild(0).gameObject.activeSelf);
        Assert.True(setupControl.tf_FriendReceive.GetChild(1).gameObject.activeSelf);
    }
}
