/*
 * Runs the play stage of a lane-based run: a chain of tutorial dialogs, the stage banner and
 * countdown, starting and stopping the player and enemies, the fever and combo gauges, the skill,
 * time machine and lane buttons, and screen-touch hits. Tutorial steps hand control to each other
 * through dialog callbacks and coroutines started by name, and they advance it_UserTutorialSort.
 * The button handlers compare that counter against 3, 5, 7 and 10 to hide the block overlay and
 * resume. The shared flag bl_Run decides whether input actually moves the player: dialogs clear it
 * and their callbacks set it again. The normal start order is StageLevel, then CountDown, then
 * StartRun, and StopRun turns the controls back off.
 */
using System.Collections;
using System.Collections.Generic;
using Stores;
using UnityEngine;
using UnityEngine.UI;

public partial class GoToWorkManager : MonoBehaviour
{
    //튜토리얼 시작 시 인간 달려드는 것 조작 설명
    public void Tutorial1Person()
    {
        // The run is paused while the first tutorial dialog is up, and the step counter is reset
        // to 1 and passed to the dialog.
        bl_Run = false;
        it_UserTutorialSort = 1;
        GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
        // When the dialog closes, the block overlay is shown and the fever gauge is tinted grey
        // (100,100,100) with its third child enlarged 1.2 times.
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
        {
            tf_Block.gameObject.SetActive(true);
            tf_Block.transform.GetChild(1).gameObject.SetActive(true);
            // Later siblings draw on top in Unity UI, so moving the block last and then the gauge
            // last leaves the gauge above the block within a shared parent.
            tf_Block.SetAsLastSibling();
            tf_FeverGage.SetAsLastSibling();
            tf_FeverGage.GetComponent<Image>().color = new Color32((byte)100, (byte)100, (byte)100, (byte)255);
            tf_FeverGage.transform.GetChild(0).GetComponent<Image>().color = new Color32((byte)100, (byte)100, (byte)100, (byte)255);
            tf_FeverGage.transform.GetChild(1).GetComponent<Image>().color = new Color32((byte)100, (byte)100, (byte)100, (byte)255);
            tf_FeverGage.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = new Color32((byte)100, (byte)100, (byte)100, (byte)255);
            tf_FeverGage.transform.GetChild(2).GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);
            tf_FeverGage.transform.GetChild(3).GetComponent<Outline>().effectColor = new Color32((byte)87, (byte)0, (byte)8, (byte)255);
        });
    }

    //튜토리얼 스킵 시 몬스터 달려드는 것 조작 설명
    public void Tutorial1Monster()
    {
        bl_Run = false;
        GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
        // Unlike Tutorial1Person, the step counter is not reset here, so this dialog gets whatever
        // step value is current.
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, it_UserTutorialSort, () =>
        {
            bl_Run = true;
            // The first monster prefab is spawned under tf_Characters. Its first callback counts
            // the hit, adds 6 fever and chains straight into the skill tutorial, and its second
            // callback adds 2 to the combo gauge.
            GameObject go_Monster = Instantiate(oj_MonsterList[0], tf_Characters) as GameObject;
            go_Monster.GetComponent<MonsterControl>().setData(Params.MonsterSort.Hentai, 1, (it_AddMonsterFever) =>
            {
                it_HitMonsterCount++;
                AddFever(6);
                Tutorial1Skill();
            }, () =>
            {
                AddCombo(2);
            });
            go_Monster.GetComponent<MonsterControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);
            // The counter is only advanced after the monster exists, so the next dialog sees the
            // following step.
            mc_Before = go_Monster.GetComponent<MonsterControl>();
            it_UserTutorialSort++;
        });
    }

    //튜토리얼 스킵 시 캐릭터 동작(스킬) 조작 설명
    public void Tutorial1Skill()
    {
        bl_Run = false;
        GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, it_UserTutorialSort, () =>
        {
            bl_Run = true;
            GameObject go_People = null;
            // Three people are spawned, each from a random prefab, and indices 0 to 2 are passed
            // to setData.
            for (int i = 0; i < 3; i++)
            {
                go_People = Instantiate(oj_PeapleList[Random.Range(0, oj_PeapleList.Length)], tf_Characters) as GameObject;
                go_People.GetComponent<PeopleControl>().setData(Params.PeopleSort.People, i, weatherSort, en_StageList[it_CurrentStage], (it_AddPeopleFever) =>
                {
                    AddFever(2);
                    // All three people share this callback, and the flag makes sure the manhole
                    // tutorial coroutine starts only once.
                    if (!bl_Tutorial1Manhole)
                    {
                        StartCoroutine("Tutorial1Manhole");
                        bl_Tutorial1Manhole = true;
                    }
                }, () =>
                {
                    AddCombo(2);
                });
                go_People.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);
            }
            // pc_Before ends up holding the last person spawned, the one with index 2.
            pc_Before = go_People.GetComponent<PeopleControl>();
            it_UserTutorialSort++;
        });
    }

    //튜토리얼 스킵 시 Fever게이지 진행, 맨홀 조작 설명
    public IEnumerator Tutorial1Manhole()
    {
        // Waits two seconds of scaled time before pausing the run for the next dialog.
        yield return new WaitForSeconds(2f);
        bl_Run = false;
        GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, it_UserTutorialSort, () =>
        {
            bl_Run = true;
            // The counter advances inside the callback, so only after the dialog is closed.
            it_UserTutorialSort++;
            StartCoroutine("Tutorial1Manhole2");
        });
    }

    //튜토리얼 스킵 시 맨홀 클리어 설명
    public IEnumerator Tutorial1Manhole2()
    {
        yield return new WaitForSeconds(1f);
        // This step shows no dialog of its own and only adds a one-second gap before the time
        // machine explanation.
        StartCoroutine("Tutorial1TimeMachine");
    }

    //튜토리얼 스킵 시 타임머신 설명
    public IEnumerator Tutorial1TimeMachine()
    {
        yield return new WaitForSeconds(2f);
        bl_Run = false;
        GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, it_UserTutorialSort, () =>
        {
            bl_Run = true;
            StartCoroutine("Tutorial1Fever");
        });
        // Here the counter advances right after SetData, before the dialog is closed, unlike the
        // manhole step.
        it_UserTutorialSort++;
    }

    //튜토리얼 스킵 시 피버 설명
    public IEnumerator Tutorial1Fever()
    {
        yield return new WaitForSeconds(3f);
        bl_Run = false;
        GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
        go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, false, it_UserTutorialSort, () =>
        {
            // With it_UserFury at zero or above, 100 × (1 + fury/100) reaches the cap, so AddFever
            // clamps to 100 and takes the full-gauge branch. bl_Run stays false here, and Fever()
            // resumes the run when the step counter is 10.
            AddFever(100);
            tf_Block.gameObject.SetActive(true);
            go_Fever.SetActive(true);
            tf_Block.SetAsLastSibling();
            tf_FeverGage.SetAsLastSibling();
            go_Fever.transform.SetAsLastSibling();
        });
        it_UserTutorialSort++;
    }

    #region Go to Work Run
    /// <summary>
    /// Start Go To Work Logic
    /// </summary>
    public void StartRun()
    {
        // bl_Start latches to true and is never cleared here.
        if (bl_Start == false)
        {
            bl_Start = true;
        }
        // The boss branch at stage index 2 only sets music, boss and camera. bl_Run is set later
        // by BossGroundShow, and BossRun enables the controls.
        if (gameSort == Params.GameSort.Boss && it_CurrentStage == 2)
        {
            audioControl.PlayBGM(Params.AudioClip.Boss);
            bossControl.gameObject.SetActive(true);
            CameraControl("CameraBossZoomIn");
        } 
        else
        {
            // The overtime track is started only if it is not already the base clip, so it is not
            // restarted on repeated calls.
            if (it_CurrentStage == 2 && audioControl.getBaseAudioClip() != Params.AudioClip.PlayOverTime)
            {
                audioControl.PlayBGM(Params.AudioClip.PlayOverTime);
            }
            // Four stage, rank and EXE combinations each show a one-off dialog before running.
            // Their callbacks run the same start sequence as the final else branch.
            if (en_StageList[it_CurrentStage] == Params.Stage.SubWay && saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Subway, false, 0, () =>
                {
                    
                    bl_Run = true;
                    
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                    setEnableFever(true);
                    userControl.Run();
                    // The null check lets stages without enemies start.
                    if (EnermyControlList != null)
                    {
                        for (int i = 0; i < EnermyControlList.Length; i++)
                        {
                            EnermyControlList[i].Run();
                        }
                    }

                    // The small-car coroutine runs only on the Placard, FallingRock, Construction
                    // and Zoo stages.
                    if (Params.Stage.Placard == en_StageList[it_CurrentStage] || Params.Stage.FallingRock == en_StageList[it_CurrentStage] || Params.Stage.Construction == en_StageList[it_CurrentStage]
                        || Params.Stage.Zoo == en_StageList[it_CurrentStage])
                    {
                        StartCoroutine("MakeSmallCar");
                    }
                    
                });
            }
            else if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock && saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.FallingRock, false, 0, () =>
                {
                    
                    bl_Run = true;
                    
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                    setEnableFever(true);
                    userControl.Run();
                    if (EnermyControlList != null)
                    {
                        for (int i = 0; i < EnermyControlList.Length; i++)
                        {
                            EnermyControlList[i].Run();
                        }
                    }

                    if (Params.Stage.Placard == en_StageList[it_CurrentStage] || Params.Stage.FallingRock == en_StageList[it_CurrentStage] || Params.Stage.Construction == en_StageList[it_CurrentStage]
                        || Params.Stage.Zoo == en_StageList[it_CurrentStage])
                    {
                        StartCoroutine("MakeSmallCar");
                    }

                });
            }
            else if (en_StageList[it_CurrentStage] == Params.Stage.Construction && saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Construction, false, 0, () =>
                {
                    
                    bl_Run = true;
                    
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                    setEnableFever(true);
                    userControl.Run();
                    if (EnermyControlList != null)
                    {
                        for (int i = 0; i < EnermyControlList.Length; i++)
                        {
                            EnermyControlList[i].Run();
                        }
                    }

                    if (Params.Stage.Placard == en_StageList[it_CurrentStage] || Params.Stage.FallingRock == en_StageList[it_CurrentStage] || Params.Stage.Construction == en_StageList[it_CurrentStage]
                        || Params.Stage.Zoo == en_StageList[it_CurrentStage])
                    {
                        StartCoroutine("MakeSmallCar");
                    }

                });
            }
            else if (en_StageList[it_CurrentStage] == Params.Stage.Zoo && saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Zoo, false, 0, () =>
                {
                    
                    bl_Run = true;
                    
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                    setEnableFever(true);
                    userControl.Run();
                    if (EnermyControlList != null)
                    {
                        for (int i = 0; i < EnermyControlList.Length; i++)
                        {
                            EnermyControlList[i].Run();
                        }
                    }

                    if (Params.Stage.Placard == en_StageList[it_CurrentStage] || Params.Stage.FallingRock == en_StageList[it_CurrentStage] || Params.Stage.Construction == en_StageList[it_CurrentStage]
                        || Params.Stage.Zoo == en_StageList[it_CurrentStage])
                    {
                        StartCoroutine("MakeSmallCar");
                    }

                });
            }
            else
            {
                bl_Run = true;
                
                setEnableMoveUp(true);
                setEnableMoveDown(true);
                setEnableFever(true);
                userControl.Run();
                if (EnermyControlList != null)
                {
                    for (int i = 0; i < EnermyControlList.Length; i++)
                    {
                        EnermyControlList[i].Run();
                    }
                }

                if (Params.Stage.Placard == en_StageList[it_CurrentStage] || Params.Stage.FallingRock == en_StageList[it_CurrentStage] || Params.Stage.Construction == en_StageList[it_CurrentStage]
                    || Params.Stage.Zoo == en_StageList[it_CurrentStage])
                {
                    StartCoroutine("MakeSmallCar");
                }
            }
        }
    }

    public void BossGroundShow()
    {
        // Resumes the run and swaps the normal ground and building roots for the boss ones.
        bl_Run = true;
        am_MapHP.SetTrigger("Change");
        tf_Grounds.gameObject.SetActive(false);
        tf_Buildings.gameObject.SetActive(false);
        tf_BossGrounds.gameObject.SetActive(true);
        tf_BossBuildings.gameObject.SetActive(true);
    }

    public void BossSpeach()
    {
        // The opening speech plays only when the rank is not -1 and EXE is exactly 100 below
        // MaxEXE, for example MaxEXE 500 with EXE 400. In every other case the boss transforms
        // directly.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank != -1 && saveData.getUserDevilkingData().it_UserDevilkingMaxEXE - 100 == saveData.getUserDevilkingData().it_UserDevilkingEXE)
        {
            bossControl.InitialSpeach();
        }
        else
        {
            bossControl.TransformStart();
        }
    }

    public void BossRun()
    {
        // Enables the controls and starts the player and boss, but leaves bl_Run to
        // BossGroundShow.
        bl_BossStageStart = true;
        setEnableMoveUp(true);
        setEnableMoveDown(true);
        setEnableFever(true);
        userControl.Run();
        bossControl.Run();
    }
    /// <summary>
    /// Stop Go To Work Logic
    /// </summary>
    public void StopRun()
    {
        // Clearing bl_Run makes the lane, skill and fever handlers skip their actions even if
        // pressed.
        bl_Run = false;
        
        setEnableMoveUp(false);
        setEnableMoveDown(false);
        setEnableFever(false);

        // The stop value is stage index × map count × 20, for example stage 1 with 5 maps gives
        // 100, and stage 0 gives 0. Each enemy receives the same value.
        userControl.Stop(it_CurrentStage * stageData.it_MapCount * 20f);
        if (EnermyControlList != null)
        {
            for (int i = 0; i < EnermyControlList.Length; i++)
            {
                EnermyControlList[i].Stop(it_CurrentStage * stageData.it_MapCount * 20f);
            }
        }
    }
    #endregion

    /// <summary>
    /// Visible Result Scene
    /// </summary>
    public void VisibleResult()
    {
        // The play objects are cleared before the result screen is shown and the next-stage
        // animator is triggered out.
        RemoveAll();
        go_Result.SetActive(true);
        am_NextStage.SetTrigger("NextStageLMOut");
        SetResult();
    }

    /// <summary>
    /// Set Result Data
    /// </summary>
    public void SetResult()
    {
        
    }

    /// <summary>
    /// Add to Fevergage
    /// </summary>
    /// <param name="it_AddFever">Increase count</param>
    public void AddFever(int it_AddFever)
    {
        // The amount is scaled by fury as a percentage, so adding 6 with it_UserFury 50 gives 6 ×
        // 1.5 = 9.
        fl_FeverCount += it_AddFever * (1f + (stageData.it_UserFury / 100f));
        // Clamping to exactly 100 is what lets Fever() test for equality with 100.
        if (fl_FeverCount >= 100)
        {
            fl_FeverCount = 100;
            userControl.FeverFull(true);
            // The fever button effect is not shown while the player is in a tunnel, but the full
            // indicator is still turned on.
            if (!userControl.isTunnel())
            {
                go_Fever.SetActive(true);
            }
            if (go_FeverFull.activeSelf == false)
            {
                go_FeverFull.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Add to combogage
    /// </summary>
    /// <param name="it_AddGage">Increase count</param>
    public void AddCombo(int it_AddGage)
    {
        // The counter increments first, so the multiplier includes the current hit. The third
        // combo with a gage of 2 adds (3 × 0.04 + 1) × 2 = 2.24.
        it_Combo++;
        fl_ComboGage += ((it_Combo * 0.04f) + 1) * it_AddGage;
        // After the increment the text is cleared only if it_Combo is still zero or below, which
        // needs it to have been negative beforehand.
        if (it_Combo > 0)
        {
            StartCoroutine("ComboTextChange");
        }
        else
        {
            tx_Combo.text = string.Empty;
        }
    }

    /// <summary>
    /// Use Fever
    /// </summary>
    public void Fever()
    {
        // Fever fires only with a full gauge of exactly 100, the player allowing fever, and
        // bl_Fever set by setEnableFever.
        if (fl_FeverCount == 100 && userControl.isFeverEnable() && bl_Fever)
        {
            audioControl.PlayButtonClick();
            // At tutorial step 10 the block is hidden and the run resumed before the check below,
            // so this same press uses the fever.
            if (it_UserTutorialWatch == 1 && it_UserTutorialSort == 10)
            {
                pc_Before = null;
                bl_Run = true;
                tf_Block.gameObject.SetActive(false);
            }
            if (bl_Run)
            {
                go_FeverFull.SetActive(false);
                // Using fever empties the gauge and hides the full indicator until AddFever
                // refills it.
                fl_FeverCount = 0;
                userControl.OnFever();
                go_Fever.GetComponent<Animator>().SetTrigger("Use");
                audioControl.SubPlayEffectSound(Params.AudioClip.FeverActive);
            }
        }
    }

    /// <summary>
    /// Use Skill
    /// </summary>
    public void Skill()
    {
        if (userControl.isSkillEnable() && bl_Skill)
        {
            audioControl.PlayButtonClick();
            // At tutorial step 7 the press resumes the run and then turns bl_Skill off, so only
            // this press acts until the skill is enabled again.
            if (it_UserTutorialWatch == 1 && it_UserTutorialSort == 7)
            {
                pc_Before = null;
                bl_Run = true;
                tf_Block.gameObject.SetActive(false);
                setEnableSkill(false);
            }
            if (bl_Run)
            {
                go_SkillEnable.SetActive(false);
                userControl.Skill();
                // For skill index 8, the button icon is reloaded from Resources using the
                // character's skin index, and the mana-lack marker is hidden.
                if (stageData.it_UserSkillIdx == 8)
                {
                    im_Skill.sprite = Resources.Load(Params.getSkillPath(stageData.it_UserSkillIdx, saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
                    go_ManaLack.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stop Eyes Skill Use
    /// </summary>
    public void SkillTouchUp()
    {
        // Only skill index 9 ends when the touch is released, and other skills ignore the release.
        if (userControl.getSkillIdx() == 9)
        {
            userControl.FinishSkill();
        }
    }

    /// <summary>
    /// Time Machine Use
    /// </summary>
    public void OnClickUserTimeMachine()
    {
        // The latch allows one use, which adds 10 to fl_Time. Nothing here resets it.
        if (bl_TimeMachineUse == false)
        {
            audioControl.SubPlayEffectSound(Params.AudioClip.TimeMachineUse);
            bl_TimeMachineUse = true;
            fl_Time += 10f;
        }
    }

    #region Screen Transition
    /// <summary>
    /// Show Stage Level
    /// </summary>
    private IEnumerator StageLevel()
    {
        // Versus skips the stage banner and any dialog and goes straight to the countdown after
        // half a second.
        yield return new WaitForSeconds(0.5f);
        if (gameSort != Params.GameSort.Versus)
        {
            go_StageStart.SetActive(true);
            yield return new WaitForSeconds(2f);
            go_StageStart.SetActive(false);
            // Each rank and EXE pair picks one dialog, and its callback starts the countdown, so
            // the countdown waits until the dialog is closed.
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Rain, false, 0, () =>
                {
                    StartCoroutine("CountDown");
                });
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Wind, false, 0, () =>
                {
                    StartCoroutine("CountDown");
                });
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State7, false, 0, () =>
                {
                    StartCoroutine("CountDown");
                });
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State10, false, 3, () =>
                {
                    StartCoroutine("CountDown");
                });
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State14, false, 0, () =>
                {
                    StartCoroutine("CountDown");
                });
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 5 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)
            {
                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;
                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State15, false, 3, () =>
                {
                    StartCoroutine("CountDown");
                });
            }
            else
            {
                StartCoroutine("CountDown");
            }
        }
        else
        {
            StartCoroutine("CountDown");
        }
    }

    /// <summary>
    /// start 3 second counting
    /// </summary>
    private IEnumerator CountDown()
    {
        // The countdown effect and sound play, and after two seconds the music is chosen by game
        // mode. Other modes keep the current track.
        ps_CountDownStart.Play(true);
        audioControl.SubPlayEffectSound(Params.AudioClip.CountDown);
        yield return new WaitForSeconds(2f);
        if (gameSort == Params.GameSort.Versus)
        {
            audioControl.PlayBGM(Params.AudioClip.PVP);
        }
        else if (gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss)
        {
            audioControl.PlayBGM(Params.AudioClip.Play);
        }
        else if (gameSort == Params.GameSort.AngelCom)
        {
            audioControl.PlayBGM(Params.AudioClip.Intro);
        }
        // Every control is enabled right after StartRun returns, even when StartRun left the run
        // waiting on a dialog or the boss intro. Until bl_Run is set, presses are still ignored.
        StartRun();
        go_Pause.SetActive(true);
        setEnableFever(true);
        setEnableSkill(true);
        setEnableMoveUp(true);
        setEnableMoveDown(true);
    }

    private IEnumerator FinishCountDown()
    {
        im_CountDown.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
        im_CountDown.gameObject.SetActive(true);
        // The loop runs i = 3, 2, 1, 0. It shows the icons "3", "2" and "1" for one second each,
        // plays the sound on 2, hides the image at 0 and then waits one more second, about four
        // seconds in all.
        for (int i = 3; i > -1; i--)
        {
            if (i > 0)
            {
                // The scale is reset on each number in case something animates it between steps.
                im_CountDown.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
                im_CountDown.sprite = Resources.Load("Images/UIs/Icons/" + i, typeof(Sprite)) as Sprite;
                if (i == 2)
                {
                    audioControl.SubPlayEffectSound(Params.AudioClip.CountDown);
                }
            } else
            {
                im_CountDown.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion

    public void setEnableMoveUp(bool bl_Enable)
    {
        // The first child is tinted white when enabled and grey when disabled, and the stored flag
        // is what OnClickMoveUp checks.
        if (bl_Enable)
        {
            tf_MoveUp.GetChild(0).GetComponent<Image>().color = Color.white;
        }
        else
        {
            tf_MoveUp.GetChild(0).GetComponent<Image>().color = Color.gray;
        }
        bl_MoveUp = bl_Enable;
    }

    public void setEnableMoveDown(bool bl_Enable)
    {
        // Same rule as the up button: a grey tint means presses are ignored.
        if (bl_Enable)
        {
            tf_MoveDown.GetChild(0).GetComponent<Image>().color = Color.white;
        }
        else
        {
            tf_MoveDown.GetChild(0).GetComponent<Image>().color = Color.gray;
        }
        bl_MoveDown = bl_Enable;
    }

    public void setEnableSkill(bool bl_Enable)
    {
        // Only the flag is stored, and Skill() checks it without changing any visuals.
        bl_Skill = bl_Enable;
    }

    public void setEnableFever(bool bl_Enable)
    {
        // Only the flag is stored, and Fever() checks it along with the gauge value.
        bl_Fever = bl_Enable;
    }

    #region Play Button
    /// <summary>
    /// 1 lane up
    /// </summary>
    public void OnClickMoveUp()
    {
        if (bl_MoveUp)
        {
            audioControl.PlayButtonClick();
            if (it_UserTutorialWatch == 1)
            {
                // At tutorial steps 3 and 5 the press resumes the run and disables both lane
                // buttons, so this press moves the player and later ones are ignored until
                // re-enabled.
                if (it_UserTutorialSort == 3 || it_UserTutorialSort == 5)
                {
                    bl_Run = true;
                    tf_Block.gameObject.SetActive(false);
                    setEnableMoveUp(false);
                    setEnableMoveDown(false);
                }
            }
            if (bl_Run)
            {
                userControl.UpZPos();
                tf_MoveUp.GetComponent<Animator>().SetTrigger("Click");
            }
        }
    }

    /// <summary>
    /// 1 lane down
    /// </summary>
    public void OnClickMoveDown()
    {
        if (bl_MoveDown)
        {
            audioControl.PlayButtonClick();
            if (it_UserTutorialWatch == 1)
            {
                // Same tutorial release rule as OnClickMoveUp at steps 3 and 5.
                if (it_UserTutorialSort == 3 || it_UserTutorialSort == 5)
                {
                    bl_Run = true;
                    tf_Block.gameObject.SetActive(false);
                    setEnableMoveUp(false);
                    setEnableMoveDown(false);
                }
            }
            if (bl_Run)
            {
                userControl.DownZPos();
                tf_MoveDown.GetComponent<Animator>().SetTrigger("Click");
            }
        }
    }

    #endregion

    /// <summary>
    /// screen touch event
    /// </summary>
    public void OnTouchHitRepeat()
    {
        audioControl.SubPlayEffectSound(Params.AudioClip.Hit);
        // A hit effect is spawned under go_HitRepeat on every touch, even when no position is
        // found for it.
        GameObject go_TouchHit = Instantiate(oj_TouchHit, go_HitRepeat.transform) as GameObject;
        if (Input.touchCount > 0)
        {
            // The last touch's viewport point (0 to 1) is scaled by v2_ScreenSize and shifted so
            // that the centre becomes the origin. For 1280×720 and a touch at (0.75, 0.5) the
            // result is (320, 0).
            Vector2 v2_TouchPos = Camera.main.ScreenToViewportPoint(Input.GetTouch(Input.touchCount - 1).position);
            v2_TouchPos = new Vector2((v2_TouchPos.x * v2_ScreenSize.x) - (v2_ScreenSize.x / 2), (v2_TouchPos.y * v2_ScreenSize.y) - (v2_ScreenSize.y / 2));
            go_TouchHit.transform.localPosition = v2_TouchPos;
        } 
        else if (Input.GetMouseButtonDown(0))
        {
            Vector2 v2_TouchPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            v2_TouchPos = new Vector2((v2_TouchPos.x * v2_ScreenSize.x) - (v2_ScreenSize.x / 2), (v2_TouchPos.y * v2_ScreenSize.y) - (v2_ScreenSize.y / 2));
            go_TouchHit.transform.localPosition = v2_TouchPos;
        }
       
        // The tunnel move is requested on every touch, whether or not a position was read.
        userControl.TunnelMove();
    }
}
