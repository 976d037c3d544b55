using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The run scene (GoToWork) from the StageData that Main, PrepareToWork or PrepareToPVE hand it to its posted result.
public class GoToWorkTests
{
    public GoToWorkTests()
    {
        TestSetup.FreshGame();
        TestSetup.Server();
        Program.Register(); // the scenes and what the prefabs hold, as the host registers them
        UnityEngine.Random.InitState(7); // the same people, monsters and stages on every run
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

    // the sample user, then the scene with the StageData made from that reply's fields (as the scene before makes it)
    private static GoToWorkManager Load(string st_Reply, Action<StageData> edit = null)
    {
        SaveData.Instance().setAllUserData(Reply("Loading_v2")["Data"].ToString());
        StageData stageData = JsonConvert.DeserializeObject<StageData>(Reply(st_Reply)["Data"].ToString());
        if (edit != null) edit(stageData);
        SceneTransport.Initialize();
        SceneTransport.setObject("StageData", stageData);
        SceneManager.LoadScene("GoToWork");
        EngineHost.Frame();
        return GoToWorkManager.goToWorkManager;
    }

    // loading, the stage level and the countdown, until the player runs
    private static GoToWorkManager Run(string st_Reply, Action<StageData> edit = null)
    {
        GoToWorkManager goToWorkManager = Load(st_Reply, edit);
        TestSetup.RunUntil(() => GoToWorkManager.bl_Run, 15f);
        return goToWorkManager;
    }

    // runs the game as the player plays it until the condition holds: a dialog that shows is skipped
    private static void Play(Func<bool> condition, float fl_Seconds = 60f)
    {
        for (float fl_Time = 0f; fl_Time < fl_Seconds && !condition(); fl_Time += 0.02f)
        {
            DialogControl dialogControl = UnityEngine.Object.FindObjectOfType<DialogControl>();
            if (dialogControl != null && dialogControl.go_Skip.activeSelf)
                dialogControl.OnClickSkip();
            EngineHost.Frame();
        }
        Assert.True(condition());
    }

    // the animation events of the next-stage curtain: the stage is made behind it, the run goes on when it opens
    private static void NextStage(GoToWorkManager goToWorkManager)
    {
        int it_In = goToWorkManager.am_NextStage.triggers.FindAll(st => st == "NextStageIn").Count;
        int it_Out = goToWorkManager.am_NextStage.triggers.FindAll(st => st == "NextStageOut").Count;
        Play(() => goToWorkManager.am_NextStage.triggers.FindAll(st => st == "NextStageIn").Count > it_In);
        goToWorkManager.am_NextStage.GetComponent<NextStageControl>().CallMakeStage();
        TestSetup.RunUntil(() => goToWorkManager.am_NextStage.triggers.FindAll(st => st == "NextStageOut").Count > it_Out);
        goToWorkManager.am_NextStage.GetComponent<NextStageControl>().CallStartRun();
    }

    [Fact]
    public void TheRunStartsFromTheStageDataOfTheGoToWorkReply()
    {
        GoToWorkManager goToWorkManager = Load("GoToWork");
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

    [Fact]
    public void ThreeStagesRunToThePostedResultThenTheBoxesOpenAndMainLoads()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork", stageData => { stageData.it_MapCount = 3; stageData.fl_StartTime = 120f; }); // time for the crashes on the way
        NextStage(goToWorkManager);
        NextStage(goToWorkManager);
        Play(() => goToWorkManager.tx_Result.text == "출근 성공"); // the end of the third stage posts GoToWorkResult_v2

        Assert.Contains("</size> 랭크 <size=80>", goToWorkManager.tf_ResultNew.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(TestSetup.Shows("총 월급 1,500 만원"));
        Assert.True(TestSetup.Shows("회사 성장 1.20%"));
        EngineHost.Run(10f); // the buffs add up: combo, careers, special buffs, cooperation
        Assert.True(TestSetup.Shows("총 월급 <color=#FFDDAC>1,771 만원</color>"));
        Assert.Equal(127000, SaveData.Instance().getUserData().lg_UserMoney);

        goToWorkManager.OnClickOK();
        EngineHost.Run(1f);
        Assert.Equal(2, goToWorkManager.tf_BoxList.GetChild(0).childCount);
        goToWorkManager.OnClickBoxAllOpen();
        EngineHost.Run(3f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WhenTheTimeIsUpAnAdTimeMachineGivesTenSecondsMoreInTheWind()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork", stageData => { stageData.fl_StartTime = 5f; stageData.it_WeatherSort = 2; });
        Assert.True(GoToWorkManager.fl_WindSpeed != 0);
        Play(() => UnityEngine.Object.FindObjectOfType<PopupControl>() != null, 10f);
        PopupControl popupControl = UnityEngine.Object.FindObjectOfType<PopupControl>();
        Assert.Equal("광고를 보고 타임머신을 작동시킬까요?", popupControl.tx_Content.text);
        Assert.False(GoToWorkManager.bl_Run);

        popupControl.OnClickAction(); // the ad is watched to the end
        EngineHost.Run(0.5f);
        Assert.True(GoToWorkManager.bl_Run);
        Assert.StartsWith("9 ", goToWorkManager.tx_Time.text);
        Play(() => goToWorkManager.tx_Result.text == "출근 성공", 12f); // time is up again: no second machine
    }

    [Fact]
    public void APVERaceReplaysTheOpponentsMovesThenShowsThePlacing()
    {
        GoToWorkManager goToWorkManager = Run("GoToPVE", stageData => stageData.fl_StartTime = 5f);
        EnermyControl enermyControl = UnityEngine.Object.FindObjectOfType<EnermyControl>();
        Assert.Equal(1, enermyControl.getZPos());
        EngineHost.Run(1f);
        Assert.Equal(2, enermyControl.getZPos()); // 벨제붑 moved up at 0.5 s of the race
        Assert.True(enermyControl.getXPos() > 0);

        Play(() => goToWorkManager.tx_GameName.text == "경쟁 결과", 10f); // time is up: GoToPVEResult
        Assert.True(TestSetup.Shows("벨제붑 / <size=25>790.250m</size>"));
        Assert.True(TestSetup.Shows("2등 상금 <color=#B60400FF>2,400 만원</color>"));
        Assert.Equal(1560.0, SaveData.Instance().getUserData().db_UserDevilPoint);
    }

    [Fact]
    public void TheBossStageIsWonByRunningIntoTheBossTillItsHPIsGone()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork", stageData =>
        {
            stageData.it_GameSort = 1;
            stageData.it_BossSort = (int)Params.Boss.Beelzebub;
            stageData.it_MapCount = 3;
        });
        BeelzebubControl beelzebubControl = UnityEngine.Object.FindObjectOfType<BeelzebubControl>();
        Assert.True(beelzebubControl == null); // the boss waits, hidden, for the third stage
        NextStage(goToWorkManager);
        NextStage(goToWorkManager);
        Assert.Contains("CameraBossZoomIn", goToWorkManager.GetComponent<Animator>().triggers);
        beelzebubControl = UnityEngine.Object.FindObjectOfType<BeelzebubControl>();
        Assert.Equal(5, beelzebubControl.getBossHP());

        goToWorkManager.BossGroundShow(); // the camera animation's events
        goToWorkManager.BossSpeach();
        goToWorkManager.BossRun();
        Play(() => goToWorkManager.tx_Result.text == "출근 성공", 20f);
        Assert.Equal(0, beelzebubControl.getBossHP()); // one hit of power 111
    }

    [Fact]
    public void TheTutorialRunTeachesEachButtonThenPostsItsResult()
    {
        GoToWorkManager goToWorkManager = Load("GoToWork", stageData =>
        {
            stageData.it_MapCount = 6;
            stageData.fl_StartTime = 600f;
            SaveData.Instance().getUserData().it_UserTutorialWatch = 1;
        });
        // each dialog ends with a block over the screen but for the button it teaches
        Action skill = () =>
        {
            goToWorkManager.Skill();
            EngineHost.Run(0.5f);
            GoToWorkManager.userControl.FinishSkill(); // the skill animation's event
        };
        Action[] buttons = { goToWorkManager.OnClickBlockButton, goToWorkManager.OnClickMoveUp, goToWorkManager.OnClickMoveDown, skill, goToWorkManager.Fever };
        int it_Button = 0;
        bool bl_Dialog = false;
        Play(() =>
        {
            if (UnityEngine.Object.FindObjectOfType<DialogControl>() != null)
                bl_Dialog = true;
            else if (bl_Dialog && goToWorkManager.tf_Block.gameObject.activeSelf && it_Button < buttons.Length)
            {
                buttons[it_Button++]();
                bl_Dialog = false;
            }
            return goToWorkManager.tx_Result.text == "출근 성공";
        }, 120f);
        Assert.Equal(5, it_Button);
        Assert.True(GoToWorkManager.userControl.getXPos() >= 120f); // the run ended at the company (6 blocks), not at the last prompt
        Assert.Equal(17, SaveData.Instance().getUserData().it_UserTutorialWatch);
    }

    [Fact]
    public void InTheAngelCompanyAnObstacleEndsOneCharactersRunAndTheLastOneGoesBackToMain()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork", stageData =>
        {
            stageData.it_GameSort = 3;
            stageData.it_ChrOrderList = new[] { -1, 0 }; // the devilking, then Dracula
            stageData.it_ConstructionCount = 0;
            stageData.it_CatCount = 0;
        });
        Assert.Equal("천족의 회사 1층", goToWorkManager.tx_StageLevel.text);
        Assert.Equal("데빌킹", goToWorkManager.tx_Name.text);
        Play(() => goToWorkManager.tx_Name.text != "데빌킹");
        Assert.Equal(Params.getChrName(Params.ChrSort.Dracula), goToWorkManager.tx_Name.text);
        Play(() => SceneManager.GetActiveScene().name == "Main");
    }

    // the combo rank, as the run shows it, rises when the combo gage reaches 5, 15, 30, 50 and 75
    [Fact]
    public void TheComboRankRisesAtItsGageThresholds()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork");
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
        GoToWorkManager goToWorkManager = Run("GoToWork");
        goToWorkManager.AddFever(60);
        EngineHost.Frame();
        Assert.True(goToWorkManager.im_FeveGage.fillAmount < 1f);
        goToWorkManager.Fever(); // not full yet
        Assert.Equal(Params.UnitState.Normal, GoToWorkManager.userControl.getUserState());

        goToWorkManager.AddFever(60);
        EngineHost.Frame();
        Assert.Equal(1f, goToWorkManager.im_FeveGage.fillAmount);
        Assert.True(goToWorkManager.go_FeverFull.activeSelf);
        goToWorkManager.Fever();
        Assert.Equal(Params.UnitState.Fever, GoToWorkManager.userControl.getUserState());
        EngineHost.Frame();
        Assert.Equal(1f, goToWorkManager.im_FeveGage.fillAmount); // now the fever time: 3 s and more with fury
        EngineHost.Run(4f);
        Assert.Equal(0f, goToWorkManager.im_FeveGage.fillAmount);
    }

    // one of the prefab's things, made as the game makes it on a road cleared of the run's own people and monsters
    private static T Made<T>(string st_Path, Transform tf_Parent) where T : Component
    {
        for (int i = 0; i < GoToWorkManager.goToWorkManager.tf_Characters.childCount; i++)
            UnityEngine.Object.Destroy(GoToWorkManager.goToWorkManager.tf_Characters.GetChild(i).gameObject);
        return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(st_Path), tf_Parent)).GetComponent<T>();
    }

    [Fact]
    public void EachObstacleEndsTheComboOrNotAsTheCodeSays()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork", stageData => { stageData.it_UserAvoid = 0; stageData.it_MapCount = 100; });
        UserControl userControl = GoToWorkManager.userControl;
        UnityEngine.Object oj_LineIndicator = Resources.Load("Prefabs/Users/LineIndicator");

        // a person: the user is knocked back and the combo (3 hits: rank C) ends
        for (int i = 0; i < 3; i++) goToWorkManager.AddCombo(2);
        PeopleControl peopleControl = Made<PeopleControl>(Params.st_PeoplePathList[0], goToWorkManager.tf_Characters);
        peopleControl.setData(Params.PeopleSort.People, userControl.getZPos(), GoToWorkManager.weatherSort, Params.Stage.SideWalk, it_Fever => { }, () => { });
        peopleControl.setLineIndicator(oj_LineIndicator, goToWorkManager.tf_LineIndicators);
        Play(() => peopleControl.isCrash(), 5f);
        Assert.Equal(string.Empty, goToWorkManager.tx_Combo.text);
        Assert.True(userControl.getCurrentSpeed().x < 0);
        Play(() => userControl.getUserState() == Params.UnitState.Normal, 3f);

        // a monster: knocked away, the combo goes on
        MonsterControl monsterControl = Made<MonsterControl>(Params.st_MonsterPathList[0], goToWorkManager.tf_Characters);
        monsterControl.setData(Params.MonsterSort.Hentai, userControl.getZPos(), it_Fever => { }, () => goToWorkManager.AddCombo(2));
        monsterControl.setLineIndicator(oj_LineIndicator, goToWorkManager.tf_LineIndicators);
        Play(() => monsterControl.isCrash(), 5f);
        Assert.NotEqual(string.Empty, goToWorkManager.tx_Combo.text);

        // a splashing manhole: the user flies over it, the combo goes on
        ManholeControl manholeControl = Made<ManholeControl>("Prefabs/Items/Manhole", goToWorkManager.tf_Items);
        manholeControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
        Play(() => userControl.transform.localPosition.y > 0f, 5f);
        Assert.NotEqual(string.Empty, goToWorkManager.tx_Combo.text);
        Play(() => userControl.getUserState() == Params.UnitState.Normal && userControl.transform.localPosition.y == 0f, 5f);

        // a dry manhole: the user falls and the combo ends
        manholeControl = Made<ManholeControl>("Prefabs/Items/Manhole", goToWorkManager.tf_Items);
        manholeControl.setManholeSort(ManholeControl.ManholeSort.Dry);
        manholeControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
        Play(() => manholeControl.isCrash(), 5f);
        Assert.Equal(string.Empty, goToWorkManager.tx_Combo.text);
        Assert.True(userControl.getCurrentSpeed().x < 0);
        Play(() => userControl.getUserState() == Params.UnitState.Normal, 3f);

        // a falling rock: the combo ends and the user is stunned till the stun animation ends
        goToWorkManager.AddCombo(2);
        FallingRockControl fallingRockControl = Made<FallingRockControl>("Prefabs/Obstacles/FallingRock", goToWorkManager.tf_Obstacles);
        fallingRockControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
        Play(() => userControl.getUserState() == Params.UnitState.Stun, 5f);
        Assert.Equal(string.Empty, goToWorkManager.tx_Combo.text);
        EngineHost.Run(1f);
        Assert.Equal(Params.UnitState.Stun, userControl.getUserState());
        userControl.FinishStun(); // the stun animation's event
        Play(() => userControl.getUserState() == Params.UnitState.Normal, 3f);
        Assert.True(GoToWorkManager.bl_Run);
    }

    [Fact]
    public void ThreeBonusesOpenTheBonusStageWhereCoinsPayTillItsTimeIsUp()
    {
        GoToWorkManager goToWorkManager = Run("GoToWork", stageData => stageData.it_MapCount = 100);
        UserControl userControl = GoToWorkManager.userControl;
        for (int i = 0; i < 3; i++)
        {
            BonusControl bonusControl = Made<BonusControl>("Prefabs/Items/Bonus", goToWorkManager.tf_Items);
            bonusControl.setData(userControl.getXPos() + 3f, userControl.getZPos());
            Play(() => bonusControl == null, 5f);
        }
        Play(() => userControl.getUserState() == Params.UnitState.Fever, 3f); // the bonus stage: 10 s of fever
        Assert.Contains("UIBonusIn", goToWorkManager.am_UI.triggers);
        Assert.StartsWith("10 ", goToWorkManager.tx_Time.text);
        Play(() => goToWorkManager.tx_BonusMoney.text != string.Empty, 3f);
        Assert.Equal("BONUS 15만원", goToWorkManager.tx_BonusMoney.text);

        Play(() => goToWorkManager.am_UI.triggers.FindAll(st => st == "UIBonusIn").Count == 2, 12f);
        Play(() => GoToWorkManager.bl_Run, 3f); // back in the street where the bonus stage began
        Assert.True(userControl.getXPos() < 20f);
    }
}
