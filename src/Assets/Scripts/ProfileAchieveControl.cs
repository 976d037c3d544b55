/*
 * Fills a profile achievement panel from saved user data. For each entry in st_AchieveList,
 * setData picks a medal sprite and a progress value, shows the value against the threshold in
 * Params.it_AchieveCountList, shows up to two reward slots from it_AchieveRewardList, and sets the
 * claim button's state. The titles, the reward table and the children of tf_Content are all
 * matched by the same index i, so the three must stay in the same order and length. Claimed
 * achievements come from the comma-separated saved list; a reachable, unclaimed one gets a button
 * listener that posts its achievement index through WWWHelper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchieveControl : MonoBehaviour {

    /// <summary>
    /// Parent of the achievement rows; setData reads its children by index, so it must hold at
    /// least one row per title.
    /// </summary>
    public Transform tf_Content;

    /// <summary>
    /// Assigned in setData and used later inside the claim button listeners to play the click
    /// sound.
    /// </summary>
    private AudioControl audioControl;

    /// <summary>
    /// Display titles, one per row; index i here selects the row, the reward entry and the progress
    /// source in setData.
    /// </summary>
    string[] st_AchieveList = {     "친구 30명 달성",
                                    "트위터와 페이스북 친구 연동",
                                    "친구 협력",
                                    "페이스북에 자랑하기",
                                    "트위터에 자랑하기",
                                    "마왕의 홀로 서기! 회사 첫 설립",
                                    "회사 첫 매각",
                                    "회사 첫 레벨 15",
                                    "회사 첫 레벨 30",
                                    "회사 5번의 레벨 30",
                                    "회사 10번의 레벨 30",
                                    "회사 50번의 레벨 30",
                                    "회사 100번의 레벨 30",
                                    "10회 출근",
                                    "30회 출근",
                                    "50회 출근",
                                    "100회 출근",
                                    "300회 출근",
                                    "500회 출근",
                                    "1000회 출근",
                                    "3000회 출근",
                                    "5000회 출근",
                                    "10000회 출근",
                                    "마왕 명성 5",
                                    "마왕 명성 10",
                                    "마왕 명성 15",
                                    "마왕 명성 20",
                                    "마왕 명성 25",
                                    "마왕 명성 30",
                                    "세계정복 투자하기",
                                    "세계정복 상위 90%",
                                    "세계정복 상위 70%",
                                    "세계정복 상위 40%",
                                    "세계정복 상위 20%",
                                    "세계정복 상위 10%",
                                    "세계정복 상위 5%",
                                    "세계정복 상위 1%",
                                    "세계정복 3등",
                                    "세계정복 2등",
                                    "세계정복 1등",
                                    "세계정복 2주 연속 1등",
                                    "세계정복 3주 연속 1등",
                                    "세계정복 5주 연속 1등",
                                    "세계정복 10주 연속 1등",
                                    "경쟁전 시즌 첫 브론즈 입성",
                                    "경쟁전 시즌 첫 실버 입성",
                                    "경쟁전 시즌 첫 골드 입성",
                                    "경쟁전 시즌 첫 플래티넘 입성",
                                    "경쟁전 시즌 첫 다이아 입성",
                                    "경쟁전 시즌 첫 챌린저 입성",
                                    "아스마다 퀴즈 10번 맞추기",
                                    "아스마다 퀴즈 30번 맞추기",
                                    "아스마다 퀴즈 50번 맞추기",
                                    "아스마다 퀴즈 100번 맞추기",
                                    "아스마다 퀴즈 300번 맞추기",
                                    "아스마다 퀴즈 500번 맞추기",
                                    "아스마다 퀴즈 1000번 맞추기"};

    /// <summary>
    /// Each entry holds two reward slots, each either null or {type, amount}; the first slot is
    /// shown in row child 5 and the second in child 4, and a null slot is hidden. The type codes
    /// are read by the label branches in setData: 0 and 1 give a currency label with a
    /// unit-formatted amount, 1x a shop item, 3x a character and 4x a skin.
    /// </summary>
    int[][][] it_AchieveRewardList = {  // 1, 0 : 재산(만원), 마계석(개수)

                                        // 1x : 인테리어
                                        // 3x : 캐릭터
                                        // 4x : 스킨

                                        new int[][]{ new int[]{ 1, 20 }, null }, // 친구 30명 달성
                                        new int[][]{ new int[]{ 1, 20 }, null }, // 트위터와 페이스북 친구 연동
                                        new int[][]{ new int[]{ 14, 1 }, null }, // 친구 협력
                                        new int[][]{ new int[]{ 40, 1103 }, null }, // 페이스북에 자랑하기
                                        new int[][]{ new int[]{ 40, 1104 }, null }, // 트위터에 자랑하기
                                        new int[][]{ new int[]{ 14, 1 }, null }, // 마왕의 홀로 서기! 회사 첫 설립
                                        new int[][]{ new int[]{ 15, 1 }, null }, // 회사 첫 매각
                                        new int[][]{ new int[]{ 1, 15 }, null }, // 회사 첫 레벨 15
                                        new int[][]{ new int[]{ 1, 30 }, null }, // 회사 첫 레벨 30
                                        new int[][]{ new int[]{ 1, 60 }, null },  // 회사 5번의 레벨 30
                                        new int[][]{ new int[]{ 1, 60 }, null }, // 회사 10번의 레벨 30
                                        new int[][]{ new int[]{ 1, 60 }, null }, // 회사 50번의 레벨 30
                                        new int[][]{ new int[]{ 1, 60 }, null }, // 회사 100번의 레벨 30
                                        new int[][]{ new int[]{ 0, 100 }, null }, // 10회 출근
                                        new int[][]{ new int[]{ 0, 300 }, null }, // 30회 출근
                                        new int[][]{ new int[]{ 0, 500 }, null }, // 50회 출근
                                        new int[][]{ new int[]{ 0, 1000 }, null }, // 100회 출근
                                        new int[][]{ new int[]{ 0, 3000 }, null }, // 300회 출근
                                        new int[][]{ new int[]{ 0, 5000 }, null }, // 500회 출근
                                        new int[][]{ new int[]{ 0, 10000 }, null }, // 1000회 출근
                                        new int[][]{ new int[]{ 0, 30000 }, null }, // 3000회 출근
                                        new int[][]{ new int[]{ 0, 50000 }, null }, // 5000회 출근
                                        new int[][]{ new int[]{ 0, 100000 }, null }, // 10000회 출근
                                        new int[][]{ new int[]{ 16, 3 }, null }, // 마왕 명성 5
                                        new int[][]{ new int[]{ 10, 2 }, null }, // 마왕 명성 10
                                        new int[][]{ new int[]{ 11, 1 }, null }, // 마왕 명성 15
                                        new int[][]{ new int[]{ 12, 1 }, null }, // 마왕 명성 20
                                        new int[][]{ new int[]{ 14, 1 }, null }, // 마왕 명성 25
                                        new int[][]{ new int[]{ 15, 1 }, null }, // 마왕 명성 30
                                        new int[][]{ new int[]{ 16, 1 }, null }, // 세계정복 투자하기
                                        new int[][]{ new int[]{ 16, 2 }, null }, // 세계정복 상위 90%
                                        new int[][]{ new int[]{ 10, 1 }, null }, // 세계정복 상위 70%
                                        new int[][]{ new int[]{ 10, 2 }, null }, // 세계정복 상위 40%
                                        new int[][]{ new int[]{ 11, 1 }, null }, // 세계정복 상위 20%
                                        new int[][]{ new int[]{ 11, 2 }, null }, // 세계정복 상위 10%
                                        new int[][]{ new int[]{ 14, 1 }, null }, // 세계정복 상위 5%
                                        new int[][]{ new int[]{ 14, 2 }, null }, // 세계정복 상위 1%
                                        new int[][]{ new int[]{ 15, 1 }, null }, // 세계정복 3등
                                        new int[][]{ new int[]{ 15, 1 }, new int[]{ 14, 1 } }, // 세계정복 2등
                                        new int[][]{ new int[]{ 15, 1 }, new int[]{ 14, 2 } }, // 세계정복 1등
                                        new int[][]{ new int[]{ 15, 1 }, new int[]{ 14, 3 } }, // 세계정복 2주 연속 1등
                                        new int[][]{ new int[]{ 40, 1011 }, null }, // 세계정복 3주 연속 1등
                                        new int[][]{ new int[]{ 40, 1303 }, null }, // 세계정복 5주 연속 1등
                                        new int[][]{ new int[]{ 40, 1013 }, null }, // 세계정복 10주 연속 1등
                                        new int[][]{ new int[]{ 11, 1 }, null }, // 경쟁전 시즌 첫 브론즈 입성
                                        new int[][]{ new int[]{ 11, 1 }, null }, // 경쟁전 시즌 첫 실버 입성
                                        new int[][]{ new int[]{ 11, 1 }, null }, // 경쟁전 시즌 첫 골드 입성
                                        new int[][]{ new int[]{ 11, 1 }, new int[]{ 12, 1 } }, // 경쟁전 시즌 첫 플래티넘 입성
                                        new int[][]{ new int[]{ 11, 2 }, null }, // 경쟁전 시즌 첫 다이아 입성
                                        new int[][]{ new int[]{ 11, 2 }, new int[]{ 12, 1 } }, // 경쟁전 시즌 첫 챌린저 입성
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 100 } }, // 아스마다 퀴즈 10번 맞추기
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 300 } }, // 아스마다 퀴즈 30번 맞추기
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 500 } }, // 아스마다 퀴즈 50번 맞추기
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 1000 } }, // 아스마다 퀴즈 100번 맞추기
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 3000 } }, // 아스마다 퀴즈 300번 맞추기
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 5000 } }, // 아스마다 퀴즈 500번 맞추기
                                        new int[][]{ new int[]{ 1, 20 }, new int[]{ 0, 10000 } } // 아스마다 퀴즈 1000번 맞추기

                                    };

    void Start () {

    }

    void Update () {
		
	}

    /// <summary>
    /// Only hides the panel; rows keep whatever setData last wrote until setData runs again.
    /// </summary>
    public void Close () {

        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Rebuilds every row from SaveData; it must run after the rows exist under tf_Content, and it
    /// can be called again to refresh them.
    /// </summary>
    public void setData()
    {
        // Reuses an audio object already in the scene, looked up by its clone name, so that
        // repeated opens do not create a second one.
        GameObject go_Audio = GameObject.Find("Audio(Clone)");

        // When none exists, it is loaded from Resources, instantiated and its DontDestory is
        // called; in both cases audioControl ends up pointing at its AudioControl.
        if (go_Audio == null)
        {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
            audioControl = go_Audio.GetComponent<AudioControl>();

        // Holds the IDs of achievements already claimed, as strings, for the Contains check near
        // the end of the loop.
        ArrayList al_UserAchieveList = new ArrayList();

        // Skips the empty case because Split on an empty string would still return one empty
        // element; for example "3,7" adds "3" and "7".
        if (SaveData.Instance().getUserData().st_UserAchieveList != string.Empty)
            al_UserAchieveList.AddRange(SaveData.Instance().getUserData().st_UserAchieveList.Split(','));

        for (int i = 0; i < st_AchieveList.Length; i++)
        {
            // Row layout assumed throughout: child 0 medal image, 1 title text, 2 progress group
            // (child 0 fill image, child 1 count text), 3 claim button with a label child, 4 and 5
            // reward slots.
            tf_Content.GetChild(i).GetChild(1).GetComponent<Text>().text = st_AchieveList[i];

            // Disabled by default; it is enabled again only at the end of the loop, for rows that
            // are reached and not yet claimed.
            tf_Content.GetChild(i).GetChild(3).GetComponent<Button>().interactable = false;

            // Stays 0 when a branch sets nothing, for example the league rows when the saved rank
            // is -1.
            int it_Count = 0;

            if (i == 0)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserFriendCount;
            }
            else if (i == 1)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                // Counts one per linked service, so this row's count is 0, 1 or 2 depending on
                // whether each sync time string is non-empty.
                if (SaveData.Instance().getUserData().dt_UserFacebookSyncTime != string.Empty)
                    it_Count++;

                if (SaveData.Instance().getUserData().dt_UserTwitterSyncTime != string.Empty)
                    it_Count++;
            }
            else if (i == 2)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                // A null cooperation list counts as zero rather than throwing.
                it_Count = SaveData.Instance().getUserData().ja_CooperationList == null ? 0 : SaveData.Instance().getUserData().ja_CooperationList.Length;
            }
            else if (i == 3)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserFacebookUpload;
            }
            else if (i == 4)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserTwitterUpload;
            }
            else if (i == 5)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserComCount;
            }
            else if (i == 6)
            {
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(0, i), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserComSellCount;
            }
            else if (i > 6 && i < 9)
            {
                // Rows 7–8 show the highest company level reached; the medal index is i - 7, so
                // row 7 uses medal (1, 0) and row 8 uses (1, 1).
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(1, i - 7), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserComMaxLevel;
            }
            else if (i > 8 && i < 13)
            {
                // Rows 9–12 continue the same medal group with indices 2–5 but count companies
                // that reached level 30 instead.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(1, i - 7), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserComLevel30Count;
            }
            else if (i > 12 && i < 23)
            {
                // Rows 13–22 share the run counter; i - 13 gives medal indices 0–9, so row 13 uses
                // (2, 0).
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(2, i - 13), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserComRunCount;
            }
            else if (i > 22 && i < 29)
            {
                // Rows 23–28 compare the same fame value against rising thresholds; the medal
                // index is i - 23, giving 0–5.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(3, i - 23), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserDevilkingData().it_UserDevilkingFame;
            }
            else if (i == 29)
            {
                // Rows 29–43 share medal group 4 with index i - 29, so this row gets index 0 and
                // row 43 gets 14, although they read three different counters.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, i - 29), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserRuleTheWorldCount;
            }
            else if (i > 29 && i < 40)
            {
                // Rows 30–39 use the best rank, which can be -1; that case is handled after the
                // branches.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, i - 29), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserRuleTheWorldMaxRank;
            }
            else if (i > 39 && i < 44)
            {
                // Rows 40–43 use the win counter, with medal indices 11–14.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(4, i - 29), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserRuleTheWorldWinCount;
            }
            else if (i > 43 && i < 50)
            {
                // Rows 44–49 are one per league tier, with medal index i - 44 running 0–5.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(5, i - 44), typeof(Sprite)) as Sprite;

                // A rank of -1 leaves the count at 0; otherwise a tier counts as reached when its
                // offset is not above the saved rank. For example, rank 2 marks rows 44, 45 and 46
                // with 1 and rows 47–49 with 0.
                if (SaveData.Instance().getUserData().it_UserDevilRank != -1)
                    it_Count = (i - 44) <= SaveData.Instance().getUserData().it_UserDevilRank ? 1 : 0;
            }
            else if (i > 49)
            {
                // Every row from 50 to the end reads the quiz counter, with medal index i - 50.
                tf_Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load(Params.getAchieveMedalPath(6, i - 50), typeof(Sprite)) as Sprite;

                it_Count = SaveData.Instance().getUserData().it_UserQuizCount;
            }

            // For the rank rows, a value of -1 shows a pending text and an empty bar instead of
            // "-1 / N".
            if (i > 29 && i < 40 && it_Count == -1)
            {
                tf_Content.GetChild(i).GetChild(2).GetChild(1).GetComponent<Text>().text = "세계 정복 정산 전";
                tf_Content.GetChild(i).GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = 0;
            }
            else
            {
                // The threshold here is looked up by row index i, while the claim check below
                // looks it up through Params.it_AchieveIdxList[i].
                tf_Content.GetChild(i).GetChild(2).GetChild(1).GetComponent<Text>().text = it_Count + " / " + Params.it_AchieveCountList[i];
                // Float division gives the bar fraction, for example 15 of 30 gives 0.5; Unity
                // clamps fillAmount to 0..1, so a count above the threshold shows a full bar.
                tf_Content.GetChild(i).GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)it_Count / (float)Params.it_AchieveCountList[i];
            }

            // j = 0 uses child 5 and j = 1 uses child 4, so a single reward always sits in child
            // 5.
            for (int j = 0; j < 2; j++)
            {
                // A null slot hides its child, which is why the second slot, null for most rows,
                // disappears.
                tf_Content.GetChild(i).GetChild(5 - j).gameObject.SetActive(it_AchieveRewardList[i][j] != null);

                if (it_AchieveRewardList[i][j] != null)
                {
                    // The sprite path comes from both type and amount, since for the character and
                    // skin codes the amount identifies the item rather than a quantity.
                    tf_Content.GetChild(i).GetChild(5 - j).GetComponent<Image>().sprite = Resources.Load(
                                                        Params.getAchievePath(it_AchieveRewardList[i][j][0], it_AchieveRewardList[i][j][1])
                                                        , typeof(Sprite)) as Sprite;

                    // Type 0 gives a currency label with its amount passed through
                    // Util.getUnitNumber; for example {0, 100} reads "재산", then a new line, then
                    // the formatted 100 followed by " 만원".
                    if (it_AchieveRewardList[i][j][0] == 0)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = "재산\r\n" + Util.getUnitNumber(it_AchieveRewardList[i][j][1]) + " 만원";
                    else if (it_AchieveRewardList[i][j][0] == 1)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = "마계석\r\n" + Util.getUnitNumber(it_AchieveRewardList[i][j][1]) + " 개";
                    else if (it_AchieveRewardList[i][j][0] == 1)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = "스킨 조각\r\n" + Util.getUnitNumber(it_AchieveRewardList[i][j][1]) + " 개";
                    else if (it_AchieveRewardList[i][j][0] == 1)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = "경쟁전 티켓\r\n" + Util.getUnitNumber(it_AchieveRewardList[i][j][1]) + " 개";
                    else if (it_AchieveRewardList[i][j][0] / 10 == 1)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = Params.getShopName((Params.ShopSort)(it_AchieveRewardList[i][j][0] % 10)) + "\r\n" + it_AchieveRewardList[i][j][1] + " 개";
                    else if (it_AchieveRewardList[i][j][0] / 10 == 3)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)it_AchieveRewardList[i][j][1]);
                    else if (it_AchieveRewardList[i][j][0] / 10 == 4)
                        tf_Content.GetChild(i).GetChild(5 - j).GetChild(0).GetComponent<Text>().text = Params.getChrName((Params.ChrSort)((it_AchieveRewardList[i][j][1] / 100) - 11)) + "스킨";
                }
            }

            // The saved IDs are strings, so the numeric index is turned into a string before
            // Contains; a match shows the row as already rewarded and leaves the button disabled.
            if (al_UserAchieveList.Contains(Params.it_AchieveIdxList[i] + string.Empty))
                tf_Content.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>().text = "보상 완료";
            else
            {
                // The button is enabled only when the count reaches the threshold; for example 30
                // friends against a threshold of 30 passes, while 29 shows the not-yet label.
                if (it_Count >= Params.it_AchieveCountList[Params.it_AchieveIdxList[i]])
                {
                    tf_Content.GetChild(i).GetChild(3).GetComponent<Button>().interactable = true;

                    // Copied into a local so that each lambda captures its own row's index;
                    // capturing the loop variable i would give every listener the value i has
                    // after the loop.
                    int it_AchieveIdx = Params.it_AchieveIdxList[i];

                    // Clears earlier listeners so that calling setData again does not stack
                    // handlers and send several requests per click.
                    tf_Content.GetChild(i).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
                    // A click plays the button sound and posts the achievement index; what happens
                    // after the request is handled inside WWWHelper.
                    tf_Content.GetChild(i).GetChild(3).GetComponent<Button>().onClick.AddListener(() => {

                        audioControl.PlayButtonClick();

                        WWWForm wwwForm = new WWWForm();

                        wwwForm.AddField("it_AchieveIdx", it_AchieveIdx + string.Empty);

                        WWWHelper.Instance.post("AchieveReward", null, true, wwwForm);
                    });

                    tf_Content.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>().text = "보상 받기";
                    // Moves a claimable row to the top of the content, so rewards ready to claim
                    // are listed first.
                    tf_Content.GetChild(i).SetAsFirstSibling();
                }
                else
                    tf_Content.GetChild(i).GetChild(3).GetChild(0).GetComponent<Text>().text = "달성 전";
            }
        }
    }
}
