using UnityEngine;

/// <summary>
/// 게임 공통 값: 종류(enum), 리소스 경로, 이름과 설명, 수치 표
/// </summary>
public static class Params
{
    #region Enum
    /// <summary>
    /// 마왕군 (서버 it_ChrIdx). 영입 순서대로 0부터 빈틈없이, 마왕은 -1
    /// </summary>
    public enum ChrSort { Dracula = 0, HumanFriend = 1, Zombie = 2, Butler = 3, Domperignon = 4, Dragon = 5, Asmodeus = 6 }

    /// <summary>
    /// 달리는 유닛 = ChrSort + 1, 0 은 마왕 (Devilking, User 두 이름)
    /// 5, 7 (돔페리뇽, 아스마다) 은 (UserSort)(it_ChrIdx + 1) 로만 쓰임
    /// </summary>
    public enum UserSort { Devilking = 0, User = Devilking, Dracula = 1, HumanFriend = 2, Zombie = 3, Butler = 4, Dragon = 6 }

    /// <summary>
    /// 상점 상품 (서버 it_ShopIdx). 3 은 이름 없는 상품, 8, 9 는 광고 제거, 스킨은 1000 + (it_ChrIdx + 1) * 100 + it_SkinIdx
    /// </summary>
    public enum ShopSort { FatigueRecovery = 0, Reinforce = 1, MemoryInitialize = 2, ComBoost = 4, ComMove = 5, TimeMachineTicket = 6, PVETicket = 7, NameChange = 10 }

    /// <summary>
    /// 마계석 교환 상품 (서버 it_DevilGoldIdx 0 ~ N-1, (Params.Exchange)j 로만 쓰임)
    /// </summary>
    public enum Exchange { }

    /// <summary>
    /// 게임 종류 (서버 it_GameSort). 모험 = Normal (Default, Story, MainStory 는 같은 값)
    /// </summary>
    public enum GameSort { Normal = 0, Default = Normal, Story = Normal, MainStory = Normal, Boss = 1, Versus = 2, AngelCom = 3 }

    /// <summary>
    /// 날씨 (서버 it_WeatherSort). 0 은 맑음
    /// </summary>
    public enum WeatherSort { Rain = 1, Wind = 2 }

    /// <summary>
    /// 구역 분위기
    /// </summary>
    public enum AreaSort { Normal, Hentai, RushHour }

    /// <summary>
    /// 스테이지. 지상 거리는 SideWalk (Normal, Road, Ground, City, Placard 는 같은 값)
    /// </summary>
    public enum Stage { SideWalk, SubWay, FallingRock, Construction, Zoo, Normal = SideWalk, Road = SideWalk, Ground = SideWalk, City = SideWalk, Placard = SideWalk }

    /// <summary>
    /// 행인. 일반 행인 = Human (People, Normal, NormalAdult 는 같은 값), 4 ~ 6 은 동물 (st_AnimalPathList 순서)
    /// </summary>
    public enum PeopleSort { Human = 0, People = Human, Normal = Human, NormalAdult = Human, Bycicle = 1, Bulldozer = 2, Slime = 3, WelshCorgi = 4, Giraffe = 5, Elephant = 6, Aladdin = 7 }

    /// <summary>
    /// 몬스터 (st_MonsterPathList 순서). 도로 0 ~ 1, 지하철 2 ~ 3
    /// </summary>
    public enum MonsterSort { Hentai = 0, Skater = 1, Mosquito = 2 }

    /// <summary>
    /// 유닛 상태
    /// </summary>
    public enum UnitState { Normal, Fever, Invincible, Skill, Stun }

    /// <summary>
    /// 맨홀 (ManholeControl.ManholeSort 와 같은 순서). Up 은 물이 솟아 날아오르는 맨홀
    /// </summary>
    public enum ManholeSort { Dry, Up, Item }

    /// <summary>
    /// 보스 (서버 it_BossSort, 스토리 순서). 마지막은 경쟁전에 나오지 않음
    /// </summary>
    public enum Boss { AbilityBoost, Beelzebub, Poseidon, Guardian, Domperignon, Baal }

