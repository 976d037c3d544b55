/*
 * Returns a character's next line of speech into the first child's Text and plays the bubble
 * animation each call. Each row of the table holds one character's lines, and a line may be split
 * by '&' into parts shown on successive calls. Speach either picks a new random line or, while a
 * multi-part line is pending, shows its next part. The selection state lives in the fields and
 * carries across calls, so continuations must be requested with the same character index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeachControl : MonoBehaviour
{
    /// <summary>
    /// Speach reads row it_ChrIdx + 1, so character index 0 uses the second row.
    /// </summary>
    string[][] st_SpeachList = new string[][]{
        new string[]{

            "오늘 회사 직원이 나에게 문찐이라고 하던데...\r\n그게 무슨 뜻이지?",
            "요즘 자꾸 빈혈이 생기는 것 같다.",
            "인간계의 왕들은 자신들의 이익을 취하기만 바쁘군...",
            "직원들이 나에게 진지충이라고 하던데... 칭찬인가?\r\n훗... 쑥스럽군.",
            "돈이 최고야!\r\n언제나 새롭다!\r\n늘 짜릿해!!",
            "좋아.\r\n오늘도 즐거운 마음으로 출근해 볼까?!",
            "솔직히 지하철 기둥 너무 큰 거 아니냐...",
            "출근길에 왜 낙석이 떨어지는 것이냐?",
            "출근길에 왜 코끼리가 나오는 거냐?",
            "배고프다. 길리안.",
            "으으... 또 빈혈기가...\r\n뮬랑. 빈혈약 좀 가져와라.",
            "비만 오면 맨홀에 물폭포가 생기잖아!\r\n시장 일 안하나?!",
            "마계에는 여러 왕이 있다.\r\n그 중 나와 친한 녀석은 그림자의 왕이려나?",
            "천계 놈들은 인간들이 생각하는 것만큼 착한 놈들이 아니야.",
            "쌀 씻을 땐 어떤 세제를 쓰는 거냐?",
            "회사 가기 싫다..." 
        },
        new string[]{

            "마왕님 피 한 모금만 주세요!",
            "역시 궁극의 피는 마계 로열계급의 피인 것 같아요!",
            "상쾌한 아침의 시작은 따뜻한 카라멜마끼아또에 마왕님의 피 한방울!",
            "네??\r\n부르셨나요 마왕님??",
            "교회가 너무 많아...",
            "오늘 점심은 갈릭파스타?",
            "우리 회사는 직원분들이 참 친절한 것 같아요!",
            "마왕님은 어떤 회사를 만들고 싶으신가요?",
            "므응늠 흔븐믄 프 즘 믁그 흐즈스으.",
            "최대한 '예의바르게' 상대를 제압할 때는 어떻게 해야할까요?",
            "인간들의 회사에선 상사가 재미없는 농담을 해도 웃어줘야 한데요",
            "요즘 출근길에 변태 마족이 늘었어요.",
            "아스마다님께서 퀴즈를 어디서 알아오시는 건가 궁금하던 차...&아스마다 님의 손에 들린 「인싸 되는 법」이라는 책을 봐버렸어요."
        },      
        new string[]{

            "오늘 점심은 평양냉면 어때요?",
            "오늘도 정시 출근입니다!",
            "좋은 사람들과 함께 일한다는 건 참 행복하네요.",
            "하... 출근하기 싫다.",
            "월급날이 언제더라?",
            "회사 야근이 없어서 너무 좋네요.",
            "연봉 좀 더 올려주면 안됩니까?\r\n뭐 지금 연봉이 적다는 건 아니지만...",
            "가끔 높은 곳에 올라가고 싶네요.",
            "으으... 오늘 아침에 일어나는게 너무 힘들었어요.",
            "야근을 안해서 좋지만... 진짜 이래도 되는 겁니까?",
            "흐아... 아침에 출근하기 너무 싫다.\r\n복제 마법 같은 것 좀 알려주면 안됩니까?",
            "마왕씨의 겉옷은 아무리 달려도 떨어지지 않던데 무슨원리인 걸까요?",
            "인간계를 정복하면 뭘 할건데요?",
            "점심은 뭐 먹을까요?",
            "오늘 끝나고 뮬랑씨랑 게임 한 판 해야겠다.",
            "이 회사는 참...\r\n내가 없으면 안돌아 간다니까.",
            "백수 생활이 그립다...",
            "마왕이라면서 왜 이렇게 할 줄 아는게 없는거야..."

        },
        new string[]{

            "난 생선이 싫다...\r\n그 녀석들 눈은 기분 나빠... 마치... 아니다.",
            "마계 놈들 중엔 착한 놈들도 있다는 건 알겠어.\r\n하지만 대부분의 마계 놈들은 쓰레기다.",
            "쥐새끼들이 귀찮게 한다...\r\n내 썩은 냄새를 맡은 모양이다...&양동기 녀석이랑 같이 다녀야 겠다.&이상하게 그 녀석이랑 다니면 주변에 쥐새끼들이 다 도망가더군.",
            "귀찮게 하지 마라.&크윽... 귀찮게 하지 말라고 했다!&한가하냐 마왕?!\r\n출근이나 해라!",
            "난 결벽증이 있다.",
            "저기... 내 다리 좀 찾아줄래?\r\n출근길에 잃어버린 것 같다.",
            "난 악마의 편도, 천사의 편도 아니야.\r\n난 인간의 편이다.",
            "술을 마셔도 이 빌어먹을 저주 때문에 취하지 않아."

        },
        new string[]{

            "마왕님. 출근하실 시간입니다.",
            "오늘 저녁은 미노타우르스 스테이크입니다.",
            "천국 가기 딱 좋은 날씨군요.",
            "오늘 하루도 힘내시기 바랍니다. 마왕님.",
            "비가 오는군...\r\n마왕님 우산을 안챙겨 가신 것 같은데...",
            "이런 마왕님이 또 도시락을 두고 가셨군.",
            "마왕님. 죄송하지만 제가 지금 부엌을 뜰 수 없는 상황이라... 우유 좀 사다주시겠습니까?",
            "오늘 천리마마트 할인이던데...",
            "매너가 사람을 만든다.\r\n좋은 말이죠.",
            "안경 좀 닦아야 겠군요.",
            "우리 마왕님 잘 부탁합니다."
        },
        new string[]
        {
            "빨리 돈을 벌어서 다시 이 몸의 회사를 차리겠네!!",
            "월급날 츄르 한 박스를 구매할 생각이네. 골골골...",
            "흐음~ 오늘 햇살이 좋다냥~!\r\n아... 아니 내가 무슨 소릴...\r\n오늘 햇살이 참 좋군! 껄껄껄.",
            "그만 만져라!!\r\n네 놈따위가... 그... 그래 거기... 골골골...",
            "오늘따라 와인 한 잔이 생각나는군...\r\n같이 츄르에 와인 한 잔 하지 않겠나?",
            "오늘 점심은 뭘 먹어야 하나?"
        },
        new string[]
        {
            "인간들이 쓴 책들 중엔 참 흥미로운 게 많아.\r\n팔만대장경이나 단테의 신곡같은?",
            "오늘 하루종일 일하느라 너무 지쳤어...\r\n뮬랑양을 보고 힐링해야겠어~♪",
            "넌 마왕치곤\r\n너무 착한 것 같아...\r\n마왕이 그래도 돼?",
            "길리안에게 부탁해서 내일 아침은 바베큐 파티를 하는거 어때?",
            "오늘은 햇살이 참 좋네~\r\n뮬랑양에게 산책 나가자고 해야지~♪",
            "어머!\r\n저 목걸이 이쁘네!",
            "인간들은 참 귀엽단 말이야."
        },
        new string[]
        {
            "인간계 정복 준비는 잘 돼가고 있느냐?",
            "얼굴이 많이 상했구나...\r\n바쁘더라도 건강은 챙기거라.",
            "얼굴이 반쪽이 됐구나.\r\n길리안이 잘 챙겨주지 않느냐?",
            "오늘 하루도 고생했다 아가."
        }
    };

    /// <summary>
    /// Index of the last line picked, for whichever character spoke, so the next pick can skip it.
    /// </summary>
    int it_BeforeSpeachIdx = -1;

    /// <summary>
    /// Row index of a multi-part line still being shown, or -1 when the next call should pick a
    /// fresh line.
    /// </summary>
    int it_SelectSpeachIdx = -1;
    /// <summary>
    /// Which '&amp;' part of the pending line is on screen, counted from 0.
    /// </summary>
    int it_ContinueSubSpeachIdx;

    /// <summary>
    /// Counts fresh picks across all characters; continuation calls do not add to it.
    /// </summary>
    int it_SpeachCount;

    public bool Speach(int it_ChrIdx)
    {
        var isEnd = false;

        if (it_SelectSpeachIdx == -1)
        {
            it_SpeachCount += 1;

            var idxList = new System.Collections.ArrayList();

            for (int j = 0; j < st_SpeachList[it_ChrIdx + 1].Length; j++)
            {
                if (j != it_BeforeSpeachIdx)
                {
                    if(it_ChrIdx != (int)Params.ChrSort.Zombie || j != 3)
                    {
                        idxList.Add(j);
                    }
                }
            }
                     
            // With a row of 5 lines and a previous pick of 2, the pool is {0, 1, 3, 4}.
            int r = (int)idxList[Random.Range(0, idxList.Count)];

            // From the Zombie's 20th fresh pick onward, the line held out of the pool is forced
            // instead.
            if(it_ChrIdx == (int)Params.ChrSort.Zombie && it_SpeachCount >= 20)
            {
                r = 3;
            }

            string st_SpeachText = st_SpeachList[it_ChrIdx + 1][r];
            string[] st_SubSpeachs = st_SpeachText.Split('&');

            // Only lines containing '&' enter continuation mode; one-part lines leave
            // it_SelectSpeachIdx at -1.
            if(st_SubSpeachs.Length != 1)
            {
                it_SelectSpeachIdx = r;
                it_ContinueSubSpeachIdx = 0;
            }

            // Both branches write to the Text on child 0 of this object.
            transform.GetChild(0).GetComponent<Text>().text = st_SubSpeachs[0];

            it_BeforeSpeachIdx = r;
        } else
        {
            // The continuation branch splits the stored line again, using the it_ChrIdx passed in
            // on this call.
            it_ContinueSubSpeachIdx += 1;

            var st_SpeachText = st_SpeachList[it_ChrIdx + 1][it_SelectSpeachIdx];
            var st_SubSpeachs = st_SpeachText.Split('&');

            transform.GetChild(0).GetComponent<Text>().text = st_SubSpeachs[it_ContinueSubSpeachIdx];

            // For a 3-part line, the second call shows part 1 and stays pending. The third call
            // shows part 2, where 2 + 1 >= 3, so selection resets.
            if(it_ContinueSubSpeachIdx + 1 >= st_SubSpeachs.Length)
            {
                // Checked before the reset, because the reset clears the index being tested.
                if(it_ChrIdx == (int)Params.ChrSort.Zombie && it_SelectSpeachIdx == 3 && it_ContinueSubSpeachIdx == 2)
                {
                    isEnd = true;
                }

                // The next call goes back to a random pick.
                it_SelectSpeachIdx = -1;
            }
        }
       
        // Triggered on every call, whether a new line was picked or a part was continued.
        GetComponent<Animator>().SetTrigger("SpeachBubbleUp");

        return isEnd;
    }
}
