using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The run scene starts from the StageData that the GoToWork reply hands it: loading, the stage, the countdown, the run.
public class GoToWorkTests : IDisposable
{
    private readonly GameServer.Server server = new GameServer.Server();

    public GoToWorkTests()
    {
        TestSetup.FreshGame();
        server.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    public void Dispose()
    {
        server.Stop();
    }

    private static JObject Reply(string st_Url)
    {
        JObject jo_Reply = null;
        WWWHelper.HttpRequest onReply = (st_ReplyUrl, unityWebRequest) =>
        {
            if (st_ReplyUrl == st_Url)
                jo_Reply = JObject.Parse(unityWebRequest.downloadHandler.text);
        };
        WWWHelper.Instance.OnHttpRequest += onReply;
        WWWHelper.Instance.post(st_Url, null, true, new WWWForm());
        EngineHost.Frame();
        WWWHelper.Instance.OnHttpRequest -= onReply;
        return jo_Reply;
    }

    [Fact]
    public void TheRunStartsFromTheStageDataOfTheGoToWorkReply()
    {
        SaveData.Instance().setAllUserData(Reply("Loading_v2")["Data"].ToString());
        // the reply's fields, as PrepareToWorkManager copies them into a StageData
        StageData stageData = JsonConvert.DeserializeObject<StageData>(Reply("GoToWork")["Data"].ToString());
        EngineHost.RegisterScene("GoToWork", typeof(GoToWorkManager), "Projectiles");
        SceneTransport.Initialize();
        SceneTransport.setObject("StageData", stageData);
        SceneManager.LoadScene("GoToWork");

        EngineHost.Frame();
        GoToWorkManager goToWorkManager = GoToWorkManager.goToWorkManager;
        Assert.NotNull(goToWorkManager);
        Assert.True(goToWorkManager.go_Loading.activeSelf);
        Assert.Equal("남은 타임머신 티켓 수 1개", goToWorkManager.tx_Loading.text);

        EngineHost.Run(4f); // loading takes at least 3 s, then the stage is made and the loading screen closes
        Assert.False(goToWorkManager.go_Loading.activeSelf);
        Assert.NotNull(GoToWorkManager.userControl);
        Assert.Equal("스테이지 레벨 1", goToWorkManager.tx_StageLevel.text);
        Assert.False(GoToWorkManager.bl_Run);

        EngineHost.Run(5f); // the stage level, then the countdown
        Assert.True(GoToWorkManager.bl_Run);
        float fl_XPos = GoToWorkManager.userControl.getXPos();
        EngineHost.Run(1f);
        Assert.True(GoToWorkManager.userControl.getXPos() > fl_XPos);
        Assert.StartsWith("5", goToWorkManager.tx_Time.text);
    }
}