    /// <summary>
    /// 투사체 방향
    /// </summary>
    public enum ProjectileDirection { Ally, Enermy }

    /// <summary>
    /// 애니메이터 트리거 (이름 = 트리거 이름)
    /// </summary>
    public enum AnimatorTrigger { None, Run, Stop, Hit, SkillHit, Crash, Stun, Fever, Skill }

    /// <summary>
    /// 버튼 활성화 상태
    /// </summary>
    public enum ButtonActive { ActiveAll, ActiveMoveOnly, InactiveAll, HitRepeat }

    /// <summary>
    /// 부딪힌 것
    /// </summary>
    public enum CrashSort { None, Rock, Cat, Manhole }

    /// <summary>
    /// 경쟁전 기록 동작 ([시간, (int)MoveSort] 로 저장)
    /// </summary>
    public enum MoveSort { MoveUp, MoveDown, Fly, Crash, BigCrash, BossHit, Stun, Fever, MiniFever, Skill0, Skill1, Skill2, Skill3, Skill4, Skill5, Skill6, Skill7, Skill8_0, Skill8_1, Skill9_0, Skill9_1 }

    /// <summary>
    /// 스킬 속도 (EnermyControl.setSkillSpeed 의 값)
    /// </summary>
    public enum SkillSpeed { NotSpeed = 0, RunSpeed = 1, ArroundInfiniteSpeed = 2, NotStrongRunSpeed = 3, AttackSpeed = 4, CurrentSpeed = 5, BaseSpeed = 6 }

    /// <summary>
    /// 세계정복 지역 (서버 it_Area)
    /// </summary>
    public enum RuleTheWorldArea { Asia = 0, Europe = 1, Africa = 2, MiddlEast = 3, NorthAmerica = 4, SouthAmerica = 5, Oceania = 6 }

    /// <summary>
    /// 천사 회사 장애물. 무작위는 앞의 세 가지 중에서
    /// </summary>
    public enum AngelObstacleSort { Normal, Manhole, MiniFever, Fever, Skill }

    /// <summary>
    /// 기기 (it_UserDevice 로 전송)
    /// </summary>
    public enum Device { Android }

    /// <summary>
    /// 소리
    /// </summary>
    public enum AudioClip { Intro, Main, Loading, Play, PVP, Boss, BossBeelzebub, ButtonClick, CoinRain, CountDown, Crash, Fail, Fever, FeverActive, Fly, GageFill, GoToWorkClick, Hit, ItemGet, Jump, LevelUp, PlayOverTime, Purchase, ReinforceFail, ReinforceStart, ReinforceSuccess, Stune, Success, TimeMachineUse, TimeUp, Walk }
    #endregion

    #region Table
    /// <summary>
    /// 레인 Z 위치 (아래 0, 위 2)
    /// </summary>
    public static float[] fl_ZPosList = { 0f, 1.5f, 3f };

    /// <summary>
    /// 레인 표시 Z 위치
    /// </summary>
    public static float[] fl_IndicatorZposList = { -0.3f, 1.2f, 2.7f };

    /// <summary>
    /// 레인 표시 크기
    /// </summary>
    public static float[] fl_IndicatorScaleList = { 1f, 1f, 1f };

    /// <summary>
    /// 공사장 장애물 Z 위치
    /// </summary>
    public static float[] fl_ConstructionObstacleZPosList = { 0.1f, 1.6f, 3.1f };

    /// <summary>
    /// 건물 폭 (st_BuildingPathList, st_PVEBuildingPathList 순서)
    /// </summary>
    public static float[] fl_BuildingSizeList = { 8f, 10f, 12f, 9f, 11f };

    /// <summary>
    /// 보스전 건물 폭 (st_BossBuildingPathList 순서)
    /// </summary>
    public static float[] fl_BossBuildingSizeList = { 8f, 10f, 12f };

