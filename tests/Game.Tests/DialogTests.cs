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
        // xUnit makes a new instance for each test, so every test starts from a fresh game and
        // server with nothing carried over from another test.
        TestSetup.FreshGame();
        TestSetup.Server();
    }

    // what the player does: the opening animation's event calls Next, then Next (or one of two choices) is touched
    // as long as it shows; it ends when the dialog is gone or waits on something else (the quiz)
    private static void Play(DialogControl dialogControl, bool bl_Open = true)
    {
        // False when the dialog is already open, as after a quiz answer, where no opening event
        // fires.
        if (bl_Open) dialogControl.Next();
        EngineHost.Run(1.5f);
        // At most 60 touches, so a dialog that never ends fails the asserts instead of hanging;
        // Unity's == reports null once the dialog has destroyed itself.
        for (int i = 0; i < 60 && dialogControl != null; i++)
        {
            // A choice is up when its select frame shows without its speech text.
            bool bl_Choice = (dialogControl.tf_SelectLeft.gameObject.activeSelf && !dialogControl.tx_SpeachLeft.gameObject.activeSelf)
                || (dialogControl.tf_SelectRight.gameObject.activeSelf && !dialogControl.tx_SpeachRight.gameObject.activeSelf);
            // With neither Next nor a choice showing, the dialog has ended or waits on the quiz.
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
            // After dialog i the intro's last trigger is State(i+1): 0 gives "State1", 2 gives
            // "State3".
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
        // The character stays hidden while the tutorial dialog runs.
        Assert.False(mainManager.go_MainChr.activeSelf);

        Play(UnityEngine.Object.FindObjectOfType<DialogControl>());

        Assert.True(UnityEngine.Object.FindObjectOfType<DialogControl>() == null);
        Assert.True(mainManager.go_MainChr.activeSelf);
        Assert.True(mainManager.go_Block.activeSelf);
        // When the dialog ends, PrepareToWork is moved under the block.
        Assert.Equal(mainManager.go_Block.transform, mainManager.go_PrepareToWork.transform.parent);
    }

    // Main's story list, its rows as the host's scene holds them: the row's button unlocked, touched
    private static DialogControl ShowStory(int it_Row)
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main"); // the sample user, the devil king (rank -1)
        mainManager.OnClickStory();
        EngineHost.Frame();
        // These indices follow the Story panel's hierarchy, and moving a child there breaks this
        // path and the row numbers.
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
        // Called directly, as the opening animation's event would call it.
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
        // Row 0 leaves Main for the Intro scene.
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Intro");
        EngineHost.Frame();

        Program.Command("call IntroManager.Write"); // the Intro animation's event: it types the story, then posts TutorialWatch
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 30f);

        // The replay posts TutorialWatch, yet the step stays at 17.
        Assert.Equal(17, SaveData.Instance().getUserData().it_UserTutorialWatch);
    }

    [Fact]
    public void ThePrologueReplayIsSkippedBackToMain()
    {
        ShowStory(0);
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Intro");
        EngineHost.Frame();

        UnityEngine.Object.FindObjectOfType<IntroManager>().OnClickIntroSkip(); // the tutorial is long watched
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main");
    }

    // the quiz of Asmodeus after a boss run's boxes (the first question drawn), its answer posted to the game server
    private DialogControl OpenQuiz()
    {
        DialogControl dialogControl = GoToWorkTests.BossRunToTheQuiz();
        // Fixes the question to 0, so that answer index 2 and st_AsmodeusQuizList[0] match it.
        dialogControl.setQuizIdx(0);
        Play(dialogControl);
        Assert.True(dialogControl.tf_Quiz.gameObject.activeSelf);
        Assert.Equal(dialogControl.st_AsmodeusQuizList[0], dialogControl.tx_SpeachRight.text);
        Assert.True(TestSetup.Shows("tf_Quiz/Child2/Child0: 고양이용품")); // the answers
        return dialogControl;
    }

    [Fact]
    public void QuizAnswerIsPostedAndItsRewardPopupFinishesTheQuizThenMainLoads()
    {
        DialogControl dialogControl = OpenQuiz();
        long lg_Money = SaveData.Instance().getUserData().lg_UserMoney;
        TestSetup.Reply("QuizAnswer", () => dialogControl.OnClickQuizAnswer(2)); // the answer to question 0
        Assert.True(TestSetup.Shows("추가 재산 500 만원 획득!"));
        Assert.Equal(lg_Money + 500, SaveData.Instance().getUserData().lg_UserMoney);
        TestSetup.Confirm("퀴즈");
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 5f);
        JObject jo_User = TestSetup.ServerUser(); // the server keeps the reward and counts the quiz
        Assert.Equal(lg_Money + 500, (long)jo_User["lg_UserMoney"]);
        Assert.Equal(3, (int)jo_User["it_UserQuizCount"]);
    }

    [Fact]
    public void WrongQuizAnswersAskAgainThenFinish()
    {
        DialogControl dialogControl = OpenQuiz();
        bool bl_Posted = false;
        // Records whether QuizAnswer was ever requested, because wrong answers must post nothing.
        WWWHelper.Instance.OnHttpRequest += (st_Url, unityWebRequest) => bl_Posted |= st_Url == "QuizAnswer";

        dialogControl.OnClickQuizAnswer(0);
        Play(dialogControl, false);
        Assert.True(dialogControl.tf_Quiz.gameObject.activeSelf); // asked again
        dialogControl.OnClickQuizAnswer(1);
        Play(dialogControl, false);

        // The second wrong answer ends the dialog.
        Assert.True(dialogControl == null);
        Assert.False(bl_Posted);
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 5f); // the run's next work
    }
}
