/*
 * Cycles a speech label through one of two three-line scripts on each ChangeSpeach call, choosing
 * the script by whether the saved devil-king fame equals -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuleTheWorldSpeachControl : MonoBehaviour
{
    public Text tx_Speach;

    /// <summary>
    /// One cursor is shared by both lists and wraps to 0 after the last entry.
    /// </summary>
    private int it_SpeachIdx;
    private string[] st_SpeachList =
    {
        "식량과 에너지 시장을\r\n정복하면 <size=35><color=#eba93f>세계 정복</color></size>을\r\n할 수 있다고 합니다",
        "다행히 마왕님의 회사가\r\n에너지 사업을 하고 있으니\r\n가능성이 있습니다",
        "점유율은 곧 힘입니다\r\n점유율을 올리고 싶으신 나라를 선택하고 투자해보세요"
    };

    private string[] st_Speach2List =
    {
        "식량과 에너지 시장을\r\n정복하면 <size=35><color=#eba93f>세계 정복</color></size>을\r\n할 수 있다고 합니다",
        "아직 마왕님의 회사가 없어\r\n투자하실 수가 없으시지만",
        "<size=35><color=#eba93f>전체 랭킹</color></size>을 통해\r\n다른 마왕님들의 점유율을\r\n보실 수 있으십니다"
    };

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void ChangeSpeach() //대사 변경 버튼
    {
        // A fame of -1 selects the first script, and any other value selects the second.
        if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingFame == -1)
        {
            tx_Speach.text = st_SpeachList[it_SpeachIdx];
            // Example: index 2 shows the third line, rises to 3, matches Length and resets to 0.
            it_SpeachIdx++;

            if (it_SpeachIdx == st_SpeachList.Length)
            {
                it_SpeachIdx = 0;
            }
        }
        else
        {
            tx_Speach.text = st_Speach2List[it_SpeachIdx];
            it_SpeachIdx++;

            if (it_SpeachIdx == st_Speach2List.Length)
            {
                it_SpeachIdx = 0;
            }
        }
    }
}
