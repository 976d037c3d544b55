/*
 * Handles the end of each run and the regular clock, camera and minimap updates for the go-to-work
 * game across the Default, Boss, Versus, AngelCom and bonus modes. TimeChange formats the
 * remaining time and recolours it near zero. At zero it posts a PVE result in Versus, offers
 * TimeMachine in Default and Boss, or loads the Main scene in AngelCom. TimeMachine either adds 10
 * to fl_Time and resumes the run, or, on close, stops every runner and posts the result.
 * SuccessRun also stops the runners and posts, sometimes behind rank-dependent dialogs. The flags
 * bl_Run, bl_TimeMachineUse and bl_AddTimeMachine gate these paths and feed the elapsed time sent
 * to the server.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;
using UnityEngine.SceneManagement;

public partial class GoToWorkManager : MonoBehaviour {

	/// <summary>
	/// Ends a run that reached the goal: it stops input, the user, enemies, dracula and boss, then
	/// builds the result form and posts it, either directly or after one or two dialogs chosen by
	/// tutorial state and devilking rank/EXE pairs.
	/// </summary>
	void SuccessRun() {
		bl_Run = false;
		setEnableMoveUp(false);
		setEnableMoveDown(false);
		userControl.Finish();
		if (EnermyControlList != null)
		{
			for (int i = 0; i < EnermyControlList.Length; i++)
			{
				EnermyControlList[i].Finish();
			}
		}
		if (draculaControl != null)
		{
			draculaControl.Finish();
		}
		if (bossControl != null)
		{
			bossControl.Stop();
		}
        FinishButtons();
		WWWForm form = new WWWForm();
		// Elapsed time is the start time plus 10 for each time machine counted or flagged, minus
		// what is left; e.g. start 60, count 1, user flag set, ad flag clear, 5 left gives
		// 60+10+10+0-5 = 75.
		form.AddField("fl_Time", (stageData.fl_StartTime + it_TimeMachineCount * 10 + (bl_TimeMachineUse ? 10 : 0) + (bl_AddTimeMachine ? 10 : 0) - fl_Time)+string.Empty);
		// Distance adds the finished stages' length to the position in the current stage; e.g.
		// stage 2, map count 3, x 15 gives 15 + 2*20*3 = 135.
		form.AddField("fl_Distance", (userControl.getXPos() + (it_CurrentStage * 20 * stageData.it_MapCount))+string.Empty);
		form.AddField("it_ComboCount", it_Combo+string.Empty);
		form.AddField("fl_ComboGage", fl_ComboGage+string.Empty);
		form.AddField("it_CatchUserChrIdx", it_CatchUserChrIdx+string.Empty);
		form.AddField("it_TimeMachineCount", it_TimeMachineCount+string.Empty);
		form.AddField("it_UserTimeMachineUse", bl_TimeMachineUse ? "1" : "0");
		form.AddField("it_ADTimeMachineUse", bl_AddTimeMachine ? "1" : "0");
		form.AddField("it_Bonus", it_MoneyCount+string.Empty);
		form.AddField("it_GetItemCount", it_GetItemCount+string.Empty);
		form.AddField("it_CatCrashCount", it_CatCrashCount+string.Empty);
		form.AddField("st_SecretKey", stageData.st_SecretKey);
		// The form is built before the branch so that every dialog callback captures the same
		// values, even though the post only happens when the dialog's action runs.
		if (it_UserTutorialWatch == 1)
		{
			GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
			// In the tutorial case two dialogs are chained, and the result is posted only from the
			// second dialog's callback.
			go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, delegate {
				audioControl.PlayBGM(Params.AudioClip.Main);
				GameObject go_Dialog2 = Instantiate(oj_Dialog) as GameObject;
				go_Dialog2.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, 11, delegate {
					wwwHelper.post("GoToWorkResult_v2", null, true, form);
				});
			});
		}
		else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400){
			audioControl.PlayBGM(Params.AudioClip.Main);
			GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
			go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 1, delegate {
				wwwHelper.post("GoToWorkResult_v2", null, true, form);
			});
		}
		else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700){
			audioControl.PlayBGM(Params.AudioClip.Main);
			GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
			go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State8, false, 1, delegate {
				wwwHelper.post("GoToWorkResult_v2", null, true, form);
			});
		}
		else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400){
			// For rank 5 with EXE 400 or 500, the dialog's callback shows the fail result screen
			// and starts FailFinish. The endpoint name and form go to the dialog through
			// setMissionForm instead of being posted here.
			audioControl.PlayBGM(Params.AudioClip.Intro);
			GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
			DialogControl dc_Dialog = go_Dialog.GetComponent<DialogControl>();
			dc_Dialog.SetData(DialogControl.DialogSort.State15, false, 4, delegate {
				im_ResultText.color = new Color(0.9686f, 0.2392f, 0.0156f);
				im_ResultText.sprite = Resources.Load("Images/UIs/Icons/ResultFail", typeof(Sprite)) as Sprite;
				im_Result.sprite = Resources.Load("Images/UIs/Background/ResultFrameFail", typeof(Sprite)) as Sprite;
				audioControl.StopBase();
				audioControl.SubPlayBGM(Params.AudioClip.Fail);
				am_UI.SetTrigger("UIResultNewFail");
				StartCoroutine("FailFinish");
			});
			dc_Dialog.setMissionForm("GoToWorkResult_v2", form);
		}
		else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 500){
			audioControl.PlayBGM(Params.AudioClip.Intro);
			GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
			DialogControl dc_Dialog = go_Dialog.GetComponent<DialogControl>();
			dc_Dialog.SetData(DialogControl.DialogSort.State15, false, 8, delegate {
				im_ResultText.color = new Color(0.9686f, 0.2392f, 0.0156f);
				im_ResultText.sprite = Resources.Load("Images/UIs/Icons/ResultFail", typeof(Sprite)) as Sprite;
				im_Result.sprite = Resources.Load("Images/UIs/Background/ResultFrameFail", typeof(Sprite)) as Sprite;
				audioControl.StopBase();
				audioControl.SubPlayBGM(Params.AudioClip.Fail);
				am_UI.SetTrigger("UIResultNewFail");
				StartCoroutine("FailFinish");
			});
			dc_Dialog.setMissionForm("GoToWorkResult_v2", form);
		}
		else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 700){
			audioControl.PlayBGM(Params.AudioClip.Intro);
			GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
			go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 14, delegate {
				wwwHelper.post("GoToWorkResult_v2", null, true, form);
			});
		}
		else
		{
			// Any rank/EXE pair not listed above posts the result immediately with no dialog.
			wwwHelper.post("GoToWorkResult_v2", null, true, form);
		}
	}

	/// <summary>
	/// Redraws the clock from fl_Time, drives the low-time styling and sound, and handles time-out
	/// for each game mode.
	/// </summary>
	public void TimeChange()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append((int)fl_Time);
		sb.Append(" <size=55>");
		// Only the text after the first '.' in ChangFloatToTime's string is shown in the smaller
		// size, so that string must contain a '.' or the index 1 lookup throws.
		sb.Append(ChangFloatToTime(fl_Time).Split('.')[1]);
		sb.Append("</size>");
		tx_Time.text = sb.ToString();

		// bl_FinishCountDown makes the Versus countdown start only once. Later Versus frames fall
		// through, because the next branch is limited to Default and Boss.
		if (fl_Time <= 3 && !bl_FinishCountDown && gameSort == Params.GameSort.Versus)
		{
			bl_FinishCountDown = true;
			StartCoroutine("FinishCountDown");
		}
		else if (fl_Time <= 5 && it_TimeUpIndex == 0 && (gameSort == Params.GameSort.Default || gameSort == Params.GameSort.Boss))
		{
			tx_Time.color = new Color(0.7137f, 0.1608f, 0.0f);
			tx_Time.fontSize = 95;

			// Plays the tick only in the first fixed step after fl_Time falls below a whole
			// number; e.g. with a step of 0.02, 4.99 passes because (int)(5.99) - 0.02 = 4.98,
			// while 4.90 does not.
			if (fl_Time < (int)(fl_Time + 1) && fl_Time >= (int)(fl_Time + 1) - Time.fixedDeltaTime)
			{
				audioControl.SubPlayEffectSound(Params.AudioClip.TimeUp);
			}
		}
		else if (fl_Time > 5)
		{
			// Going back above 5, for example after a time machine adds 10, restores the normal
			// colour and size and stops the TimeUp coroutine.
			it_TimeUpIndex = 0;
			tx_Time.color = new Color(0.0f, 1.0f, 0.5921f);
			tx_Time.fontSize = 85;
			StopCoroutine ("TimeUp");
		}

		// bl_Run is cleared in every branch that ends the run, so the time-out work below runs
		// once even though this method keeps being called.
		if (bl_Run && fl_Time <= 0)
		{
			if (gameSort == Params.GameSort.Versus)
			{
				bl_Run = false;
				setEnableMoveUp(false);
				setEnableMoveDown(false);
				userControl.Finish();
				if (EnermyControlList != null)
				{
					for (int i = 0; i < EnermyControlList.Length; i++)
					{
						EnermyControlList[i].Finish();
					}
				}
				if (draculaControl != null)
				{
					draculaControl.Finish();
				}
				if (bossControl){
					bossControl.Stop();
				}
                FinishButtons();

				WWWForm form = new WWWForm();
				// The Versus result sends distance and the recorded move data from userControl
				// instead of the full score form.
				form.AddField("fl_UserPVEDistance", (userControl.getXPos() + (it_CurrentStage * stageData.it_MapCount*20))+string.Empty);
				form.AddField("st_UserPVEData", userControl.getMoveData());
				form.AddField("st_UserGoToPVEKey", stageData.st_SecretKey);
				wwwHelper.post("GoToPVEResult", null, true, form);
			}
			else if (gameSort == Params.GameSort.Default || gameSort == Params.GameSort.Boss)
			{
				bl_Run = false;
				setEnableMoveUp(false);
				setEnableMoveDown(false);

				// The time machine is offered only if neither a time machine nor an ad time
				// machine has been used yet. After one use, the next time-out goes straight to the
				// result post.
				if (!bl_AddTimeMachine && !bl_TimeMachineUse)
				{
					TimeMachine();
				}
				else
				{
					userControl.Finish();
					if (EnermyControlList != null)
					{
						for (int i = 0; i < EnermyControlList.Length; i++)
						{
							EnermyControlList[i].Finish();
						}
					}
					if (draculaControl != null)
					{
						draculaControl.Finish();
					}
					if (bossControl != null)
					{
						bossControl.Stop();
					}
                    FinishButtons();
					WWWForm form = new WWWForm();
					form.AddField("fl_Time", (stageData.fl_StartTime + it_TimeMachineCount * 10 + (bl_TimeMachineUse ? 10 : 0) + (bl_AddTimeMachine ? 10 : 0) - fl_Time) + string.Empty);
					// Unlike SuccessRun, Boss mode adds no stage offset to the distance.
					form.AddField("fl_Distance", (userControl.getXPos() + (gameSort == Params.GameSort.Boss ? 0 : (it_CurrentStage * 20 * stageData.it_MapCount)))+string.Empty);
					form.AddField("it_ComboCount", it_Combo+string.Empty);
					form.AddField("fl_ComboGage", fl_ComboGage+string.Empty);
					form.AddField("it_CatchUserChrIdx", it_CatchUserChrIdx+string.Empty);
					form.AddField("it_TimeMachineCount", it_TimeMachineCount+string.Empty);
					form.AddField("it_UserTimeMachineUse", bl_TimeMachineUse ? "1" : "0");
					form.AddField("it_ADTimeMachineUse", bl_AddTimeMachine ? "1" : "0");
					form.AddField("it_Bonus", it_MoneyCount+string.Empty);
					form.AddField("it_GetItemCount", it_GetItemCount+string.Empty);
					form.AddField("it_CatCrashCount", it_CatCrashCount+string.Empty);
					form.AddField("st_SecretKey", stageData.st_SecretKey);
					wwwHelper.post("GoToWorkResult_v2", null, true, form);
				}
			}
			else if (gameSort == Params.GameSort.AngelCom)
			{
				SceneManager.LoadScene("Main");
			}
		}
    }

	/// <summary>
	/// Shows a popup offering extra time. While the ad-free pass's end time has not passed, one
	/// button grants it for free. Otherwise the player can watch an ad, spend a ticket, or close
	/// the popup to end the run.
	/// </summary>
	void TimeMachine()
	{
		if (Util.NowTime() <= Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime))
		{
			GameObject go_Popup = Instantiate (Resources.Load ("Prefabs/UIs/Popup")) as GameObject;
			go_Popup.GetComponent<PopupControl> ().setData (PopupControl.Mode.All, GameObject.Find ("UI").transform,
				"광고 프리패스","광고 프리패스 남은 시간\r\n"+Util.getRemainTime(Util.getParsedDate(saveData.getUserData().dt_UserADFreeFinishTime)),
				"확인");
			go_Popup.GetComponent<PopupControl> ().setOnClickAction (delegate() {
				audioControl.SubPlayEffectSound(Params.AudioClip.TimeMachineUse);
				// bl_TimeMachineUse is set alongside fl_Time += 10 so that the elapsed-time
				// formula adds those 10 back and the reported time stays correct.
				bl_TimeMachineUse = true;
				fl_Time += 10;
				go_Pause.SetActive(true);
				bl_Run = true;
				if (bossControl != null)
				{
					bossControl.Run();
				}
				setEnableMoveUp(true);
				setEnableMoveDown(true);
				go_PauseRun.SetActive(false);
				// Resuming reverses what TimeChange did at time-out (bl_Run, move buttons, boss)
				// and gives the user a short invincibility.
				userControl.SetInvincible(1f);
			});
		}
		else
		{
			GameObject go_Popup = Instantiate (Resources.Load ("Prefabs/UIs/Popup")) as GameObject;
			go_Popup.GetComponent<PopupControl> ().setData (PopupControl.Mode.AD, GameObject.Find ("UI").transform,
				"광고 보기","광고를 보고 타임머신을 작동시킬까요?",
				"확인");
			go_Popup.GetComponent<PopupControl> ().setOnClickAction (delegate() {
				ShowAD();
			});
			go_Popup.GetComponent<PopupControl> ().setOnClickAction2 (delegate() {
				// A ticket is required here; without one, a second popup appears whose button
				// calls TimeMachine again, returning the player to this choice.
				if (saveData.getUserShopCount(Params.ShopSort.TimeMachineTicket) > 0)
				{
					audioControl.SubPlayEffectSound(Params.AudioClip.TimeMachineUse);
					bl_TimeMachineUse = true;
					fl_Time += 10;
					go_Pause.SetActive(true);
					bl_Run = true;
					if (bossControl != null)
					{
						bossControl.Run();
					}
					setEnableMoveUp(true);
					setEnableMoveDown(true);
					go_PauseRun.SetActive(false);
					userControl.SetInvincible(1f);
				}
				else
				{
					GameObject go_Popup2 = Instantiate (Resources.Load ("Prefabs/UIs/Popup")) as GameObject;
					go_Popup2.GetComponent<PopupControl> ().setData (PopupControl.Mode.NoClose, GameObject.Find ("UI").transform,
						"타임 머신","타임머신 티켓이 부족해요",
						"확인");
					go_Popup2.GetComponent<PopupControl> ().setOnClickAction (delegate() {
						TimeMachine();
					});
				}
			});
			// Closing the offer finishes the run the same way as TimeChange's no-time-machine-left
			// path, with the same form fields and endpoint.
			go_Popup.GetComponent<PopupControl> ().setOnClickClose (delegate() {
				userControl.Finish();
				if (EnermyControlList != null)
				{
					for (int i = 0; i < EnermyControlList.Length; i++)
					{
						EnermyControlList[i].Finish();
					}
				}
				if (draculaControl != null)
				{
					draculaControl.Finish();
				}
				if (bossControl != null)
				{
					bossControl.Stop();
				}
                FinishButtons();
				WWWForm form = new WWWForm();
				form.AddField("fl_Time", (stageData.fl_StartTime + it_TimeMachineCount * 10 + (bl_TimeMachineUse ? 10 : 0) + (bl_AddTimeMachine ? 10 : 0) - fl_Time) + string.Empty);
				form.AddField("fl_Distance", (userControl.getXPos() + (gameSort == Params.GameSort.Boss ? 0 : (it_CurrentStage * 20 * stageData.it_MapCount)))+string.Empty);
				form.AddField("it_ComboCount", it_Combo+string.Empty);
				form.AddField("fl_ComboGage", fl_ComboGage+string.Empty);
				form.AddField("it_CatchUserChrIdx", it_CatchUserChrIdx+string.Empty);
				form.AddField("it_TimeMachineCount", it_TimeMachineCount+string.Empty);
				form.AddField("it_UserTimeMachineUse", bl_TimeMachineUse ? "1" : "0");
				form.AddField("it_ADTimeMachineUse", bl_AddTimeMachine ? "1" : "0");
				form.AddField("it_Bonus", it_MoneyCount+string.Empty);
				form.AddField("it_GetItemCount", it_GetItemCount+string.Empty);
				form.AddField("it_CatCrashCount", it_CatCrashCount+string.Empty);
				form.AddField("st_SecretKey", stageData.st_SecretKey);
				wwwHelper.post("GoToWorkResult_v2", null, true, form);
			});
		}
	}

	void ShowAD(){
		adsControl.Show ();
	}

	//달리기가 끝나면 버튼들을 끄고 일시정지, 연타 버튼을 닫는다
	void FinishButtons()
	{
		setEnableMoveUp(false);
		setEnableMoveDown(false);
		setEnableSkill(false);
		setEnableFever(false);
		go_Pause.SetActive(false);
		go_HitRepeat.SetActive(false);
	}

	/// <summary>
	/// Works like TimeChange but for fl_BonusTime in any mode. It starts BonusStage(false) only
	/// when the value equals exactly 0 and has no bl_Run check.
	/// </summary>
	void BonusTimeChange()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append((int)fl_BonusTime);
		sb.Append(" <size=55>");
		sb.Append(ChangFloatToTime(fl_BonusTime).Split('.')[1]);
		sb.Append("</size>");
		tx_Time.text = sb.ToString();

		if (fl_BonusTime == 0)
		{
			StartCoroutine(BonusStage(false));
		}
		else if (fl_BonusTime <= 3 && !bl_FinishCountDown)
		{
			bl_FinishCountDown = true;
			StartCoroutine("FinishCountDown");
		}
		else if (fl_BonusTime <= 5 && it_TimeUpIndex == 0)
		{
			tx_Time.color = new Color(0.7137f, 0.1608f, 0.0f);
			tx_Time.fontSize = 95;

			// Uses the same once-per-second tick test as TimeChange, applied to fl_BonusTime.
			if (fl_BonusTime < (int)(fl_BonusTime + 1) && fl_BonusTime >= (int)(fl_BonusTime + 1) - Time.fixedDeltaTime)
			{
				audioControl.SubPlayEffectSound(Params.AudioClip.TimeUp);
			}
		}
		else if (fl_BonusTime > 5)
		{
			it_TimeUpIndex = 0;
			tx_Time.color = new Color(0.0f, 1.0f, 0.5921f);
			tx_Time.fontSize = 85;
			StopCoroutine ("TimeUp");
		}
	}

	/// <summary>
	/// Moves the camera and lane indicators to follow the user at x + 2.8, clamped by a stop point
	/// that depends on the mode.
	/// </summary>
	void CameraControl()
	{
		float fl_XPos = go_User.transform.localPosition.x + 2.8f;
		// The user's line indicator is placed before clamping, so it keeps following the user
		// after the camera stops.
		go_LineIndicatorUser.transform.position = new Vector3(fl_XPos, 0.01f, Params.fl_ZPosList[userControl.getZPos()]);
		if ((gameSort == Params.GameSort.Default || gameSort == Params.GameSort.Boss) && !bl_Bonus)
		{
			if (gameSort == Params.GameSort.Boss && it_CurrentStage == 2)
			{
				// On Boss stage 2 the camera stops 3.5 short of the boss, so bossControl must be
				// set whenever that stage runs.
				if (go_User.transform.localPosition.x + 2.8f > bossControl.transform.localPosition.x - 3.5f)
				{
					fl_XPos = bossControl.transform.localPosition.x - 3.5f;
				}
			}
			else if (go_User.transform.localPosition.x + 2.8f > fl_CameraFinishXPos)
			{
				fl_XPos = fl_CameraFinishXPos;
			}
		}
		else if (gameSort == Params.GameSort.Versus)
		{
			// Versus clamps to 3.5 before the next multiple of 100; e.g. x 250 gives a limit of
			// 3*100-3.5 = 296.5, so x 295 (297.8) is clamped while x 250 (252.8) is not.
			if (go_User.transform.localPosition.x + 2.8f > ((int)(go_User.transform.localPosition.x / 100) + 1) * 100 - 3.5f)
			{
				fl_XPos = ((int)(go_User.transform.localPosition.x / 100) + 1) * 100 - 3.5f;
			}
		}
		else if (gameSort == Params.GameSort.AngelCom)
		{
			if (go_User.transform.localPosition.x + 2.8f > fl_CameraFinishXPos)
			{
				fl_XPos = fl_CameraFinishXPos;
			}
		}
		go_Camera.transform.position = new Vector3 (fl_XPos, go_Camera.transform.position.y, go_Camera.transform.position.z);
		// The second indicator uses the clamped x, with its z and depth scale looked up by the
		// user's lane index.
		tf_LineIndicator2.localPosition = new Vector3(fl_XPos, 0.005f, Params.fl_IndicatorZposList[userControl.getZPos()]);
		tf_LineIndicator2.localScale = new Vector3(1.5f, Params.fl_IndicatorScaleList[userControl.getZPos()], 1f);
	}

	/// <summary>
	/// This overload leaves the camera position alone and only fires an Animator trigger on this
	/// object.
	/// </summary>
	public void CameraControl(string st_Trigger)
	{
		GetComponent<Animator>().SetTrigger(st_Trigger);
	}

	void UIControl(string st_Trigger)
	{
		if (st_Trigger == "BossHP")
		{
			// The cast to float avoids integer division; e.g. 30 HP of 120 fills 0.25.
			im_BossHPGage.fillAmount = (float)bossControl.getBossHP() / it_BossHP;
		}
	}

	void RemoveChild(Transform tf_Target)
	{
		// Destroy only takes effect at the end of the frame, so childCount and the indices stay
		// stable while this loop runs over every child.
		for (int i = 0; i < tf_Target.childCount; i++)
		{
			Destroy(tf_Target.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Clears the previous stage: it drops the cached piece references, stops the small-car
	/// coroutine so it cannot add to the emptied parents, destroys the contents of each spawn
	/// parent and clears the time machine list.
	/// </summary>
	void RemoveAll()
	{
		pc_Before = null;
		pc_Bulldozer = null;
		pc_Bycircle = null;
		pc_Animal = null;
		mc_Before = null;
		StopCoroutine("MakeSmallCar");
		RemoveChild(tf_Backgrounds);
		RemoveChild(tf_Buildings);
		RemoveChild(tf_Cars);
		RemoveChild(tf_Characters);
		RemoveChild(tf_Foregrounds);
		RemoveChild(tf_Grounds);
		RemoveChild(tf_NightLight);
		RemoveChild(tf_Obstacles);
		RemoveChild(tf_Items);
		RemoveChild(tf_Colleagues);
		RemoveChild(tf_BossGrounds);
		RemoveChild(tf_BossBuildings);
		al_TimeMachineList.Clear();
		System.GC.Collect();
	}

	/// <summary>
	/// Updates the progress map. Default and Boss show progress across all stages, AngelCom shows a
	/// single map, and Versus shows the user's place relative to the enemies.
	/// </summary>
	void UserMapPos()
	{
		if (gameSort == Params.GameSort.Default || gameSort == Params.GameSort.Boss)
		{
			if (en_StageList [it_CurrentStage] == Params.Stage.FallingRock)
			{
				rt_MapEnermy.anchoredPosition = new Vector3 (((fl_BeforeRockPos + it_CurrentStage * stageData.it_MapCount * 20) / (en_StageList.Length * stageData.it_MapCount * 20)) * go_Map.GetComponent<RectTransform> ().rect.width, 0f, 0f);
			}
			// The fraction is the total distance over the full course; e.g. stage 1 of 3, map
			// count 5, x 40 gives (40+100)/300 ≈ 0.47 of the map width.
			rt_Map.anchoredPosition = new Vector3 (((userControl.getXPos () + it_CurrentStage * stageData.it_MapCount * 20) / (en_StageList.Length * stageData.it_MapCount * 20)) * go_Map.GetComponent<RectTransform> ().rect.width, 5f, 0f);
			im_MapGage.fillAmount = ((userControl.getXPos () + it_CurrentStage * stageData.it_MapCount * 20) / (en_StageList.Length * stageData.it_MapCount * 20));
		}
		else if (gameSort == Params.GameSort.AngelCom)
		{
			rt_Map.anchoredPosition = new Vector3 (((userControl.getXPos()) / (stageData.it_MapCount * 20)) * go_Map.GetComponent<RectTransform> ().rect.width, 5f, 0f);
			im_MapGage.fillAmount = (userControl.getXPos() / (stageData.it_MapCount * 20));
		}
		else if (gameSort == Params.GameSort.Versus)
		{
			float fl_UserPos = userControl.getXPos();
			// Min and max start at the user's position, so the span always includes the user. The
			// forward and backward sentinels, -1 and 1, mean no enemy has been found ahead or
			// behind.
			float fl_EnermyMaxPos = fl_UserPos;
			int it_EnermyMaxPosIndex = -1;
			float fl_EnermyMinPos = fl_UserPos;
			int it_EnermyMinPosIndex = -1;
			float fl_EnermyForwardPos = -1;
			float fl_EnermyBackwardPos = 1;

			for (int i = 0; i < EnermyControlList.Length; i++)
			{
				if (EnermyControlList [i].getXPos () >= fl_EnermyMaxPos) {
					fl_EnermyMaxPos = EnermyControlList [i].getXPos ();
				}
				if (EnermyControlList [i].getXPos () <= fl_EnermyMinPos) {
					fl_EnermyMinPos = EnermyControlList [i].getXPos ();
				}
				if (EnermyControlList [i].getXPos () >= fl_UserPos) {
					if (fl_EnermyForwardPos == -1 || EnermyControlList [i].getXPos () - fl_UserPos < fl_EnermyForwardPos) {
						fl_EnermyForwardPos = EnermyControlList [i].getXPos () - fl_UserPos;
						it_EnermyMaxPosIndex = i;
						// An enemy taken as the nearest one ahead skips the behind check. This
						// only matters when it is level with the user.
						continue;
					}
				}
				// The backward gap is negative or zero, and the largest such value is the closest
				// enemy behind.
				if (EnermyControlList [i].getXPos () <= fl_UserPos) {
					if (fl_EnermyBackwardPos == 1 || EnermyControlList [i].getXPos () - fl_UserPos > fl_EnermyBackwardPos) {
						fl_EnermyBackwardPos = EnermyControlList [i].getXPos () - fl_UserPos;
						it_EnermyMinPosIndex = i;
					}
				}
			}

			float fl_XDiff = (fl_EnermyMaxPos - fl_EnermyMinPos);
			// A span under 100 is drawn at 8 units per metre and centred by subtracting half the
			// bar width; e.g. min 10, max 60, user 30 gives a 400 bar with the user at 20*8-200 =
			// -40.
			if (Math.Abs (fl_XDiff) < 100) {
				go_PVEMap.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (Math.Abs(fl_XDiff) * 8f, 15f);
				go_PVEMap.transform.GetChild (5).GetComponent<RectTransform> ().anchoredPosition = new Vector2 ((fl_UserPos - fl_EnermyMinPos) * 8f - fl_XDiff * 4, 5f);
				for (int i = 0; i < EnermyControlList.Length; i++) {
					go_PVEMap.transform.GetChild (1 + i).GetComponent<RectTransform> ().anchoredPosition = new Vector2 ((EnermyControlList [i].getXPos () - fl_EnermyMinPos) * 8f - fl_XDiff * 4, 0f);
				}
			}
			else
			{
				// A wider span is normalised onto a fixed 800 bar from -400 to 400. Children 1+i
				// hold the enemy markers and child 5 holds the user marker.
				go_PVEMap.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (800f, 15f);
				go_PVEMap.transform.GetChild (5).GetComponent<RectTransform> ().anchoredPosition = new Vector2 ((fl_UserPos - fl_EnermyMinPos) / fl_XDiff * 800f - 400f, 5f);
				for (int i = 0; i < EnermyControlList.Length; i++) {
					go_PVEMap.transform.GetChild (1 + i).GetComponent<RectTransform> ().anchoredPosition = new Vector2 ((EnermyControlList [i].getXPos () - fl_EnermyMinPos) / fl_XDiff * 800f - 400f, 0f);
				}
			}

			// The behind label shows the negative gap as is. Either label stays empty while its
			// sentinel is unchanged.
			if (fl_EnermyBackwardPos <= 0) {
				go_PVEMap.transform.GetChild (5).GetChild (0).GetComponent<Text> ().text = Util.getFloatNumber (fl_EnermyBackwardPos, 2) + "m";
			} else {
				go_PVEMap.transform.GetChild (5).GetChild (0).GetComponent<Text> ().text = string.Empty;
			}
			if (fl_EnermyForwardPos >= 0) {
				go_PVEMap.transform.GetChild (5).GetChild (1).GetComponent<Text> ().text = Util.getFloatNumber (fl_EnermyForwardPos, 2) + "m";
			} else {
				go_PVEMap.transform.GetChild (5).GetChild (1).GetComponent<Text> ().text = string.Empty;
			}
		}
	}
}
