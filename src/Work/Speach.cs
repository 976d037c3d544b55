/*
 * Picks a random line of speech-bubble text for a playable character or a boss. The first
 * getSpeach overload chooses a list by character sort, using the Normal list only for
 * UnitState.Normal and the Fever list for every other state. The second overload returns one
 * shared opening line, or a random taunt, for each of the four listed bosses. An unmatched sort or
 * boss yields an empty string. The \r\n sequences inside the strings break the bubble text onto
 * separate lines.
 */
using UnityEngine;

public class Speach
{
    /// <summary>
    /// Lists are indexed with the integer form of Random.Range(0, Length), which excludes the upper
    /// bound. For this 21-entry list that gives indices 0 through 20, so every line, including the
    /// last, can appear.
    /// </summary>
    private string[] st_DevilkingNormalSpeachList = new string[]
    {
        "아오... 지각이네",
        "비켜 인간~!",
        "택시를 타야하나?",
        "지금 몇시지??",
        "부장놈...\r\n어제 보낸 보낸 기획서는\r\n읽어봤을라나..",
        "이번에도 승진 못하면\r\n어떡하지 ㄷㄷ",
        "마왕 친구들\r\n보고싶다",
        "이번에 월급받으면\r\n아버님 내복 하나\r\n사드려야지",
        "출근길은 항상\r\n왜 이 모양이야ㅡㅡ",
        "나 마왕인데...",
        "회사 때려치울까??",
        "오늘도 지각하면\r\n벌금이 ㅠㅜ",
        "다 어딘가로\r\n사라졌으면 좋겠다",
        "지하철 시간\r\n다 되가는데!!",
        "아슬아슬하네",
        "비켜 비켜 !!!",
        "궁시렁 궁시렁...",
        "오늘 따라 사람이 많네",
        "빌어 먹을 세상",
        "으... 황사",
        "내가 이 회사 사장되면\r\n자율근무제로 바꿀거야"
    };

    /// <summary>
    /// Used whenever the Devilking's state is anything other than Normal.
    /// </summary>
    private string[] st_DevilkingFeverSpeachList = new string[]
    {
        "비켜 미개한 것들!!",
        "이 몸이\r\n지각을 해야겠느냐!!",
        "비키지 않으면\r\n죽이겠다!!"
    };

    private string[] st_DraculaNormalSpeachList = new string[]
    {
        "잠시만요...",
        "지... 지나가겠습니다!",
        "수혈팩도 다 떨어져가네...",
        "(피가 맛있어 보이는 분이다)",
        "교회가 너무 많아",
        "오늘 점심은 갈릭파스타?",
        "으잉 ㅜㅜ",
        "관이 무거워 ㅜ"
    };

    private string[] st_DraculaFeverSpeachList = new string[]
    {
        "비켜요오오오오옷!!!",
        "기분 최고다!!!"
    };

    private string[] st_HumanFriendNormalSpeachList = new string[]
    {
        "인간계에 마물들이 너무 많잖나?",
        "비켜주세요!",
        "마왕이라면서 왜 이렇게 할 수 있는게 없는거야...",
        "오늘 끝나고 뮬랑씨랑 게임 한 판 해야겠다",
        "아이구 몸살 나겠다",
        "으아 커피가 너무 뜨거워!",
        "백수 생활이 그립다",
        "이 회사는 참...\r\n내가 없으면 안돌아 간다니까"
    };

    /// <summary>
    /// With two entries, fever speech picks either line with equal chance.
    /// </summary>
    private string[] st_HumanFriendFeverSpeachList = new string[]
    {
        "으아아아아!!!",
        "잠시만요!!!"
    };

    private string[] st_ButlerNormalSpeachList = new string[]
    {
        "거기 신사분\r\n잠시만 비켜주시겠어요?",
        "주인님...\r\n야채도 드셔야 할텐데...",
        "내가 가스 불\r\n끄고 나왔었나??",
        "천리마 마트\r\n할인이던데",
        "잘 좀 컨트롤 해보세요",
        "오늘은 날씨가\r\n너무 좋네요~",
        "안경 좀 닦아야 겠어요",
        "우리 마왕님\r\n잘 부탁합니다",
        "매너가 사람을 만든다\r\n좋은 말이죠"
    };

    private string[] st_ButlerFeverSpeachList = new string[]
    {
        "빛으로 널 심판하리라",
        "그 분이 보고 계신다"
    };

    private string[] st_ZombieNormalSpeachList = new string[]
    {
        "...",
        "하...",
        "생선은 싫다",
        "비켜",
        "더워",
        "(다시 인간이 되고 싶어)",
        "팔이 아프다",
        "...귀찮아..."
    };

    /// <summary>
    /// This list has only one entry, so Zombie fever speech is always this line; the Dragon fever
    /// list behaves the same way.
    /// </summary>
    private string[] st_ZombieFeverSpeachList = new string[]
    {
        "마왕 자식\r\n이런 일을 시키다니"
    };

    private string[] st_DragonNormalSpeachList = new string[]
    {
        "미천한 마계 것들",
        "내가 마왕 따위와\r\n일을 하다니",
        "귀여운 인간들",
        "어머!\r\n저 목걸이 이쁘네",
        "인간들은 건들지 마",
        "어이!!\r\n거기 변태 돼지!"
    };