    public static string[] st_BuildingPathList = { "Prefabs/Buildings/Building0", "Prefabs/Buildings/Building1", "Prefabs/Buildings/Building2", "Prefabs/Buildings/Building3", "Prefabs/Buildings/Building4" };
    public static string[] st_PVEBuildingPathList = { "Prefabs/Buildings/PVEBuilding0", "Prefabs/Buildings/PVEBuilding1", "Prefabs/Buildings/PVEBuilding2", "Prefabs/Buildings/PVEBuilding3", "Prefabs/Buildings/PVEBuilding4" };
    public static string[] st_BossBuildingPathList = { "Prefabs/Buildings/BossBuilding0", "Prefabs/Buildings/BossBuilding1", "Prefabs/Buildings/BossBuilding2" };
    public static string[] st_CarPathList = { "Prefabs/Cars/Car0", "Prefabs/Cars/Car1", "Prefabs/Cars/Car2" };
    public static string[] st_SmallCarPathList = { "Prefabs/Cars/SmallCar0", "Prefabs/Cars/SmallCar1", "Prefabs/Cars/SmallCar2" };
    public static string[] st_PeoplePathList = { "Prefabs/People/People0", "Prefabs/People/People1", "Prefabs/People/People2" };
    public static string[] st_AnimalPathList = { "Prefabs/People/WelshCorgi", "Prefabs/People/Giraffe", "Prefabs/People/Elephant" };
    public static string[] st_MonsterPathList = { "Prefabs/Monsters/Hentai", "Prefabs/Monsters/Skater", "Prefabs/Monsters/Mosquito", "Prefabs/Monsters/Monster3" };
    public static string[] st_TreePathList = { "Prefabs/Foregrounds/Tree0", "Prefabs/Foregrounds/Tree1" };

    public static string st_ADsControl = "Prefabs/UIs/ADs";
    public static string st_RankingBlankPath = "Images/UIs/RankingChr/Blank";

    /// <summary>
    /// 맨홀에서 튀어오르는 속도 (y)
    /// </summary>
    public static Vector2 v2_ManholeSpeed = new Vector2(0f, 10f);

    /// <summary>
    /// 유저 충돌 박스 (기본, 마왕 변신)
    /// </summary>
    public static Vector3 v3_ColliderInitialCenter = new Vector3(0f, 0.5f, 0f);
    public static Vector3 v3_ColliderInitialSize = new Vector3(0.5f, 1f, 0.5f);
    public static Vector3 v3_ColliderDevilkingTransformCenter = new Vector3(0f, 1f, 0f);
    public static Vector3 v3_ColliderDevilkingTransformSize = new Vector3(1.5f, 2f, 0.5f);

