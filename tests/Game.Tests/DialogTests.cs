using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Dialogs (DialogControl on the Dialog prefab) open, advance with Next and finish by calling their NextWork.
public class DialogTests
{
    public DialogTests()
    {
        TestSetup.FreshGame();
        TestSetup.Server();
    }

    // what the player does: the opening animation's event calls Next, then Next (or one of two choices) is touched
    // as long as it shows; it ends when the dialog is gone or waits on something else (the quiz)
    private static void Play(DialogControl dialogControl, bool bl_Open = true)
    {
        if (bl_Open) dialogControl.Next();
        EngineHost.Run(1.5f);
        for (int i = 0; i < 60 && dialogControl != null; i++)
        {
            bool bl_Choice = (dialogControl.tf_SelectLeft.gameObject.activeSelf && !dialogControl.tx_SpeachLeft.gameObject.activeSelf)
                || (dialogControl.tf_SelectRight.gameObject.activeSelf && !dialogControl.tx_SpeachRight.gameObject.activeSelf);
            if (!dialogControl.go_Next.activeSelf && !bl_Choice) break;
            dialogControl.OnClickNext();
            EngineHost.Run(1.5f);
        }
    }

    [Fact]
    public void IntroDialogsRunToTheirNextWorkThenMainLoads()
    {
        TestSetup.SampleUser();
        Program.Register(); // the scenes and what the prefabs hold, as the host registers them
        SceneManager.LoadScene("Intro");
        EngineHost.Frame();
        IntroManager introManager = UnityEngine.Object.FindObjectOfType<IntroManager>();

        for (int i = 0; i < 3; i++)
        {
            introManager.ShowDialog(i); // the intro animation's event
            DialogControl dialogControl = UnityEngine.Object.FindObjectOfType<DialogControl>();
            Play(dialogControl);
            Assert.True(dialogControl == null);
            Assert.Equal("State" + (i + 1), introManager.am_Intro.triggers[introManager.am_Intro.triggers.Count - 1]);
        }

        introManager.ShowDialog(3); // the sample user has watched the tutorial
        EngineHost.Frame();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainTutorialDialogRunsToItsNextWork()
    {
        TestSetup.SampleUser();
        SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank = 0; // a new intern back from the intro
        SaveData.Instance().getUserData().it_UserTutorialWatch = 1;
        Program.Register();
        SceneManager.LoadScene("Main");
        EngineHost.Frame();
        MainManager mainManager = MainManager.mainManager;
        Assert.False(mainManager.go_MainChr.activeSelf);

        Play(UnityEngine.Object.FindObjectOfType<DialogControl>());

        Assert.True(UnityEngine.Object.FindObjectOfType<DialogControl>() == null);
        Assert.True(mainManager.go_MainChr.activeSelf);
        Assert.True(mainManager.go_Block.activeSelf);
        Assert.Equal(mainManager.go_Block.transform, mainManager.go_PrepareToWork.transform.parent);
    }

    // Main's story list, its rows as the host's scene holds them: the row's button unlocked, touched
    private static DialogControl ShowStory(int it_Row)
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main"); // the sample user, the devil king (rank -1)
        mainManager.OnClickStory();
        EngineHost.Frame();
        Transform tf_StoryList = mainManager.go_Story.transform.GetChild(2).GetChild(0).GetChild(0);
        Assert.False(tf_StoryList.GetChild(58).GetChild(1).GetComponent<Button>().interactable); // Asmodeus, not recruited
        Assert.True(tf_StoryList.GetChild(it_Row).GetChild(1).GetComponent<Button>().interactable);
        tf_StoryList.GetChild(it_Row).GetComponent<StoryItemControl>().OnClickShow();
        return UnityEngine.Object.FindObjectOfType<DialogControl>();
    }

    [Fact]
    public void StoryReplayCanBeSkipped()
    {
        DialogControl dialogControl = ShowStory(40);
        Assert.True(dialogControl.go_Skip.activeSelf);
        dialogControl.Next();
        EngineHost.Run(1f);
        Assert.True(TestSetup.Shows("크윽... 내가 지다니...")); // 챕터 5의 끝

        dialogControl.OnClickSkip();
        EngineHost.Run(2f);

        Assert.True(dialogControl == null);
    }

    [Fact]
    public void ThePrologueReplaysTheIntroAndKeepsTheTutorialStep()
    {
        ShowStory(0);
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Intro");
        EngineHost.Frame();

        Program.Command("call IntroManager.Write"); // the Intro animation's event: it types the story, then posts TutorialWatch
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 30f);

        Assert.Equal(17, SaveData.Instance().getUserData().it_UserTutorialWatch);
    }

    // the in-run quiz of Asmodeus: a Dialog opened as the run opens it, its answer posted to the game server
    private DialogControl OpenQuiz(Action nextWork)
    {
        TestSetup.Open<PrepareToPVEManager>("PrepareToPVE").OnClickGoToPVE(); // the run scene, as a race opens it
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "GoToWork");
        EngineHost.Frame();
        GameObject go_Dialog = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
        DialogControl dialogControl = go_Dialog.GetComponent<DialogControl>();
        dialogControl.setQuizIdx(0);
        dialogControl.SetData(DialogControl.DialogSort.AsmodeusQuiz, false, 0, () => nextWork());
        Play(dialogControl);
        Assert.True(dialogControl.tf_Quiz.gameObject.activeSelf);
        Assert.Equal(dialogControl.st_AsmodeusQuizList[0], dialogControl.tx_SpeachRight.text);
        Assert.True(TestSetup.Shows("tf_Quiz/Child2/Child0: 고양이용품")); // the answers
        return dialogControl;
    }

    [Fact]
    public void QuizAnswerIsPostedAndItsAnswerFinishesTheQuiz()
    {
        bool bl_NextWork = false;
        DialogControl dialogControl = OpenQuiz(() => bl_NextWork = true);
        JObject jo_Answer = null;
        // as the run's own handler does: it takes the reward, then its popup's button finishes the quiz
        WWWHelper.Instance.OnHttpRequest += (st_Url, unityWebRequest) =>
        {
            if (st_Url != "QuizAnswer") return;
            jo_Answer = JObject.Parse(unityWebRequest.downloadHandler.text);
            dialogControl.FinishQuiz();
        };

        dialogControl.OnClickQuizAnswer(2); // the answer to question 0
        EngineHost.Run(2f);

        Assert.Equal(WWWHelper.OK, jo_Answer["Header"]["Code"].ToString());
        Assert.True(jo_Answer["Data"]["it_UserQuizCount"] != null);
        Assert.True(bl_NextWork);
        Assert.True(dialogControl == null);
    }

    [Fact]
    public void WrongQuizAnswersAskAgainThenFinish()
    {
        bool bl_NextWork = false;
        DialogControl dialogControl = OpenQuiz(() => bl_NextWork = true);
        bool bl_Posted = false;
        WWWHelper.Instance.OnHttpRequest += (st_Url, unityWebRequest) => bl_Posted |= st_Url == "QuizAnswer";

        dialogControl.OnClickQuizAnswer(0);
        Play(dialogControl, false);
        Assert.True(dialogControl.tf_Quiz.gameObject.activeSelf); // asked again
        dialogControl.OnClickQuizAnswer(1);
        Play(dialogControl, false);

        Assert.True(dialogControl == null);
        Assert.True(bl_NextWork);
        Assert.False(bl_Posted);
    }
}