    private string[] st_DragonFeverSpeachList = new string[]
    {
        "인간 건들지 말랬지!!!"
    };

    /// <summary>
    /// Returned for every listed boss when the opening line is requested.
    /// </summary>
    private string st_SuperiorInitalSpeach = "너가 승진을\r\n하겠다고???";

    /// <summary>
    /// Shared by all four bosses for every line after the opening one.
    /// </summary>
    private string[] st_SuperiorSpeachList = new string[]
    {
        "이것들 정리해 와!!!",
        "너까짓게??",
        "이거나 받아랏",
        "넌 지각이야",
        "꿈도 꾸지마!!!"
    };

    /// <summary>
    /// Returns a random line for the given character sort and state. UserSort values without a
    /// branch here return string.Empty, not null.
    /// </summary>
    public string getSpeach(Params.UserSort userSort, Params.UnitState unitState)
    {
        string st_Speach = string.Empty;

        if(userSort == Params.UserSort.Devilking)
        {
            if(unitState == Params.UnitState.Normal)
            {
                // Each call picks uniformly and independently, so consecutive calls can repeat the
                // same line.
                st_Speach = st_DevilkingNormalSpeachList[Random.Range(0, st_DevilkingNormalSpeachList.Length)];
            }
            else
            {
                st_Speach = st_DevilkingFeverSpeachList[Random.Range(0, st_DevilkingFeverSpeachList.Length)];
            }
        }
        else if(userSort== Params.UserSort.Dracula)
        {
            if (unitState == Params.UnitState.Normal)
            {
                st_Speach = st_DraculaNormalSpeachList[Random.Range(0, st_DraculaNormalSpeachList.Length)];
            }
            else
            {
                st_Speach = st_DraculaFeverSpeachList[Random.Range(0, st_DraculaFeverSpeachList.Length)];
            }
        }
        else if(userSort == Params.UserSort.HumanFriend)
        {
            if (unitState == Params.UnitState.Normal)
            {
                st_Speach = st_HumanFriendNormalSpeachList[Random.Range(0, st_HumanFriendNormalSpeachList.Length)];
            }
            else
            {
                st_Speach = st_HumanFriendFeverSpeachList[Random.Range(0, st_HumanFriendFeverSpeachList.Length)];
            }
        }
        else if(userSort == Params.UserSort.Zombie)
        {
            if (unitState == Params.UnitState.Normal)
            {
                st_Speach = st_ZombieNormalSpeachList[Random.Range(0, st_ZombieNormalSpeachList.Length)];
            }
            else
            {
                st_Speach = st_ZombieFeverSpeachList[Random.Range(0, st_ZombieFeverSpeachList.Length)];
            }
        }
        else if(userSort == Params.UserSort.Butler)
        {
            if (unitState == Params.UnitState.Normal)
            {
                st_Speach = st_ButlerNormalSpeachList[Random.Range(0, st_ButlerNormalSpeachList.Length)];
            }
            else
            {
                st_Speach = st_ButlerFeverSpeachList[Random.Range(0, st_ButlerFeverSpeachList.Length)];
            }
        }
        else if(userSort == Params.UserSort.Dragon)
        {
            if (unitState == Params.UnitState.Normal)
            {
                st_Speach = st_DragonNormalSpeachList[Random.Range(0, st_DragonNormalSpeachList.Length)];
            }
            else
            {
                st_Speach = st_DragonFeverSpeachList[Random.Range(0, st_DragonFeverSpeachList.Length)];
            }
        }

        return st_Speach;
    }

    /// <summary>
    /// Returns the opening line when bl_Initlal is true and a random taunt otherwise. Baal,
    /// Beelzebub, Poseidon and Guardian get identical results, and any other boss value returns
    /// string.Empty.
    /// </summary>
    public string getSpeach(Params.Boss boss, bool bl_Initlal)
    {
        string st_Speach = string.Empty;

        if(boss == Params.Boss.Baal)
        {
            if (bl_Initlal)
            {
                st_Speach = st_SuperiorInitalSpeach;
            }
            else
            {
                st_Speach = st_SuperiorSpeachList[Random.Range(0, st_SuperiorSpeachList.Length)];
            }
        }
        else if(boss == Params.Boss.Beelzebub)
        {
            if (bl_Initlal)
            {
                st_Speach = st_SuperiorInitalSpeach;
            }
            else
            {
                st_Speach = st_SuperiorSpeachList[Random.Range(0, st_SuperiorSpeachList.Length)];
            }
        }
        else if(boss == Params.Boss.Poseidon)
        {
            if (bl_Initlal)
            {
                st_Speach = st_SuperiorInitalSpeach;
            }
            else
            {
                st_Speach = st_SuperiorSpeachList[Random.Range(0, st_SuperiorSpeachList.Length)];
            }
        }
        else if (boss == Params.Boss.Guardian)
        {
            if (bl_Initlal)
            {
                st_Speach = st_SuperiorInitalSpeach;
            }
            else
            {
                st_Speach = st_SuperiorSpeachList[Random.Range(0, st_SuperiorSpeachList.Length)];
            }
        }

        return st_Speach;
    }
}