    /// <summary>
    /// 세계정복 지역 크게 보기 위치, 각도, 크기와 지도 위 위치 (RuleTheWorldArea 순서)
    /// </summary>
    public static Vector2[] v2_AreaMapList = { new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f) };
    public static Vector3[] v3_AreaMapAngleList = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f) };
    public static Vector3[] v3_AreaMapScaleList = { new Vector3(2f, 2f, 1f), new Vector3(2f, 2f, 1f), new Vector3(2f, 2f, 1f), new Vector3(2f, 2f, 1f), new Vector3(2f, 2f, 1f), new Vector3(2f, 2f, 1f), new Vector3(2f, 2f, 1f) };
    public static Vector2[] v2_MapAreaList = { new Vector2(250f, 100f), new Vector2(0f, 150f), new Vector2(0f, -50f), new Vector2(120f, 50f), new Vector2(-300f, 120f), new Vector2(-250f, -100f), new Vector2(330f, -120f) };

    /// <summary>
    /// NPC 회사 돈 (마왕 직급 0 ~ 5, 만원)
    /// </summary>
    public static long[] it_NPCMoneyList = { 1000, 3000, 5000, 10000, 30000, 50000 };

    /// <summary>
    /// 인트로 문장
    /// </summary>
    public static string[] st_IntroList =
    {
        "마계를 다스리던 마왕은...",
        "인간계의 회사에 취직했다.",
        "오늘도 마왕은 출근한다!"
    };

    /// <summary>
    /// 세계정복 투자 내역 [투자, 상세 내역]
    /// </summary>
    public static string[][] st_RankingApprovalAddWorkList =
    {
        new string[] { "인간계의 기술력", "기술 연구소에 투자" },
        new string[] { "인간계의 맛집", "맛집 체인에 투자" },
        new string[] { "인간계의 자원", "자원 개발에 투자" },
        new string[] { "인간의 육체", "헬스장에 투자" }
    };

    /// <summary>
    /// 업적 ID (업적 화면 순서)
    /// </summary>
    public static int[] it_AchieveIdxList =
    {
        0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29,
        30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56
    };

    /// <summary>
    /// 업적 달성 수 (업적 ID 순서)
    /// </summary>
    public static int[] it_AchieveCountList =
    {
        30, 2, 1, 1, 1, 1, 1,                                   // 친구, 연동, 협력, 자랑하기, 회사 설립, 매각
        15, 30, 5, 10, 50, 100,                                 // 회사 레벨 15, 30, 레벨 30 회사 수
        10, 30, 50, 100, 300, 500, 1000, 3000, 5000, 10000,     // 출근
        5, 10, 15, 20, 25, 30,                                  // 마왕 명성
        1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10,                       // 세계정복 투자, 최고 순위 단계
        2, 3, 5, 10,                                            // 세계정복 연속 1등
        1, 1, 1, 1, 1, 1,                                       // 경쟁전 등급
        10, 30, 50, 100, 300, 500, 1000                         // 퀴즈
    };
    #endregion

    #region Name
    private static string[] st_ChrNameList = { "드라큘라", "양동기", "진선우", "집사", "돔페리뇽", "드래곤", "아스마다" };

    private static string[] st_DevilkingRankList = { "인턴", "사원", "대리", "과장", "차장", "부장" };

    private static string[] st_ShopNameList = { "피로 회복제", "강화 확률 증가", "강화 초기화", "상품", "회사 부스터", "회사 이전", "타임머신 티켓", "경쟁전 티켓", "광고 제거", "광고 제거", "이름 변경" };

    private static string[] st_DevilkingSkillContentList =
    {
        "초고속 미사일",
        "빙의",
        "블러드 케인 업",
        "질투의 표시",
        "식욕의 표시",
        "탐욕의 표시",
        "물욕의 표시",
        "색욕의 표시",
        "나태의 잠",
        "나태의 마력폭발"
    };

    /// <summary>
    /// 마왕군 특수 버프 ({0} = 버프 수치). 진선우는 세계정복 투자, 드래곤은 회사 갱신 시간
    /// </summary>
    private static string[] st_ChrBuffList =
    {
        "+{0}%",
        "+{0}%",
        "세계정복 투자 +{0}%",
        "+{0}%",
        "+{0}%",
        "회사 갱신 시간 -{0}분",
        "+{0}%"
    };

    /// <summary>
    /// 영입 미션 [마왕군][미션]과 달성 수
    /// </summary>
    private static string[][] st_ChrActiveList =
    {
        new string[] { "마왕 대리 경험치 600 달성", "재산 4000만원 모으기" },
        new string[] { "회사 설립 {0}회", "마왕 명성 {0} 달성", "세계정복 투자 {0}회" },
        new string[] { "마왕 명성 {0} 달성", "오늘 경쟁전 {0}회", "회사 {0}개 보유" },
        new string[] { "마왕 명성 {0} 달성", "오늘 인센티브 {0}회", "레벨 {0} 회사 매각" },
        new string[] { "마왕 명성 {0} 달성", "회사 {0}개 보유", "돔페리뇽 {0}회 이기기" },
        new string[] { "마왕 명성 {0} 달성", "돔페리뇽 경력 {0} 달성", "세계정복 최고 순위 {0}단계" },
        new string[] { "마왕 명성 {0} 달성", "회사 레벨 합계 {0}", "경력 2 이상 무기 {0}개" }
    };

    private static int[][] it_ChrActiveCountList =
    {
        new int[] { 1, 1 },
        new int[] { 1, 3, 1 },
        new int[] { 5, 1, 2 },
        new int[] { 8, 1, 10 },
        new int[] { 11, 3, 1 },
        new int[] { 14, 5, 1 },
        new int[] { 17, 30, 3 }
    };

    /// <summary>
    /// 스킨 마지막 인덱스 (마왕, 마왕군 순서)
    /// </summary>
    private static int[] it_SkinMaxIdxList = { 13, 5, 2, 3, 3, 1, 1, 1 };

    /// <summary>
    /// 강화 수치 [일반, 슈퍼, 하이퍼][최고속도, 가속, 마나, 회피]
    /// </summary>
    private static int[][] it_ReinforceList =
    {
        new int[] { 1, 1, 1, 1 },
        new int[] { 2, 2, 2, 2 },
        new int[] { 4, 4, 4, 4 }
    };

    /// <summary>
    /// 스킬 마나 (마나 최대 1000)
    /// </summary>
    private static int[] it_SkillManaList = { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 };
    #endregion

    #region Method
    /// <summary>
    /// 마왕군 이름 (-1 = 마왕)
    /// </summary>
    public static string getChrName(ChrSort chrSort)
    {
        return (int)chrSort == -1 ? "마왕" : st_ChrNameList[(int)chrSort];
    }

    /// <summary>
    /// 영입 전 설명
    /// </summary>
    public static string getChrBeforeInfo(ChrSort chrSort)
    {
        return "영입 미션을 달성하면 " + getChrName(chrSort) + " 영입!";
    }

    public static string getChrSkillContent(ChrSort chrSort)
    {
        return getChrName(chrSort) + " 스킬";
    }

    public static string getDevilkingSkillContent(int it_SkillIdx)
    {
        return st_DevilkingSkillContentList[it_SkillIdx];
    }

    /// <summary>
    /// 마왕 직급 이름 (-1 = 대표)
    /// </summary>
    public static string getUserDevilkingRank(int it_DevilkingRank)
    {
        return it_DevilkingRank == -1 ? "대표" : st_DevilkingRankList[it_DevilkingRank];
    }

    /// <summary>
    /// 상점 상품 이름 (1000 이상은 스킨)
    /// </summary>
    public static string getShopName(ShopSort shopSort)
    {
        if ((int)shopSort >= 1000)
        {
            return getSkinName(((int)shopSort - 1000) / 100 - 1, (int)shopSort % 100);
        }

        return st_ShopNameList[(int)shopSort];
    }

    public static string getSkinName(int it_ChrIdx, int it_SkinIdx)
    {
        return getChrName((ChrSort)it_ChrIdx) + (it_SkinIdx == 0 ? " 기본" : " 스킨 " + it_SkinIdx);
    }

    /// <summary>
    /// 스킨 마지막 인덱스 (-1 = 마왕)
    /// </summary>
    public static int getSkinMaxIdx(int it_ChrIdx)
    {
        return it_SkinMaxIdxList[it_ChrIdx + 1];
    }

    /// <summary>
    /// 애니메이터 it_ChrSkin 값 (-1 = 마왕)
    /// </summary>
    public static int getSkinIdx(int it_ChrIdx, int it_SkinIdx)
    {
        return (it_ChrIdx + 1) * 100 + it_SkinIdx;
    }

    /// <summary>
    /// 영입 미션 설명 (없으면 null)
    /// </summary>
    public static string[] getChrActiveList(ChrSort chrSort)
    {
        if ((int)chrSort >= st_ChrActiveList.Length)
            return null;

        string[] st_ActiveList = new string[st_ChrActiveList[(int)chrSort].Length];

        for (int i = 0; i < st_ActiveList.Length; i++)
        {
            st_ActiveList[i] = string.Format(st_ChrActiveList[(int)chrSort][i], it_ChrActiveCountList[(int)chrSort][i]);
        }

        return st_ActiveList;
    }

    /// <summary>
    /// 영입 미션 달성 수 (없으면 null)
    /// </summary>
    public static int[] getChrActiveCountList(ChrSort chrSort)
    {
        return (int)chrSort < it_ChrActiveCountList.Length ? it_ChrActiveCountList[(int)chrSort] : null;
    }

    /// <summary>
    /// 특수 버프 수치 (경력 1당 1)
    /// </summary>
    public static int getChrBuffCount(ChrSort chrSort, int it_ChrLevel)
    {
        return it_ChrLevel;
    }

    public static string getChrBuff(ChrSort chrSort, int it_ChrLevel)
    {
        return string.Format(st_ChrBuffList[(int)chrSort], getChrBuffCount(chrSort, it_ChrLevel));
    }

    public static string getChrBuffCom(ChrSort chrSort, int it_ChrLevel)
    {
        return "특수 버프 " + getChrBuff(chrSort, it_ChrLevel);
    }

    /// <summary>
    /// 강화 수치 [강화 종류][능력치] (-1 = 마왕)
    /// </summary>
    public static int[][] getChrReinforce(int it_ChrIdx)
    {
        return it_ReinforceList;
    }

    public static int getSkillMana(int it_SkillIdx)
    {
        return it_SkillManaList[it_SkillIdx];
    }

    public static float getChrSkinPivot(int it_ChrIdx)
    {
        return 0.5f;
    }

    public static float getMainSkinPivot(int it_ChrIdx)
    {
        return 0.5f;
    }

    public static float getPVESkinPivot(int it_ChrIdx)
    {
        return 0.5f;
    }

    /// <summary>
    /// 보상 받지 않은 달성 업적이 있는지
    /// </summary>
    public static bool isAchieveNotif(string st_UserAchieveList)
    {
        System.Collections.ArrayList al_UserAchieveList = new System.Collections.ArrayList();

        if (st_UserAchieveList != string.Empty)
            al_UserAchieveList.AddRange(st_UserAchieveList.Split(','));

        for (int i = 0; i < it_AchieveIdxList.Length; i++)
        {
            if (!al_UserAchieveList.Contains(it_AchieveIdxList[i] + string.Empty) && getAchieveCount(i) >= it_AchieveCountList[it_AchieveIdxList[i]])
                return true;
        }

        return false;
    }

    /// <summary>
    /// 업적 진행 수 (ProfileAchieveControl 과 같은 기준)
    /// </summary>
    private static int getAchieveCount(int i)
    {
        SaveData.UserData userData = SaveData.Instance().getUserData();

        if (i == 0)
            return userData.it_UserFriendCount;
        if (i == 1)
            return (userData.dt_UserFacebookSyncTime != string.Empty ? 1 : 0) + (userData.dt_UserTwitterSyncTime != string.Empty ? 1 : 0);
        if (i == 2)
            return userData.ja_CooperationList == null ? 0 : userData.ja_CooperationList.Length;
        if (i == 3)
            return userData.it_UserFacebookUpload;
        if (i == 4)
            return userData.it_UserTwitterUpload;
        if (i == 5)
            return userData.it_UserComCount;
        if (i == 6)
            return userData.it_UserComSellCount;
        if (i < 9)
            return userData.it_UserComMaxLevel;
        if (i < 13)
            return userData.it_UserComLevel30Count;
        if (i < 23)
            return userData.it_UserComRunCount;
        if (i < 29)
            return userData.jo_UserDevilkingData.it_UserDevilkingFame;
        if (i == 29)
            return userData.it_UserRuleTheWorldCount;
        if (i < 40)
            return userData.it_UserRuleTheWorldMaxRank;
        if (i < 44)
            return userData.it_UserRuleTheWorldWinCount;
        if (i < 50)
            return userData.it_UserDevilRank != -1 && (i - 44) <= userData.it_UserDevilRank ? 1 : 0;

        return userData.it_UserQuizCount;
    }
    #endregion

    #region Path
    /// <summary>
    /// 마왕군 스킨 그림 (-1 = 마왕)
    /// </summary>
    public static string getSkinPath(int it_ChrIdx, int it_SkinIdx)
    {
        return "Images/UIs/Chr/" + it_ChrIdx + "/" + it_SkinIdx;
    }

    /// <summary>
    /// 영입 전 마왕군 그림
    /// </summary>
    public static string getChrPath(ChrSort chrSort)
    {
        return "Images/UIs/ChrYet/" + (int)chrSort;
    }

    public static string getChrIconPath(int it_ChrIdx, int it_SkinIdx)
    {
        return "Images/UIs/CharacterIcons/" + it_ChrIdx + "/" + it_SkinIdx;
    }

    public static string getMiniIconPath(int it_ChrIdx, int it_SkinIdx)
    {
        return "Images/UIs/CharacterMiniIcons/" + it_ChrIdx + "/" + it_SkinIdx;
    }

    public static string getRankingChrPath(int it_ChrIdx, int it_SkinIdx)
    {
        return "Images/UIs/RankingChr/" + it_ChrIdx + "/" + it_SkinIdx;
    }

    /// <summary>
    /// 경쟁 상대 그림 (대표가 아닌 마왕은 직급 그림)
    /// </summary>
    public static string getEnermySkinPath(YourData yourData)
    {
        if (yourData.it_YourChrIdx == -1 && yourData.it_YourDevilkingRank != -1)
            return getDevilkingIconPath(yourData.it_YourDevilkingRank);

        return getChrIconPath(yourData.it_YourChrIdx, yourData.it_YourSkinIdx);
    }

    /// <summary>
    /// 직급별 마왕 그림 (대표 전)
    /// </summary>
    public static string getDevilkingPath(int it_DevilkingRank)
    {
        return "Images/UIs/Devilking/" + it_DevilkingRank;
    }

    public static string getDevilkingIconPath(int it_DevilkingRank)
    {
        return "Images/UIs/DevilkingIcons/" + it_DevilkingRank;
    }

    /// <summary>
    /// 경쟁전 등급 아이콘 (-1 = 없음)
    /// </summary>
    public static string getDevilRankIconPath(int it_DevilRank)
    {
        return "Images/UIs/DevilRank/" + it_DevilRank;
    }

    /// <summary>
    /// 달리는 유닛 애니메이터 (마왕은 -1)
    /// </summary>
    public static string getUserSkinAnimatorPath(UserSort userSort, int it_SkinIdx)
    {
        return "Animators/Chr/" + ((int)userSort - 1) + "/" + it_SkinIdx;
    }

    public static string getUserDevilkingAnimatorPath(int it_DevilkingRank)
    {
        return "Animators/Devilking/" + it_DevilkingRank;
    }

    public static string getSkillPath(int it_SkillIdx, int it_SkinIdx)
    {
        return "Images/UIs/SkillIcons/" + it_SkillIdx + "/" + it_SkinIdx;
    }

    /// <summary>
    /// 무기 그림 (등급 + 능력치 순서 두 자리)
    /// </summary>
    public static string getWeaponPath(int it_WeaponRank, int it_WeaponStatOrder)
    {
        return "Images/UIs/Weapon/" + it_WeaponRank + "" + it_WeaponStatOrder;
    }

    /// <summary>
    /// 재료 그림 (등급 + 종류 두 자리)
    /// </summary>
    public static string getMaterialPath(int it_MaterialSort)
    {
        return "Images/UIs/Material/" + it_MaterialSort / 10 + "" + it_MaterialSort % 10;
    }

    public static string getComPath(int it_ComLevel)
    {
        return "Images/UIs/Com/" + it_ComLevel;
    }

    public static string getShopPath(ShopSort shopSort)
    {
        return "Images/UIs/Shop/" + (int)shopSort;
    }

    /// <summary>
    /// 보상 그림 (보상 종류, 수)
    /// </summary>
    public static string getAchievePath(int it_ItemSort, int it_Count)
    {
        return "Images/UIs/Achieve/" + it_ItemSort + "/" + it_Count;
    }

    public static string getAchieveMedalPath(int it_MedalSort, int it_Index)
    {
        return "Images/UIs/Medal/" + it_MedalSort + "/" + it_Index;
    }

    public static string getWeatherIndicatorPath(WeatherSort weatherSort)
    {
        return "Images/UIs/Weather/" + (int)weatherSort;
    }

    public static string getBossPath(Boss boss)
    {
        return "Prefabs/Bosses/" + boss;
    }

    public static string getBossHPPath(Boss boss)
    {
        return "Images/UIs/BossHP/" + boss;
    }

    public static string getProjectilePath(Boss boss)
    {
        return "Prefabs/Projectiles/Projectile" + boss;
    }

    public static string getAudioClipPath(AudioClip audioClip)
    {
        return "Sounds/" + audioClip;
    }
    #endregion
}
