using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;

public partial class GoToWorkManager : MonoBehaviour {
	public static bool bl_Run;//달리는 여부
	public Text tx_Combo;//콤보 텍스트
	public Text tx_BonusMoney;//보너스 돈 텍스트
	public GameObject go_Rain;//비 프리팹
	public GameObject go_Wind;//바람 프리팹
	public GameObject go_Map;//맵 (ActiveSkill Type이 BonusMoney면 Active)
	public GameObject go_Pause;//일시정지 버튼
	public GameObject go_PauseRun;//일시정지 팝업
	public GameObject go_Fever;//피버 (ActiveSkill Type이 BonusMoney면 비활성화)
	public Transform tf_Characters;//유저, 적 캐릭터가 속한 Transform
	public Transform tf_Grounds;//바닥 Prefab들이 속한 Transform
	public Transform tf_Backgrounds;//배경 Prefab들이 속한 Transform
	public Transform tf_Buildings;//건물 Prefab들이 속한 Transform
	public Transform tf_Foregrounds;//전경 Prefab들이 속한 Transform
	public Transform tf_Cars;//차 Prefab들이 속한 Transform
	public Transform tf_Obstacles;//장애물 Prefab들이 속한 Transform
	public Transform tf_BossGrounds;//보스 스테이지 바닥 Prefab들이 속한 Transform
	public Transform tf_LineIndicators;//보스몬스터 감지 IndicatorPrefab들 속한  Transform
	public Transform tf_GetBonusList;//보스 스테이지 시 보너스가 뿌려지는 올가미 (이제 없는 기능)
	public Transform tf_BonusItems;//보너스 아이템 Prefab들이 속한 Transform
	public Transform tf_BoxList;//보스 스테이지 결과 박스
	public Transform tf_BossBuildings;//보스 스테이지 건물 Prefab들이 속한 Transform
	public Transform tf_Items;//일반 아이템 Prefab들이 속한 Transform
	public Transform tf_Colleagues;//동료, 가족 Prefab들이 속한 Transform
	public Transform tf_Skill;//스킬 Prefab들이 속한 Transform -> 해당 게임에서 아이템파트가 지워졌기에 없는 기능
	public RectTransform rt_Wind;//바람이 올 때 상단에 날아가는 아이템들
	public Animator am_UI;//게임 상단에 Quiz가 나오는 Animation -> Quiz 대신 BonusTime이 뷰는 Animation.
	public Image im_CountDown;//X배속 시 3,2,1 Count Image (2배속이기에 사용이 잘 없음)
	public EventSystem eventSystem;
	public Object oj_Dialog;//퀴즈 프리팹

