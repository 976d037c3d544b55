using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// A request posted through WWWHelper reaches the game server stand-in, and its answer reaches the job's own handler.
public class WWWHelperTests : IDisposable
{
    private readonly GameServer.Server server = new GameServer.Server();

    public WWWHelperTests()
    {
        TestSetup.FreshGame();
        server.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    public void Dispose()
    {
        server.Stop();
    }

    // the sample user of Loading_v2, taken as LoadingManager takes it
    private static void LoadSampleUser()
    {
        WWWHelper.HttpRequest loading = (st_Url, unityWebRequest) =>
        {
            if (st_Url == "Loading_v2")
                SaveData.Instance().setAllUserData(JObject.Parse(unityWebRequest.downloadHandler.text)["Data"].ToString());
        };
        WWWHelper.Instance.OnHttpRequest += loading;
        WWWHelper.Instance.post("Loading_v2", null, true, new WWWForm());
        EngineHost.Frame();
        WWWHelper.Instance.OnHttpRequest -= loading;
    }

    [Fact]
    public void FriendReceiveSetAnswerReachesSetupControl()
    {
        LoadSampleUser();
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
