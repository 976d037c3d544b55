/*
 * Defines the data shape and enums for a two-sided character dialog, and ends that dialog through
 * OnClickSkip or Finish. Both run the same teardown: each character slot still on screen is told
 * to disappear, the Next and Skip buttons are hidden, and the speech animator plays its exit
 * trigger. Both then start the Remove coroutine. Remove waits for the exit animations, plays a
 * place-exit animation when a place is set, runs the optional nextWork callback, and destroys the
 * dialog's game object. The callback always runs before the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public partial class DialogControl : MonoBehaviour
{
    /// <summary>
    /// One dialog step: the place and whether it changes, the action and character for the left and
    /// right slots, a face index per side, and the speech text. The face indexes start at -1 and
    /// the place name starts empty, so a field the step never filled can be told apart from index
    /// 0.
    /// </summary>
    private class DialogData
    {
        public string st_PlaceName = string.Empty;

        public bool bl_PlaceChange;

        public DialogPlace dialogPlace;

        public DialogAction da_Left;

        public DialogAction da_Right;

        public DialogChrSort ds_Left;

        public DialogChrSort ds_Right;

        public int it_LeftFace = -1;

        public int it_RightFace = -1;

        public string st_Speach;

        public DialogData()
        {

        }
    }

    /// <summary>
    /// None is an alias of Initial, and both equal 0, so a check against Initial also matches None.
    /// The remaining actions run from Appear = 1 to Quiz = 8.
    /// </summary>
    private enum DialogAction                                   // 대화 동작 항목
    {
        Initial = 0,
        None = Initial,                                         // 동작 없음
        Appear,                                                 // 나타남
        Disappear,                                              // 사라짐
        Change,                                                 // 변경
        Speach,                                                 // 대사
        Stay,                                                   // 유지
        Wait,                                                   // 대기
        Select,                                                 // 선택
        Quiz,
    }

    /// <summary>
    /// Unlike DialogAction, None here is not an alias. Initial is 0 and None is 1, so a comparison
    /// with Initial does not match None.
    /// </summary>
    public enum DialogChrSort
    {
        Initial = 0,
        None,                                                                   // 캐릭터 없음
        DevilkingNormal,
        Devilking,                                                              // 캐릭터 데빌킹
        Devilking0,
        Devilking1,
        Devilking2,
        Devilking3,
        Devilking9,
        HumanFriend,                                                            // 캐릭터 인간 친구
        HumanFriendCat,
        Dracula,                                                                // 캐릭터 드라큘라
        DraculaDevil,
        Zombie,                                                                 // 캐릭터 좀비
        ZombieHuman,
        Butler,                                                                 // 캐릭터 집사
        ButlerAngel,
        ButlerDarkAngel,
        Dragon,                                                                 // 캐릭터 드래곤 
        Turtle,                                                                 // 캐릭터 거북이
        Beelzebub,                                                              // 캐릭터 벨제바브 
        Poseidon,                                                               // 캐릭터 포세이돈
        Guardian,                                                               // 캐릭터 마계의 수호자
        Domperignon,                                                            // 캐릭터 돔페리뇽 
        DomperignonCat,
        ComEntrance,                                                            // 캐릭터 어둠의 세력 입구 직원
        ComPeople,                                                              // 캐릭터 어둠의 세력 사람들
        ComNew,                                                                 // 캐릭터 어둠의 세력 신입
        Asmodeus,                                                               // 캐릭터 아스모데우스
        Cat,                                                                    // 캐릭터 고양이
        ExtraMan,                                                               // 캐릭터 아스모데우스 동료 남자
        ExtraWoman,                                                             // 캐릭터 아스모데우스 동료 여자
        People,                                                                 // 캐릭터 사람들
        Subway,                                                                 // 캐릭터 지하철
        DoorLock,                                                               // 캐릭터 잠긴문
        Dialy,
        AnonymousAngel,
    }

    /// <summary>
    /// Remove uses this value: any place other than None (0) adds the place-exit animation and an
    /// extra one-second wait.
    /// </summary>
    public enum DialogPlace
    {
        None = 0,
        Com,
        Pub,
        Home,
    }

    /// <summary>
    /// Values are positional. State0 to State18 take 0 to 18, and the named entries continue from
    /// Turtle = 19. Inserting a member in the middle shifts every later number wherever these
    /// values are kept as integers.
    /// </summary>
    public enum DialogSort
    {
        State0 = 0,                                             // 통제
        State1,                                                 // 초이스
        State2,                                                 // 선물
        State3,                                                 // 번화가
        State4,
        State5,                                                 // 상점 선물
        State6,                                                 // 상점 왕관
        State7,                                                 // 상점 구슬
        State8,                                                 // 이벤트
        State9,                                                 // 상점 부적
        State10,                                                // 보상 경쟁전
        State11,                                                // 상점 디지털 생명체
        State12,                                                // 광고 보상
        State13,                                                // 전단지
        State14,                                                // 오락실
        State15,                                                // 상점 마계석
        State16,                                                // 시험
        State17,                                                // 우편 보상
        State18,                                                // 각성
        Turtle,                                                 // 거북이
        Beelzebub,                                              // 벨제바브
        Poseidon,                                               // 포세이돈
        Guardian,                                               // 길가던 사람
        CEO1,                                                   // 대회 시작전
        CEO2,                                                   // 대회 진행
        CEO3,                                                   // 지구 정복
        CEO4,                                                   // 지구 파멸
        Cat,                                                    // 고양이
        ConstructionObstacle,                                   // 건설 방해물
        Zoo,                                                    // 동물원 시체
        Construction,                                           // 건물 신축
        Subway,                                                 // 지하철 타기
        FallingRock,                                            // 낙석 경고
        Wind,                                                   // 화원별 교체
        Rain,                                                   // 비오는 날
        Bycircle,                                               // 자원 순환 경로
        RushHour,                                               // 러시아워
        Hentai,                                                 // 변태
        AsmodeusQuiz,                                          // 아스모데우스 저기 뭐에요
        Dracula,                                                // 보스 드라큘라
        HumanFriend,                                            // 보스 인간 친구
        Zombie,                                                 // 보스 좀비
        Butler,                                                 // 보스 집사
        Bonus,                                                  // 보너스 시간 두드리기
        RandomBox,                                              // 초코 이벤트 (구 랜덤박스)
        BonusStage,                                             // 보너스 스테이지
        Colleague,                                              // 동료
        Devilking,                                              // 데빌킹
        Domperignon,                                            // 돔페리뇽
        Dragon,                                                 // 드래곤
        Asmodeus,                                               // 아스모데우스
        ItemBox,                                                // 뽑기 실패 시
        Weapon,
        Tunnel,                                                 // 터닐
    }

    /// <summary>
    /// Parameterless callback type. Remove invokes it, when set, just before the dialog object is
    /// destroyed.
    /// </summary>
    public delegate void NextWork();

    /// <summary>
    /// Static, so all DialogControl instances share it and it outlives any one destroyed dialog. It
    /// starts empty.
    /// </summary>
    private static string st_UserDevilkingName = string.Empty;

    /// <summary>
    /// Static like the name above. It starts at -1, below any non-negative rank.
    /// </summary>
    private static int it_UserDevilkingRank = -1;

    /// <summary>
    /// Skip button handler: plays the click sound, then closes the whole dialog at once instead of
    /// advancing step by step.
    /// </summary>
    public void OnClickSkip()
    {
        audioControl.PlayButtonClick();

        DialogData dialogData = getDialogData(dialogSort, it_Sort, it_Index);

        // Initial (and None) means no character occupies the side, and Disappear means it has
        // already left. Only a side still showing gets the exit call, so no exit animation is
        // replayed.
        if (da_Left != DialogAction.Initial && da_Left != DialogAction.Disappear)
        {
            DisappearLeft();
        }

        if (da_Right != DialogAction.Initial && da_Right != DialogAction.Disappear)
        {
            DisappearRight();
        }

        // Turning both buttons off at once stops further taps from starting another teardown while
        // the exit animations run.
        go_Next.SetActive(false);
        go_Skip.SetActive(false);

        // bl_Block picks between two exit triggers on the speech animator. Both trigger names must
        // exist in its Animator controller.
        if (bl_Block)
        {
            am_Speach.SetTrigger("DisappearBlock");
        }
        else
        {
            am_Speach.SetTrigger("Disappear");
        }

        // The coroutine is started by its name string. Renaming Remove still compiles, but the
        // coroutine then does not start at runtime.
        StartCoroutine("Remove");
    }

    /// <summary>
    /// Same teardown as OnClickSkip but without the button sound. It is called from code when the
    /// dialog ends rather than from the Skip button.
    /// </summary>
    public void Finish()
    {
        DialogData dialogData = getDialogData(dialogSort, it_Sort, it_Index - 1);

        if (da_Left != DialogAction.Initial && da_Left != DialogAction.Disappear)
        {
            DisappearLeft();
        }

        if (da_Right != DialogAction.Initial && da_Right != DialogAction.Disappear)
        {
            DisappearRight();
        }

        go_Next.SetActive(false);
        go_Skip.SetActive(false);

        if (bl_Block)
        {
            am_Speach.SetTrigger("DisappearBlock");
        }
        else
        {
            am_Speach.SetTrigger("Disappear");
        }

        StartCoroutine("Remove");
    }

    /// <summary>
    /// Timing example: with no place, nextWork runs and the object is destroyed after 0.25 s. With
    /// a place set, the place-exit trigger fires at 0.25 s and the callback follows at 1.25 s.
    /// </summary>
    private IEnumerator Remove()
    {
        yield return new WaitForSeconds(0.25f);

        if (dialogPlace != DialogPlace.None)
        {
            am_Speach.SetTrigger("PlaceDisappear");

            yield return new WaitForSeconds(1f);
        }

        // The callback runs before Destroy, so it can still read this component. Destroy only
        // takes effect at the end of the frame.
        if (nextWork != null)
        {
            nextWork();
        }

        Destroy(gameObject);
    }
}
