/*
 * Runs a two-sided dialog panel. Awake attaches the panel under the "UI" object and caches the
 * audio component and the user's devil-king name. SetData then starts a dialog set: it reads the
 * place from getDialogData, draws the background through setPlace and plays the speech panel's
 * opening animation. The per-side methods show, swap, mirror and hide the left and right
 * characters and their speech or choice bubbles, while ds_Left and ds_Right record which portraits
 * are on screen. The quiz and mission tables are parallel by row: question, four options, index of
 * the correct option.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Stores;

public partial class DialogControl : MonoBehaviour
{
    /// <summary> 대화 설정 순번 </summary>
    private int it_Sort;

    /// <summary>
    /// Scene references assigned in the Inspector; none are null-checked, so each must be wired
    /// before any method that touches it runs.
    /// </summary>
    public Transform tf_Quiz;
    public Transform tf_Mission;
    public Transform tf_SelectLeft;
    public Transform tf_SelectRight;
    public GameObject go_Next;
    public GameObject go_SpeachLeft;
    public GameObject go_SpeachRight;
    public GameObject go_Skip;
    public Image im_Background;
    public Image im_Left;
    public Image im_Right;
    public Image im_Mission;
    public Image im_LeftFace;
    public Image im_RightFace;
    public Animator am_Left;
    public Animator am_Right;
    public Animator am_Speach;
    public Text tx_SpeachLeft;
    public Text tx_SpeachRight;
    public Text tx_NameLeft;
    public Text tx_NameRight;
    public Text tx_PlaceName;

    /// <summary> 대화 종류 </summary>
    private DialogSort dialogSort;
    /// <summary> 대화 배경 </summary>
    private DialogPlace dialogPlace;
    /// <summary>
    /// 왼쪽 다이얼로그 캐릭터 종류
    /// </summary>
    private DialogChrSort ds_Left;
    /// <summary>
    /// 오른쪽 다이얼로그 캐릭터 종류
    /// </summary>
    private DialogChrSort ds_Right;
    /// <summary>
    /// 왼쪽 다이얼로그 애니메이션
    /// </summary>
    private DialogAction da_Left;
    /// <summary>
    /// 오른쪽 다이얼로그 애니메이션
    /// </summary>
    private DialogAction da_Right;

    /// <summary> 대화 순번 </summary>
    private int it_Index;
    /// <summary> 퀴즈 종류 </summary>
    private int it_QuizIdx = -1;
    /// <summary> 초기 미션 순번</summary>
    private int it_InitialMissionSort;
    /// <summary> 퀴즈 진행 불가 여부 </summary>
    private bool bl_Block;
    /// <summary>
    /// An empty value means setPlace keeps the default place name its switch picks; any other value
    /// replaces that name on screen.
    /// </summary>
    private string st_PlaceName = string.Empty;
    /// <summary>
    /// Found and cached in Awake from the object named "Audio(Clone)".
    /// </summary>
    private AudioControl audioControl;
    /// <summary>
    /// Stored by both SetData overloads; the second overload lets it be null.
    /// </summary>
    private NextWork nextWork;

    /// <summary> 아스모데우스 퀴즈 질문 리스트 </summary>
    public string[] st_AsmodeusQuizList = {
        "돔페리뇽의 회사 박봉기업은 무엇을 만드는 회사일까?",
        "마왕의 나이는 몇 살일까?",
        "뮬랑의 소속은?",
        "나 아스마다는 마왕과 어떤 관계일까?",
        "아가 너의 집사 이름은 무엇일까?",
        "양동기의 친구가 아닌 자는 누구지?",
        "아가 너가 입버릇처럼 말하는 단어는 뭘까?",
        "중립을 지키며 세계의 질서를 지키는 종족은 무엇일까?",
        "마계를 지배하는 대마왕의 이름은 뭘까?",
        "돔페리뇽의 회사 이름을 아니?",
        "마계가 인간계를 정복하려는 이유는 무엇일까?",
        "인간계를 정복하기 위해 무엇이 필요할까?",
        "드래곤 족의 별명이 무엇일까?",
        "뮬랑이 마시면 취하는 것은?",   
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 혼코노의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 사바사의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 번달번줌의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 이생망의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 띵작의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 발컨의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 비담의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 제곧내의 뜻은?",
        "요즘 젊은이들이 쓰는 신조어에 대해서 알고있니? 마상의 뜻은?",
        "미국의 수도가 무엇일까?",
        "대한민국의 가장 남쪽에 있는 섬은 무엇일까?",
        "알라딘의 원작 아라비안나이트에서 주인공의 인종이 무엇인지 아니?",
        "다음 중 레드벨벳의 노래 제목이 아닌 것은 무엇일까?",
        "다음 중 가수가 아닌 사람은 누구일까?",
        "다음 중 EXO 노래 제목이 아닌 것은 무엇일까?",
        "1919년 3월1일에 일어난 3.1운동을 기념하는 날을 아니?",
        "고대 로마에서 구강청결제로 사용했던 것이 무엇일까?",
        "단군왕검이 고조선을 세운것을 기념하는 날을 아니?",
        "대한민국 헌법이 제정된것을 기념하는 날을 아니?"

    };

    /// <summary> 아스모데우스 퀴즈 보기 리스트 </summary>
    private string[][] st_QuizAnswerList =
    {
        new string[] { "반도체", "줄기세포", "고양이용품", "살인청부업자" },
        new string[] { "1살", "엄진살", "21살", "99살" }, 
        new string[] { "SM", "마계군 제 2소속", "내 마음", "JYP" },
        new string[] { "할머니", "할아버지", "어머니", "아버지" },
        new string[] { "길리안", "갈가마귀", "김집사", "헬앤드헤븐" },
        new string[] { "돔페리뇽", "뮬랑", "콕스", "개발용" },
        new string[] { "나르시즘", "프리즘", "요즘", "알고리즘" },
        new string[] { "마족", "천족", "드래곤족", "인간" },
        new string[] { "루시퍼", "개발용", "콕스", "돔페리뇽" },
        new string[] { "박봉", "거봉", "봉봉", "여봉" },
        new string[] { "인간계의 기술력", "인간계의 맛집", "인간계의 자원", "인간의 육체" },
        new string[] { "부드러운 머릿결", "맛집 리스트", "꽃", "돈" },
        new string[] { "그림자의 왕", "어둠을 삼키는 자", "세계의 균형자", "지혜의 왕" },
        new string[] { "소주", "맥주", "Z형 수혈팩", "콜라" },
        new string[] { "혼자 코파면서 노래", "혼자 코인노래방", "혼돈의 코인 노래방", "혼돈의 코코아 노예" },
        new string[] { "사람 바이 사람", "사슴 바이 사슴", "사슴벌레 바이 사슴벌레", "사탄 바이 사탄" },
        new string[] { "번데기가 달면 번데기 줌", "번호 달라면 번지점프 시켜줌", "번개같이 달리면 번개 줌 ", "번호 달라면 번호 줌" },
        new string[] { "이번 생은 망했다", "이번 생과일은 망고", "이번 생일은 망했다", "이번 생은 망둥어" },
        new string[] { "양띵 작품", "머리가 띵해지는 작품", "도둑질", "명작" },
        new string[] { "발로 컨트롤", "발성 컨트롤", "발병 컨디션", "발도 컨디션" },
        new string[] { "비밀 담당", "비밀 담소", "비주얼 담당", "비타민 담당" },
        new string[] { "제기차기로 곧 내기", "제목이 곧 내숭", "제목이 곧 내용", "제기차기가 곧 내공" },
        new string[] { "마법 상자", "마음의 상자", "마법 상추", "마음의 상처" },
        new string[] { "워싱턴 D.C", "L.A", "캘리포니아", "뉴욕" },
        new string[] { "우도", "마라도", "독도", "전라도" },
        new string[] { "아시아인", "유럽인", "사이어인", "아프리카인" },
        new string[] { "빨간맛", "궁금해 허니", "루키", "해피니스" },
        new string[] { "조용필", "나훈아", "심신", "뽀로로" },
        new string[] { "으르렁", "늑대와 미녀", "MAMA", "링딩동" },
        new string[] { "광복절", "삼일절", "개천절", "제헌절" },
        new string[] { "소변", "가그린", "녹차", "와인" },
        new string[] { "삼일절", "광복절", "개천절", "제헌절" },
        new string[] { "개천절", "삼일절", "광복절", "제헌절" }

    };

    /// <summary> 정답 리스트</summary>
    private int[] it_QuizAnswerList = { 2, 3, 1, 0, 0, 0, 3, 2, 0, 0, 0, 3, 2, 2, 1, 0, 3, 0, 3, 0, 2, 2, 3, 0, 1, 0, 1, 3, 3, 1, 0, 2, 3 };

    /// <summary> 미션 이미지 리스트 </summary>
    private string[] st_MissionList = { "Images/UIs/Icons/DoorPassword", "Images/UIs/Icons/PCPassword" };
    /// <summary> 미션 정답 리스트 </summary>
    private string[][] st_MissionAnswerList =
    {
        new string[] { "2047", "0117", "1111", "4829" },
        new string[] { "ALICE","KITTY","MICKY","BARON" }
    };
    /// <summary> 미션 정답 리스트</summary>
    private int[] it_MissionAnswerList = { 2, 1 };

    /// <summary> 미션 선택 순번</summary>
    private int it_MissionIdx;

    private string st_Url;
    private WWWForm wwwForm;

    /// <summary>
    /// Runs once when the panel is created, before any SetData call can use the name fields it
    /// fills.
    /// </summary>
    private void Awake()
    {
        // GameObject.Find returns null when no active object has this exact name, and the
        // GetComponent call on the next line would then throw a NullReferenceException, so the
        // audio object must already exist.
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        audioControl = go_Audio.GetComponent<AudioControl>();

        // SetParent keeps the world position by default, so the RectTransform values are reset
        // right after reparenting.
        this.transform.SetParent(GameObject.Find("UI").transform);

        // Zero offsetMin and offsetMax put the rect's edges on its anchors, and identity rotation
        // and unit scale undo anything inherited from the old parent.
        this.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        this.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        this.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.GetComponent<RectTransform>().localRotation = Quaternion.identity;
        this.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // These values are read once here, so setLeft and setRight show the name as it was when
        // the panel was created.
        st_UserDevilkingName = SaveData.Instance().getUserDevilkingData().st_UserDevilkingName;
        it_UserDevilkingRank = SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank;
    }

    private void Update()
    {
    }

    public void setPlace()
    {
        // The image is re-enabled first so that only the None case ends up hidden, even if an
        // earlier call disabled it.
        im_Background.enabled = true;
        switch (dialogPlace)
        {
            // None hides the background but leaves tx_PlaceName holding whatever text it had
            // before, unless st_PlaceName overrides it below.
            case DialogPlace.None:
                im_Background.enabled = false;
                break;
            // Each known place loads its sprite from Resources and sets a default place label; a
            // value that no case matches leaves both the sprite and the text unchanged.
            case DialogPlace.Com:
                im_Background.sprite = Resources.Load("Images/UIs/Background/NPCCom", typeof(Sprite)) as Sprite;
                tx_PlaceName.text = "박봉기업 사무실";
                break;
            case DialogPlace.Pub:
                im_Background.sprite = Resources.Load("Images/UIs/Background/Pub", typeof(Sprite)) as Sprite;
                tx_PlaceName.text = "회식 자리";
                break;
            case DialogPlace.Home:
                im_Background.sprite = Resources.Load("Images/UIs/Background/Background", typeof(Sprite)) as Sprite;
                tx_PlaceName.text = "마왕의 집";
                break;
            default:
                break;
        }
        // A custom place name from the dialog data wins over the default label; for example, Pub
        // with st_PlaceName "X" shows the Pub background with the label "X".
        if (st_PlaceName != string.Empty)
        {
            tx_PlaceName.text = st_PlaceName;
        }
    }

    public void setLeft(DialogChrSort dialogChrSort)
    {
        // Does nothing when the requested character is already on the left, so the sprite isn't
        // reloaded and the name isn't reset; ds_Left starts at the enum's default value, so a
        // first call with that value also does nothing.
        if (dialogChrSort != ds_Left)
        {
            // Sets only the name label; every Devilking variant shows the saved user name, and
            // several cases share the same label text.
            switch (dialogChrSort)
            {
                case DialogChrSort.None:
                    tx_NameLeft.text = string.Empty;
                    break;
                case DialogChrSort.DevilkingNormal:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking0:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking1:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking2:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking3:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking9:
                    tx_NameLeft.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Dracula:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Dracula);
                    break;
                case DialogChrSort.DraculaDevil:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Dracula) + "(마계군대장)";
                    break;
                case DialogChrSort.Zombie:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Zombie);
                    break;
                case DialogChrSort.ZombieHuman:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Zombie) + "(인간)";
                    break;
                case DialogChrSort.Butler:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Butler);
                    break;
                case DialogChrSort.ButlerAngel:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Butler) + "(대천사)";
                    break;
                case DialogChrSort.ButlerDarkAngel:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Butler) + "(타락천사)";
                    break;
                case DialogChrSort.Dragon:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Dragon);
                    break;
                case DialogChrSort.Turtle:
                    tx_NameLeft.text = "인턴 부려먹는 사원";
                    break;
                case DialogChrSort.Beelzebub:
                    tx_NameLeft.text = "10년 째 대리";
                    break;
                case DialogChrSort.Poseidon:
                    tx_NameLeft.text = "회식돼지 과장";
                    break;
                case DialogChrSort.Guardian:
                    tx_NameLeft.text = "사장바라기 부장";
                    break;
                case DialogChrSort.Domperignon:
                    tx_NameLeft.text = "사장 돔페리뇽";
                    break;
                case DialogChrSort.DomperignonCat:
                    tx_NameLeft.text = "사장 돔페리뇽";
                    break;
                case DialogChrSort.HumanFriend:
                    tx_NameLeft.text = "양동기";
                    break;
                case DialogChrSort.HumanFriendCat:
                    tx_NameLeft.text = "양동기 (냥동기)";
                    break;
                case DialogChrSort.ComEntrance:
                    tx_NameLeft.text = "회사 출입기";
                    break;
                case DialogChrSort.ComPeople:
                    tx_NameLeft.text = "회사 사람들";
                    break;
                case DialogChrSort.ComNew:
                    tx_NameLeft.text = "신입";
                    break;
                case DialogChrSort.Cat:
                    tx_NameLeft.text = "길고양이";
                    break;
                case DialogChrSort.ExtraMan:
                    tx_NameLeft.text = "회사 사람";
                    break;
                case DialogChrSort.ExtraWoman:
                    tx_NameLeft.text = "회사 사람";
                    break;
                case DialogChrSort.People:
                    tx_NameLeft.text = "일반 시민들";
                    break;
                case DialogChrSort.Subway:
                    tx_NameLeft.text = "지하철 방송";
                    break;
                case DialogChrSort.DoorLock:
                    tx_NameLeft.text = "경고";
                    break;
                case DialogChrSort.Dialy:
                    tx_NameLeft.text = "키티의 일기";
                    break;
                case DialogChrSort.AnonymousAngel:
                    tx_NameLeft.text = "의문의 천족";
                    break;
                case DialogChrSort.Asmodeus:
                    tx_NameLeft.text = Params.getChrName(Params.ChrSort.Asmodeus);
                    break;
                default:
                    break;
            }

            // Eight kinds (None, ComEntrance, Cat, ComPeople, People, Subway, DoorLock, Dialy)
            // have a name but no portrait, so the image is cleared and hidden for them.
            if (dialogChrSort != DialogChrSort.None && dialogChrSort != DialogChrSort.ComEntrance && dialogChrSort != DialogChrSort.Cat && dialogChrSort != DialogChrSort.ComPeople && dialogChrSort != DialogChrSort.People && dialogChrSort != DialogChrSort.Subway && dialogChrSort != DialogChrSort.DoorLock && dialogChrSort != DialogChrSort.Dialy)
            {
                // The sprite path comes from getDialogChrPath; if Resources finds nothing there,
                // the cast yields null and the active image shows no sprite.
                im_Left.sprite = Resources.Load(getDialogChrPath(dialogChrSort), typeof(Sprite)) as Sprite;
                im_Left.gameObject.SetActive(true);
            }
            else
            {
                im_Left.sprite = null;
                im_Left.gameObject.SetActive(false);
            }

            // Recorded only after the UI is updated, and it is the value the early-exit check
            // above compares against.
            ds_Left = dialogChrSort;
        }
    }
    /// <summary>
    /// Mirrors setLeft for the right side, using the same name table and portrait rules, plus a
    /// facing rule for the right image.
    /// </summary>
    public void setRight(DialogChrSort dialogChrSort)
    {
        if (dialogChrSort != ds_Right)
        {
            switch (dialogChrSort)
            {
                case DialogChrSort.None:
                    tx_NameRight.text = string.Empty;
                    break;
                case DialogChrSort.DevilkingNormal:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking0:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking1:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking2:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking3:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Devilking9:
                    tx_NameRight.text = st_UserDevilkingName;
                    break;
                case DialogChrSort.Dracula:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Dracula);
                    break;
                case DialogChrSort.DraculaDevil:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Dracula) + "(마계군대장)";
                    break;
                case DialogChrSort.Zombie:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Zombie);
                    break;
                case DialogChrSort.ZombieHuman:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Zombie) + "(인간)";
                    break;
                case DialogChrSort.Butler:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Butler);
                    break;
                case DialogChrSort.ButlerAngel:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Butler) + "(대천사)";
                    break;
                case DialogChrSort.ButlerDarkAngel:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Butler) + "(타락천사)";
                    break;
                case DialogChrSort.Dragon:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Dragon);
                    break;
                case DialogChrSort.Turtle:
                    tx_NameRight.text = "인턴 부려먹는 사원";
                    break;
                case DialogChrSort.Beelzebub:
                    tx_NameRight.text = "10년 째 대리";
                    break;
                case DialogChrSort.Poseidon:
                    tx_NameRight.text = "회식돼지 과장";
                    break;
                case DialogChrSort.Guardian:
                    tx_NameRight.text = "사장바라기 부장";
                    break;
                case DialogChrSort.Domperignon:
                    tx_NameRight.text = "사장 돔페리뇽";
                    break;
                case DialogChrSort.DomperignonCat:
                    tx_NameRight.text = "사장 돔페리뇽";
                    break;
                case DialogChrSort.HumanFriend:
                    tx_NameRight.text = "양동기";
                    break;
                case DialogChrSort.HumanFriendCat:
                    tx_NameRight.text = "양동기 (냥동기)";
                    break;
                case DialogChrSort.ComEntrance:
                    tx_NameRight.text = "회사 출입기";
                    break;
                case DialogChrSort.ComPeople:
                    tx_NameRight.text = "회사 사람들";
                    break;
                case DialogChrSort.ComNew:
                    tx_NameRight.text = "신입";
                    break;
                case DialogChrSort.Cat:
                    tx_NameRight.text = "길고양이";
                    break;
                case DialogChrSort.ExtraMan:
                    tx_NameRight.text = "회사 사람";
                    break;
                case DialogChrSort.ExtraWoman:
                    tx_NameRight.text = "회사 사람";
                    break;
                case DialogChrSort.People:
                    tx_NameRight.text = "일반 시민들";
                    break;
                case DialogChrSort.Subway:
                    tx_NameRight.text = "지하철 방송";
                    break;
                case DialogChrSort.DoorLock:
                    tx_NameRight.text = "경고";
                    break;
                case DialogChrSort.Dialy:
                    tx_NameRight.text = "키티의 일기";
                    break;
                case DialogChrSort.AnonymousAngel:
                    tx_NameRight.text = "의문의 천족";
                    break;
                case DialogChrSort.Asmodeus:
                    tx_NameRight.text = Params.getChrName(Params.ChrSort.Asmodeus);
                    break;
                default:
                    break;
            }

            if (dialogChrSort != DialogChrSort.None && dialogChrSort != DialogChrSort.ComEntrance && dialogChrSort != DialogChrSort.Cat && dialogChrSort != DialogChrSort.ComPeople && dialogChrSort != DialogChrSort.People && dialogChrSort != DialogChrSort.Subway && dialogChrSort != DialogChrSort.DoorLock && dialogChrSort != DialogChrSort.Dialy)
            {
                im_Right.sprite = Resources.Load(getDialogChrPath(dialogChrSort), typeof(Sprite)) as Sprite;
                im_Right.gameObject.SetActive(true);
            }
            else
            {
                im_Right.sprite = null;
                im_Right.gameObject.SetActive(false);
            }

            // Right-side portraits are flipped to face left unless they are one of these: the
            // Devilking, Devilking0 to Devilking3 and DevilkingNormal variants, or Dragon.
            // Devilking9 is not in this list, so it is flipped.
            if (dialogChrSort == DialogChrSort.Devilking || dialogChrSort == DialogChrSort.Devilking0 || dialogChrSort == DialogChrSort.Devilking1 || dialogChrSort == DialogChrSort.Devilking2 || dialogChrSort == DialogChrSort.Devilking3 || dialogChrSort == DialogChrSort.DevilkingNormal || dialogChrSort == DialogChrSort.Dragon)
            {
                im_Right.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            }
            else
            {
                // A 180-degree turn about Y mirrors the image horizontally without changing its
                // scale.
                im_Right.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 180f, 0);
            }

            // Set on every change, so the rotation is recomputed only when the character changes.
            ds_Right = dialogChrSort;
        }
    }

    /// <summary>
    /// Waits fl_Time seconds before showing the Next button and the indicator on both bubbles, so
    /// input can't advance the dialog while text is still appearing.
    /// </summary>
    IEnumerator ButtonActive(float fl_Time)
    {
        yield return new WaitForSeconds(fl_Time);
        go_Next.SetActive(true);
        // Relies on the bubble hierarchy: the fourth child (index 3) of each speech bubble must
        // carry an Animator with a "Show" trigger.
        go_SpeachLeft.transform.GetChild(3).GetComponent<Animator>().SetTrigger("Show");
        go_SpeachRight.transform.GetChild(3).GetComponent<Animator>().SetTrigger("Show");
    }

    /// <summary>
    /// 왼쪽 캐릭터 등장
    /// </summary>
    public void AppearLeft(string st_Speach)
    {
        // The text is set now, but the bubble only becomes visible half a second later, after the
        // entry animation has started.
        am_Left.SetTrigger("Appear");
        tx_SpeachLeft.text = st_Speach;
        // Started by name, so it resolves to the parameterless coroutine below rather than the
        // SpeachLeft(string) method of the same name.
        StartCoroutine("SpeachLeft");
    }
    IEnumerator SpeachLeft()
    {
        yield return new WaitForSeconds(0.5f);

        go_SpeachLeft.SetActive(true);
    }
    /// <summary>
    /// Swaps the left speaker in place: it plays Disappear, waits 0.5 seconds, then changes text,
    /// character and face while hidden, and plays Appear.
    /// </summary>
    IEnumerator ChangeLeft(DialogData dialogData)
    {
        am_Left.SetTrigger("Disappear");
        yield return new WaitForSeconds(0.5f);
        go_SpeachLeft.SetActive(true);
        tx_SpeachLeft.text = dialogData.st_Speach;
        // Because setLeft ignores an unchanged character, the portrait is kept when the speaker
        // stays the same, but the disappear/appear animation still plays.
        setLeft(dialogData.ds_Left);
        // A face index of -1 loads the transparent sprite, which blanks the face overlay.
        if (dialogData.it_LeftFace == -1)
        {
            im_LeftFace.sprite = Resources.Load("Images/UIs/Background/Transparent", typeof(Sprite)) as Sprite;
        }
        else
        {
            // Any other index becomes part of the path, so face 3 loads "Images/UIs/Face/3".
            im_LeftFace.sprite = Resources.Load("Images/UIs/Face/" + dialogData.it_LeftFace, typeof(Sprite)) as Sprite;
        }
        // Re-triggers the entry only after the new data is in place, so the new speaker's face and
        // text appear together with the animation.
        am_Left.SetTrigger("Appear");
    }

    /// <summary>
    /// 오른쪽 캐릭터 등장
    /// </summary>
    public void AppearRight(string st_Speach)
    {
        am_Right.SetTrigger("Appear");
        tx_SpeachRight.text = st_Speach;
        StartCoroutine("SpeachRight");
    }
    IEnumerator SpeachRight()
    {
        yield return new WaitForSeconds(0.5f);

        go_SpeachRight.SetActive(true);
    }
    /// <summary>
    /// Right-side counterpart of ChangeLeft, using the same 0.5-second swap and the same face rule,
    /// where -1 means transparent.
    /// </summary>
    IEnumerator ChangeRight(DialogData dialogData)
    {
        am_Right.SetTrigger("Disappear");
        yield return new WaitForSeconds(0.5f);
        go_SpeachRight.SetActive(true);
        tx_SpeachRight.text = dialogData.st_Speach;
        setRight(dialogData.ds_Right);
        if (dialogData.it_RightFace == -1)
        {
            im_RightFace.sprite = Resources.Load("Images/UIs/Background/Transparent", typeof(Sprite)) as Sprite;
        }
        else
        {
            im_RightFace.sprite = Resources.Load("Images/UIs/Face/" + dialogData.it_RightFace, typeof(Sprite)) as Sprite;
        }
        am_Right.SetTrigger("Appear");
    }

    /// <summary>
    /// 왼쪽 캐릭터 사라짐
    /// </summary>
    public void DisappearLeft()
    {
        // The speech text is re-enabled and the choice panel is hidden so that the next time the
        // bubble opens it is in plain speech mode.
        tx_SpeachLeft.gameObject.SetActive(true);
        tf_SelectLeft.gameObject.SetActive(false);
        go_SpeachLeft.SetActive(false);
        am_Left.SetTrigger("Disappear");
    }
    /// <summary>
    /// 오른쪽 캐릭터 사라짐
    /// </summary>
    public void DisappearRight()
    {
        // Right-side counterpart of DisappearLeft, restoring speech mode before hiding the bubble.
        tx_SpeachRight.gameObject.SetActive(true);
        tf_SelectRight.gameObject.SetActive(false);
        go_SpeachRight.SetActive(false);
        am_Right.SetTrigger("Disappear");
    }

    /// <summary>
    /// 왼쪽 캐릭터 이동(대화 상태 진입)
    /// </summary>
    public void SpeachLeft(string st_Speach)
    {
        // Switches the bubble from choice mode back to speech mode before showing the new line and
        // playing the Speach trigger.
        tx_SpeachLeft.gameObject.SetActive(true);
        tf_SelectLeft.gameObject.SetActive(false);
        go_SpeachLeft.SetActive(true);
        tx_SpeachLeft.text = st_Speach;
        am_Left.SetTrigger("Speach");
    }
    /// <summary>
    /// 오른쪽 캐릭터 이동(대화 상태 진입)
    /// </summary>
    public void SpeachRight(string st_Speach)
    {
        tx_SpeachRight.gameObject.SetActive(true);
        tf_SelectRight.gameObject.SetActive(false);
        go_SpeachRight.SetActive(true);
        tx_SpeachRight.text = st_Speach;
        am_Right.SetTrigger("Speach");
    }

    /// <summary>
    /// 왼쪽 캐릭터 대기(대사 변경)
    /// </summary>
    public void StayLeft(string st_Speach)
    {
        // Changes only the line and the bubble mode; no animation trigger fires and the bubble's
        // visibility is left as it is.
        tx_SpeachLeft.gameObject.SetActive(true);
        tf_SelectLeft.gameObject.SetActive(false);
        tx_SpeachLeft.text = st_Speach;
    }
    /// <summary>
    /// 오른쪽 캐릭터 대기(대사 변경)
    /// </summary>
    public void StayRight(string st_Speach)
    {
        tx_SpeachRight.gameObject.SetActive(true);
        tf_SelectRight.gameObject.SetActive(false);
        tx_SpeachRight.text = st_Speach;
    }

    /// <summary>
    /// 왼쪽 캐릭터 대기(퇴장 이동)
    /// </summary>
    public void WaitLeft()
    {
        // Hides the bubble and plays Wait, and restores speech mode for the next time the bubble
        // opens.
        tx_SpeachLeft.gameObject.SetActive(true);
        tf_SelectLeft.gameObject.SetActive(false);
        go_SpeachLeft.SetActive(false);
        am_Left.SetTrigger("Wait");
    }
    /// <summary>
    /// 오른쪽 캐릭터 대기(퇴장 이동)
    /// </summary>
    public void WaitRight()
    {
        tx_SpeachRight.gameObject.SetActive(true);
        tf_SelectRight.gameObject.SetActive(false);
        go_SpeachRight.SetActive(false);
        am_Right.SetTrigger("Wait");
    }

    /// <summary>
    /// Turns the left bubble into a two-option choice: the text is hidden and the choice panel is
    /// shown in its place.
    /// </summary>
    public void SelectLeft(string st_Speach)
    {
        tx_SpeachLeft.gameObject.SetActive(false);
        tf_SelectLeft.gameObject.SetActive(true);
        go_SpeachLeft.SetActive(true);
        // st_Speach holds both options separated by ';', so "Yes;No" puts "Yes" on the first
        // button's label and "No" on the second. Parts after the second are ignored, and input
        // with no ';' makes the [1] index throw IndexOutOfRangeException.
        tf_SelectLeft.GetChild(0).GetChild(0).GetComponent<Text>().text = st_Speach.Split(';')[0];
        // Each button's label is the Text on its first child, so the choice panel needs at least
        // two children laid out this way.
        tf_SelectLeft.GetChild(1).GetChild(0).GetComponent<Text>().text = st_Speach.Split(';')[1];
        am_Left.SetTrigger("Speach");
    }
    /// <summary>
    /// Right-side counterpart of SelectLeft, with the same "first;second" format for st_Speach.
    /// </summary>
    public void SelectRight(string st_Speach)
    {
        tx_SpeachRight.gameObject.SetActive(false);
        tf_SelectRight.gameObject.SetActive(true);
        go_SpeachRight.SetActive(true);
        tf_SelectRight.GetChild(0).GetChild(0).GetComponent<Text>().text = st_Speach.Split(';')[0];
        tf_SelectRight.GetChild(1).GetChild(0).GetComponent<Text>().text = st_Speach.Split(';')[1];
        am_Right.SetTrigger("Speach");
    }

    /// <summary>
    /// 퀴즈 순번 지정
    /// </summary>
    public void setQuizIdx(int it_QuizIdx)
    {
        // Must be called before SetData to pin a quiz; -1 means no quiz is chosen, and SetData
        // then picks one at random.
        this.it_QuizIdx = it_QuizIdx;
    }

    /// <summary>
    /// 다이얼로그 기반 데이터 설정
    /// </summary>
    /// <param name="dialogSort">대화 타입</param>
    /// <param name="bl_Block">전투 상황 여부</param>
    public void SetData(DialogSort dialogSort, bool bl_Block, NextWork nextWork)
    {
        // Resets this panel's per-run state and always starts from dialog set 0.
        this.bl_Block = bl_Block;
        this.nextWork = nextWork;
        this.dialogSort = dialogSort;
        this.it_Sort = 0;
        // The place and its name both come from the getDialogData result for this sort and set,
        // with 0 as the third argument, and setPlace then draws them.
        this.dialogPlace = getDialogData(dialogSort, this.it_Sort, 0).dialogPlace;
        this.st_PlaceName = getDialogData(dialogSort, this.it_Sort, 0).st_PlaceName;
        setPlace();
        // Random.Range with int arguments excludes the maximum, so with 33 questions the index is
        // 0 to 32. The choice is kept in it_QuizIdx, so a later SetData on this panel reuses it.
        if (dialogSort == DialogSort.AsmodeusQuiz && it_QuizIdx == -1)
        {
            it_QuizIdx = Random.Range(0, st_AsmodeusQuizList.Length);
        }
        // it_Sort was just set to 0 here, so in this overload only AsmodeusQuiz reaches
        // setSkip(false).
        if (dialogSort == DialogSort.AsmodeusQuiz || (dialogSort == DialogSort.State15 && it_Sort >= 4 && it_Sort <= 11))
        {
            setSkip(false);
        };

        // A dialog with no place skips the place intro and plays Appear; otherwise Place plays, so
        // the background and place name are shown.
        if (dialogPlace == DialogPlace.None)
        {
            am_Speach.SetTrigger("Appear");
        }
        else
        {
            am_Speach.SetTrigger("Place");
        }
    }

    /// <summary>
    /// 다이얼로그 기반 데이터 설정
    /// </summary>
    /// <param name="dialogSort">대화 타입</param>
    /// <param name="bl_Block">전투 상황 여부</param>
    /// <param name="it_Sort">대화 설정 순번</param>
    public void SetData(DialogSort dialogSort, bool bl_Block, int it_Sort, NextWork nextWork = null)
    {
        this.bl_Block = bl_Block;
        this.nextWork = nextWork;
        this.dialogSort = dialogSort;
        this.it_Sort = it_Sort;
        // The place is read for the requested set, so different sets of the same sort can start in
        // different places.
        this.dialogPlace = getDialogData(dialogSort, it_Sort, 0).dialogPlace;
        this.st_PlaceName = getDialogData(dialogSort, it_Sort, 0).st_PlaceName;
        setPlace();
        // Same quiz rule as above: the random pick happens only when no index was set through
        // setQuizIdx.
        if (dialogSort == DialogSort.AsmodeusQuiz && it_QuizIdx == -1)
        {
            it_QuizIdx = Random.Range(0, st_AsmodeusQuizList.Length);
        }
        // Skip is hidden for every quiz, and for State15 only in sets 4 through 11; for example,
        // it_Sort 7 hides it and 12 leaves it alone.
        if (dialogSort == DialogSort.AsmodeusQuiz || (dialogSort == DialogSort.State15 && it_Sort >= 4 && it_Sort <= 11))
        {
            setSkip(false);
        };


        // Chooses the opening animation of the speech panel by whether a background place is set,
        // as in the first overload.
        if (dialogPlace == DialogPlace.None)
        {
            am_Speach.SetTrigger("Appear");
        }
        else
        {
            am_Speach.SetTrigger("Place");
        }
    }

}