	private SaveData saveData;
	private float fl_NextBonusManholeXPos;//보너스 스테이지에서 다음 맨홀 뿌려지는 X 위치
	private int it_CurrentStage;//현재 스테이지
	private float fl_FeverCount;//피버 게이지
	private JObject jo_ResultData;//보스 스테이지 결과 Data
	public static Params.WeatherSort weatherSort;//날씨
	private Object oj_BonusSideWalk;//보스 스테이지 배경 (해당 Stage/MapData에 BonusSideWalk로 되어 있는 값이 오브젝트)
	private Object oj_Box;//보스 스테이지 결과 박스 프리팹
	public static UserControl userControl;//사용자 캐릭터 컨트롤러
	private AudioControl audioControl;//오디오 컨트롤러
	public static float fl_WindSpeed;//바람 스피드
	private Params.AudioClip audioClip;//최근 재생된 AudioClip
	private bool bl_Bonus;//보스 스테이지 진행 중
	private bool bl_BonusFinish;//보스 스테이지 끝
	private float fl_BonusOriginUserXPos;//보스 스테이지로 진입한 해당 스테이지 시작점
	private int it_GetItemOpenCount;//얻을 아이템 중 오픈한 아이템 count
	private DialogControl dc_Quiz;//퀴즈 프리팹
	private StageData stageData;
	public Text tx_Time;//남은 시간 텍스트
	public Text tx_Name;//캐릭터 이름 텍스트
	public Text tx_Loading;//로딩 안내 텍스트
	public Text tx_StageLevel;//스테이지 레벨 텍스트
	public Text tx_AreaWarning;//구역 경고 텍스트
	public Text tx_GameName;//결과 제목 텍스트
	public Text tx_Result;//결과 텍스트
	public Image im_LoadingGage;//로딩 게이지
	public Image im_LoadingBackground;//로딩 배경
	public Image im_WeatherIndicator;//날씨 표시
	public Image im_ChrIcon;//캐릭터 아이콘
	public Image im_MapIcon;//맵 위 캐릭터 아이콘
	public Image im_PVEIcon;//경쟁전 맵 위 캐릭터 아이콘
	public Image im_MapGage;//맵 진행 게이지
	public Image im_FanArt;//로딩 팬아트
	public Image im_BossHPImage;//보스 HP 아이콘
	public Image im_BossHPGage;//보스 HP 게이지
	public Image im_Result;//결과 틀
	public Image im_ResultText;//결과 글자
	public GameObject go_Loading;//로딩 화면
	public GameObject go_LoadingInfo;//로딩 화면 내 정보
	public GameObject go_LoadingVS;//경쟁전 로딩 VS
	public GameObject go_FanArt;//로딩 팬아트
	public GameObject go_PVEMap;//경쟁전 맵 (경쟁전에서만 Active)
	public GameObject go_StageStart;//스테이지 시작 표시
	public GameObject go_FeverFull;//피버 게이지 가득 참 표시
	public GameObject go_BlockButton;//튜토리얼 차단 버튼
	public GameObject go_LineIndicatorUser;//유저 라인 표시
	public GameObject go_Result;//결과
	public GameObject go_PVEResult;//경쟁전 결과
	public GameObject go_ResultGage;//결과 게이지
	public GameObject go_LevelUp;//회사 레벨업 팝업
	public GameObject go_LevelUpFlower;//레벨업 꽃가루
	public GameObject go_LevelupGage;//레벨업 게이지
	public GameObject go_Coin;//코인 효과
	public Transform tf_MoveUp;//위로 이동 버튼
	public Transform tf_MoveDown;//아래로 이동 버튼
	public Transform tf_Block;//튜토리얼 가림막
	public Transform tf_FeverGage;//피버 게이지
	public Transform tf_MyData;//로딩 화면 내 능력치
	public Transform[] tf_YourDataList = new Transform[4];//경쟁전 상대 네 명의 능력치
	public Transform tf_IconList;//천족의 회사 다음 캐릭터 아이콘들
	public Transform tf_LineIndicator2;//유저 라인 표시 바닥
	public Transform tf_NightLight;//밤 가로등 Prefab들이 속한 Transform
	public Transform tf_Projectile;//보스 발사체가 속한 Transform
	public Transform tf_ResultNew;//결과 화면
	public Transform tf_PVEResult;//경쟁전 결과 화면
	public RectTransform rt_Map;//맵 위 유저 위치
	public RectTransform rt_MapEnermy;//맵 위 낙석 위치
	public RectTransform rt_LevelupGageIcon;//레벨업 게이지 아이콘
	public Animator am_MapHP;//맵이 보스 HP로 바뀌는 Animation
	public ParticleSystem ps_CountDownStart;//시작 카운트 효과
	public Light SunLight;//햇빛 (비 올 때 색 변경, 밤이면 비활성화)

