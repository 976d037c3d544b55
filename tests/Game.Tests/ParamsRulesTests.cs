/*
 * Checks the game rules tied to Params through the SaveData singleton and Speach: skin ownership
 * looked up by character and skin number, the cooperation list kept by company index, and which
 * lines a unit or boss says. Each test first calls TestSetup.FreshGame for a new engine and an
 * empty PlayerPrefs folder. The skin and cooperation tests then load the fixed user JSON through
 * setAllUserData, and that load must come before any lookup.
 */
using System.Linq;
using Xunit;

// The rules of the game's own code that rest on Params: skin ownership by skin shop id, the cooperation list, and
// which lines Speach picks.
public class ParamsRulesTests
{
    // A user as the server sends it: shop items and purchases by server shop idx.
    const string st_UserData = @"{
        ""st_UserId"": ""tester"",
        ""jo_UserDevilkingData"": { ""st_UserDevilkingName"": ""마왕"", ""it_UserDevilkingRank"": -1 },
        ""ja_DataShopList"": [
            { ""it_ShopIdx"": 0, ""it_ShopMoney"": 100, ""it_ShopDevilGold"": 1 },
            { ""it_ShopIdx"": 7, ""it_ShopMoney"": 700, ""it_ShopDevilGold"": 7 },
            { ""it_ShopIdx"": 10, ""it_ShopMoney"": -1, ""it_ShopDevilGold"": 10 },
            { ""it_ShopIdx"": 1001, ""it_ShopMoney"": -1, ""it_ShopDevilGold"": 50 },
            { ""it_ShopIdx"": 1002, ""it_ShopMoney"": -1, ""it_ShopDevilGold"": 60 },
            { ""it_ShopIdx"": 1101, ""it_ShopMoney"": -1, ""it_ShopDevilGold"": 30 }
        ],
        ""ja_UserShopList"": [
            { ""it_ShopIdx"": 1, ""it_ShopCount"": 2 },
            { ""it_ShopIdx"": 7, ""it_ShopCount"": 4 },
            { ""it_ShopIdx"": 1002, ""it_ShopCount"": 1 }
        ]
    }";

    /// <summary>
    /// Resets the game and only then loads st_UserData into the shared SaveData instance, so every
    /// test that uses it starts from the same user.
    /// </summary>
    static SaveData NewUser()
    {
        TestSetup.FreshGame();
        SaveData saveData = SaveData.Instance();
        saveData.setAllUserData(st_UserData);
        return saveData;
    }

    [Fact]
    public void SkinZeroIsOwnedAndOtherSkinsOnceBoughtUnderTheirSkinShopIdx()
    {
        SaveData saveData = NewUser();

        // the devil-king (-1) owns skin 0 and bought skin 2 (shop idx 1002), not skin 1
        Assert.True(saveData.isExistSkin(-1, 0));
        // Shop idx 1001 is in the shop list but not in ja_UserShopList, so being on sale does not
        // make a skin owned.
        Assert.False(saveData.isExistSkin(-1, 1));
        Assert.True(saveData.isExistSkin(-1, 2));
        // getDataSkin returns the shop entry rather than the purchase, so this reads the 60
        // DevilGold price of idx 1002.
        Assert.Equal(60, saveData.getDataSkin(-1, 2).it_ShopDevilGold);
        // Two is skin 0 plus the 1002 purchase, so skin 0 counts as bought even with no purchase
        // entry.
        Assert.Equal(2, saveData.getBoughtSkinCount(-1));

        // Dracula (chr 0) skins are 1100 + skin; the devil-king's purchase is not Dracula's
        Assert.True(saveData.isExistSkin((int)Params.ChrSort.Dracula, 0));
        // Dracula's skin 2 would be idx 1102, which is absent from both lists.
        Assert.False(saveData.isExistSkin((int)Params.ChrSort.Dracula, 2));
        Assert.Equal(1, saveData.getBoughtSkinCount((int)Params.ChrSort.Dracula));

        // buying skin 1 (shop idx 1101) once makes it owned; buying it again keeps a single purchase
        saveData.addSkin(1101);
        // The second buy of the same idx must not add a second purchase.
        saveData.addSkin(1101);
        Assert.True(saveData.isExistSkin((int)Params.ChrSort.Dracula, 1));
        // The count stays at 1 after the repeated addSkin.
        Assert.Equal(1, saveData.getUserShopCount(1101));
        // Two is skin 0 plus the new 1101.
        Assert.Equal(2, saveData.getBoughtSkinCount((int)Params.ChrSort.Dracula));
    }

    [Fact]
    public void CooperationListAddsOnceByCompanyAndRemovesByCompanyOrByName()
    {
        SaveData saveData = NewUser();
        // The user JSON has no cooperation list, so these lookups give null rather than an empty
        // result.
        Assert.Null(saveData.getCooperationList());
        Assert.Null(saveData.getCooperationData(1));

        saveData.addCooperationData(1, "A", 10);
        saveData.addCooperationData(2, "B", 20);
        // Company 1 is already listed, so "C" is dropped instead of replacing "A", and the call
        // returns the unchanged list.
        SaveData.CooperationData[] list = saveData.addCooperationData(1, "C", 30);

        Assert.Equal(new[] { 1, 2 }, list.Select(c => c.it_ComIdx));
        Assert.Equal("A", saveData.getCooperationData(1).st_UserDevilkingName);
        Assert.Equal(20, saveData.getCooperationData("B").it_UserDevilkingFame);
        Assert.Null(saveData.getCooperationData("C"));

        saveData.addCooperationData(3, "C", 30);
        // Each remove returns the list that is left, in its original order.
        Assert.Equal(new[] { 1, 3 }, saveData.removeCooperationData(2).Select(c => c.it_ComIdx));
        Assert.Equal(new[] { 3 }, saveData.removeCooperationData("A").Select(c => c.it_ComIdx));
        // Removing a name that is not listed returns the list unchanged.
        Assert.Equal(new[] { 3 }, saveData.removeCooperationData("nobody").Select(c => c.it_ComIdx));
        // Removing the last entry leaves an empty array, not null.
        Assert.Empty(saveData.removeCooperationData(3));

        // the list the server sends replaces the local one; removing from no list leaves an empty one
        saveData.setCooperationList(@"[{ ""it_ComIdx"": 7, ""st_UserDevilkingName"": ""D"", ""it_UserDevilkingFame"": 1 }]");
        Assert.Equal("D", saveData.getCooperationData(7).st_UserDevilkingName);
        saveData.getUserData().ja_CooperationList = null;
        Assert.Empty(saveData.removeCooperationData(7));
    }

    /// <summary>
    /// A unit in Fever picks one of these lines at random, so the test checks membership rather
    /// than equality.
    /// </summary>
    static readonly string[] st_DevilkingFever = { "비켜 미개한 것들!!", "이 몸이\r\n지각을 해야겠느냐!!", "비키지 않으면\r\n죽이겠다!!" };
    static readonly string[] st_DraculaFever = { "비켜요오오오오옷!!!", "기분 최고다!!!" };
    static readonly string[] st_HumanFriendFever = { "으아아아아!!!", "잠시만요!!!" };
    static readonly string[] st_ButlerFever = { "빛으로 널 심판하리라", "그 분이 보고 계신다" };

    // the running unit of a character is (UserSort)(it_ChrIdx + 1), as UserControl and GoToWorkManager make it
    static Params.UserSort UnitOf(Params.ChrSort chrSort) => (Params.UserSort)((int)chrSort + 1);

    [Fact]
    public void SpeachSpeaksForTheCharacterOfTheRunningUnit()
    {
        TestSetup.FreshGame();
        Speach speach = new Speach();

        // Twenty rounds give the random choice many chances to return a line outside the expected
        // set.
        for (int i = 0; i < 20; i++)
        {
            Assert.Contains(speach.getSpeach(UnitOf(Params.ChrSort.Dracula), Params.UnitState.Fever), st_DraculaFever);
            Assert.Contains(speach.getSpeach(UnitOf(Params.ChrSort.HumanFriend), Params.UnitState.Fever), st_HumanFriendFever);
            Assert.Contains(speach.getSpeach(UnitOf(Params.ChrSort.Butler), Params.UnitState.Fever), st_ButlerFever);
            // The devil-king is passed as its own UserSort, without the +1 mapping.
            Assert.Contains(speach.getSpeach(Params.UserSort.Devilking, Params.UnitState.Fever), st_DevilkingFever);
        }
        // A character with a single Fever line always gets exactly that line.
        Assert.Equal("마왕 자식\r\n이런 일을 시키다니", speach.getSpeach(UnitOf(Params.ChrSort.Zombie), Params.UnitState.Fever));
        // Invincible has its own line, separate from Fever.
        Assert.Equal("인간 건들지 말랬지!!!", speach.getSpeach(UnitOf(Params.ChrSort.Dragon), Params.UnitState.Invincible));

        // characters with no lines say nothing
        Assert.Equal(string.Empty, speach.getSpeach(UnitOf(Params.ChrSort.Domperignon), Params.UnitState.Normal));
        // Even Fever gives nothing for a character with no lines.
        Assert.Equal(string.Empty, speach.getSpeach(UnitOf(Params.ChrSort.Asmodeus), Params.UnitState.Fever));
    }

    [Fact]
    public void BossesBeforeTheCeoShoutTheSuperiorsLinesAndTheFirstLineOnlyAtTheStart()
    {
        TestSetup.FreshGame();
        Speach speach = new Speach();
        // Lines a pre-CEO boss may say after the start of the fight.
        string[] st_Superior = { "이것들 정리해 와!!!", "너까짓게??", "이거나 받아랏", "넌 지각이야", "꿈도 꾸지마!!!" };

        foreach (Params.Boss boss in new[] { Params.Boss.Baal, Params.Boss.Beelzebub, Params.Boss.Poseidon, Params.Boss.Guardian })
        {
            // With true (the start), every boss listed says the same fixed opening line.
            Assert.Equal("너가 승진을\r\n하겠다고???", speach.getSpeach(boss, true));
            // With false, the line is drawn from st_Superior.
            Assert.Contains(speach.getSpeach(boss, false), st_Superior);
        }
        // Bosses outside the superior group get an empty string whether or not it is the start.
        Assert.Equal(string.Empty, speach.getSpeach(Params.Boss.Domperignon, true));
        Assert.Equal(string.Empty, speach.getSpeach(Params.Boss.AbilityBoost, false));
    }
}
