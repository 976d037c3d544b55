using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine, PlayerPrefs and the settings are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSetup
{
    // A fresh engine and an empty PlayerPrefs folder, as a newly installed game would have.
    public static string FreshGame()
    {
        // A new folder for each call (a Guid in "N" form, with no hyphens) keeps one test's
        // PlayerPrefs away from another's.
        string st_Path = Path.Combine(Path.GetTempPath(), "devilsrun-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(st_Path);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", st_Path);
        EngineHost.Reset();
        SceneTransport.Initialize();
        Program.Server.Reset();
        return st_Path;
    }

    // the game as the host starts it (the game server stand-in, the Loading scene), run until it shows that scene
    public static T BootTo<T>(string st_Scene, float fl_Seconds = 10f) where T : Component
    {
        FreshGame();
        Program.Boot();
        RunUntil(() => SceneManager.GetActiveScene().name == st_Scene, fl_Seconds);
        EngineHost.Frame();
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // runs the player loop until the condition holds (or the time is up)
    public static void RunUntil(Func<bool> condition, float fl_Seconds = 10f)
    {
        // Time is counted at 0.02 s per frame, not by the clock: the default 10 s is 500 frames.
        for (float fl_Time = 0f; fl_Time < fl_Seconds && !condition(); fl_Time += 0.02f)
            EngineHost.Frame();
        // The check fails the test if the condition still does not hold once the frames run out.
        Assert.True(condition());
    }

    // whether the screen shows this text (an active Text holds it), as the host's show prints it
    public static bool Shows(string st_Text)
    {
        return Program.Screen().Exists(st_Line => st_Line.Contains(st_Text));
    }

    // boots to Main and touches the button that loads the scene
    public static T Open<T>(string st_Scene, Action beforeLoad = null) where T : Component
    {
        MainManager mainManager = BootTo<MainManager>("Main");
        beforeLoad?.Invoke();
        mainManager.OnClickSceneLoad(st_Scene);
        RunUntil(() => SceneManager.GetActiveScene().name == st_Scene);
        EngineHost.Frame();
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // does what the player touches and runs until the server's answer to that request is in; returns its Data
    public static JObject Reply(string st_Name, Action touch)
    {
        JObject jo_Reply = null;
        WWWHelper.HttpRequest onReply = (st_Url, unityWebRequest) =>
        {
            // Only the reply to the named request is kept. Other requests that pass through are
            // ignored.
            if (st_Url == st_Name) jo_Reply = JObject.Parse(unityWebRequest.downloadHandler.text);
        };
        WWWHelper.Instance.OnHttpRequest += onReply;
        touch();
        RunUntil(() => jo_Reply != null);
        // The handler is removed so later requests do not write into this call's reply.
        WWWHelper.Instance.OnHttpRequest -= onReply;
        EngineHost.Frame();
        return (JObject)jo_Reply["Data"];
    }

    // the host's game server stand-in, GAME_SERVER_URL pointed at it (without the boot)
    public static void Server()
    {
        if (Program.Server.Port == 0) Program.Server.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Program.Server.Url);
    }

    // the sample user of the game server stand-in, taken as LoadingManager takes it (without the boot)
    public static void SampleUser()
    {
        Server();
        SaveData.Instance().setAllUserData(ServerUser().ToString());
    }

    // the player's user as the game server stand-in keeps it (Loading_v2 answers it)
    public static JObject ServerUser()
    {
        return Reply("Loading_v2", () => WWWHelper.Instance.post("Loading_v2", null, true, new WWWForm()));
    }

    // the newest popup with that title (popups open under "UI")
    public static PopupControl Popup(string st_Title)
    {
        PopupControl found = null;
        Transform tf_UI = GameObject.Find("UI").transform;
        for (int i = 0; i < tf_UI.childCount; i++)
            foreach (Component c in EngineHost.Components(tf_UI.GetChild(i).gameObject))
                if (c is PopupControl popup && popup.tx_Title.text == st_Title) found = popup;
        Assert.NotNull(found);
        return found;
    }

    // the popup's action button; its closing animation ends by calling Close
    public static void Confirm(string st_Title)
    {
        PopupControl popup = Popup(st_Title);
        popup.OnClickAction();
        popup.Close();
    }
}