	private WWWHelper wwwHelper;
	private ADsControl adsControl;//타임머신 광고
	private EnermyControl[] EnermyControlList;//경쟁전 상대 캐릭터 컨트롤러
	private DraculaControl draculaControl;//드라큘라 컨트롤러
	private PeopleControl pc_Before;//마지막에 생성된 사람
	private PeopleControl pc_Bulldozer;//마지막에 생성된 불도저
	private PeopleControl pc_Bycircle;//마지막에 생성된 자전거
	private PeopleControl pc_Animal;//마지막에 생성된 동물
	private MonsterControl mc_Before;//마지막에 생성된 몬스터
	private Transform tf_FirstBycircle;//처음 생성된 자전거 (튜토리얼)
	private Transform tf_FirstCat;//처음 생성된 고양이 (튜토리얼)
	private Transform tf_FirstConstructionObstacle;//처음 생성된 공사장 장애물 (튜토리얼)
	private Object oj_BuffItem;//버프 아이템 프리팹
	private Object oj_Manhole;//맨홀 프리팹
	private Object oj_BonusManhole;//보너스 스테이지 맨홀 프리팹
	private Object oj_FallingRock;//낙석 프리팹
	private Object oj_Rock;//바위 프리팹
	private Object oj_Tunnel;//터널 프리팹
	private Object oj_TouchHit;//터치 효과 프리팹
	private Object oj_Bycircle;//자전거 프리팹
	private Object oj_Bulldozer;//불도저 프리팹
	private Object oj_Construction;//공사장 건물 프리팹
	private Object oj_ConstructionObstacle;//공사장 장애물 프리팹
	private Object oj_CatObstacle;//고양이 장애물 프리팹
	private Object oj_Column;//지하철 기둥 프리팹
	private Object oj_TimeMachine;//시간 기계 프리팹
	private Object oj_RandomBox;//랜덤 상자 프리팹
	private Object oj_GetItem;//아이템 상자 프리팹
	private Object oj_Bonus;//보너스 프리팹
	private Object oj_Money;//돈 프리팹
	private Object oj_Skill6Effect;//스킬 6 효과 프리팹
	private Object oj_Skill7Effect;//스킬 7 효과 프리팹
	private Object oj_SideWalk;//인도 프리팹
	private Object oj_SideWalk2;//인도 2 프리팹
	private Object oj_SideWalkNight;//밤 인도 프리팹
	private Object oj_CrossWalk;//횡단보도 프리팹
	private Object oj_CrossWalkNight;//밤 횡단보도 프리팹
	private Object oj_SubwayWalk;//지하철 바닥 프리팹
	private Object oj_SubwayIn;//지하철 입구 프리팹
	private Object oj_SubwayOut;//지하철 출구 프리팹
	private Object oj_BBCompanyIn;//회사 입구 프리팹
	private Object oj_BBCompanyOut;//회사 출구 프리팹
	private Object oj_TicketBarrier;//개찰구 프리팹
	private Object oj_BossSideWalk;//보스 스테이지 인도 프리팹
	private Object oj_MonsterGroup;//경쟁전 몬스터 무리 프리팹
	private Object oj_SpotLight;//밤 가로등 프리팹
	private Object[] oj_PeapleList;//사람 프리팹들
	private Object[] oj_AnimalList;//동물 프리팹들
	private Object[] oj_MonsterList;//몬스터 프리팹들
	private Object[] oj_BuildingList;//건물 프리팹들
	private Object[] oj_BossBuildingList;//보스 스테이지 건물 프리팹들
	private Object[] oj_TreeList;//나무 프리팹들
	private Object[] oj_CarList;//차 프리팹들
	private Object[] oj_SmallCarList;//작은 차 프리팹들
	private ArrayList al_DiffStageList;//나올 수 있는 스테이지
	private ArrayList al_DiffAreaList;//나올 수 있는 구역
	private ArrayList al_AngelObstacleList;//천족의 회사 장애물
	private ArrayList al_BonusMoneyList;//보너스 스테이지 맨홀 라인
	private ArrayList al_TimeMachineList;//시간 기계
	private float[] fl_GetItemPosList;//아이템 상자 X 위치
	private float fl_NextMonholeXPos;//다음 맨홀 X 위치
	private float fl_NextMoneyXPos;//보너스 스테이지에서 다음 돈 X 위치
	private float fl_TimeMachineXPos;//다음 시간 기계 X 위치
	private float fl_TunnelXPos;//터널 X 위치
	private float fl_BeforeRockPos;//마지막 낙석 X 위치
	private float fl_BeforeRockTime;//마지막 낙석 시간
	private float fl_CameraFinishXPos;//카메라가 멈추는 X 위치
	private int it_UserTutorialSort;//튜토리얼 순서
	private int it_TimeMachineCount;//얻은 시간 기계 수
	private int it_TimeUpIndex;//시간 종료 경고 순서
	private int it_TunnelMapPos;//터널이 나오는 스테이지
	private int it_BonusManholeIndex;//보너스 스테이지 맨홀 순서
	private int it_HitMonsterCount;//잡은 몬스터 수
	private int it_CatchUserChrIdx;//잡은 캐릭터
	private int it_BossHP;//보스 HP
	private bool bl_Start;//첫 스테이지 시작 여부
	private bool bl_Night;//밤 여부
	private bool bl_Fever;//피버 버튼 사용 가능
	private bool bl_TimeMachineUse;//타임머신 티켓 사용 여부
	private bool bl_AddTimeMachine;//광고 타임머신 사용 여부
	private bool bl_FinishCountDown;//끝나기 전 카운트 여부
	private bool bl_Tutorial1Manhole;//맨홀 튜토리얼 여부
	private bool bl_FirstBycircle = true;//자전거 튜토리얼 전
	private bool bl_FirstCat = true;//고양이 튜토리얼 전
	private bool bl_FirstConstructionObstacle = true;//공사장 장애물 튜토리얼 전

