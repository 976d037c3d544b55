using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The run scene (GoToWork) as PrepareToWork, PrepareToPVE and Main start it, played to its posted result.
public class GoToWorkTests
{
    public GoToWorkTests()
    {
        // xUnit makes a new instance for each test, so each test starts from seed 7 and a run's
        // spawns repeat.
        UnityEngine.Random.InitState(7); // the same people, monsters and stages on every run
    }

    // PrepareToWork as the chief opens it from Main: the mode and the stage level chosen, then the worker picked on the company card
    internal static GoToWorkManager Work(int it_Level, bool bl_Hard = false, int it_ChrPos = 0)
    {
        PrepareToWorkManager prepareToWorkManager = TestSetup.Open<PrepareToWorkManager>("PrepareToWork");
        // The mode is switched before the level is stepped.
        if (bl_Hard) prepareToWorkManager.OnClickModeChange();
        // The number of presses picks the level: 0 is the full level (128), 1 is 60% of the pay, 2
        // is 35%, and 3 is 20% (level 68).
        for (int i = 0; i < it_Level; i++) prepareToWorkManager.OnClickLevelChange();
        prepareToWorkManager.OnClickGoToWork(0);
        // The confirm popup leads to the company card.
        TestSetup.Confirm("출근자 선택");
        prepareToWorkManager.OnClickCom();
        prepareToWorkManager.OnClickChrSelect(it_ChrPos);
        return Loaded();
    }

