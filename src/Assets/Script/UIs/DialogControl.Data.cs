/*
 * Holds the whole dialogue script as code: each pair of DialogSort and sequence number maps to an
 * array of DialogData lines, and getDialogData picks one line from that array by index. getLeft
 * and getRight each fill in one speaking side per line and set the other side's action to Wait
 * unless a value is passed. getPlaceList stamps a background onto the first line of a list.
 * getDialogDataList builds new arrays and new DialogData objects on every call, so nothing a
 * caller changes on a returned line carries over to the next lookup. A negative index, an index
 * past the end or a pair without a case all come back as null.
 */
using UnityEngine;

public partial class DialogControl : MonoBehaviour
{
    /// <summary>
    /// 대화 데이터: 대화 종류(dialogSort)의 대화 설정 순번(it_Sort) 대사 목록 중 it_Index 번째 (목록 밖이면 null = 대화 끝)
    /// </summary>
    private DialogData getDialogData(DialogSort dialogSort, int it_Sort, int it_Index)
    {
        // The whole array for this pair is rebuilt on each call, even though only one element is
        // returned. For example, stepping through the five-line (State0, 1) list with it_Index 0
        // to 4 builds that array five times. The sixth call, with index 5, builds it once more and
        // then returns null.
        DialogData[] dialogDataList = getDialogDataList(dialogSort, it_Sort);

        // The null check catches a pair that reaches the default branch of getDialogDataList. The
        // two range checks stop a bad index from throwing IndexOutOfRangeException. For the
        // two-line (State1, 1) list, index 1 returns the Stay line, while index 2 and index -1
        // both return null.
        if (dialogDataList == null || it_Index < 0 || it_Index >= dialogDataList.Length)
        {
            // A caller cannot tell an unknown pair from a finished list, because both reach this
            // same null.
            return null;
        }

        // The stored object itself is returned. A caller may change it freely, because the next
        // call builds a new one for the same position.
        return dialogDataList[it_Index];
    }

    /// <summary>
    /// 왼쪽 캐릭터 동작과 대사 (오른쪽은 da_Right)
    /// </summary>
    private DialogData getLeft(DialogAction da_Left, DialogChrSort ds_Left, string st_Speach, DialogAction da_Right = DialogAction.Wait)
    {
        // Four fields are set here: the left action, the left character, the right action and the
        // text. ds_Right and dialogPlace are never assigned, so they keep whatever value a new
        // DialogData has. A line made by this helper therefore never names a right-hand character.
        DialogData dialogData = new DialogData();
        dialogData.da_Left = da_Left;
        dialogData.ds_Left = ds_Left;
        // By default the silent right side gets DialogAction.Wait. Callers pass another value only
        // where the right side must do something on a left-spoken line. (Devilking, 0) passes
        // Initial on both of its lines, and the last line of (State3, 1) passes Disappear.
        dialogData.da_Right = da_Right;
        dialogData.st_Speach = st_Speach;
        return dialogData;
    }

    /// <summary>
    /// 오른쪽 캐릭터 동작과 대사 (왼쪽은 da_Left)
    /// </summary>
    private DialogData getRight(DialogAction da_Right, DialogChrSort ds_Right, string st_Speach, DialogAction da_Left = DialogAction.Wait)
    {
        // This is the mirror of getLeft. ds_Left and dialogPlace are never assigned, so a line
        // made here names only the right-hand character and leaves the left character at its
        // construction value.
        DialogData dialogData = new DialogData();
        dialogData.da_Right = da_Right;
        dialogData.ds_Right = ds_Right;
        // By default the silent left side gets DialogAction.Wait. Lists that open with the right
        // speaker pass DialogAction.Initial on their first line, and some later right-only lines
        // do the same. Examples are the Stay lines in State1 and the Change line at index 1 of
        // (State0, 2). Lines without the argument, such as the second DoorLock line in (State15,
        // 4), leave the left side at Wait.
        dialogData.da_Left = da_Left;
        dialogData.st_Speach = st_Speach;
        return dialogData;
    }

    /// <summary>
    /// 대화 배경 (첫 대사에 둔다)
    /// </summary>
    private DialogData[] getPlaceList(DialogPlace dialogPlace, params DialogData[] dialogDataList)
    {
        // Only element 0 is written, so the other lines keep DialogData's default dialogPlace. The
        // method needs at least one line, because an empty params array would make this index
        // throw. Every call in this file passes three or more lines, and (State15, 4) passes the
        // most, with thirteen.
        dialogDataList[0].dialogPlace = dialogPlace;
        // The same array the params call built is returned, so element 0 still carries the place.
        // Lists built with new DialogData[] { ... } never pass through here and set no place on
        // any line.
        return dialogDataList;
    }