	public static GoToWorkManager goToWorkManager;

	IEnumerator MakeBox() {
		tf_BoxList.gameObject.SetActive(true);//Box 출현

		it_GetItemOpenCount = 0;
		//총 박스가 5개 이하
		if (((JArray)jo_ResultData["ja_UserGetItemList"]).Count <= 5) {
			for (int a = 0; a < ((JArray)jo_ResultData["ja_UserGetItemList"]).Count; a++) {
				yield return new WaitForSeconds(.3f);
				GameObject go_Box = Instantiate(oj_Box, tf_BoxList.GetChild(0)) as GameObject;
				go_Box.GetComponent<BoxControl>().setData((int)jo_ResultData["ja_UserGetItemList"][a], delegate
				{
					it_GetItemOpenCount++;//얻을 아이템 Open
					if (it_GetItemOpenCount == ((JArray)jo_ResultData["ja_UserGetItemList"]).Count) {//얻을 아이템을 모두 열었을 때
						StartCoroutine("BoxFinish");
					}
				});
				// Boxes are 250 apart and centred on 0. For 3 boxes, x = -250, 0, 250.
				go_Box.transform.localPosition = new Vector2(-(((JArray)jo_ResultData["ja_UserGetItemList"]).Count - 1) * 125 + 250 * a, -75);
			}
		}
		//총 박스가 5개 초과
		else {
			// More than five boxes split into two rows. The top row gets the larger half, ceil(n /
			// 2).
			int it_TopCount = 0;//철창Parent 박스 위치
			//박스 갯수가 짝수일 때
			if (((JArray)jo_ResultData["ja_UserGetItemList"]).Count % 2 == 0) {
				it_TopCount = ((JArray)jo_ResultData["ja_UserGetItemList"]).Count / 2;
			}
			//박수 갯수가 홀수일 때
			else {
				it_TopCount = ((JArray)jo_ResultData["ja_UserGetItemList"]).Count / 2 + 1;
			}

			for (int a = 0; a < it_TopCount; a++) {
				yield return new WaitForSeconds(.3f);
				GameObject go_Box = Instantiate(oj_Box, tf_BoxList.GetChild(0)) as GameObject;
				go_Box.GetComponent<BoxControl>().setData((int)jo_ResultData["ja_UserGetItemList"][a], delegate
				{
					it_GetItemOpenCount++;//얻을 아이템 Open
					if (it_GetItemOpenCount == ((JArray)jo_ResultData["ja_UserGetItemList"]).Count) {//얻을 아이템을 모두 열었을 때
						StartCoroutine("BoxFinish");
					}
				});
				// The top row is centred at y = 30. For 7 boxes it holds 4, at x = -375, -125,
				// 125, 375.
				go_Box.transform.localPosition = new Vector2(-(it_TopCount - 1) * 125 + 250 * a, 30);
			}

			// The bottom row takes the remaining n - it_TopCount boxes, indexed from it_TopCount,
			// so every list item gets exactly one box.
			for (int a = it_TopCount; a < ((JArray)jo_ResultData["ja_UserGetItemList"]).Count; a++) {
				yield return new WaitForSeconds(.3f);
				GameObject go_Box = Instantiate(oj_Box, tf_BoxList.GetChild(0)) as GameObject;
				go_Box.GetComponent<BoxControl>().setData((int)jo_ResultData["ja_UserGetItemList"][a], delegate
				{
					it_GetItemOpenCount++;//얻을 아이템 Open
					if (it_GetItemOpenCount == ((JArray)jo_ResultData["ja_UserGetItemList"]).Count) {//얻을 아이템을 모두 열었을 때
						StartCoroutine("BoxFinish");
					}
				});
				// The bottom row is centred at y = -120. For 7 boxes it holds 3, at x = -250, 0,
				// 250.
				go_Box.transform.localPosition = new Vector2(-(((JArray)jo_ResultData["ja_UserGetItemList"]).Count - it_TopCount - 1) * 125 + 250 * (a - it_TopCount), -120);
			}
		}

		// Fired only after every box has been created, because of the waits above.
		tf_BoxList.GetComponent<Animator>().SetTrigger("ButtonUp");
	}

