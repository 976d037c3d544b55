/// <summary>
/// Plain data for one work run: stage settings, the chosen character's stats and an array of other
/// players' data, with getYourData finding one of those players by index. Numeric fields start at
/// zero except where an initializer is given, such as the -1 index fields.
/// </summary>
public class StageData
{
    public string st_SecretKey;

    public int it_GameSort;
    public int it_WeatherSort;
    public long lg_Money;
    public int it_BossSort = -1;
    public int it_Difficulty;
    public int it_UserChrIdx = -1;
    public int it_ComIdx = -1;
    public float fl_StartTime = 60f;
    public float fl_PeopleGap;
    public int it_ConstructionCount;
    public int it_CatCount;
    public int it_TimeMachineCount;
    public float fl_FirstTimeMachinePosX;
    public float fl_TimeMachineGap;
    public int it_UserSkillIdx;
    public int it_UserMaxSpeed;
    public int it_UserAccel;
    public int it_UserMana;
    public int it_UserAvoid;
    public int it_UserFury;
    public int it_UserLucky;
    public int it_UserStrength;
    public int it_UserPower;
    public int it_GetItem;
    public int it_BonusTime = 10;
    public int it_UserTimeMachineCount;
    public int it_MapCount = 25;
    public int[] it_ChrOrderList;
    public int it_ChrOrder;
    public int it_CatchUserChrIdx = -1;

    public YourData[] ja_YourList;

    /// <summary>
    /// Linear search that returns the first entry whose it_YourUserIdx matches, or null when none
    /// does. ja_YourList must be assigned and must not contain null entries before this is called.
    /// </summary>
    public YourData getYourData(int it_UserIdx)
    {
        for(int i = 0; i < ja_YourList.Length; i++)
        {
            if (ja_YourList[i].it_YourUserIdx == it_UserIdx)
                return ja_YourList[i];
        }

        return null;
    }
}

/// <summary>
/// One other player's profile and stats, found by it_YourUserIdx through StageData.getYourData.
/// </summary>
public class YourData
{
    public int it_YourUserIdx;
    public string st_YourDevilkingName = string.Empty;
    public int it_YourDevilkingRank;
    public int it_YourDevilkingFame;
    public int it_YourChrIdx;
    public string st_YourPVEData = string.Empty;
    public int ti_YourSkillIdx;
    public int it_YourMaxSpeed;
    public int it_YourAddMaxSpeed;
    public int it_YourAccel;
    public int it_YourMana;
    public int it_YourAvoid;
    public int it_YourFury;
    public int it_YourStrength;
    public int it_YourSkinIdx;
    public int it_YourDevilRank;
    public double db_YourDevilPoint;
}
