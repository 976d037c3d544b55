/*
 * Sets up and tears down the stage manager and fills its loading screen. Awake stores the static
 * reference, resets run state and builds an ad controller. Both its finish callback and its no-ads
 * popup run one shared resume routine. Start reads the StageData handed over through
 * SceneTransport and copies its values into fields. It then allocates the per-stage lists, reuses
 * or creates the shared audio object, subscribes to WWWHelper's request event, and starts the wind
 * and loading coroutines. OnDestroy reverses the subscription and the sleep setting, and
 * ChangeIconList redraws the current and upcoming character icons from it_ChrOrder.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public partial class GoToWorkManager : MonoBehaviour {
	/// <summary>
	/// Unity runs Awake before Start, so the static goToWorkManager reference and the cleared run
	/// flags are in place before Start begins loading.
	/// </summary>
	void Awake () {
		goToWorkManager = this;
		bl_Run = false;
		fl_WindSpeed = 0;

		//타임머신 광고
		GameObject go_ADs = Instantiate (Resources.Load (Params.st_ADsControl), GameObject.Find ("UI").transform) as GameObject;
		adsControl = go_ADs.GetComponent<ADsControl> ();
		// Shared resume routine: it adds 10 to fl_Time (for example 3 becomes 13), reopens
		// movement, restarts the boss only when one exists, hides go_PauseRun and calls
		// userControl.SetInvincible (1f).
		ADsControl.OnEmpty onADTimeMachine = delegate () {
			audioControl.SubPlayEffectSound (Params.AudioClip.TimeMachineUse);
			bl_AddTimeMachine = true;
			fl_Time += 10;
			go_Pause.SetActive (true);
			bl_Run = true;
			if (bossControl != null) {
				bossControl.Run ();
			}
			setEnableMoveUp (true);
			setEnableMoveDown (true);
			go_PauseRun.SetActive (false);
			userControl.SetInvincible (1f);
		};
		// Initialize receives four callbacks. The first two are empty, and the third ignores
		// bl_Finish and always runs the resume routine. The fourth opens a NoClose popup whose
		// button runs the same routine, so the time machine still works when no ad can be shown.
		adsControl.Initialize (ADsControl.ADSort.TimeMachine, delegate () {
		}, delegate () {
		}, delegate (bool bl_Finish) {
			onADTimeMachine ();
		}, delegate () {
			GameObject go_Popup = Instantiate (Resources.Load ("Prefabs/UIs/Popup")) as GameObject;
			go_Popup.GetComponent<PopupControl> ().setData (PopupControl.Mode.NoClose, GameObject.Find ("UI").transform, "타임 머신", "대기 중인 광고가 모두 소진되었습니다\r\n타임머신을 바로 작동합니다", "확인");
			go_Popup.GetComponent<PopupControl> ().setOnClickAction (delegate () {
				onADTimeMachine ();
			});
		});
	}

	void Start () {
		// saveData must be set first because setLoadingData and ChangeIconList both read it.
		saveData = SaveData.Instance ();

		//PrepareToWork, PrepareToPVE, Main 에서 넘겨준 스테이지 정보
		object oj_StageData;
		// If the stored object is null the cast succeeds, and the next line then throws
		// NullReferenceException. If it is another type, the cast throws InvalidCastException.
		SceneTransport.getObject ("StageData", out oj_StageData);
		stageData = (StageData)oj_StageData;
		gameSort = (Params.GameSort)stageData.it_GameSort;
		weatherSort = (Params.WeatherSort)stageData.it_WeatherSort;
		fl_Time = stageData.fl_StartTime;
		fl_BonusTime = stageData.it_BonusTime;
		fl_TimeMachineXPos = stageData.fl_FirstTimeMachinePosX;
		it_CatchUserChrIdx = stageData.it_CatchUserChrIdx;
		it_BossHP = 5; //보스 HP (BossControl 의 기본값)

		// Each scene load gets fresh arrays of three stage slots and three bonus counters, plus
		// empty lists for spawned objects.
		en_StageList = new Params.Stage[3];
		it_GetBonusList = new int[3];
		al_ColleagueList = new System.Collections.ArrayList ();
		al_AngelObstacleList = new System.Collections.ArrayList ();
		al_BonusMoneyList = new System.Collections.ArrayList ();
		al_TimeMachineList = new System.Collections.ArrayList ();
		// Only the presence of each key is checked, so a flag is true once the key exists,
		// whatever value it holds.
		bl_TunnelTutorial = PlayerPrefs.HasKey ("TunnelTutorial");
		bl_RandomBoxTutorial = PlayerPrefs.HasKey ("ItemBoxTutorial");
		// The UI root's sizeDelta is kept as the screen size in canvas units, not in device
		// pixels.
		v2_ScreenSize = GameObject.Find ("UI").GetComponent<RectTransform> ().sizeDelta;

		// Instantiate names a copy of the "Audio" prefab "Audio(Clone)". The lookup therefore
		// reuses an audio object kept alive from an earlier scene instead of creating a second
		// one.
		GameObject go_Audio = GameObject.Find ("Audio(Clone)");
		if (go_Audio == null) {
			go_Audio = Instantiate (Resources.Load ("Prefabs/UIs/Audio")) as GameObject;
			audioControl = go_Audio.GetComponent<AudioControl> ();
			audioControl.DontDestory ();
		} else {
			audioControl = go_Audio.GetComponent<AudioControl> ();
		}

		wwwHelper = WWWHelper.Instance;
		// Delegates compare equal by target and method, so the matching -= in OnDestroy removes
		// this handler. Without it, the shared helper would keep calling a destroyed manager.
		wwwHelper.OnHttpRequest += new WWWHelper.HttpRequest (OnHttpRequest);
		// Keeps the screen from dimming during play; OnDestroy restores the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//바람 (보너스, 보스 스테이지에서 멈추고 돌아오면 다시 분다)
		if (weatherSort == Params.WeatherSort.Wind) {
			go_Wind.SetActive (true);
			rt_Wind.gameObject.SetActive (true);
			// Started by name, so a method named WindControl must exist on this component, and it
			// can be stopped with StopCoroutine ("WindControl").
			StartCoroutine ("WindControl");
		}

		//로딩 화면, 리소스 로딩 후 스테이지 생성
		setLoadingData ();
		// The loading panel is filled before the coroutine starts, because StartCoroutine runs the
		// coroutine's first part immediately.
		StartCoroutine ("Loading");
	}

	/// <summary>
	/// Chooses the PVE or normal map, sets the three small icons, then shows either a random fan
	/// art image or the stats panel.
	/// </summary>
	public void setLoadingData () {
		go_PVEMap.SetActive (gameSort == Params.GameSort.Versus);
		go_Map.SetActive (gameSort != Params.GameSort.Versus);

		//데빌킹
		if ((stageData.it_UserChrIdx == -1) && (saveData.getUserDevilkingData ().it_UserDevilkingRank != -1)) {
			im_ChrIcon.sprite = Resources.Load (Params.getMiniIconPath (-1, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
			im_MapIcon.sprite = Resources.Load (Params.getMiniIconPath (-1, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
			im_PVEIcon.sprite = Resources.Load (Params.getMiniIconPath (-1, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
		}

		//캐릭터
		else {
			// chrIdx stays -1 unless a user character is chosen. skinIdx is set in both branches,
			// so it is definitely assigned before use.
			int chrIdx = -1, skinIdx;
			if (stageData.it_UserChrIdx == -1) {
				skinIdx = saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx;
			} else {
				chrIdx = saveData.getUserChrDataByUserChrIdx (stageData.it_UserChrIdx).it_ChrIdx;
				skinIdx = saveData.getUserChrDataByUserChrIdx (stageData.it_UserChrIdx).it_UserChrSkinIdx;
			}

			im_ChrIcon.sprite = Resources.Load (Params.getMiniIconPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
			im_MapIcon.sprite = Resources.Load (Params.getMiniIconPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
			im_PVEIcon.sprite = Resources.Load (Params.getMiniIconPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
		}

		//대전이 아닌 경우 일정 확률로 팬아트 출력
		if (gameSort != Params.GameSort.Versus && Random.Range (0, 10) < 3) {
			go_FanArt.SetActive (true);
			im_FanArt.sprite = Resources.Load ("Images/UIs/Background/FanArt" + Random.Range (0, 10), typeof(Sprite)) as Sprite;
		} else {
			go_FanArt.SetActive (false);
			// The code depends on tf_MyData's child order: 0 image, 1 name, 2–9 stat values, 10
			// rank icon with its point text. Reordering the prefab's children would put data in
			// the wrong slots.
			tf_MyData.GetChild (1).GetComponent<Text> ().text = saveData.getUserDevilkingData ().st_UserDevilkingName;

			//데빌킹
			if ((stageData.it_UserChrIdx == -1) && (saveData.getUserDevilkingData ().it_UserDevilkingRank != -1)) {
				tf_MyData.GetChild (0).GetComponent<Image> ().sprite = Resources.Load (Params.getDevilkingPath (saveData.getUserDevilkingData ().it_UserDevilkingRank), typeof(Sprite)) as Sprite;
			}

			//캐릭터
			else {
				int chrIdx = -1, skinIdx;
				if (stageData.it_UserChrIdx == -1) {
					skinIdx = saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx;
				} else {
					chrIdx = saveData.getUserChrDataByUserChrIdx (stageData.it_UserChrIdx).it_ChrIdx;
					skinIdx = saveData.getUserChrDataByUserChrIdx (stageData.it_UserChrIdx).it_UserChrSkinIdx;
				}

				tf_MyData.GetChild (0).GetComponent<Image> ().sprite = Resources.Load (Params.getSkinPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
				// The skin pivot is mirrored horizontally and pinned to the bottom; a pivot of 0.3
				// from Params becomes (0.7, 0).
				tf_MyData.GetChild (0).GetComponent<RectTransform> ().pivot = new Vector2 (1f - Params.getPVESkinPivot (chrIdx), 0f);
			}

			// Appending string.Empty turns each integer stat into the label text.
			tf_MyData.GetChild (2).GetChild (0).GetComponent<Text> ().text = stageData.it_UserMaxSpeed + string.Empty;
			tf_MyData.GetChild (3).GetChild (0).GetComponent<Text> ().text = stageData.it_UserAccel + string.Empty;
			tf_MyData.GetChild (4).GetChild (0).GetComponent<Text> ().text = stageData.it_UserMana + string.Empty;
			tf_MyData.GetChild (5).GetChild (0).GetComponent<Text> ().text = stageData.it_UserAvoid + string.Empty;
			tf_MyData.GetChild (6).GetChild (0).GetComponent<Text> ().text = stageData.it_UserFury + string.Empty;
			tf_MyData.GetChild (7).GetChild (0).GetComponent<Text> ().text = stageData.it_UserLucky + string.Empty;
			tf_MyData.GetChild (8).GetChild (0).GetComponent<Text> ().text = stageData.it_UserStrength + string.Empty;
			tf_MyData.GetChild (9).GetChild (0).GetComponent<Text> ().text = stageData.it_UserPower + string.Empty;

			tf_MyData.GetChild (10).GetComponent<Image> ().sprite = Resources.Load (Params.getDevilRankIconPath (saveData.getUserData ().it_UserDevilRank), typeof(Sprite)) as Sprite;
			// A rank of -1 shows the not-joined text instead of points. Points are truncated by
			// the int cast, so 1234.9 shows as 1234.
			if (saveData.getUserData ().it_UserDevilRank != -1) {
				tf_MyData.GetChild (10).GetChild (0).GetComponent<Text> ().text = (int)saveData.getUserData ().db_UserDevilPoint + "점";
			} else {
				tf_MyData.GetChild (10).GetChild (0).GetComponent<Text> ().text = "참가 전";
			}
				
			go_LoadingInfo.SetActive (gameSort != Params.GameSort.Versus);
			go_LoadingVS.SetActive (gameSort == Params.GameSort.Versus);

			if (gameSort == Params.GameSort.Versus) {
				im_LoadingBackground.sprite = Resources.Load ("Images/UIs/Background/PVELoadingBackground", typeof(Sprite)) as Sprite;
			} else {
				im_LoadingBackground.sprite = Resources.Load ("Images/UIs/Background/PopupBackground", typeof(Sprite)) as Sprite;
			}

			// In versus mode each panel i reads ja_YourList [i], so the opponent list must have at
			// least as many entries as tf_YourDataList.
			for (int i = 0; i < tf_YourDataList.Length; i++) {
				tf_YourDataList [i].gameObject.SetActive (gameSort == Params.GameSort.Versus);
				if (gameSort == Params.GameSort.Versus) {
					Transform tf_YourData = tf_YourDataList [i];

					tf_YourData.GetChild (1).GetComponent<Text> ().text = stageData.ja_YourList [i].st_YourDevilkingName;

					// The opponent's devilking rank sets the Animator integer it_ChrSkin. Rank 0
					// gives 1001, other ranks below 3 give 1002, rank 3 gives 1003, and higher
					// ranks give 1004. Other opponents use Params.getSkinIdx.
					if ((stageData.ja_YourList [i].it_YourChrIdx == -1) && (stageData.ja_YourList [i].it_YourDevilkingRank != -1)) {
						if (stageData.ja_YourList [i].it_YourDevilkingRank == -1) {
							tf_YourData.GetChild (0).GetComponent<Animator> ().SetInteger ("it_ChrSkin", 1000);
						} else if (stageData.ja_YourList [i].it_YourDevilkingRank == 0) {
							tf_YourData.GetChild (0).GetComponent<Animator> ().SetInteger ("it_ChrSkin", 1001);
						} else if (stageData.ja_YourList [i].it_YourDevilkingRank < 3) {
							tf_YourData.GetChild (0).GetComponent<Animator> ().SetInteger ("it_ChrSkin", 1002);
						} else if (stageData.ja_YourList [i].it_YourDevilkingRank == 3) {
							tf_YourData.GetChild (0).GetComponent<Animator> ().SetInteger ("it_ChrSkin", 1003);
						} else {
							tf_YourData.GetChild (0).GetComponent<Animator> ().SetInteger ("it_ChrSkin", 1004);
						}
					} else {
						tf_YourData.GetChild (0).GetComponent<Animator> ().SetInteger ("it_ChrSkin", Params.getSkinIdx (stageData.ja_YourList [i].it_YourChrIdx, stageData.ja_YourList [i].it_YourSkinIdx));
					}
					tf_YourData.GetChild (2).GetChild (0).GetComponent<Text> ().text = stageData.ja_YourList [i].it_YourMaxSpeed + string.Empty;
					// Each opponent stat is coloured against the player's. A higher value is red
					// (182, 4, 0), an equal value white, and a lower value orange (254, 176, 48).
					// Only speed, acceleration, mana and avoid are compared this way.
					if (stageData.ja_YourList [i].it_YourMaxSpeed > stageData.it_UserMaxSpeed) {
						tf_YourData.GetChild (2).GetChild (0).GetComponent<Text> ().color = new Color32 (182, 4, 0, 255);
					} else if (stageData.ja_YourList [i].it_YourMaxSpeed == stageData.it_UserMaxSpeed) {
						tf_YourData.GetChild (2).GetChild (0).GetComponent<Text> ().color = Color.white;
					} else {
						tf_YourData.GetChild (2).GetChild (0).GetComponent<Text> ().color = new Color32 (254, 176, 48, 255);
					}
					tf_YourData.GetChild (3).GetChild (0).GetComponent<Text> ().text = stageData.ja_YourList [i].it_YourAccel + string.Empty;
					if (stageData.ja_YourList [i].it_YourAccel > stageData.it_UserAccel) {
						tf_YourData.GetChild (3).GetChild (0).GetComponent<Text> ().color = new Color32 (182, 4, 0, 255);
					} else if (stageData.ja_YourList [i].it_YourAccel == stageData.it_UserAccel) {
						tf_YourData.GetChild (3).GetChild (0).GetComponent<Text> ().color = Color.white;
					} else {
						tf_YourData.GetChild (3).GetChild (0).GetComponent<Text> ().color = new Color32 (254, 176, 48, 255);
					}
					tf_YourData.GetChild (4).GetChild (0).GetComponent<Text> ().text = stageData.ja_YourList [i].it_YourMana + string.Empty;
					if (stageData.ja_YourList [i].it_YourMana > stageData.it_UserMana) {
						tf_YourData.GetChild (4).GetChild (0).GetComponent<Text> ().color = new Color32 (182, 4, 0, 255);
					} else if (stageData.ja_YourList [i].it_YourMana == stageData.it_UserMana) {
						tf_YourData.GetChild (4).GetChild (0).GetComponent<Text> ().color = Color.white;
					} else {
						tf_YourData.GetChild (4).GetChild (0).GetComponent<Text> ().color = new Color32 (254, 176, 48, 255);
					}
					tf_YourData.GetChild (5).GetChild (0).GetComponent<Text> ().text = stageData.ja_YourList [i].it_YourAvoid + string.Empty;
					if (stageData.ja_YourList [i].it_YourAvoid > stageData.it_UserAvoid) {
						tf_YourData.GetChild (5).GetChild (0).GetComponent<Text> ().color = new Color32 (182, 4, 0, 255);
					} else if (stageData.ja_YourList [i].it_YourAvoid == stageData.it_UserAvoid) {
						tf_YourData.GetChild (5).GetChild (0).GetComponent<Text> ().color = Color.white;
					} else {
						tf_YourData.GetChild (5).GetChild (0).GetComponent<Text> ().color = new Color32 (254, 176, 48, 255);
					}

					// Same rank display as the player's panel: a rank of -1 shows the not-joined
					// text, otherwise the truncated point total.
					tf_YourData.GetChild (6).GetComponent<Image> ().sprite = Resources.Load (Params.getDevilRankIconPath (stageData.ja_YourList [i].it_YourDevilRank), typeof(Sprite)) as Sprite;
					if (stageData.ja_YourList [i].it_YourDevilRank != -1) {
						tf_YourData.GetChild (6).GetChild (0).GetComponent<Text> ().text = (int)stageData.ja_YourList [i].db_YourDevilPoint + "점";
					} else {
						tf_YourData.GetChild (6).GetChild (0).GetComponent<Text> ().text = "참가 전";
					}
				}
			}
		}
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns.
	/// While an ad is showing, neither pause nor resume runs, and the ad callbacks handle
	/// restarting play.
	/// </summary>
	public void OnApplicationPause (bool bl_Paused) {
		if (bl_Paused) {
			if (!adsControl.isShowing ()) {
				PauseRun ();
			}
		} else {
			if (!adsControl.isShowing ()) {
				PauseRunCancel ();
			}
		}
	}

	/// <summary>
	/// Removes the handler added in Start and restores normal screen sleep.
	/// </summary>
	void OnDestroy () {
		wwwHelper.OnHttpRequest -= new WWWHelper.HttpRequest (OnHttpRequest);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// The entry it_ChrOrderList [it_ChrOrder] is the active character, and -1 means the devilking.
	/// It sets the name text, the two small icons and the skill icon.
	/// </summary>
	private void ChangeIconList () {
		tx_Name.text = (stageData.it_ChrOrderList [stageData.it_ChrOrder] == -1) ? saveData.getUserDevilkingData ().st_UserDevilkingName : Params.getChrName ((Params.ChrSort)stageData.it_ChrOrderList [stageData.it_ChrOrder]);

		if ((stageData.it_ChrOrderList [stageData.it_ChrOrder] == -1) && (saveData.getUserDevilkingData ().it_UserDevilkingRank != -1)) {
			im_ChrIcon.sprite = Resources.Load (Params.getMiniIconPath (-1, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
			im_MapIcon.sprite = Resources.Load (Params.getMiniIconPath (-1, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
		} else {
			int chrIdx = -1, skinIdx;
			if (stageData.it_ChrOrderList [stageData.it_ChrOrder] == -1) {
				skinIdx = saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx;
			} else {
				chrIdx = stageData.it_ChrOrderList [stageData.it_ChrOrder];
				skinIdx = saveData.getUserChrDataByChrIdx ((Params.ChrSort)stageData.it_ChrOrderList [stageData.it_ChrOrder]).it_UserChrSkinIdx;
			}

			im_ChrIcon.sprite = Resources.Load (Params.getMiniIconPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
			im_MapIcon.sprite = Resources.Load (Params.getMiniIconPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
		}

		//스킬
		if (stageData.it_ChrOrderList [stageData.it_ChrOrder] == -1) {
			im_Skill.sprite = Resources.Load (Params.getSkillPath (saveData.getUserDevilkingData ().it_UserDevilkingUseSkillIdx, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
		} else {
			im_Skill.sprite = Resources.Load (Params.getSkillPath (saveData.getUserChrDataByChrIdx ((Params.ChrSort)stageData.it_ChrOrderList [stageData.it_ChrOrder]).it_ChrSkillIdx, saveData.getUserChrDataByChrIdx ((Params.ChrSort)stageData.it_ChrOrderList [stageData.it_ChrOrder]).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
		}

		// Children are filled from last to first with the characters after the current one, and
		// unused children are hidden. Example: a list of 4, order 1 and 3 children gives child 2
		// entry 2, child 1 entry 3, and child 0 hidden.
		for (int i = 0; i < tf_IconList.childCount; i++) {
			if (i < (stageData.it_ChrOrderList.Length - stageData.it_ChrOrder - 1)) {
				tf_IconList.GetChild (tf_IconList.childCount - i - 1).gameObject.SetActive (true);

				if ((stageData.it_ChrOrderList [stageData.it_ChrOrder + i + 1] == -1) && (saveData.getUserDevilkingData ().it_UserDevilkingRank != -1)) {
					tf_IconList.GetChild (tf_IconList.childCount - i - 1).GetComponent<Image> ().sprite = Resources.Load (Params.getMiniIconPath (-1, saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
				} else {
					int chrIdx = -1, skinIdx;
					if (stageData.it_ChrOrderList [stageData.it_ChrOrder + i + 1] == -1) {
						skinIdx = saveData.getUserDevilkingData ().it_UserDevilkingSkinIdx;
					} else {
						chrIdx = stageData.it_ChrOrderList [stageData.it_ChrOrder + i + 1];
						skinIdx = saveData.getUserChrDataByChrIdx ((Params.ChrSort)stageData.it_ChrOrderList [stageData.it_ChrOrder + i + 1]).it_UserChrSkinIdx;
					}

					tf_IconList.GetChild (tf_IconList.childCount - i - 1).GetComponent<Image> ().sprite = Resources.Load (Params.getMiniIconPath (chrIdx, skinIdx), typeof(Sprite)) as Sprite;
				}
			} else {
				tf_IconList.GetChild (tf_IconList.childCount - i - 1).gameObject.SetActive (false);
			}
		}
	}
}