	IEnumerator FinishGoToWork() {
		// The 0.6 s wait lets the UIResultNewBoxFinish animation run before the scene is replaced.
		am_UI.SetTrigger("UIResultNewBoxFinish");
		yield return new WaitForSeconds(.6f);
		SceneManager.LoadScene("Main");
	}

	//모두 열기 Button 클릭
	public void OnClickBoxAllOpen() {
		audioControl.PlayButtonClick();

		// Opens every box under the first child of tf_BoxList.
		for (int a = 0; a < tf_BoxList.GetChild(0).childCount; a++) {//Box All Open
			tf_BoxList.GetChild(0).GetChild(a).gameObject.GetComponent<BoxControl>().OnClickItem();
		}
	}

	//보스 스테이지 결과 Box 종료 시
	public IEnumerator BoxFinish() {
		// Waits 1.8 s after the last box opens before the stage result flow continues.
		yield return new WaitForSeconds(1.8f);
		Finish();
	}

	//해당 스테이지 Game Over 시
	public void Finish() {
		// All audio sources are removed first, so any branch below starts from silence before it
		// plays the Main BGM.
		audioControl.RemoveSourceAll();
		//Quiz가 등장하지 않았다면
		if (jo_ResultData != null && (int)jo_ResultData["it_Result"] == 1) {
			//Asmodeus X1.0배속이 없는 경우
			if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Asmodeus X2.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 1, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Asmodeus X3.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State2, false, 2, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Belphegor X1.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State3, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Belphegor X2.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State6, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Belphegor X3.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State6, false, 2, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Belphegor X4.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State7, false, 1, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Valefor X1.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Valefor X2.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 1, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Valefor X3.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 2, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Valefor X4.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 4, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Valefor X5.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 5, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Valefor X6.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 6, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Leviathan X1.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State11, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Leviathan X2.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State12, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Leviathan X3.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 2, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Leviathan X4.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 3, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Leviathan X5.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 4, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Satan X1.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 100) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Satan X2.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 1, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Satan X3.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 300) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 2, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//Satan X4.0배속이 없는 경우
			else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 12, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//해당 스테이지가 Tutorial 및 Subway Start Stage가 아니고 Asmodeus 배속이 해제되지 않았을 때
			else if (stageData.it_GameSort == (int)Params.GameSort.Boss && (saveData.getUserDevilkingData().it_UserDevilkingRank != 2 || saveData.getUserDevilkingData().it_UserDevilkingEXE != 0)) {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				// Only this branch keeps a reference to the dialog, in dc_Quiz.
				dc_Quiz = go_Dialog.GetComponent<DialogControl>();
				dc_Quiz.SetData(DialogControl.DialogSort.AsmodeusQuiz, false, 0, delegate
				{
					StartCoroutine("FinishGoToWork");
				});
			}
			//해당 스테이지가 Tutorial 및 Subway Start Stage일 때
			else {
				StartCoroutine("FinishGoToWork");
			}
		} else {
			StartCoroutine("FinishGoToWork");
		}
	}

	//홈 이동 Button
	public void OnClickFinish() {
		audioControl.PlayButtonClick();
		// Time.timeScale is global and is not reset by a scene load. A zero left from PauseRun
		// would freeze Main.
		Time.timeScale = 1f;
		SceneManager.LoadScene("Main");
	}

	//일시정지 Button
	public void PauseRun() {
		//달리는 동안
		if (bl_Run) {
			audioControl.PlayButtonClick();
			Time.timeScale = 0f;
			go_PauseRun.SetActive(true);
			go_Pause.SetActive(false);
			im_CountDown.gameObject.SetActive(false);
			setEnableMoveUp(false);
			setEnableMoveDown(false);
			// The base clip is saved before it is stopped, so PauseCancelCountDown can restart the
			// same music on resume.
			audioClip = audioControl.getBaseAudioClip();
			audioControl.StopBase();
			audioControl.StopSub();
			// StopCoroutine by name only stops coroutines started by name. PauseRunCancel starts
			// it that way. This keeps a pending countdown from setting timeScale back to 1 while
			// paused.
			StopCoroutine("PauseCancelCountDown");
		}
	}

	//이어서하기 Button
	public void PauseRunCancel() {
		//달리는 동안
		if (bl_Run) {
			audioControl.PlayButtonClick();
			go_PauseRun.SetActive(false);
			StartCoroutine("PauseCancelCountDown");
			// Input stays off for the whole resume countdown. PauseCancelCountDown turns it back
			// on only when play resumes.
			eventSystem.enabled = false;
		}
	}

	/// <summary>
	/// Real time is used because timeScale is 0 here, and scaled waits like WaitForSeconds would
	/// never finish.
	/// </summary>
	IEnumerator PauseCancelCountDown() {
		im_CountDown.gameObject.SetActive(true);
		float fl_StartTime = Time.realtimeSinceStartup;
		bool bl_CountDownSound = false;
		im_CountDown.GetComponent<RectTransform>().localScale = new Vector2(1, 1);

		// Passes 1 to 3 show the sprites 3, 2, 1 (4 - a), each held until one more real second has
		// passed. Pass 4 resumes play 3 s after the start.
		for (int a = 1; a < 5; a++) {
			if (a == 4) {
				im_CountDown.GetComponent<RectTransform>().localScale = new Vector2(2, 2);
				audioControl.PlayBGM(audioClip);
				im_CountDown.gameObject.SetActive(false);
				eventSystem.enabled = true;
				go_Pause.SetActive(true);
				// timeScale, the pause button and the move buttons are restored together, at the
				// same moment input comes back.
				Time.timeScale = 1;
				setEnableMoveUp(true);
				setEnableMoveDown(true);
			} else {
				// The countdown sound plays once, at the start of the second pass, 1 s in.
				if (a == 2 && !bl_CountDownSound) {
					bl_CountDownSound = true;
					audioControl.SubPlayEffectSound(Params.AudioClip.CountDown);
				}
				im_CountDown.sprite = Resources.Load("Images/UIs/Icons/" + (4 - a), typeof(Sprite)) as Sprite;
			}
			while (Time.realtimeSinceStartup < fl_StartTime + a) {
				yield return null;
			}
		}
	}

	//보스 스테이지 시작 시
	IEnumerator BonusStage(bool bl_In) {
		bl_Run = false;
		setEnableMoveUp(false);
		setEnableMoveDown(false);

		// On leaving, bl_Bonus is cleared at once. On entering, it is set only when running
		// resumes at the end.
		if (!bl_In) {
			bl_Bonus = false;
			bl_BonusFinish = true;
		}
		userControl.StopRandomBox();
		// For example, stage 2 with it_MapCount 5 gives 2 * 5 * 20 = 200.
		userControl.Stop(it_CurrentStage * stageData.it_MapCount * 20f);
		am_UI.SetTrigger("UIBonusIn");
		// The scene layout is switched only after UIBonusIn has had 0.5 s.
		yield return new WaitForSeconds(.5f);
		//Map Setting
		tf_Backgrounds.gameObject.SetActive(!bl_In);
		tf_Buildings.gameObject.SetActive(!bl_In);
		tf_BossBuildings.gameObject.SetActive(bl_In);
		tf_Cars.gameObject.SetActive(!bl_In);
		tf_Characters.gameObject.SetActive(!bl_In);
		tf_Colleagues.gameObject.SetActive(!bl_In);
		tf_Foregrounds.gameObject.SetActive(!bl_In);
		tf_Grounds.gameObject.SetActive(!bl_In);
		tf_BossGrounds.gameObject.SetActive(bl_In);
		tf_Items.gameObject.SetActive(!bl_In);
		tf_Obstacles.gameObject.SetActive(!bl_In);
		tf_LineIndicators.gameObject.SetActive(!bl_In);
		go_Map.SetActive(!bl_In);
		tf_BonusItems.gameObject.SetActive(bl_In);
		tf_Skill.gameObject.SetActive(!bl_In);
		tx_BonusMoney.gameObject.SetActive(bl_In);
		tx_Combo.gameObject.SetActive(!bl_In);

		if (bl_In) {
			// Weather effects are stopped on entry and restarted on exit. Wind speed is zeroed so
			// wind has no effect on the boss stage.
			if (weatherSort == Params.WeatherSort.Rain) {
				go_Rain.SetActive(false);
				StopCoroutine("RainCircleControl");
			} else if (weatherSort == Params.WeatherSort.Wind) {
				go_Wind.SetActive(false);
				rt_Wind.gameObject.SetActive(false);
				StopCoroutine("WindControl");
				fl_WindSpeed = 0;
			}
			tf_GetBonusList.gameObject.SetActive(false);
			// The next bonus manhole position restarts at x = 0 on each entry, matching the user
			// moved to 0 below.
			fl_NextBonusManholeXPos = 0;

			// The position must be read before ChangeMapPos(0f) moves the user. The exit branch
			// returns the user to it.
			fl_BonusOriginUserXPos = userControl.getXPos();
			userControl.ChangeMapPos(0f);
			BonusTimeChange();
			go_Fever.SetActive(false);

			// Six boss ground tiles are placed 20 apart, at x = 0, 20, ..., 100 and z = 7.3.
			for (int a = 0; a < 6; a++) {
				GameObject go_Ground = Instantiate(oj_BonusSideWalk) as GameObject;
				go_Ground.transform.SetParent(tf_BossGrounds);
				go_Ground.transform.localPosition = new Vector3(a * 20, 0, 7.3f);
			}
		} else {
			if (weatherSort == Params.WeatherSort.Rain) {
				go_Rain.SetActive(true);
				StartCoroutine("RainCircleControl");
			} else if (weatherSort == Params.WeatherSort.Wind) {
				go_Wind.SetActive(true);
				rt_Wind.gameObject.SetActive(true);
				StartCoroutine("WindControl");
			}
			// This restores the position saved on entry, so an exit without a prior entry uses
			// whatever value is left in the field.
			userControl.ChangeMapPos(fl_BonusOriginUserXPos);
			// The fever button comes back only if the gauge was already full (>= 100) when the
			// stage was entered.
			if (fl_FeverCount >= 100) {
				go_Fever.SetActive(true);
			}
			// The pieces built for the boss stage are cleared, so the next entry starts from empty
			// parents.
			RemoveChild(tf_BossGrounds);
			RemoveChild(tf_BossBuildings);
			RemoveChild(tf_BonusItems);
		}

		// Waits one frame before the music is changed.
		yield return null;

		if (bl_In) {
			audioControl.PlayBGM(Params.AudioClip.PlayOverTime);
		} else {
			audioControl.PlayBGM(Params.AudioClip.Play);
		}

		am_UI.SetTrigger("UIBonusInFinish");
		yield return new WaitForSeconds(.5f);
		//보스 스테이지 시작
		if (bl_In) {
			// The tutorial dialog shows until its callback has run once. Running starts, and the
			// key is saved, only when the dialog closes.
			if (!PlayerPrefs.HasKey("BonusStageTutorial")) {
				GameObject go_Dialog = Instantiate(goToWorkManager.oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.BonusStage, false, 0, delegate
				{
					bl_Run = true;
					goToWorkManager.setEnableMoveUp(true);
					goToWorkManager.setEnableMoveDown(true);
					PlayerPrefs.SetInt("BonusStageTutorial", 1);
					bl_Bonus = true;
					userControl.RunFever();
				});
			} else {
				bl_Run = true;
				setEnableMoveUp(true);
				setEnableMoveDown(true);
				bl_Bonus = true;
				userControl.RunFever();
			}
		}
		//일반 스테이지 시작
		else {
			bl_Run = true;
			setEnableMoveUp(true);
			setEnableMoveDown(true);
			// The fever-full state is reapplied from the gauge, so a full gauge from before the
			// boss stage is still shown.
			userControl.RunMiniFever();
			userControl.FeverFull(fl_FeverCount >= 100);
		}
	}
}
