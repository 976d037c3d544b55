/*
 * Runs the in-game side of a scrolling run: it builds the player unit, reacts to its events, reads
 * taps on the move buttons, and advances timers, spawning, stage changes and bonus play. MakeUser
 * hands the player's UserControl a set of callbacks, so combo, item, bonus and money pickups and
 * button-state changes flow back into this class's counters and UI. FixedUpdate is the main loop
 * and only steps the world while bl_Run is true. Dialogs clear bl_Run to pause play and set it
 * again from their close callbacks. Update refreshes the gauges and turns screen touches into
 * OnClickMoveUp/OnClickMoveDown calls.
 */
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GoToWorkManager : MonoBehaviour {
	public Text tx_NextStage;
	public GameObject go_FeverEffect;
	public GameObject go_SkillEnable;
	public GameObject go_Camera;
	public GameObject go_AreaWarning;
	public GameObject go_ManaLack;
	public GameObject go_HitRepeat;
	public Transform tf_MonsterGroups;
	public Transform tf_Units;
	public RectTransform rt_MoveUp;
	public RectTransform rt_MoveDown;
	public RectTransform rt_Skill;
	public Animator am_NextStage;
	public Image im_FeveGage;
	public Image im_ManaGage;
	public Image im_Skill;
	public Image im_ComboGage;
	/// <summary>
	/// Next free slot in it_GetBonusList; the bonus-pickup callback marks this slot and then
	/// advances it.
	/// </summary>
	public int it_BonusIndex;
	float fl_Time;
	bool bl_AreaTutorial;
	Params.GameSort gameSort;
	GameObject go_User;
	Object oj_LineIndicator;
	Object oj_Colleague;
	Object oj_RainCircle;
	BossControl bossControl;
	bool bl_MoveUp;
	bool bl_MoveDown;
	bool bl_Skill;
	/// <summary>
	/// Current combo count, reset to zero by the crash callback; ComboTextChange scales the rank
	/// text size from it.
	/// </summary>
	int it_Combo;
	/// <summary>
	/// Combo gauge points; rank thresholds are cumulative multiples of 5 (5, 15, 30, 50, 75 for
	/// ranks C to SS).
	/// </summary>
	float fl_ComboGage;
	/// <summary>
	/// Absolute x, counted across all stages, at which the next colleague is spawned; ColleaguePos
	/// pushes it forward after each spawn.
	/// </summary>
	float fl_NextColleaguePosX;
	bool bl_BossStageStart;
	Params.AreaSort areaSort;
	Params.AreaSort CurrentAreaSort;
	bool bl_TunnelTutorial;
	int it_GetItemCount;
	int it_MoneyCount;
	int it_CatCrashCount;
	GameObject go_SecondBonus;
	Vector2 v2_ScreenSize;
	int it_UserTutorialWatch;
	float fl_BonusTime;
	Params.Stage[] en_StageList;
	System.Collections.ArrayList al_ColleagueList;
	/// <summary>
	/// Start x of the special area; AreaControl treats x from here to 40 units further as inside
	/// it.
	/// </summary>
	float fl_AreaPos;
	bool bl_RandomBoxTutorial;
	float fl_AngelObstaclePos;
	/// <summary>
	/// One flag per bonus icon, 1 once collected; when no 0 entry remains, BonusTextChange starts
	/// the bonus stage.
	/// </summary>
	int[] it_GetBonusList;
	/// <summary>
	/// Creates the player unit under tf_Units and wires its callbacks; AngelCom's character-change
	/// callback calls this again to rebuild the unit.
	/// </summary>
	private void MakeUser() {
		go_User = Instantiate(Resources.Load("Prefabs/Users/User"), tf_Units) as GameObject;
		userControl = go_User.GetComponent<UserControl>();
		userControl.setData(this, stageData, (string st_Trigger) => {
			CameraControl(st_Trigger);
		}, (int it_SkillIdx, int it_EffectState) => {
			SkillEffect(it_SkillIdx, it_EffectState);
		}, (Params.ButtonActive buttonActive) => {
			// Button-state requests are ignored while the first tutorial runs
			// (it_UserTutorialWatch == 1) or while play is paused.
			if (it_UserTutorialWatch != 1 && bl_Run) {
				switch (buttonActive) {
				case Params.ButtonActive.ActiveAll:
					rt_MoveUp.gameObject.SetActive(true);
					rt_MoveDown.gameObject.SetActive(true);
					rt_Skill.gameObject.SetActive(true);
					// The fever button reappears only if the fever gauge is full (100).
					if (fl_FeverCount >= 100) {
						go_Fever.SetActive(true);
					}
					go_HitRepeat.SetActive(false);
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					setEnableSkill(true);
					// Skill 8 also gets its icon reloaded for the current character skin, and its
					// mana-lack marker is hidden.
					if (stageData.it_UserSkillIdx == 8) {
						im_Skill.sprite = Resources.Load(Params.getSkillPath(stageData.it_UserSkillIdx, saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
						go_ManaLack.SetActive(false);
					}
					break;
				case Params.ButtonActive.InactiveAll:
					rt_MoveUp.gameObject.SetActive(true);
					rt_MoveDown.gameObject.SetActive(true);
					rt_Skill.gameObject.SetActive(true);
					if (fl_FeverCount >= 100) {
						go_Fever.SetActive(true);
					}
					go_HitRepeat.SetActive(false);
					setEnableMoveUp(false);
					setEnableMoveDown(false);
					setEnableSkill(false);
					break;
				case Params.ButtonActive.ActiveMoveOnly:
					rt_MoveUp.gameObject.SetActive(true);
					rt_MoveDown.gameObject.SetActive(true);
					rt_Skill.gameObject.SetActive(true);
					if (fl_FeverCount >= 100) {
						go_Fever.SetActive(true);
					}
					go_HitRepeat.SetActive(false);
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					setEnableSkill(false);
					break;
				case Params.ButtonActive.HitRepeat:
					// The tunnel explanation appears once; closing the dialog stores the
					// "TunnelTutorial" PlayerPrefs flag and resumes play.
					if (!bl_TunnelTutorial) {
						bl_Run = false;
						GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
						go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Tunnel, false, 0, () => {
							bl_Run = true;
							PlayerPrefs.SetInt("TunnelTutorial", 1);
							bl_TunnelTutorial = true;
						});
					}
					// In the repeat-tap phase all normal controls are hidden, and only the tap
					// prompt with the remaining skill time (two decimals) is shown.
					rt_MoveUp.gameObject.SetActive(false);
					rt_MoveDown.gameObject.SetActive(false);
					rt_Skill.gameObject.SetActive(false);
					go_Fever.SetActive(false);
					go_HitRepeat.SetActive(true);
					setEnableMoveUp(false);
					setEnableMoveDown(false);
					setEnableSkill(false);
					go_HitRepeat.transform.GetChild(0).GetComponent<Text>().text = "<size=75><color=#FEA000>남은 시간 " + Util.getFloatNumber(userControl.getSkillTime(), 2) + "초</color></size>\r\n화면을\r\n마구 터치!";
					break;
				}
			}
		}, (Params.CrashSort crashSort) => {
			// On a crash the combo drops one rank: the loop finds the current rank, then the gauge
			// is set to the previous rank's threshold. Example: gauge 20 reaches rank 2 (sum 15),
			// so the gauge becomes 15 - 10 = 5; a gauge of 3 stays at rank 0 and becomes 0, which
			// hides the combo text.
			it_Combo = 0;
			int it_ComboRank = 0;
			int it_ComboGageSum = 0;
			while (it_ComboGageSum + (it_ComboRank + 1) * 5 <= fl_ComboGage && it_ComboRank < 5) {
				it_ComboRank++;
				it_ComboGageSum += it_ComboRank * 5;
			}
			fl_ComboGage = it_ComboGageSum - it_ComboRank * 5;
			if (fl_ComboGage == 0) {
				tx_Combo.gameObject.SetActive(false);
				tx_Combo.text = string.Empty;
			} else {
				StartCoroutine("ComboTextChange");
			}
			if (crashSort == Params.CrashSort.Cat) {
				it_CatCrashCount++;
			}
		}, (Params.UnitState unitState) => {
			go_FeverEffect.SetActive(unitState == Params.UnitState.Fever);
		}, () => {
			// Counts item boxes; the first pickup pauses play and input for a one-time explanation
			// dialog saved as "ItemBoxTutorial".
			it_GetItemCount++;
			if (!bl_RandomBoxTutorial) {
				bl_Run = false;
				setEnableMoveUp(false);
				setEnableMoveDown(false);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.ItemBox, false, 0, () => {
					bl_Run = true;
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					PlayerPrefs.SetInt("ItemBoxTutorial", 1);
					bl_RandomBoxTutorial = true;
				});
			}
		}, (GameObject go_Bonus) => {
			// Marks the current bonus slot, refreshes the icons, then advances; on the third
			// pickup the second bonus object is destroyed unless it is the one just taken.
			it_GetBonusList[it_BonusIndex] = 1;
			BonusTextChange();
			it_BonusIndex++;
			if (go_SecondBonus != null && go_SecondBonus != go_Bonus && it_BonusIndex == 3) {
				Destroy(go_SecondBonus);
			}
		}, (int it_MoneySort) => {
			it_MoneyCount++;
			// Each money pickup adds one percent of the stage money, so 3 pickups show lg_Money *
			// 3 / 100.
			tx_BonusMoney.text = "BONUS " + Util.getUnitNumber(stageData.lg_Money * it_MoneyCount / 100) + "만원";
		});
		userControl.setLineIndicator(oj_LineIndicator, tf_LineIndicators);
		if (stageData.it_GameSort == (int)Params.GameSort.AngelCom) {
			// When a character is lost in AngelCom, the next character in the order replaces it at
			// the same x, moving with skill disabled and 3 units of invincibility; with no
			// characters left the Main scene is loaded.
			userControl.SetOnChangeChr(() => {
				if (stageData.it_ChrOrder < stageData.it_ChrOrderList.Length) {
					ChangeIconList();
					float fl_XPos = userControl.getXPos();
					MakeUser();
					userControl.ChangeMapPos(fl_XPos);
					userControl.Run();
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					setEnableSkill(false);
					userControl.SetInvincibleGet(true);
					userControl.SetInvincible(3);
				} else {
					SceneManager.LoadScene("Main");
				}
			});
		}
	}
	private void Update() {
		if (bl_Run) {
			CameraControl();
			// While fever is running the gauge shows the remaining fever time out of 3; otherwise
			// it shows the fever count out of 100.
			if (userControl.getFeverTime() > 0) {
				im_FeveGage.fillAmount = userControl.getFeverTime() / 3;
			} else {
				im_FeveGage.fillAmount = fl_FeverCount / 100;
			}
			im_ManaGage.fillAmount = userControl.getMana() / 1000;
			go_SkillEnable.SetActive(!userControl.isSkillEnable() || !bl_Skill);
		}
		// Only the first touch that began this frame is tested (the loop breaks after it); the
		// mouse is checked only when there are no touches.
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					Vector2 v2_TouchPos = (Vector2)Camera.main.ScreenToViewportPoint(Input.GetTouch(i).position);
					// Viewport coordinates (0 to 1) are scaled by v2_ScreenSize so they match the
					// buttons' pixel offsets.
					v2_TouchPos = new Vector2(v2_TouchPos.x * v2_ScreenSize.x, v2_TouchPos.y * v2_ScreenSize.y);
					if (bl_MoveUp) {
						// Hit box: x within sizeDelta.x on either side of the anchor's screen x, y
						// from anchoredPosition.y up to anchoredPosition.y + sizeDelta.y.
						if (v2_TouchPos.x < rt_MoveUp.anchorMin.x * v2_ScreenSize.x + rt_MoveUp.sizeDelta.x && v2_TouchPos.x > rt_MoveUp.anchorMin.x * v2_ScreenSize.x - rt_MoveUp.sizeDelta.x && v2_TouchPos.y < rt_MoveUp.anchoredPosition.y + rt_MoveUp.sizeDelta.y && v2_TouchPos.y > rt_MoveUp.anchoredPosition.y) {
							OnClickMoveUp();
						}
					}
					if (bl_MoveDown) {
						if (v2_TouchPos.x < rt_MoveDown.anchorMin.x * v2_ScreenSize.x + rt_MoveDown.sizeDelta.x && v2_TouchPos.x > rt_MoveDown.anchorMin.x * v2_ScreenSize.x - rt_MoveDown.sizeDelta.x && v2_TouchPos.y < rt_MoveDown.anchoredPosition.y + rt_MoveDown.sizeDelta.y && v2_TouchPos.y > rt_MoveDown.anchoredPosition.y) {
							OnClickMoveDown();
						}
					}
					break;
				}
			}
		} else if (Input.GetMouseButtonDown(0)) {
			Vector2 v2_TouchPos = (Vector2)Camera.main.ScreenToViewportPoint(Input.mousePosition);
			v2_TouchPos = new Vector2(v2_TouchPos.x * v2_ScreenSize.x, v2_TouchPos.y * v2_ScreenSize.y);
			if (bl_MoveUp) {
				if (v2_TouchPos.x < rt_MoveUp.anchorMin.x * v2_ScreenSize.x + rt_MoveUp.sizeDelta.x && v2_TouchPos.x > rt_MoveUp.anchorMin.x * v2_ScreenSize.x - rt_MoveUp.sizeDelta.x && v2_TouchPos.y < rt_MoveUp.anchoredPosition.y + rt_MoveUp.sizeDelta.y && v2_TouchPos.y > rt_MoveUp.anchoredPosition.y) {
					OnClickMoveUp();
				}
			}
			if (bl_MoveDown) {
				if (v2_TouchPos.x < rt_MoveDown.anchorMin.x * v2_ScreenSize.x + rt_MoveDown.sizeDelta.x && v2_TouchPos.x > rt_MoveDown.anchorMin.x * v2_ScreenSize.x - rt_MoveDown.sizeDelta.x && v2_TouchPos.y < rt_MoveDown.anchoredPosition.y + rt_MoveDown.sizeDelta.y && v2_TouchPos.y > rt_MoveDown.anchoredPosition.y) {
					OnClickMoveDown();
				}
			}
		}
		if (go_HitRepeat.activeSelf) {
			go_HitRepeat.transform.GetChild(0).GetComponent<Text>().text = "<size=75><color=#FEA000>남은 시간 " + Util.getFloatNumber(userControl.getSkillTime(), 2) + "초</color></size>\r\n화면을\r\n마구 터치!";
		}
	}
	private void FixedUpdate() {
		// On Android the Escape key pauses the run; it is checked even while play is stopped.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
			PauseRun();
		}
		if (bl_Run) {
			// Bonus mode has its own countdown, clamped at 0, and only spawns manholes and money
			// on the recycled bonus ground.
			if (bl_Bonus) {
				fl_BonusTime -= Time.fixedDeltaTime;
				if (fl_BonusTime < 0) {
					fl_BonusTime = 0;
				}
				MoveStage();
				BonusTimeChange();
				MakeManhole();
				MakeMoney();
			} else {
				if (bossControl != null) {
					// In a boss run with a boss present, the clock on stage index 2 stays frozen
					// until bl_BossStageStart is set.
					if (it_CurrentStage != 2 || bl_BossStageStart) {
						fl_Time -= Time.fixedDeltaTime;
					}
				} else {
					fl_Time -= Time.fixedDeltaTime;
				}
				if (fl_Time < 0) {
					fl_Time = 0;
				}
				if (it_UserTutorialWatch == 1) {
					Tutorial1();
				} else if (gameSort == Params.GameSort.AngelCom && userControl.getXPos() + 10 < stageData.it_MapCount * 20) {
					MakeAngelObstacle();
				} else if (gameSort == Params.GameSort.Versus || ((gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss) && userControl.getXPos() + 15 < stageData.it_MapCount * 20)) {
					MakeMonsters();
					MakeManhole();
					// The people and obstacle spawners are skipped on the boss stage (index 2);
					// bikes, rocks, bulldozers and animals also skip Versus and subway stages.
					if (gameSort != Params.GameSort.Boss || it_CurrentStage != 2) {
						MakePeople();
						if (gameSort != Params.GameSort.Versus && en_StageList[it_CurrentStage] != Params.Stage.SubWay) {
							MakeBycircle();
							MakeFallingRock();
							MakeBulldozer();
							MakeAnimal();
						}
					}
					CheckObstacle();
				}
				if (gameSort != Params.GameSort.AngelCom && al_ColleagueList.Count > 0) {
					ColleaguePos();
				}
				AreaControl();
				UserMapPos();
				if (gameSort == Params.GameSort.Versus) {
					// Versus recycles an endless map, while the other modes end each map through
					// NextStage.
					MoveStage();
				} else {
					NextStage();
				}
				TimeChange();
			}
		}
		if (weatherSort == Params.WeatherSort.Rain && userControl != null) {
			RainControl();
		}
	}
	System.Collections.IEnumerator WindControl() {
		// Wind alternates between -3 and 4 every 5 seconds, and the icon is flipped 180 degrees
		// for negative wind. Restarting by name keeps it stoppable with
		// StopCoroutine("WindControl").
		fl_WindSpeed = fl_WindSpeed == -3 ? 4 : -3;
		rt_Wind.sizeDelta = new Vector2(119, 71);
		rt_Wind.localRotation = Quaternion.Euler(0, fl_WindSpeed < 0 ? 180 : 0, 0);
		go_Wind.GetComponent<Animator>().SetTrigger(fl_WindSpeed > 0 ? "Positive" : "Negative");
		yield return new WaitForSeconds(5);
		StartCoroutine("WindControl");
	}
	public void RainControl() {
		// Rain tilt in degrees is 90 - atan(speedX / 20). Example: speed 20 gives atan(1) = 45°,
		// so the tilt is 45; standing still gives 90.
		go_Rain.transform.localRotation = Quaternion.Euler((float)(90 - (System.Math.Atan((userControl.getCurrentSpeed().x / 20)) / System.Math.PI) * 180), -90, -90);
	}
	System.Collections.IEnumerator RainCircleControl() {
		GameObject go_RainCircle = Instantiate(oj_RainCircle, tf_Foregrounds) as GameObject;
		go_RainCircle.GetComponent<RainCircleControl>().setSort(Random.Range(1, 3));
		// Splash circles appear within 10 units of the camera's x, at depth 5 to 9, with a new one
		// every 0 to 0.05 seconds.
		go_RainCircle.transform.localPosition = new Vector3(go_Camera.transform.localPosition.x + Random.Range(-10f, 10f), 0.001f, Random.Range(5f, 9f));
		yield return new WaitForSeconds(Random.Range(0, 0.05f));
		StartCoroutine("RainCircleControl");
	}
	public void AreaControl() {
		// CurrentAreaSort takes the area's type only while the player is inside the 40-unit area;
		// outside, it falls back to Normal.
		if (areaSort != Params.AreaSort.Normal && userControl.getXPos() >= fl_AreaPos && userControl.getXPos() <= fl_AreaPos + 40) {
			// The Hentai and RushHour explanations fire only at rank 2 with EXE exactly 400 or
			// 600. bl_AreaTutorial is set before pausing so the dialog opens once, and the warning
			// takes effect when the dialog closes.
			if (areaSort == Params.AreaSort.Hentai && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400 && !bl_AreaTutorial) {
				bl_AreaTutorial = true;
				bl_Run = false;
				setEnableMoveUp(false);
				setEnableMoveDown(false);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Hentai, false, 0, () => {
					bl_Run = true;
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					go_AreaWarning.SetActive(true);
					CurrentAreaSort = areaSort;
				});
			} else if (areaSort == Params.AreaSort.RushHour && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600 && !bl_AreaTutorial) {
				bl_AreaTutorial = true;
				bl_Run = false;
				setEnableMoveUp(false);
				setEnableMoveDown(false);
				GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
				go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.RushHour, false, 0, () => {
					bl_Run = true;
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					go_AreaWarning.SetActive(true);
					CurrentAreaSort = areaSort;
				});
			} else {
				go_AreaWarning.SetActive(true);
				CurrentAreaSort = areaSort;
			}
		} else {
			go_AreaWarning.SetActive(false);
			CurrentAreaSort = Params.AreaSort.Normal;
		}
	}
	private void BonusTextChange() {
		for (int i = 0; i < it_GetBonusList.Length; i++) {
			if (it_GetBonusList[i] == 1) {
				tf_GetBonusList.GetChild(i).GetComponent<Image>().color = Color.white;
			} else {
				tf_GetBonusList.GetChild(i).GetComponent<Image>().color = Color.grey;
			}
		}
		bool bl_BonusAllGet = true;
		for (int i = 0; i < it_GetBonusList.Length; i++) {
			if (it_GetBonusList[i] == 0) {
				bl_BonusAllGet = false;
				break;
			}
		}
		// The bonus stage starts once, when every icon is collected and bl_BonusFinish is still
		// false.
		if (!bl_BonusFinish && bl_BonusAllGet) {
			StartCoroutine(BonusStage(true));
		}
	}
	System.Collections.IEnumerator ComboTextChange() {
		int it_ComboRank = 0;
		int it_ComboGageSum = 0;
		// Finds the rank and its starting threshold, as in the crash callback; the fill is
		// progress toward the next rank. Example: gauge 20 gives rank 2 (B), starting at 15, so
		// the fill is (20-15)/15 ≈ 0.33.
		while (it_ComboGageSum + (it_ComboRank + 1) * 5 <= fl_ComboGage && it_ComboRank < 5) {
			it_ComboRank++;
			it_ComboGageSum += it_ComboRank * 5;
		}
		im_ComboGage.fillAmount = (fl_ComboGage - it_ComboGageSum) / ((it_ComboRank + 1) * 5);
		tx_Combo.gameObject.SetActive(true);
		// Rank letter size grows 10 per 5 combos, capped at 5 steps. Combo 12 gives step 2, shown
		// at 144 and then settling to 120 after 0.2 seconds.
		int it_Size = it_Combo / 5;
		if (it_Size > 5) {
			it_Size = 5;
		}
		string st_ComboRank = "D";
		switch (it_ComboRank) {
		case 0:
			st_ComboRank = "D";
			tx_Combo.color = new Color32(113, 140, 0, 255);
			break;
		case 1:
			st_ComboRank = "C";
			tx_Combo.color = new Color32(254, 160, 0, 255);
			break;
		case 2:
			st_ComboRank = "B";
			tx_Combo.color = new Color32(255, 85, 0, 255);
			break;
		case 3:
			st_ComboRank = "A";
			tx_Combo.color = new Color32(238, 15, 0, 255);
			break;
		case 4:
			st_ComboRank = "S";
			tx_Combo.color = new Color32(255, 03, 126, 255);
			break;
		case 5:
			st_ComboRank = "SS";
			tx_Combo.color = new Color32(255, 03, 126, 255);
			break;
		}
		int it_FontSize = (int)((it_Size * 10 + 100) * 1.2f);
		StringBuilder st_Combo = new StringBuilder();
		st_Combo.Append("<size=");
		st_Combo.Append(tx_Combo.fontSize * 0.8f);
		st_Combo.Append(">");
		st_Combo.Append(it_Combo);
		st_Combo.Append("</size><size=50> 콤보</size> <size=");
		st_Combo.Append(it_FontSize);
		st_Combo.Append(">");
		st_Combo.Append(st_ComboRank);
		st_Combo.Append("</size>");
		tx_Combo.text = st_Combo.ToString();
		yield return new WaitForSeconds(0.2f);
		// If a crash emptied the gauge during the 0.2 second wait, the text is hidden instead of
		// being redrawn.
		if (fl_ComboGage == 0) {
			tx_Combo.gameObject.SetActive(false);
			tx_Combo.text = string.Empty;
		} else {
			it_FontSize = it_Size * 10 + 100;
			st_Combo = new StringBuilder();
			st_Combo.Append("<size=");
			st_Combo.Append(tx_Combo.fontSize * 0.8f);
			st_Combo.Append(">");
			st_Combo.Append(it_Combo);
			st_Combo.Append("</size><size=50> 콤보</size> <size=");
			st_Combo.Append(it_FontSize);
			st_Combo.Append(">");
			st_Combo.Append(st_ComboRank);
			st_Combo.Append("</size>");
			tx_Combo.text = st_Combo.ToString();
		}
	}
	private string ChangFloatToTime(float fl_Time) {
		// Two decimals, for example 3.14159 becomes "3.14".
		return string.Format("{0:f2}", fl_Time);
	}
	private string ChangFloatToTimeString(float fl_Time) {
		return string.Format("{0:f2}", fl_Time) + "초";
	}
	private void ColleaguePos() {
		// Compares the colleague mark with the player's absolute position (x + stage * it_MapCount
		// * 20). Example: it_MapCount 10 on stage 1 adds 200.
		if (al_ColleagueList.Count > 0 && (fl_NextColleaguePosX - (userControl.getXPos() + it_CurrentStage * stageData.it_MapCount * 20)) < 0) {
			if (gameSort == Params.GameSort.Versus) {
				// Versus places colleagues every 45 units; Normal and Boss use a random 30 to 80.
				fl_NextColleaguePosX += 45;
			} else if (gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss) {
				fl_NextColleaguePosX += Random.Range(30, 80f);
			}
			int it_RandomColleagueIdx = (int)al_ColleagueList[Random.Range(0, al_ColleagueList.Count)];
			GameObject go_Colleague = Instantiate(oj_Colleague, tf_Colleagues) as GameObject;
			// The spawn x is turned back into current-map coordinates by removing the stage
			// offset, except in Boss mode, which keeps the absolute value.
			go_Colleague.GetComponent<ColleagueControl>().setData((Params.UserSort)(it_RandomColleagueIdx + 1), fl_NextColleaguePosX - (gameSort == Params.GameSort.Boss ? 0 : it_CurrentStage * stageData.it_MapCount * 20), Random.Range(0, 3), (int it_SkillIdx, int it_EffectState) => {
				SkillEffect(it_SkillIdx, it_EffectState);
			});
		}
	}
	private void MoveStage() {
		// Difficulty grows about 3.32 per elapsed second. Example: 30 seconds gives int(100.5) =
		// 100, and the people gap becomes 15 - 99/25 = 11.04.
		stageData.it_Difficulty = (int)((stageData.fl_StartTime - fl_Time) * 3.3166666f + 1);
		stageData.fl_PeopleGap = 15 - (stageData.it_Difficulty - 1) / 25f;
		if (gameSort == Params.GameSort.Versus) {
			for (int i = 0; i < tf_Grounds.childCount; i++) {
				// Pieces more than 20 units behind the player jump ahead by 20 per ground piece,
				// so a fixed set of tiles covers an endless road.
				if (tf_Grounds.GetChild(i).localPosition.x < userControl.transform.localPosition.x - 20) {
					tf_Grounds.GetChild(i).localPosition = new Vector3(tf_Grounds.GetChild(i).localPosition.x + 20 * tf_Grounds.childCount, tf_Grounds.GetChild(i).localPosition.y, tf_Grounds.GetChild(i).localPosition.z);
				}
			}
			for (int i = 0; i < tf_Foregrounds.childCount; i++) {
				if (tf_Foregrounds.GetChild(i).localPosition.x < userControl.transform.localPosition.x - 20) {
					tf_Foregrounds.GetChild(i).localPosition = new Vector3(tf_Foregrounds.GetChild(i).localPosition.x + 20 * tf_Grounds.childCount, tf_Foregrounds.GetChild(i).localPosition.y, tf_Foregrounds.GetChild(i).localPosition.z);
				}
			}
			for (int i = 0; i < tf_Buildings.childCount; i++) {
				if (tf_Buildings.GetChild(i).localPosition.x < userControl.transform.localPosition.x - 20) {
					tf_Buildings.GetChild(i).localPosition = new Vector3(tf_Buildings.GetChild(i).localPosition.x + 20 * tf_Grounds.childCount, tf_Buildings.GetChild(i).localPosition.y, tf_Buildings.GetChild(i).localPosition.z);
				}
			}
			for (int i = 0; i < tf_MonsterGroups.childCount; i++) {
				// Monster groups are spaced 15 apart, so they recycle 15 behind the player and
				// jump 15 per group.
				if (tf_MonsterGroups.GetChild(i).localPosition.x < userControl.transform.localPosition.x - 15) {
					tf_MonsterGroups.GetChild(i).localPosition = new Vector3(tf_MonsterGroups.GetChild(i).localPosition.x + 15 * tf_MonsterGroups.childCount, tf_MonsterGroups.GetChild(i).localPosition.y, tf_MonsterGroups.GetChild(i).localPosition.z);
				}
			}
		} else if (gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss) {
			for (int i = 0; i < tf_BossGrounds.childCount; i++) {
				if (tf_BossGrounds.GetChild(i).localPosition.x < userControl.transform.localPosition.x - 20) {
					tf_BossGrounds.GetChild(i).localPosition = new Vector3(tf_BossGrounds.GetChild(i).localPosition.x + 20 * tf_BossGrounds.childCount, tf_BossGrounds.GetChild(i).localPosition.y, tf_BossGrounds.GetChild(i).localPosition.z);
				}
			}
			for (int i = 0; i < tf_BossBuildings.childCount; i++) {
				if (tf_BossBuildings.GetChild(i).localPosition.x < userControl.transform.localPosition.x - 20) {
					tf_BossBuildings.GetChild(i).localPosition = new Vector3(tf_BossBuildings.GetChild(i).localPosition.x + 20 * tf_BossGrounds.childCount, tf_BossBuildings.GetChild(i).localPosition.y, tf_BossBuildings.GetChild(i).localPosition.z);
				}
			}
		}
	}
	private void NextStage() {
		// The map ends at it_MapCount * 20. Stages 0 and 1 lead to another map, while the end of
		// stage 2 (or of the tutorial) finishes a Normal run.
		if (userControl.getXPos() >= stageData.it_MapCount * 20) {
			if (it_CurrentStage < 2 && it_UserTutorialWatch != 1) {
				if (gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss) {
					// The first matching transition text wins, so any change into a subway uses
					// the descending text before the other cases are checked.
					if (en_StageList[it_CurrentStage + 1] == Params.Stage.SubWay) {
						tx_NextStage.text = "지하철로 내려가는 중...";
					} else if (en_StageList[it_CurrentStage] == Params.Stage.SubWay && en_StageList[it_CurrentStage + 1] == Params.Stage.Normal) {
						tx_NextStage.text = "지하철에서 올라가는 중...";
					} else if (en_StageList[it_CurrentStage] == Params.Stage.SubWay && en_StageList[it_CurrentStage + 1] == Params.Stage.FallingRock) {
						tx_NextStage.text = "낙석지역으로 올라가는 중...";
					} else if (en_StageList[it_CurrentStage] == Params.Stage.SubWay && en_StageList[it_CurrentStage + 1] == Params.Stage.Construction) {
						tx_NextStage.text = "공사지역으로 올라가는 중...";
					} else if (en_StageList[it_CurrentStage + 1] == Params.Stage.Normal) {
						tx_NextStage.text = "다음 골목으로 이동 중...";
					} else if (en_StageList[it_CurrentStage + 1] == Params.Stage.FallingRock) {
						tx_NextStage.text = "낙석지역으로 이동 중...";
					} else if (en_StageList[it_CurrentStage + 1] == Params.Stage.Construction) {
						tx_NextStage.text = "공사지역으로 이동 중...";
					} else if (en_StageList[it_CurrentStage + 1] == Params.Stage.Zoo) {
						tx_NextStage.text = "동물들이 동물원을 탈출했어요!";
					}
					it_CurrentStage++;
				} else if (gameSort == Params.GameSort.AngelCom) {
					stageData.it_Difficulty++;
					// Each AngelCom floor raises difficulty and lengthens the map. Example:
					// difficulty 7 gives 7/2 + 5 = 8 maps (160 units), and the obstacle cursor
					// restarts at 10.
					stageData.it_MapCount = stageData.it_Difficulty / 2 + 5;
					fl_AngelObstaclePos = 10;
					tx_NextStage.text = "천족의 회사 " + stageData.it_Difficulty + "층";
				}
				// Plays the stage-change banner and halts the run until the next stage is set up.
				am_NextStage.SetTrigger("NextStageIn");
				StopRun();
			} else if (gameSort == Params.GameSort.Normal) {
				SuccessRun();
			}
		}
	}
}