    /// <summary>
    /// 대화 스크립트 (마왕은 왼쪽, 상대는 오른쪽. "----" 는 마왕 이름)
    /// </summary>
    private DialogData[] getDialogDataList(DialogSort dialogSort, int it_Sort)
    {
        // The switch works on a tuple of the sort and the sequence number, so each case matches
        // one exact pair. Within every sort in this table the numbers run from 0 without gaps. For
        // example, State1 runs 0 to 17, State15 runs 0 to 16, and State0 runs 0 to 2, so (State0,
        // 3) falls to default.
        switch ((dialogSort, it_Sort))
        {
            // 인트로
            case (DialogSort.State0, 0):
                // Four lines on the Home background. At index 0 the butler appears on the right
                // and the left side is set to Initial. At index 1 the devil king appears on the
                // left, and indices 2 and 3 alternate Speach lines. it_Index 4 returns null.
                return getPlaceList(DialogPlace.Home,
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님, 큰일났습니다! 마계의 자원이 바닥났습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "뭐라고? 마계의 자원이 벌써?"),
                    getRight(DialogAction.Speach, DialogChrSort.Butler, "인간계에는 자원이 넘쳐난다고 합니다."),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "좋다. 인간계를 정복하겠다!"));
            case (DialogSort.State0, 1):
                // Five lines on the Home background, reached with it_Index 0 to 4. The fourth
                // line, at index 3, is the only line in this table built with DialogAction.Select.
                // Its text is two phrases joined by a semicolon rather than one sentence.
                return getPlaceList(DialogPlace.Home,
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "인간계를 정복하려면 무엇보다 돈이 필요합니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "돈? 마왕인 내가 돈을 벌어야 한단 말이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Butler, "인간들은 회사에 다니며 돈을 번다고 합니다."),
                    getLeft(DialogAction.Select, DialogChrSort.DevilkingNormal, "회사에 다니겠다;출근이 뭐냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Butler, "마침 박봉기업에서 인턴을 뽑는다고 합니다."));
            case (DialogSort.State0, 2):
                // Four lines on the Com background. At index 0 ComEntrance appears on the right.
                // At index 1 a Change line puts Domperignon in the right slot, still with the left
                // side at Initial. Only at index 2 does the devil king appear on the left,
                // followed by one right-side Speach line.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.ComEntrance, "삐빅! 방문자 확인 중입니다.", DialogAction.Initial),
                    getRight(DialogAction.Change, DialogChrSort.Domperignon, "자네가 새로 온 인턴인가? 나는 사장 돔페리뇽이네.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "나는 마왕 ----다. 오늘부터 출근하겠다."),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "껄껄껄. 패기 있구먼. 내일부터 늦지 말게!"));

            // 튜토리얼
            case (DialogSort.State1, 0):
                // This list is built directly instead of through getPlaceList, so none of its
                // three lines sets a dialogPlace. That holds for every State1 list except (State1,
                // 12).
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님, 오늘이 첫 출근날입니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "출근은 어떻게 하는 것이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Butler, "출근 준비 버튼을 눌러 회사로 출발하시면 됩니다.") };
            case (DialogSort.State1, 1):
                // Both lines come from the right speaker. The Appear line brings the butler in,
                // and the Stay line keeps him there for the second instruction. Both pass Initial
                // for the left side, and ds_Left is never set, so no left-hand character is named
                // in this list.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "출근길에는 앞에서 사람들이 달려옵니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "차단 버튼을 눌러 출발하세요.", DialogAction.Initial) };
            case (DialogSort.State1, 2):
                // This list has the same two-line Appear-then-Stay shape as (State1, 1), so index
                // 2 ends it.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "호프집 직원이 전단지를 나눠주고 있군요.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "위아래로 움직여서 피하세요.", DialogAction.Initial) };
            case (DialogSort.State1, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마계의 몬스터가 길을 막고 있습니다!", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "몬스터는 피하지 말고 부딪혀서 물리치세요.", DialogAction.Initial) };
            case (DialogSort.State1, 4):
                // Lists with one line, such as this one and (State1, 5) to (State1, 10), end after
                // it_Index 0; getDialogData already returns null for index 1.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "지금입니다! 몬스터가 있는 줄로 움직이세요!", DialogAction.Initial) };
            case (DialogSort.State1, 5):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "몬스터를 물리칠 때마다 피버 게이지가 찹니다.", DialogAction.Initial) };
            case (DialogSort.State1, 6):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "스킬 버튼을 눌러 특별 능력을 써보세요.", DialogAction.Initial) };
            case (DialogSort.State1, 7):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "맨홀을 조심하세요. 빠지면 늦습니다.", DialogAction.Initial) };
            case (DialogSort.State1, 8):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "타임머신을 먹으면 출근 시간이 늘어납니다.", DialogAction.Initial) };
            case (DialogSort.State1, 9):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "피버 게이지를 가득 채워 드리겠습니다. 피버 버튼을 누르세요!", DialogAction.Initial) };
            case (DialogSort.State1, 10):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "회사에 도착했습니다! 지각은 면하셨습니다.", DialogAction.Initial) };
            case (DialogSort.State1, 11):
                // The left side appears here after the butler's opening line. Each left-spoken
                // line leaves the right action at the Wait default, because no value is passed.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "첫 출근을 무사히 마치셨군요, 마왕님.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "인간들의 출근길은 전쟁터로구나..."),
                    getRight(DialogAction.Speach, DialogChrSort.Butler, "출근 결과를 확인해 보시지요.") };
            case (DialogSort.State1, 12):
                // Unlike the State1 lists around it, this one goes through getPlaceList, so its
                // first line carries DialogPlace.Com and the other three lines keep the default
                // place.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "인턴 ----! 오늘부터 자네는 사원일세.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "사원? 정직원이 된 것이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "껄껄껄. 정직원이 되려면 아직 멀었네. 실적을 올리게!"),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "좋다. 세계정복의 첫걸음이다!"));
            case (DialogSort.State1, 13):
                // The Appear-then-Stay pattern here has two right-side lines and no left
                // character. Index 1 is the last line.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "이곳에서 마왕님의 능력을 강화할 수 있습니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "강화 버튼을 눌러보세요.", DialogAction.Initial) };
            case (DialogSort.State1, 14):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "강화할 능력을 골라보세요.", DialogAction.Initial) };
            case (DialogSort.State1, 15):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "일반 강화는 돈으로 할 수 있습니다.", DialogAction.Initial) };
            case (DialogSort.State1, 16):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "상점 강화는 성공 확률이 더 높습니다.", DialogAction.Initial) };
            case (DialogSort.State1, 17):
                // This is the highest State1 number in the table. (State1, 18) has no case and
                // reaches default.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "강화에 성공하셨군요! 한층 더 강해지셨습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "훗. 이 정도는 기본이다.") };

            // 챕터 1
            case (DialogSort.State2, 0):
                // State2 runs from 0 to 6. This first list is three lines: Asmodeus opens on the
                // right with the left side at Initial, the devil king answers on the left, and
                // Asmodeus closes with a Speach line.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "아가, 출근은 잘 하고 있느냐?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "할머니?! 인간계엔 어떻게 오셨습니까?"),
                    getRight(DialogAction.Speach, DialogChrSort.Asmodeus, "손주 얼굴 보러 왔지. 더 빨리 달리게 해주마.") };
            case (DialogSort.State2, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "얼굴이 반쪽이 됐구나, 아가.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "회사 일이 힘들어서 그렇습니다."),
                    getRight(DialogAction.Speach, DialogChrSort.Asmodeus, "배속을 더 올려주마. 힘내거라.") };
            case (DialogSort.State2, 2):
                // The right speaker here is ComPeople rather than a named character. Two lines, so
                // it_Index 2 already returns null.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ComPeople, "인턴 부려먹는 사원이 또 일을 떠넘긴대...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "감히 마왕에게 일을 떠넘긴다고?") };
            case (DialogSort.State2, 3):
                // Sequences 3 and 4 both name Turtle on the right. A caller that steps it_Sort
                // gets the two Turtle lists one after the other.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Turtle, "어이 인턴! 이 서류 오늘까지 다 해놔!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "나는 인턴이 아니라 사원이다!"),
                    getRight(DialogAction.Speach, DialogChrSort.Turtle, "사원이든 뭐든! 따라올 수 있으면 따라와 봐!") };
            case (DialogSort.State2, 4):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Turtle, "흐흐흐, 이게 내 진짜 실력이다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "느려 터진 거북이 같은 녀석...") };
            case (DialogSort.State2, 5):
                // Three lines. getPlaceList marks only the first with DialogPlace.Com.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "----! 실적이 좋군. 오늘부터 대리일세!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "드디어 정직원이다!"),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "이제 회사 경영도 배워보게."));
            case (DialogSort.State2, 6):
                // The list ends on a right-side Stay line. Both lines pass Initial for the left
                // side, so the devil king has no character in this list.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님만의 회사를 꾸릴 수 있게 되었습니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "직원을 배치하면 회사가 돈을 벌어옵니다.", DialogAction.Initial) };

            // 챕터 2
            case (DialogSort.State3, 0):
                // State3 has only sequences 0 and 1. Dracula opens on the right and the devil king
                // answers on the left.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님?! 마왕님 맞으시죠?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "뮬랑?! 네가 왜 인간계에 있는 것이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Dracula, "저도 박봉기업에 취직했어요!") };
            case (DialogSort.State3, 1):
                // Four lines. The last one is built with getLeft and passes
                // DialogAction.Disappear, so that line sets the right side to Disappear instead of
                // Wait while the left side speaks.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님~ 같이 출근해요! 피 한 모금만 주시면요~", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "피는 안 된다."),
                    getRight(DialogAction.Speach, DialogChrSort.Dracula, "딱 한 모금만요~"),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "안 된다고 했다! ...도망갔군.", DialogAction.Disappear) };
            case (DialogSort.State4, 0):
                // State4, State5 and State13 each have only sequence 0 in this table, so any other
                // number for them reaches default.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님, 회사 사람들이 저를 이상하게 봐요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "출근길에 피를 마시니 그렇지."),
                    getRight(DialogAction.Speach, DialogChrSort.Dracula, "그치만 배고픈걸요...") };
            case (DialogSort.State5, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님! 이제 저도 같이 출근할 수 있어요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "좋다. 함께 출근할 마왕군을 골라보자."),
                    getRight(DialogAction.Speach, DialogChrSort.Dracula, "출근 준비에서 저를 골라주세요~") };
            case (DialogSort.State6, 0):
                // State6 runs from 0 to 3. It mixes Dracula, Butler and HumanFriend as right-hand
                // speakers across the four lists.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님, 오늘 출근길 너무 힘들었어요...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "빈혈약이나 챙겨라, 뮬랑.") };
            case (DialogSort.State6, 1):
                // This is a two-line butler instruction ending on Stay. The left side is given
                // Initial on both lines and no character.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕군과 함께 출근하면 더 많이 벌 수 있습니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "출근할 마왕군을 선택해 보세요.", DialogAction.Initial) };
            case (DialogSort.State6, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨! 뮬랑씨랑 아는 사이예요?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "마계에서부터 알던 사이다."),
                    getRight(DialogAction.Speach, DialogChrSort.HumanFriend, "마계요? 하하, 농담도 잘하시네.") };
            case (DialogSort.State6, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님 덕분에 회사 생활이 즐거워요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "훗. 당연한 것이다.") };
            case (DialogSort.State7, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "오늘은 출근길이 더 험하다던데요?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "마왕에게 험한 길이란 없다.") };
            case (DialogSort.State7, 1):
                // ComPeople speaks on the right. This is the second list where ComPeople
                // introduces a rival; the first is (State2, 2).
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ComPeople, "10년 째 대리가 신입을 괴롭힌대...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "또 그런 녀석이 있단 말이냐.") };
            case (DialogSort.State7, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님, 회사가 점점 커지고 있습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "인간계 정복이 머지않았군.") };
            case (DialogSort.State8, 0):
                // State8 runs from 0 to 2, with Beelzebub on the right in sequences 0 and 1.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Beelzebub, "내가 이 회사에서 10년 째 대리다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "10년 동안 뭘 한 것이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Beelzebub, "건방진 녀석! 출근길에서 혼쭐을 내주마!") };
            case (DialogSort.State8, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Beelzebub, "크윽... 내가 지다니...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "출근은 실력이다.") };
            case (DialogSort.State8, 2):
                // Three lines. Only the first carries DialogPlace.Com.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "----! 오늘부터 과장일세.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "과장이라... 나쁘지 않군."),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "프로필에서 자네의 직급을 확인해 보게."));

            // 챕터 3
            case (DialogSort.State9, 0):
                // State9 has only sequences 0 and 1. The first has three lines with Domperignon on
                // the right.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "과장이 됐다고 방심하지 말게. 이제 경쟁전일세!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "경쟁전? 누구와 겨룬단 말이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "다른 회사 사람들과 출근 시합을 하는 거지. 껄껄껄.") };
            case (DialogSort.State9, 1):
                // This is a two-line butler instruction with Appear then Stay, and no left-hand
                // character.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "경쟁전에서는 다른 마왕님들과 출근 속도를 겨룹니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "이기면 마계 점수를 얻습니다.", DialogAction.Initial) };
            case (DialogSort.State10, 0):
                // State10 runs from 0 to 9, the second-longest run of story numbers after State1
                // and State15.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "----! 보고서가 이게 뭔가! 다시 해오게!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "으으... 사장 녀석...") };
            case (DialogSort.State10, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "오늘은 야근일세!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "이 회사는 야근이 없다고 하지 않았느냐?!") };
            case (DialogSort.State10, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨, 사장님이 유독 마왕씨만 괴롭히는 것 같아요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "분명 무슨 속셈이 있다.") };
            case (DialogSort.State10, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님, 오늘은 제가 도와드릴게요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "좋다. 가자, 뮬랑!") };
            case (DialogSort.State10, 4):
                // Zombie first appears on the right here and speaks twice across three lines.
                // (State10, 5) uses the same character again.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Zombie, "...너도 돔페리뇽에게 찍혔나?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "넌 누구냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Zombie, "진선우. 이 회사 사람이다.") };
            case (DialogSort.State10, 5):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Zombie, "돔페리뇽을 조심해라. 그 녀석은 뭔가 숨기고 있다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "역시 그렇군.") };
            case (DialogSort.State10, 6):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ComPeople, "회식돼지 과장이 회식을 또 잡았대...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "회식이라... 피할 수 없겠군.") };
            case (DialogSort.State10, 7):
                // This is the only list placed on DialogPlace.Pub. As with every getPlaceList
                // call, only the first of its three lines holds the place.
                return getPlaceList(DialogPlace.Pub,
                    getRight(DialogAction.Appear, DialogChrSort.Poseidon, "회식 자리에서 빠지려고? 어림없지!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "회식보다 출근이 먼저다!"),
                    getRight(DialogAction.Speach, DialogChrSort.Poseidon, "그럼 출근길에서 붙어보자고!"));
            case (DialogSort.State10, 8):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Poseidon, "내 배를 보아라! 이것이 회식의 힘이다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "...대단하군.") };
            case (DialogSort.State10, 9):
                // The last State10 list has three lines, with DialogPlace.Com on the first.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "크흠... 자네를 차장으로 승진시키겠네.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "괴롭힘도 끝이로구나."),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "껄껄껄... 과연 그럴까?"));

            // 챕터 4
            case (DialogSort.State11, 0):
                // State11 and State12 each have only sequences 0 and 1, and Dragon opens every one
                // of those four lists on the right.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "어머, 마왕이 인간계에서 출근을?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "넌... 드래곤족이구나."),
                    getRight(DialogAction.Speach, DialogChrSort.Dragon, "세상의 균형을 지키러 왔어.") };
            case (DialogSort.State11, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "마왕, 인간계를 정복하려는 이유가 뭐야?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "마계의 자원이 바닥났기 때문이다."),
                    getRight(DialogAction.Speach, DialogChrSort.Dragon, "흐음... 지켜보겠어.") };
            case (DialogSort.State12, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "넌 마왕치곤 너무 착한 것 같아...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "착한 게 아니다. 바쁜 것이다.") };
            case (DialogSort.State12, 1):
                // At index 1 a Change line puts Dracula in the right slot in place of Dragon,
                // while the left side is still Initial. The devil king appears on the left only at
                // index 2, the final line.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "오늘은 햇살이 좋네~ 뮬랑양이랑 산책 가야지~", DialogAction.Initial),
                    getRight(DialogAction.Change, DialogChrSort.Dracula, "드래곤님! 저 햇빛은 싫어요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "둘 다 출근이나 해라.") };
            case (DialogSort.State13, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "너라면 인간계를 망치지 않을 것 같아.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "물론이다. 인간계는 내가 지킨다... 아니, 정복한다."),
                    getRight(DialogAction.Speach, DialogChrSort.Dragon, "후훗. 귀엽네.") };
            case (DialogSort.State14, 0):
                // State14 runs from 0 to 6. ComPeople, Guardian, HumanFriend and Zombie take turns
                // as the right-hand speaker.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ComPeople, "사장바라기 부장이 출근길을 막고 있대!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "또 방해꾼이냐.") };
            case (DialogSort.State14, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Guardian, "사장님께 잘 보이는 건 나뿐이다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "관심 없다.") };
            case (DialogSort.State14, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Guardian, "네 녀석이 사장님 눈에 들었다며?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "괴롭힘을 받는 게 눈에 든 거라면.") };
            case (DialogSort.State14, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨, 요즘 사장님이 밤마다 어딜 가신대요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "수상하군.") };
            case (DialogSort.State14, 4):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Zombie, "돔페리뇽의 방에 비밀이 있다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "비밀이라...") };
            case (DialogSort.State14, 5):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Guardian, "사장님의 비밀은 내가 지킨다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "역시 비밀이 있었군!") };
            case (DialogSort.State14, 6):
                // Three lines. DialogPlace.Com is set on the first.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "----, 부장 승진을 축하하네.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "돔페리뇽, 네 속셈이 무엇이냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.Domperignon, "껄껄껄... 곧 알게 될 걸세."));

            // 챕터 5
            case (DialogSort.State15, 0):
                // State15 runs from 0 to 16, and this first list has two lines.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨, 사장님 방에 고양이 털이 잔뜩 있어요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "고양이 털?") };
            case (DialogSort.State15, 1):
                // Cat opens on the right, the same character used again in (Cat, 0) near the end
                // of the table.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Cat, "냐옹.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "이 고양이... 어디서 본 눈빛인데.") };
            case (DialogSort.State15, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님, 사장님한테서 천족 냄새가 나요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "천족이라고?") };
            case (DialogSort.State15, 3):
                // AnonymousAngel appears only in this list.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.AnonymousAngel, "마왕이 인간계에 있다니... 보고해야겠군.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "누구냐!") };
            case (DialogSort.State15, 4):                                 // 사장실 문 비밀번호 미션 (12번째 대사에서 미션 이미지)
                // Thirteen lines, reached with it_Index 0 to 12, and only the first carries
                // DialogPlace.Com. The mission line is found by its position in this array, so
                // adding or removing a line before it moves the mission to a different line. The
                // right slot moves between HumanFriend and DoorLock through Change lines, and the
                // last line is a left-side Stay.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨, 다들 퇴근했어요. 지금이에요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "좋다. 돔페리뇽의 방을 뒤져보자."),
                    getRight(DialogAction.Speach, DialogChrSort.HumanFriend, "사장실은 저쪽이에요."),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "문이 잠겨 있군."),
                    getRight(DialogAction.Change, DialogChrSort.DoorLock, "비밀번호를 입력하세요."),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "비밀번호라니..."),
                    getRight(DialogAction.Change, DialogChrSort.HumanFriend, "사장님 책상에 메모가 있었어요!"),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "뭐라고 적혀 있었느냐?"),
                    getRight(DialogAction.Speach, DialogChrSort.HumanFriend, "'같은 숫자 네 개'라고요."),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "같은 숫자 네 개라..."),
                    getRight(DialogAction.Change, DialogChrSort.DoorLock, "비밀번호를 입력하세요."),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "흠..."),
                    getLeft(DialogAction.Stay, DialogChrSort.DevilkingNormal, "비밀번호를 골라보자."));
            case (DialogSort.State15, 5):
                // Sequences 5, 6 and 7 are separate short lists for the door results (wrong code,
                // alarm, opened). Which one is shown depends only on the it_Sort the caller
                // passes.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DoorLock, "삐빅! 비밀번호가 틀렸습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "다시 해보자.") };
            case (DialogSort.State15, 6):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DoorLock, "삐빅! 경보가 울립니다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "들켰다! 도망쳐라!") };
            case (DialogSort.State15, 7):
                // Four lines. At index 2 a Change line names Dialy on the right and passes no left
                // action, so the left side falls back to Wait. At index 3 the devil king speaks
                // again.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DoorLock, "삐빅! 문이 열렸습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "좋아, 들어가자."),
                    getRight(DialogAction.Change, DialogChrSort.Dialy, "'돔페리뇽 사장님은 사실...'"),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "뒷장이 찢어져 있군.") };
            case (DialogSort.State15, 8):                                 // 사장 컴퓨터 비밀번호 미션 (6번째 대사에서 미션 이미지)
                // Seven lines, reached with it_Index 0 to 6. Like (State15, 4), it ends on a
                // left-side Stay line, but it is built without getPlaceList, so no line sets a
                // place.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨, 사장님 컴퓨터를 켜봤어요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "비밀번호가 걸려 있구나."),
                    getRight(DialogAction.Speach, DialogChrSort.HumanFriend, "키티의 일기에 힌트가 있지 않을까요?"),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "키티... 사장의 고양이 이름이었지."),
                    getRight(DialogAction.Change, DialogChrSort.Dialy, "'내 이름이 사장님의 비밀번호야.'"),
                    getLeft(DialogAction.Speach, DialogChrSort.DevilkingNormal, "그렇다면..."),
                    getLeft(DialogAction.Stay, DialogChrSort.DevilkingNormal, "비밀번호를 골라보자.") };
            case (DialogSort.State15, 9):
                // Sequences 9, 10 and 11 follow the same pattern as 5 to 7, giving three outcomes
                // for the computer password. Each is a two-line list that opens with HumanFriend.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "틀렸어요! 한 번만 더 해봐요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "다시 해보자.") };
            case (DialogSort.State15, 10):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "누가 와요! 도망쳐요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "크윽, 여기까지인가.") };
            case (DialogSort.State15, 11):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "열렸어요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "돔페리뇽... 천계와 손을 잡았단 말이냐!") };
            case (DialogSort.State15, 12):
                // Sequences 12 to 14 each have two lines with Domperignon on the right.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "껄껄껄. 다음 출근길에서 결판을 내세!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "기다리고 있겠다.") };
            case (DialogSort.State15, 13):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "이 회사는 천계의 것이 될 걸세!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "그렇게는 안 된다!") };
            case (DialogSort.State15, 14):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "내 비밀을 봤나, ----?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "천계와 무슨 거래를 한 것이냐!") };
            case (DialogSort.State15, 15):
                // Four lines on the Com background. At index 1 a Change line puts DomperignonCat
                // in the right slot. The later Speach line at index 3 names DomperignonCat again,
                // because every getRight call sets ds_Right itself.
                return getPlaceList(DialogPlace.Com,
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "크윽... 내가 지다니...", DialogAction.Initial),
                    getRight(DialogAction.Change, DialogChrSort.DomperignonCat, "냐... 냐옹?! 내 몸이 고양이로?!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "천계와 손잡은 대가로군."),
                    getRight(DialogAction.Speach, DialogChrSort.DomperignonCat, "----, 자네가 대표를 맡게... 츄르는 꼭 챙겨주게."));
            case (DialogSort.State15, 16):
                // This is the last State15 list: two butler lines, Appear then Stay, with no
                // left-hand character.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님, 이제 회사의 대표이십니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "회사를 키워 세계를 정복하세요.", DialogAction.Initial) };
            case (DialogSort.State16, 0):
                // State16 has sequences 0 and 1. The single-line sequence 0 ends at it_Index 1.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "축하드립니다! 회사가 성장했습니다.", DialogAction.Initial) };
            case (DialogSort.State16, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "아가, 대표가 됐다며?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "네, 할머니. 이제 세계를 정복할 차례입니다."),
                    getRight(DialogAction.Speach, DialogChrSort.Asmodeus, "세계정복에서 투자를 해보거라.") };

            // 마왕군 영입 미션 (순번 = 달성한 미션 수), 스킨
            case (DialogSort.Dracula, 0):
                // In this table Dracula runs from 0 to 5 and Butler from 0 to 4. HumanFriend,
                // Zombie, Domperignon, Dragon and Asmodeus each run from 0 to 3. A mission count
                // above those limits reaches default and returns null.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님! 저도 마왕군에 넣어주세요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "좋다. 영입 미션을 달성해라.") };
            case (DialogSort.Dracula, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "첫 번째 미션 완료예요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "잘했다, 뮬랑.") };
            case (DialogSort.Dracula, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님, 이제 회사에서 저를 써주세요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "회사 관리에서 배치해 주마.") };
            case (DialogSort.Dracula, 3):
                // This recruitment list has no Dracula line. It is a two-line butler instruction
                // with Appear then Stay.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "드라큘라를 회사에 배치해 보세요.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "배치된 마왕군은 회사 수익을 올려줍니다.", DialogAction.Initial) };
            case (DialogSort.Dracula, 4):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dracula, "마왕님, 제 버프를 받아가세요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "고맙다, 뮬랑.") };
            case (DialogSort.Dracula, 5):
                // The last Dracula entry names DraculaDevil on the right instead of Dracula.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DraculaDevil, "마계군 제 2소속 대장, 복귀했습니다!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "오랜만에 보는 모습이군.") };
            case (DialogSort.HumanFriend, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕군이요? 재밌겠네요! 저도 할래요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "인간이 마왕군에?") };
            case (DialogSort.HumanFriend, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "미션 하나 끝냈어요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "의외로 쓸만하군.") };
            case (DialogSort.HumanFriend, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriend, "마왕씨, 저 진짜 마왕군 맞죠?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "그렇다.") };
            case (DialogSort.HumanFriend, 3):
                // The last HumanFriend entry names HumanFriendCat on the right.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.HumanFriendCat, "냥... 왜 제가 고양이 옷을...?", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "잘 어울린다.") };
            case (DialogSort.Zombie, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Zombie, "...마왕군? 귀찮지만 해주지.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "고맙다, 진선우.") };
            case (DialogSort.Zombie, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Zombie, "미션은 끝났다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "역시 믿음직하군.") };
            case (DialogSort.Zombie, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Zombie, "이 빌어먹을 저주만 풀 수 있다면...", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "언젠가 풀어주마.") };
            case (DialogSort.Zombie, 3):
                // The last Zombie entry names ZombieHuman on the right.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ZombieHuman, "...인간이었을 때의 모습이군.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "그게 네 진짜 얼굴이냐?") };
            case (DialogSort.Butler, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님, 저도 출근길에 함께하겠습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "집은 누가 지키느냐, 길리안?") };
            case (DialogSort.Butler, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "미션을 완수했습니다, 마왕님.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "역시 길리안이다.") };
            case (DialogSort.Butler, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "오늘 저녁은 미노타우르스 스테이크입니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "좋다!") };
            case (DialogSort.Butler, 3):
                // Butler sequences 3 and 4 name ButlerAngel and ButlerDarkAngel on the right,
                // rather than Butler.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ButlerAngel, "이 모습은 오랜만이군요. 한때 저는 대천사였습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "천계를 떠난 이유는 묻지 않겠다.") };
            case (DialogSort.Butler, 4):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.ButlerDarkAngel, "타락천사의 힘, 마왕님을 위해 쓰겠습니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "든든하구나.") };
            case (DialogSort.Domperignon, 0):
                // Domperignon sequences 0 to 2 name DomperignonCat on the right, and sequence 3
                // goes back to Domperignon.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DomperignonCat, "이 몸이 마왕군에...? 츄르를 준다면 생각해 보지.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "한 박스 주마.") };
            case (DialogSort.Domperignon, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DomperignonCat, "골골골... 미션은 끝냈네.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "잘했다.") };
            case (DialogSort.Domperignon, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.DomperignonCat, "빨리 돈을 벌어서 다시 이 몸의 회사를 차리겠네!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "그 전에 출근이나 해라.") };
            case (DialogSort.Domperignon, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Domperignon, "껄껄껄. 사장의 품격을 보여주지!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "원래 모습으로 돌아왔군.") };
            case (DialogSort.Dragon, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "마왕군? 세상의 균형을 위해서라면.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "환영한다.") };
            case (DialogSort.Dragon, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "미션 완료! 뮬랑양 보러 가야지~", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "...") };
            case (DialogSort.Dragon, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "넌 마왕치곤 너무 착해.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "칭찬으로 듣겠다.") };
            case (DialogSort.Dragon, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Dragon, "인간들은 참 귀엽단 말이야.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "너도 이제 마왕군이다.") };
            case (DialogSort.Asmodeus, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "아가, 할미도 마왕군에 들어가마.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "할머니까지요?") };
            case (DialogSort.Asmodeus, 1):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "퀴즈 미션은 할미가 다 맞췄단다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "역시 할머니십니다.") };
            case (DialogSort.Asmodeus, 2):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "바쁘더라도 건강은 챙기거라.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "네, 할머니.") };
            case (DialogSort.Asmodeus, 3):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "오늘 하루도 고생했다 아가.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "할머니도요.") };
            case (DialogSort.Devilking, 0):
                // Both lines are built with getLeft and pass Initial as the right action, so no
                // right-hand character is named. The second line is a Stay, so Devilking9 keeps
                // the left side.
                return new DialogData[] {
                    getLeft(DialogAction.Appear, DialogChrSort.Devilking9, "이것이... 마왕의 진정한 모습이다!", DialogAction.Initial),
                    getLeft(DialogAction.Stay, DialogChrSort.Devilking9, "인간들이여, 출근길을 비켜라!", DialogAction.Initial) };

            // 아스모데우스 퀴즈 (0 = 출제, 1 = 한 번 틀림, 2 = 두 번 틀림: 대사 끝나면 Quiz 또는 Finish)
            case (DialogSort.AsmodeusQuiz, 0):
                // Sequence 0 opens with an Appear line followed by a Stay line.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Asmodeus, "아가, 할미가 퀴즈를 하나 내마.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Asmodeus, "잘 듣고 맞춰보거라.", DialogAction.Initial) };
            case (DialogSort.AsmodeusQuiz, 1):
                // Sequences 1 and 2 are single Stay lines with no Appear line. Both pass Initial
                // for the left side, so each ends after it_Index 0.
                return new DialogData[] {
                    getRight(DialogAction.Stay, DialogChrSort.Asmodeus, "땡! 다시 생각해 보거라.", DialogAction.Initial) };
            case (DialogSort.AsmodeusQuiz, 2):
                return new DialogData[] {
                    getRight(DialogAction.Stay, DialogChrSort.Asmodeus, "또 틀렸구나. 다음에 다시 내마.", DialogAction.Initial) };

            // 출근길 안내
            case (DialogSort.RandomBox, 0):
                // Each road-guide sort from here down has only sequence 0. (Rain, 1) and similar
                // pairs reach default.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "초코 상자를 먹으면 능력치가 올라갑니다!", DialogAction.Initial) };
            case (DialogSort.Bonus, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "보너스 시간입니다! 화면을 마구 두드리세요!", DialogAction.Initial) };
            case (DialogSort.Colleague, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "동료를 만나면 함께 달려줍니다.", DialogAction.Initial) };
            case (DialogSort.Subway, 0):
                // Subway is used here as a right-hand DialogChrSort, next to the devil king's
                // reply on the left.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Subway, "이번 역은 박봉기업, 박봉기업역입니다.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "솔직히 지하철 기둥 너무 큰 거 아니냐...") };
            case (DialogSort.FallingRock, 0):
                // FallingRock, Construction, Zoo and Hentai all have People speaking on the right
                // and a reply from the devil king on the left.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "낙석 주의! 낙석 주의!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "출근길에 왜 낙석이 떨어지는 것이냐?") };
            case (DialogSort.Construction, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "건물 신축 공사 중입니다. 돌아가세요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "돌아갈 시간은 없다!") };
            case (DialogSort.Zoo, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "동물원에서 동물들이 탈출했대요!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "출근길에 왜 코끼리가 나오는 거냐?") };
            case (DialogSort.Rain, 0):
                // Two lines. The butler speaks on the right with Initial for the left side, then
                // the devil king appears on the left.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "마왕님, 오늘은 비가 옵니다. 맨홀을 조심하세요.", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "비만 오면 맨홀에 물폭포가 생기잖아!") };
            case (DialogSort.Wind, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "바람이 세게 붑니다. 날아가지 않게 조심하세요.", DialogAction.Initial) };
            case (DialogSort.BonusStage, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "보너스 스테이지입니다! 돈을 최대한 모으세요!", DialogAction.Initial) };
            case (DialogSort.Tunnel, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "터널 안은 어둡습니다. 앞을 잘 보세요.", DialogAction.Initial) };
            case (DialogSort.ItemBox, 0):
                // This is a one-line butler list, so it_Index 1 returns null.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "아쉽게도 꽝입니다. 다음 기회에!", DialogAction.Initial) };
            case (DialogSort.Hentai, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "변태가 나타났다! 조심해!", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "요즘 출근길에 변태 마족이 늘었다더니...") };
            case (DialogSort.RushHour, 0):
                // RushHour, Bycircle and ConstructionObstacle are each a single People line on the
                // right.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "러시아워입니다! 사람들이 몰려옵니다!", DialogAction.Initial) };
            case (DialogSort.Bycircle, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "자전거가 지나갑니다! 비켜주세요!", DialogAction.Initial) };
            case (DialogSort.ConstructionObstacle, 0):
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.People, "공사 자재가 길을 막고 있습니다!", DialogAction.Initial) };
            case (DialogSort.Cat, 0):
                // The same Cat character as (State15, 1) opens on the right, followed by one
                // left-side line.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Cat, "냐옹~", DialogAction.Initial),
                    getLeft(DialogAction.Appear, DialogChrSort.DevilkingNormal, "고양이는 밟으면 안 된다.") };
            case (DialogSort.Weapon, 0):
                // Two butler lines, Appear then Stay, so it_Index 2 ends this list.
                return new DialogData[] {
                    getRight(DialogAction.Appear, DialogChrSort.Butler, "무기를 장착하면 출근길이 편해집니다.", DialogAction.Initial),
                    getRight(DialogAction.Stay, DialogChrSort.Butler, "무기는 강화하고 합성할 수도 있습니다.", DialogAction.Initial) };
            // The default branch covers every pair without a case, including sorts that never
            // appear in this switch. getDialogData turns this null into its own null result.
            default:
                return null;
        }
    }
}