    private static GoToWorkManager Loaded()
    {
        // The scene takes more than one frame to load; one more frame lets the managers' Start run
        // before goToWorkManager is read.
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "GoToWork");
        EngineHost.Frame();
        return GoToWorkManager.goToWorkManager;
    }

    // loading, the stage level and the countdown, until the player runs
    private static GoToWorkManager Run(GoToWorkManager goToWorkManager)
    {
        // bl_Run is static and is set when the countdown ends; 15 s covers the 3 s of loading and
        // the countdown.
        TestSetup.RunUntil(() => GoToWorkManager.bl_Run, 15f);
        return goToWorkManager;
    }

    private static int Count(Animator animator, string st_Trigger)
    {
        // triggers keeps every trigger ever set, so a higher count means a new one.
        return animator.triggers.FindAll(st => st == st_Trigger).Count;
    }

    // runs the game as the player plays it until the condition holds: a dialog that shows is skipped, and what the
    // animations' events do is done: the stun ends after a second, the next stage is made behind the closed curtain
    // and the run goes on when it opens
    internal static void Play(Func<bool> condition, float fl_Seconds = 60f)
    {
        GoToWorkManager goToWorkManager = GoToWorkManager.goToWorkManager;
        // Counted at the start, so only triggers set during this call are acted on.
        int it_In = Count(goToWorkManager.am_NextStage, "NextStageIn"), it_Out = Count(goToWorkManager.am_NextStage, "NextStageOut");
        float fl_Stun = 0f;
        // Each frame counts 0.02 s towards fl_Seconds, so 60 s is 3,000 frames.
        for (float fl_Time = 0f; fl_Time < fl_Seconds && !condition(); fl_Time += 0.02f)
        {
            DialogControl dialogControl = UnityEngine.Object.FindObjectOfType<DialogControl>();
            // Only a dialog whose Skip button shows is skipped.
            if (dialogControl != null && dialogControl.go_Skip.activeSelf)
                dialogControl.OnClickSkip();
            // Stun time adds up only while the user is stunned and resets otherwise.
            fl_Stun = GoToWorkManager.userControl != null && GoToWorkManager.userControl.getUserState() == Params.UnitState.Stun ? fl_Stun + 0.02f : 0f;
            // Past 1 s (51 frames), the stun animation's event is done.
            if (fl_Stun > 1f)
                GoToWorkManager.userControl.FinishStun();
            // it_In++ >= 0 is always true; it moves the count on so that each NextStageIn makes
            // exactly one stage.
            if (Count(goToWorkManager.am_NextStage, "NextStageIn") > it_In && it_In++ >= 0)
                goToWorkManager.am_NextStage.GetComponent<NextStageControl>().CallMakeStage();
            if (Count(goToWorkManager.am_NextStage, "NextStageOut") > it_Out && it_Out++ >= 0)
                goToWorkManager.am_NextStage.GetComponent<NextStageControl>().CallStartRun();
            EngineHost.Frame();
        }
        // Fails when fl_Seconds ran out first.
        Assert.True(condition());
    }

    // the time left as the run shows it, to one decimal as the result shows it
    private static string TimeLeft(GoToWorkManager goToWorkManager)
    {
        // tx_Time holds the whole seconds, a space, then the fraction in a size tag: "5
        // <size=55>37</size>" gives 5.37 before rounding to one decimal.
        string[] st_Time = goToWorkManager.tx_Time.text.Replace("</size>", "").Split(" <size=55>");
        return Util.getFloatNumber(float.Parse(st_Time[0] + "." + st_Time[1]), 1);
    }

    [Fact]
    public void TheChosenWorkerRunsAtTheChosenStageLevel()
    {
        GoToWorkManager goToWorkManager = Work(3, false, 1); // Dracula, the company's first worker, at the level of 20% of the pay
        Assert.True(goToWorkManager.go_Loading.activeSelf);
        Assert.Equal("남은 타임머신 티켓 수 1개", goToWorkManager.tx_Loading.text);

        EngineHost.Run(4f); // loading takes at least 3 s, then the stage is made and the loading screen closes
        Assert.False(goToWorkManager.go_Loading.activeSelf);
        Assert.Equal("드라큘라", goToWorkManager.tx_Name.text);
        Assert.Equal("스테이지 레벨 68", goToWorkManager.tx_StageLevel.text); // as PrepareToWork showed it
        Assert.False(GoToWorkManager.bl_Run);

        EngineHost.Run(5f); // the stage level, then the countdown
        Assert.True(GoToWorkManager.bl_Run);
        float fl_XPos = GoToWorkManager.userControl.getXPos();
        EngineHost.Run(1f);
        Assert.True(GoToWorkManager.userControl.getXPos() > fl_XPos);
        Assert.StartsWith("5", goToWorkManager.tx_Time.text);
    }

    [Fact]
    public void ThreeStagesRunToTheCompanyThenThePostedResultShowsTheTimeLeftAndTheBoxesOpenAndMainLoads()
    {
        GoToWorkManager goToWorkManager = Run(Work(3));
        long lg_Money = SaveData.Instance().getUserData().lg_UserMoney;
        string st_TimeLeft = null;
        // The condition keeps the time shown on the frame the result appears.
        Play(() => (st_TimeLeft = TimeLeft(goToWorkManager)) != null && goToWorkManager.tx_Result.text == "출근 성공");

        Assert.EndsWith("일반모드\r\n 남은 시간 " + st_TimeLeft + "초", goToWorkManager.tf_ResultNew.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(TestSetup.Shows("총 월급 240 만원")); // 1,200 만원 at 20%
        // The time left pays 10 만원 a second, rounded: 5.4 s gives +54.
        Assert.True(TestSetup.Shows("남은 시간 <color=#FEA000>+" + Math.Round(float.Parse(st_TimeLeft) * 10) + " 만원"));
        Assert.True(TestSetup.Shows("보너스 스테이지 <color=#FEA000>+0 만원"));
        TestSetup.RunUntil(() => goToWorkManager.am_UI.triggers.Contains("UIResultNewFinish"), 10f);
        Assert.True(TestSetup.Shows("총 월급 <color=#FFDDAC>283 만원</color>")); // with the buffs of 18.1 %
        // 240 × 1.181 = 283.44, shown as 283, and the time bonus is paid on top of it.
        Assert.Equal(lg_Money + 283 + (long)Math.Round(float.Parse(st_TimeLeft) * 10), SaveData.Instance().getUserData().lg_UserMoney); // as paid

        goToWorkManager.OnClickOK();
        EngineHost.Run(1f);
        Assert.Equal(1, goToWorkManager.tf_BoxList.GetChild(0).childCount); // the run's box: no item box was picked up
        goToWorkManager.OnClickBoxAllOpen();
        EngineHost.Run(3f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnEmptySeatSendsNoOneToWork()
    {
        PrepareToWorkManager prepareToWorkManager = TestSetup.Open<PrepareToWorkManager>("PrepareToWork");
        prepareToWorkManager.OnClickGoToWork(0);
        TestSetup.Confirm("출근자 선택");
        prepareToWorkManager.OnClickCom();
        TestSetup.Reply("GoToWork", () => prepareToWorkManager.OnClickChrSelect(2)); // the company's second seat is empty
        // After the reply, the scene stays at PrepareToWork.
        EngineHost.Run(1f);
        Assert.Equal("PrepareToWork", SceneManager.GetActiveScene().name);
        prepareToWorkManager.OnClickChrSelect(1); // the server still answers
        Loaded();
    }

    [Fact]
    public void AtTheFullLevelTheTimeRunsOutAndAnAdTimeMachineGivesTenSecondsMore()
    {
        GoToWorkManager goToWorkManager = Run(Work(0));
        Assert.Equal("스테이지 레벨 128", goToWorkManager.tx_StageLevel.text);
        // At the full level the time runs out before the company, and the ad's popup ends the
        // wait.
        Play(() => UnityEngine.Object.FindObjectOfType<PopupControl>() != null, 90f);
        PopupControl popupControl = UnityEngine.Object.FindObjectOfType<PopupControl>();
        Assert.Equal("광고를 보고 타임머신을 작동시킬까요?", popupControl.tx_Content.text);
        // The run stops while the popup shows.
        Assert.False(GoToWorkManager.bl_Run);

        popupControl.OnClickAction(); // the ad is watched to the end
        EngineHost.Run(0.5f);
        Assert.True(GoToWorkManager.bl_Run);
        // 10 s more, of which 0.5 s have passed: 9.5 s shows as "9 ".
        Assert.StartsWith("9 ", goToWorkManager.tx_Time.text);
        long lg_Money = SaveData.Instance().getUserData().lg_UserMoney;
        // 12 s covers the 10 s with some margin.
        Play(() => goToWorkManager.am_UI.triggers.Contains("UIResultNewFail"), 12f); // time is up again: no second machine
        Assert.NotEqual("출근 성공", goToWorkManager.tx_Result.text); // short of the company
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 5f);
        // The server's money after the failed run equals the money before it.
        Assert.Equal(lg_Money, (long)TestSetup.ServerUser()["lg_UserMoney"]); // nothing paid
    }

    // the stage level chooses the weather: rain at 60% of the pay (its circles on the road), wind at 35%
    [Fact]
    public void TheStageLevelBringsRainOrWind()
    {
        Run(Work(1));
        Assert.Equal(Params.WeatherSort.Rain, GoToWorkManager.weatherSort);
        Play(() => UnityEngine.Object.FindObjectOfType<RainCircleControl>() != null, 10f);
        Assert.False(GoToWorkManager.goToWorkManager.go_Wind.activeSelf); // only a wind run shows it

        // A second run in the same test goes on from the Random state the first run left.
        Run(Work(2));
        Assert.Equal(Params.WeatherSort.Wind, GoToWorkManager.weatherSort);
        Assert.True(GoToWorkManager.fl_WindSpeed != 0);
    }

    [Fact]
    public void ARaceFromPrepareToPVEReplaysTheOpponentsMovesThenPlacesThePlayerByTheDistances()
    {
        TestSetup.Open<PrepareToPVEManager>("PrepareToPVE").OnClickGoToPVE(); // the devil king
        GoToWorkManager goToWorkManager = Run(Loaded());
        EnermyControl enermyControl = UnityEngine.Object.FindObjectOfType<EnermyControl>();
        // The opponent starts in lane 1 and changes lane by its recorded moves.
        Assert.Equal(1, enermyControl.getZPos());
        EngineHost.Run(1f);
        Assert.Equal(2, enermyControl.getZPos()); // 벨제붑 moved up at 0.5 s of the race
        Assert.True(enermyControl.getXPos() > 0);

        float fl_Distance = 0f;
        // Captures the player's distance on every frame, so the last value is the one posted.
        Play(() => (fl_Distance = GoToWorkManager.userControl.getXPos()) >= 0 && goToWorkManager.tx_GameName.text == "경쟁 결과", 70f);
        string st_Player = "데빌킹 / <size=25>" + Util.getFloatNumber(fl_Distance, 3) + "m</size>";
        Assert.True(TestSetup.Shows(st_Player)); // the posted distance
        // Program.Screen lists every text shown, and the result rows are the ones ending in
        // m</size>.
        List<string> st_Rows = Program.Screen().FindAll(st => st.Contains("m</size>"));
        Assert.Equal(5, st_Rows.Count); // the player and the race's four opponents, the farthest first
        int it_Place = st_Rows.FindIndex(st => st.Contains(st_Player));
        // Of the first two rows, the one that is not the player is 벨제붑, the farthest opponent.
        Assert.Contains("벨제붑", st_Rows[it_Place == 0 ? 1 : 0]);
        Assert.True(TestSetup.Shows((it_Place + 1) + "등 상금"));
        // 6800 = 17 × 400; the others are 80%, 40% and 20% of it (5440, 2720, 1360), and fifth
        // place gets nothing.
        long[] lg_Shares = { 6800, 5440, 2720, 1360, 0 }; // the placing's share of the prize PrepareToPVE named: company levels 17 × 400
        Assert.True(TestSetup.Shows("재산 <color=#FEB030FF>+" + Util.getUnitNumber(lg_Shares[it_Place]) + " 만원"));
    }

    [Fact]
    public void TheHardModeBossStageIsWonByRunningIntoTheBossTillItsHPIsGone()
    {
        GoToWorkManager goToWorkManager = Run(Work(3, true));
        BeelzebubControl beelzebubControl = UnityEngine.Object.FindObjectOfType<BeelzebubControl>();
        Assert.True(beelzebubControl == null); // the boss waits, hidden, for the third stage
        Play(() => goToWorkManager.GetComponent<Animator>().triggers.Contains("CameraBossZoomIn"));
        beelzebubControl = UnityEngine.Object.FindObjectOfType<BeelzebubControl>();
        Assert.Equal(5, beelzebubControl.getBossHP());

        // Called in the order the camera animation raises them.
        goToWorkManager.BossGroundShow(); // the camera animation's events
        goToWorkManager.BossSpeach();
        goToWorkManager.BossRun();
        Play(() => goToWorkManager.tx_Result.text == "출근 성공", 20f);
        Assert.Equal(0, beelzebubControl.getBossHP()); // one hit of power 111
        Assert.Contains("하드모드", goToWorkManager.tf_ResultNew.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(TestSetup.Shows("총 월급 360 만원")); // 1,200 만원 × 1.5 at 20%
    }

    // after a boss run's boxes, Asmodeus's quiz
    internal static DialogControl BossRunToTheQuiz()
    {
        // Seeded again because DialogTests calls this without this class's constructor, and the
        // seed keeps the boss run and the quiz the same each time.
        UnityEngine.Random.InitState(7);
        GoToWorkManager goToWorkManager = Run(Work(3, true));
        Play(() => goToWorkManager.GetComponent<Animator>().triggers.Contains("CameraBossZoomIn"));
        goToWorkManager.BossGroundShow();
        goToWorkManager.BossSpeach();
        goToWorkManager.BossRun();
        Play(() => goToWorkManager.tx_Result.text == "출근 성공", 20f);
        goToWorkManager.OnClickOK();
        EngineHost.Run(1f);
        goToWorkManager.OnClickBoxAllOpen();
        // Opening the boxes of a boss run leads to Asmodeus's dialog.
        TestSetup.RunUntil(() => UnityEngine.Object.FindObjectOfType<DialogControl>() != null, 5f);
        return UnityEngine.Object.FindObjectOfType<DialogControl>();
    }

    [Fact]
    public void MainsEmployeeRunPlaysToItsResultAndBackToMain()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        TestSetup.Reply("GoToWorkNPC", () => mainManager.OnClickMode(0));
        GoToWorkManager goToWorkManager = Run(Loaded());
        Assert.Equal("데빌킹", goToWorkManager.tx_Name.text);
        for (int i = 0; i < 4; i++) // the devil king's fury, luck, strength and power on the loading screen
            Assert.Equal((14 - i).ToString(), goToWorkManager.tf_MyData.GetChild(6 + i).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        // The run ends either at the company or, when time runs out, at the ad popup.
        Play(() => goToWorkManager.tx_Result.text == "출근 성공" || UnityEngine.Object.FindObjectOfType<PopupControl>() != null, 100f);
        if (goToWorkManager.tx_Result.text != "출근 성공")
        {
            UnityEngine.Object.FindObjectOfType<PopupControl>().OnClickAction(); // time is up: an ad's time machine
            Play(() => goToWorkManager.tx_Result.text == "출근 성공", 20f);
        }
        goToWorkManager.OnClickOK();
        EngineHost.Run(1f);
        goToWorkManager.OnClickBoxAllOpen();
        TestSetup.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 5f);
    }

    [Fact]
    public void MainsHardEmployeeRunMeetsDomperignon()
    {
        MainManager mainManager = TestSetup.BootTo<MainManager>("Main");
        TestSetup.Reply("GoToWorkNPC", () => mainManager.OnClickMode(1));
        GoToWorkManager goToWorkManager = Run(Loaded());
        Play(() => goToWorkManager.GetComponent<Animator>().triggers.Contains("CameraBossZoomIn"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DomperignonControl>());
    }

    [Fact]
    public void TheTutorialRunTeachesEachButtonThenPostsItsResult()
    {
        // a new devil king at the tutorial's first run, sent to work from Main's block
        JObject jo_User = (JObject)Program.Server.Samples["Loading_v2"].DeepClone();
        Program.Server.Samples["Loading_v2"]["it_UserTutorialWatch"] = 1;
        Program.Server.Samples["Loading_v2"]["jo_UserDevilkingData"]["it_UserDevilkingRank"] = 0;
        Program.Server.Samples["Loading_v2"]["jo_UserDevilkingData"]["it_UserDevilkingEXE"] = 0;
        Program.Server.Samples["Loading_v2"]["jo_UserDevilkingData"]["it_UserDevilkingMaxEXE"] = 100;
        PrepareToWorkManager prepareToWorkManager;
        // The finally block puts the sample back even when Open fails, so later tests read it
        // unchanged.
        try { prepareToWorkManager = TestSetup.Open<PrepareToWorkManager>("PrepareToWork"); }
        finally { Program.Server.Samples["Loading_v2"] = jo_User; }
        // At this tutorial step the run loads straight away, with no worker choice.
        prepareToWorkManager.OnClickGoToWork(0);
        GoToWorkManager goToWorkManager = Loaded();

        // each dialog ends with a block over the screen but for the button it teaches
        Action skill = () =>
        {
            goToWorkManager.Skill();
            EngineHost.Run(0.5f);
            GoToWorkManager.userControl.FinishSkill(); // the skill animation's event
        };
        // The buttons are listed in the order the dialogs teach them: block, up, down, skill,
        // fever.
        Action[] buttons = { goToWorkManager.OnClickBlockButton, goToWorkManager.OnClickMoveUp, goToWorkManager.OnClickMoveDown, skill, goToWorkManager.Fever };
        int it_Button = 0;
        bool bl_Dialog = false;
        Play(() =>
        {
            // bl_Dialog allows one button per dialog, pressed only once that dialog is gone and
            // its block shows.
            if (UnityEngine.Object.FindObjectOfType<DialogControl>() != null)
                bl_Dialog = true;
            else if (bl_Dialog && goToWorkManager.tf_Block.gameObject.activeSelf && it_Button < buttons.Length)
            {
                buttons[it_Button++]();
                bl_Dialog = false;
            }
            return goToWorkManager.tx_Result.text == "출근 성공";
        }, 120f);
        // All five buttons were taught.
        Assert.Equal(5, it_Button);
        Assert.True(GoToWorkManager.userControl.getXPos() >= 120f); // the run ended at the company (6 blocks), not at the last prompt
        TestSetup.RunUntil(() => TestSetup.Shows("마왕군 개방!"), 15f); // the intern's first run promotes him
        Assert.Equal(1, SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank); // 사원, whom Main greets at step 1
        // The promotion leaves EXE at 0.
        Assert.Equal(0, SaveData.Instance().getUserDevilkingData().it_UserDevilkingEXE);
        // The tutorial step stays at 1 after the run.
        Assert.Equal(1, SaveData.Instance().getUserData().it_UserTutorialWatch);
    }

    // the combo rank, as the run shows it, rises when the combo gage reaches 5, 15, 30, 50 and 75
    [Fact]
    public void TheComboRankRisesAtItsGageThresholds()
    {
        GoToWorkManager goToWorkManager = Run(Work(0));
        // One rank per call: after the 25th call the combo is 25 and the rank is SS.
        string[] st_Ranks = { "D", "D", "C", "C", "C", "C", "B", "B", "B", "B", "B", "A", "A", "A", "A", "A", "A", "A", "S", "S", "S", "S", "S", "S", "SS" };
        for (int i = 0; i < st_Ranks.Length; i++)
        {
            goToWorkManager.AddCombo(2); // a person or a monster knocked away
            Assert.EndsWith(">" + st_Ranks[i] + "</size>", goToWorkManager.tx_Combo.text);
        }
        Assert.StartsWith("<size=", goToWorkManager.tx_Combo.text);
        Assert.Contains(">25</size><size=50> 콤보", goToWorkManager.tx_Combo.text);
    }

    [Fact]
    public void TheFeverGageStopsAtAHundredAndFeverEmptiesIt()
    {
        GoToWorkManager goToWorkManager = Run(Work(0));
        // 60 is short of the 100 the gage holds.
        goToWorkManager.AddFever(60);
        EngineHost.Frame();
        Assert.True(goToWorkManager.im_FeveGage.fillAmount < 1f);
        // Ignored while the gage is short.
        goToWorkManager.Fever(); // not full yet
        Assert.Equal(Params.UnitState.Normal, GoToWorkManager.userControl.getUserState());

        // 60 + 60 = 120, held at 100, so the gage is full.
        goToWorkManager.AddFever(60);
        EngineHost.Frame();
        Assert.Equal(1f, goToWorkManager.im_FeveGage.fillAmount);
        Assert.True(goToWorkManager.go_FeverFull.activeSelf);
        goToWorkManager.Fever();
        Assert.Equal(Params.UnitState.Fever, GoToWorkManager.userControl.getUserState());
        EngineHost.Frame();
        Assert.Equal(1f, goToWorkManager.im_FeveGage.fillAmount); // now the fever time: 3 s and more with fury
        EngineHost.Run(4f);
        Assert.True(goToWorkManager.im_FeveGage.fillAmount < 0.2f); // emptied, then a few hits on the road
    }

    // one of the prefab's things, made as the game makes it on a road cleared of the run's own people and monsters
    private static T Made<T>(string st_Path, Transform tf_Parent) where T : Component
    {
        // Destroy takes effect at the end of the frame, so the run's own people are gone before
        // the new thing first meets the user.
        for (int i = 0; i < GoToWorkManager.goToWorkManager.tf_Characters.childCount; i++)
            UnityEngine.Object.Destroy(GoToWorkManager.goToWorkManager.tf_Characters.GetChild(i).gameObject);
        // The thing is made under tf_Parent, the same parent the run uses for things of its kind.
        return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(st_Path), tf_Parent)).GetComponent<T>();
    }

    // 3 m ahead of the user in its lane, before anything else on the road meets it
    private static void Ahead(Transform tf_Thing, UserControl userControl)
    {
        // Params.fl_ZPosList gives the z of the user's lane.
        tf_Thing.localPosition = new Vector3(userControl.getXPos() + 3f, tf_Thing.localPosition.y, Params.fl_ZPosList[userControl.getZPos()]);
    }

    [Fact]
    public void EachObstacleEndsTheComboOrNotAsTheCodeSays()
    {
        // a devil king who never dodges, at the full level's long first stage
        JObject jo_User = (JObject)Program.Server.Samples["Loading_v2"].DeepClone();
        // With no dodge, every crash lands.
        Program.Server.Samples["Loading_v2"]["jo_UserDevilkingData"]["it_UserDevilkingAvoid"] = 0;
        Program.Server.Samples["Loading_v2"]["jo_UserDevilkingData"]["it_UserDevilkingAddAvoid"] = 0;
        GoToWorkManager goToWorkManager;
        try { goToWorkManager = Run(Work(0)); }
        finally { Program.Server.Samples["Loading_v2"] = jo_User; }
        UserControl userControl = GoToWorkManager.userControl;
        UnityEngine.Object oj_LineIndicator = Resources.Load("Prefabs/Users/LineIndicator");

        // a person: the user is knocked back and the combo (3 hits: rank C) ends
        for (int i = 0; i < 3; i++) goToWorkManager.AddCombo(2);
        PeopleControl peopleControl = Made<PeopleControl>(Params.st_PeoplePathList[0], goToWorkManager.tf_Characters);
        // The empty callbacks mean the person pays no fever and no combo, so only the crash
        // changes the combo.
        peopleControl.setData(Params.PeopleSort.People, userControl.getZPos(), GoToWorkManager.weatherSort, Params.Stage.SideWalk, it_Fever => { }, () => { });
        peopleControl.setLineIndicator(oj_LineIndicator, goToWorkManager.tf_LineIndicators);
        Ahead(peopleControl.transform, userControl);
        Play(() => peopleControl.isCrash(), 5f);
        Assert.Equal(string.Empty, goToWorkManager.tx_Combo.text);
        Assert.True(userControl.getCurrentSpeed().x < 0);
        Play(() => userControl.getUserState() == Params.UnitState.Normal, 3f);

        // a monster: knocked away, the combo goes on
        MonsterControl monsterControl = Made<MonsterControl>(Params.st_MonsterPathList[0], goToWorkManager.tf_Characters);
        // The monster's callback adds to the combo, as a knocked-away monster does in the run.
        monsterControl.setData(Params.MonsterSort.Hentai, userControl.getZPos(), it_Fever => { }, () => goToWorkManager.AddCombo(2));
        monsterControl.setLineIndicator(oj_LineIndicator, goToWorkManager.tf_LineIndicators);
        Ahead(monsterControl.transform, userControl);
        Play(() => monsterControl.isCrash(), 5f);
        Assert.NotEqual(string.Empty, goToWorkManager.tx_Combo.text);

        // a splashing manhole: the user flies over it, the combo goes on
        ManholeControl manholeControl = Made<ManholeControl>("Prefabs/Items/Manhole", goToWorkManager.tf_Items);
        manholeControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
        // Being off the ground means the user is carried over the manhole.
        Play(() => userControl.transform.localPosition.y > 0f, 5f);
        Assert.NotEqual(string.Empty, goToWorkManager.tx_Combo.text);
        // Waits for the landing before the next manhole.
        Play(() => userControl.getUserState() == Params.UnitState.Normal && userControl.transform.localPosition.y == 0f, 5f);

        // a dry manhole: the user falls and the combo ends
        manholeControl = Made<ManholeControl>("Prefabs/Items/Manhole", goToWorkManager.tf_Items);
        // The sort is set before setData.
        manholeControl.setManholeSort(ManholeControl.ManholeSort.Dry);
        manholeControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
        Play(() => manholeControl.isCrash(), 5f);
        Assert.Equal(string.Empty, goToWorkManager.tx_Combo.text);
        Assert.True(userControl.getCurrentSpeed().x < 0);
        Play(() => userControl.getUserState() == Params.UnitState.Normal, 3f);

        // a rock: the user is stunned till the stun animation ends, and it is no cat
        goToWorkManager.AddCombo(2);
        Ahead(Made<Transform>("Prefabs/Obstacles/Rock", goToWorkManager.tf_Obstacles), userControl);
        // RunUntil is used rather than Play, which would end the stun itself after 1 s.
        TestSetup.RunUntil(() => userControl.getUserState() == Params.UnitState.Stun, 5f);
        Assert.Equal(string.Empty, goToWorkManager.tx_Combo.text);
        EngineHost.Run(1f);
        Assert.Equal(Params.UnitState.Stun, userControl.getUserState());
        userControl.FinishStun(); // the stun animation's event
        Play(() => userControl.getUserState() == Params.UnitState.Normal, 3f);
        Assert.True(GoToWorkManager.bl_Run);
        // Read by reflection from a private field, so renaming the field breaks this test; a rock
        // is no cat, so the count stays 0.
        Assert.Equal(0, typeof(GoToWorkManager).GetField("it_CatCrashCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(goToWorkManager));
    }

    [Fact]
    public void ThreeBonusesOpenTheBonusStageWhereCoinsPayTillItsTimeIsUp()
    {
        GoToWorkManager goToWorkManager = Run(Work(0));
        UserControl userControl = GoToWorkManager.userControl;
        for (int i = 0; i < 3; i++)
        {
            BonusControl bonusControl = Made<BonusControl>("Prefabs/Items/Bonus", goToWorkManager.tf_Items);
            bonusControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
            // A bonus destroys itself when it is picked up.
            Play(() => bonusControl == null, 5f);
        }
        Play(() => userControl.getUserState() == Params.UnitState.Fever, 3f); // the bonus stage: 10 s of fever
        Assert.Contains("UIBonusIn", goToWorkManager.am_UI.triggers);
        Assert.StartsWith("10 ", goToWorkManager.tx_Time.text);
        Play(() => goToWorkManager.tx_BonusMoney.text != string.Empty, 3f);
        Assert.Equal("BONUS 12만원", goToWorkManager.tx_BonusMoney.text); // 1% of the 1,200 만원 pay a coin

        // The second UIBonusIn marks the bonus stage's end.
        Play(() => goToWorkManager.am_UI.triggers.FindAll(st => st == "UIBonusIn").Count == 2, 12f);
        Play(() => GoToWorkManager.bl_Run, 3f); // back in the street where the bonus stage began
        Assert.True(userControl.getXPos() < 40f);
    }
}
