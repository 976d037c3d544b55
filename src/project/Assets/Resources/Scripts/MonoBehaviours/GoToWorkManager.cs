/*
 * Builds everything a run needs before its first stage is made. A coroutine fills a loading gauge
 * in quarters while it picks which stages and area types the devilking's rank and experience
 * unlock, randomizes item positions, and loads audio clips, sprites and prefabs through
 * Resources.Load. It also spawns the user, enemies or boss for the current game sort. Versus,
 * Story/Boss and AngelCom each take their own loading branch, and Story and Boss runs also draw
 * three stages with weather filtering and forced layouts at certain rank and experience values.
 * The loaded prefabs stay in fields of the partial class for the stage-building code. After at
 * least three seconds in total, the coroutine starts MakeStage, which is also handed to
 * NextStageControl as the callback for later stages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This manager is the main course of the Unity game.
/// Made and managed various objects.
/// </summary>
public partial class GoToWorkManager : MonoBehaviour
{

    #region 로딩 이펙트
    /// <summary>
    /// Once You up Loadding image. It load audio, sprite and gameobject
    /// It's using when make stage
    /// </summary>
    /// <returns></returns>
    private IEnumerator Loading()
    {
        // The start time is taken before any loading so the final wait can pad the whole loading
        // screen to a minimum of three seconds.
        long lg_StartTime = Util.currentTimeMillis();
        
        //UI
        im_LoadingGage.fillAmount = 0;

        // Story and Boss show the time-machine ticket count from stageData, Versus shows a fixed
        // matchmaking caption, and every other sort clears the caption.
        if (gameSort == Params.GameSort.Story || gameSort == Params.GameSort.Boss)
        {
            tx_Loading.text = "남은 타임머신 티켓 수 " + stageData.it_UserTimeMachineCount + "개";
        }
        else if (gameSort == Params.GameSort.Versus)
        {
            tx_Loading.text = "경쟁전 포인트와 최고속도를 기준으로 매칭됩니다";
        }
        else
        {
            tx_Loading.text = string.Empty; 
        }

        //stage data
        al_DiffStageList = new ArrayList();
        // SideWalk is always the first entry, so it is index 0 of every candidate list built from
        // al_DiffStageList further down; each later stage is appended only when its unlock test
        // passes, in this fixed order.
        al_DiffStageList.Add(Params.Stage.SideWalk);
        // A rank of -1 passes every unlock test in this method. Otherwise SubWay opens for any
        // rank above 1, or at rank 1 once experience reaches 200; for example rank 1 with 150
        // experience does not get it, while rank 1 with 200 does.
        if ((saveData.getUserDevilkingData().it_UserDevilkingRank == -1
            || saveData.getUserDevilkingData().it_UserDevilkingRank > 1
            || (saveData.getUserDevilkingData().it_UserDevilkingRank == 1
                && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 200))) //지하철
        {
            al_DiffStageList.Add(Params.Stage.SubWay);
        }

		// FallingRock and Construction have no experience condition: apart from the -1 case,
		// FallingRock needs a rank above 3 and Construction a rank above 4.
		if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1
            || saveData.getUserDevilkingData().it_UserDevilkingRank > 3) //낙석
        {
            al_DiffStageList.Add(Params.Stage.FallingRock);
        }

		if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1
            || saveData.getUserDevilkingData().it_UserDevilkingRank > 4) //공사장
        {
            al_DiffStageList.Add(Params.Stage.Construction);
        }

        // Zoo also opens at rank 4 once experience reaches 200, so at rank 4 with 200 experience
        // the list holds Zoo but not Construction.
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1
            || saveData.getUserDevilkingData().it_UserDevilkingRank > 4
            || (saveData.getUserDevilkingData().it_UserDevilkingRank == 4
                && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 200)) //동물원
        {
            al_DiffStageList.Add(Params.Stage.Zoo);
        }

        al_DiffAreaList = new ArrayList();
        // Area types follow the same pattern: Normal is always present, and the two extra types
        // open at a rank above 2 or at rank 2 with 400 and 600 experience respectively, so rank 2
        // with 500 experience gets Hentai but not RushHour.
        al_DiffAreaList.Add(Params.AreaSort.Normal);

        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1
            || saveData.getUserDevilkingData().it_UserDevilkingRank > 2
            || (saveData.getUserDevilkingData().it_UserDevilkingRank == 2
                && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 400)) //변태
        {
            al_DiffAreaList.Add(Params.AreaSort.Hentai);
        }

        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1
            || saveData.getUserDevilkingData().it_UserDevilkingRank > 2
            || (saveData.getUserDevilkingData().it_UserDevilkingRank == 2
                && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 600)) //러쉬아워
        {
            al_DiffAreaList.Add(Params.AreaSort.RushHour);
        }

        // One random x position is drawn per item to collect; if it_GetItem is 0 the array is
        // empty and the loop does nothing.
        fl_GetItemPosList = new float[stageData.it_GetItem];
        for (int i = 0; i < stageData.it_GetItem; i++)
        {
            // Random.Range with float arguments includes both ends, so positions keep 10 units
            // clear of each end of a span of it_MapCount * 60; with it_MapCount 5 they fall
            // between 10 and 290.
            fl_GetItemPosList[i] = Random.Range(10f, stageData.it_MapCount * 20f * 3f - 10f);
        }
        im_WeatherIndicator.sprite = Resources.Load(Params.getWeatherIndicatorPath(weatherSort), typeof(Sprite)) as Sprite;

        oj_LineIndicator = Resources.Load("Prefabs/Users/LineIndicator");

        //audio, UI Resource, audio가 있는경우 다국어 적용, image가 있으면 다국어 적용
        if(gameSort == Params.GameSort.Versus)
        {
            audioControl.LoadSource(Params.AudioClip.PVP);
            // An it_UserChrIdx of -1 means the run uses the devilking, so its name and skin choose
            // the label and skill icon; otherwise the user character record looked up by that
            // index supplies the character name and skin, while the skill index always comes from
            // stageData.
            tx_Name.text = stageData.it_UserChrIdx == -1 ? saveData.getUserDevilkingData().st_UserDevilkingName
                : Params.getChrName((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx);
            if (stageData.it_UserChrIdx == -1)
            {
                im_Skill.sprite = Resources.Load(
                    Params.getSkillPath(stageData.it_UserSkillIdx, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx)
                    , typeof(Sprite)) as Sprite;
            }
            else
            {
                im_Skill.sprite = Resources.Load(
                    Params.getSkillPath(stageData.it_UserSkillIdx
                    , saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
            }
        }
		else if (gameSort == Params.GameSort.AngelCom)
		{
            audioControl.LoadSource(Params.AudioClip.Intro);
            tx_StageLevel.text = "천족의 회사 " + stageData.it_Difficulty + "층";
            // AngelCom reads the current runner from it_ChrOrderList at position it_ChrOrder
            // instead of it_UserChrIdx. It takes the skill index from saved data rather than
            // stageData: the devilking's selected skill for -1, or the character's own skill
            // looked up by character index.
            tx_Name.text = stageData.it_ChrOrderList[stageData.it_ChrOrder] == -1 ? saveData.getUserDevilkingData().st_UserDevilkingName
                : Params.getChrName((Params.ChrSort)stageData.it_ChrOrderList[stageData.it_ChrOrder]);
            if (stageData.it_ChrOrderList[stageData.it_ChrOrder] == -1)
            {
                im_Skill.sprite = Resources.Load(
                    Params.getSkillPath(saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx
                    , saveData.getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(Sprite)) as Sprite;
            }
            else
            {
                im_Skill.sprite = Resources.Load(
                    Params.getSkillPath(saveData.getUserChrDataByChrIdx((Params.ChrSort)stageData.it_ChrOrderList[stageData.it_ChrOrder]).it_ChrSkillIdx
                    , saveData.getUserChrDataByChrIdx((Params.ChrSort)stageData.it_ChrOrderList[stageData.it_ChrOrder]).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            // This branch covers every sort other than Versus and AngelCom, Story and Boss
            // included, and mirrors Versus except for the background clip and the stage level
            // caption.
            audioControl.LoadSource(Params.AudioClip.Play);
            tx_StageLevel.text = "스테이지 레벨 " + stageData.it_Difficulty;
            tx_Name.text = stageData.it_UserChrIdx == -1 ? saveData.getUserDevilkingData().st_UserDevilkingName
                : Params.getChrName((Params.ChrSort)saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx);
            if (stageData.it_UserChrIdx == -1)
            {
                im_Skill.sprite = Resources.Load(
                    Params.getSkillPath(stageData.it_UserSkillIdx, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx)
                    , typeof(Sprite)) as Sprite;
            }
            else
            {
                im_Skill.sprite = Resources.Load(
                    Params.getSkillPath(stageData.it_UserSkillIdx
                    , saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx), typeof(Sprite)) as Sprite;
            }
        }

        // These effect clips are loaded for every game sort, after the sort-specific background
        // clip.
        audioControl.LoadSource(Params.AudioClip.Crash);
        audioControl.LoadSource(Params.AudioClip.Fever);
        audioControl.LoadSource(Params.AudioClip.Fly);
        audioControl.LoadSource(Params.AudioClip.Jump);
        audioControl.LoadSource(Params.AudioClip.Walk);
        audioControl.LoadSource(Params.AudioClip.Stune);
        audioControl.LoadSource(Params.AudioClip.Hit);
        audioControl.LoadSource(Params.AudioClip.ButtonClick);

        // Each quarter of the gauge is followed by yield return null, which hands control back to
        // Unity for one frame so the new fill can be drawn before the next block of synchronous
        // loads.
        im_LoadingGage.fillAmount = 0.25f;
        yield return null;

        //resource
        oj_Dialog = Resources.Load("Prefabs/UIs/Dialog");
        oj_BuffItem = Resources.Load("Prefabs/UIs/BuffItem");

        oj_Manhole = Resources.Load("Prefabs/Items/Manhole");
        oj_BonusManhole = Resources.Load("Prefabs/Items/BonusManhole");

        oj_FallingRock = Resources.Load("Prefabs/Obstacles/FallingRock");
        oj_Rock = Resources.Load("Prefabs/Obstacles/Rock");

        oj_Box = Resources.Load("Prefabs/UIs/Box");
        oj_Tunnel = Resources.Load("Prefabs/Items/Tunnel");

        oj_TouchHit = Resources.Load("Prefabs/UIs/TouchHit");

        // Colleagues are prepared for Versus and AngelCom always, and for Story or Boss only when
        // a company is attached (it_ComIdx is not -1). Entries are appended to al_ColleagueList,
        // which this method neither creates nor clears.
        if(gameSort == Params.GameSort.Versus || gameSort == Params.GameSort.AngelCom
            || ((gameSort == Params.GameSort.Story || gameSort == Params.GameSort.Boss) && stageData.it_ComIdx != -1))
        {
            oj_Colleague = Resources.Load("Prefabs/Users/Colleague");

            //^o^ colleague list load
            if (gameSort == Params.GameSort.Versus)
            {
                // In Versus every active user character other than the one being played is added
                // by its character index.
                for (int i = 0; i < saveData.getUserData().ja_UserChrList.Length; i++)
                {
                    if (stageData.it_UserChrIdx != saveData.getUserData().ja_UserChrList[i].it_UserChrIdx
                        && saveData.getUserData().ja_UserChrList[i].it_UserChrActive == 1)
                    {
                        al_ColleagueList.Add(saveData.getUserData().ja_UserChrList[i].it_ChrIdx);
                    }
                }
            }
            else if (gameSort == Params.GameSort.Story || gameSort == Params.GameSort.Boss)
            {
                // Story and Boss consider only the company's two slots. A slot is added when it is
                // filled (not -1), is not the character being played, and that character is
                // active, so zero, one or two colleagues can come from here.
                if (saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr1 != -1
                        && saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr1 != stageData.it_UserChrIdx
                        && saveData.getUserChrDataByUserChrIdx(saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr1).it_UserChrActive == 1)
                {
                    al_ColleagueList.Add(
                        saveData.getUserChrDataByUserChrIdx(saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr1).it_ChrIdx);
                }

            if (saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr2 != -1
                    && saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr2 != stageData.it_UserChrIdx
                    && saveData.getUserChrDataByUserChrIdx(saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr2).it_UserChrActive == 1)
                {
                    al_ColleagueList.Add(
                        saveData.getUserChrDataByUserChrIdx(saveData.getComDataByComIdx(stageData.it_ComIdx).it_ComChr2).it_ChrIdx);
                }
            }
            else if (gameSort == Params.GameSort.AngelCom)
            {
                // AngelCom always adds a -1 entry without checking any saved character.
                al_ColleagueList.Add(-1);
            }

			// This runs after every branch above, so a player using an active character rather
			// than the devilking also gets a -1 entry; in AngelCom that can give two -1 entries.
			if (stageData.it_UserChrIdx != -1 && saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrActive == 1)
            {
                //add user character
                al_ColleagueList.Add(-1);
            }
        }

        //^o^ monster load
        oj_MonsterList = new Object[Params.st_MonsterPathList.Length];
        // Monster prefabs are loaded for every game sort, one per path in
        // Params.st_MonsterPathList, keeping the same index order.
        for (int i = 0; i < oj_MonsterList.Length; i++)
        {
            oj_MonsterList[i] = Resources.Load(Params.st_MonsterPathList[i]);
        }

        if(gameSort == Params.GameSort.Versus)
        {
            //person load
            oj_PeapleList = new Object[1];
            // Versus uses a single people prefab and the PVE building set; construction prefabs
            // are loaded only when the stage data asks for at least one construction.
            oj_PeapleList[0] = Resources.Load("Prefabs/People/Slime");

            //building load
            oj_BuildingList = new Object[Params.st_PVEBuildingPathList.Length];
            for (int i = 0; i < oj_BuildingList.Length; i++)
            {
                oj_BuildingList[i] = Resources.Load(Params.st_PVEBuildingPathList[i]);
            }

            //construction load
            if(stageData.it_ConstructionCount > 0)
            {
                oj_Construction = Resources.Load("Prefabs/Buildings/PVEConstruction");
                oj_ConstructionObstacle = Resources.Load("Prefabs/Obstacles/ConstructionObstacle");
            }
        }
        else if (gameSort == Params.GameSort.Story || gameSort == Params.GameSort.Boss)
        {
            //^o^ person load
            oj_PeapleList = new Object[Params.st_PeoplePathList.Length];
            // Story and Boss load the full people, animal, building and boss building sets, each
            // array sized from and indexed like its path list in Params.
            for (int i = 0; i < oj_PeapleList.Length; i++)
            {
                oj_PeapleList[i] = Resources.Load(Params.st_PeoplePathList[i]);
            }
            oj_Bycircle = Resources.Load("Prefabs/People/Bycircle");
            oj_Bulldozer = Resources.Load("Prefabs/People/Bulldozer");

            //^o^ animal load
            oj_AnimalList = new Object[Params.st_AnimalPathList.Length];
            for (int i = 0; i < oj_AnimalList.Length; i++)
            {
                oj_AnimalList[i] = Resources.Load(Params.st_AnimalPathList[i]);
            }

            //^o^ building load
            oj_BuildingList = new Object[Params.st_BuildingPathList.Length];
            for (int i = 0; i < oj_BuildingList.Length; i++)
            {
                oj_BuildingList[i] = Resources.Load(Params.st_BuildingPathList[i]);
            }

            //^o^ building boss load
			oj_BossBuildingList = new Object[Params.st_BossBuildingPathList.Length];
            for (int i = 0; i < oj_BossBuildingList.Length; i++)
            {
                oj_BossBuildingList[i] = Resources.Load(Params.st_BossBuildingPathList[i]);
            }

			//construction load
			if (stageData.it_ConstructionCount > 0)
			{
				oj_Construction = Resources.Load("Prefabs/Buildings/Construction");
				oj_ConstructionObstacle = Resources.Load("Prefabs/Obstacles/ConstructionObstacle");
			}
		}
        else if (gameSort == Params.GameSort.AngelCom)
		{
            //^o^ building load
            oj_BuildingList = new Object[Params.st_BuildingPathList.Length];
            // AngelCom loads only buildings here; the people, animal and construction fields are
            // not assigned in this branch.
            for (int i = 0; i < oj_BuildingList.Length; i++)
            {
                oj_BuildingList[i] = Resources.Load(Params.st_BuildingPathList[i]);
            }
        }

        //tree load
        if (weatherSort == Params.WeatherSort.Wind)
        {
            // Wind weather replaces the whole tree set with one wind tree prefab, so oj_TreeList
            // then has length 1 whatever the length of st_TreePathList.
            oj_TreeList = new Object[1];
            oj_TreeList[0] = Resources.Load("Prefabs/Foregrounds/TreeWind");
        }
        else
        {
            oj_TreeList = new Object[Params.st_TreePathList.Length];
            for (int i = 0; i < oj_TreeList.Length; i++)
            {
                oj_TreeList[i] = Resources.Load(Params.st_TreePathList[i]);
            }
        }

        //car load
        oj_CarList = new Object[Params.st_CarPathList.Length];
        for (int i = 0; i < oj_CarList.Length; i++)
        {
            oj_CarList[i] = Resources.Load(Params.st_CarPathList[i]);
        }

        //Small Car load
        oj_SmallCarList = new Object[Params.st_CarPathList.Length];
        for (int i = 0; i < oj_SmallCarList.Length; i++)
        {
            oj_SmallCarList[i] = Resources.Load(Params.st_SmallCarPathList[i]);
        }

        //Raincircle  load
        if (weatherSort == Params.WeatherSort.Rain)
        {
            // The rain circle prefab is assigned only in rainy weather; in other weathers this
            // field is left untouched here.
            oj_RainCircle = Resources.Load("Prefabs/Foregrounds/RainCircle");
        }

        // Story and Boss runs fill en_StageList slots 0, 1 and 2 from the unlocked list. Slots 0
        // and 2 never take SubWay; in those slots rain removes Construction and Zoo, and wind
        // removes FallingRock and Construction. SideWalk passes every filter, so each candidate
        // list is non-empty.
        if(gameSort == Params.GameSort.Story || gameSort == Params.GameSort.Boss)
        {
            // random extraneous sidewalk 
            ArrayList al_CandidateStageList = new ArrayList();
            for (int i = 0; i < al_DiffStageList.Count; i++)
            {
                if ((Params.Stage)al_DiffStageList[i] != Params.Stage.SubWay
                    && ((weatherSort != Params.WeatherSort.Rain) || (((Params.Stage)al_DiffStageList[i] != Params.Stage.Construction)
                        && ((Params.Stage)al_DiffStageList[i] != Params.Stage.Zoo)))
                    && ((weatherSort != Params.WeatherSort.Wind) || (((Params.Stage)al_DiffStageList[i] != Params.Stage.FallingRock)
                        && ((Params.Stage)al_DiffStageList[i] != Params.Stage.Construction))))
                {
                    al_CandidateStageList.Add((Params.Stage)al_DiffStageList[i]);
                }
            }

            // The range is widened by two past the end and the extra values fold onto index 0,
            // which weights SideWalk. With candidates SideWalk, FallingRock and Zoo,
            // Random.Range(0, 5) gives 0 to 4; 3 and 4 map to 0, so SideWalk is chosen 3 times in
            // 5 and each other stage 1 time in 5.
            int it_StageIdx = Random.Range(0, al_CandidateStageList.Count + 2); //add SideWalk
            it_StageIdx = it_StageIdx >= al_CandidateStageList.Count ? 0 : it_StageIdx; //add SideWalk
            en_StageList[0] = (Params.Stage)al_CandidateStageList[it_StageIdx];

            // random extraneous sidewalk 
            al_CandidateStageList = new ArrayList();
            for (int i = 0; i < al_DiffStageList.Count; i++)
            {
                // The middle slot keeps SubWay and filters more lightly: rain only removes
                // Construction and wind only removes FallingRock.
                if (((weatherSort != Params.WeatherSort.Rain) || ((Params.Stage)al_DiffStageList[i] != Params.Stage.Construction))
                    && ((weatherSort != Params.WeatherSort.Wind) || ((Params.Stage)al_DiffStageList[i] != Params.Stage.FallingRock)))
                {
                    al_CandidateStageList.Add((Params.Stage)al_DiffStageList[i]);
                }
            }

            it_StageIdx = Random.Range(0, al_CandidateStageList.Count + 2); //add SideWalk
            // Here the overflow values fold onto index 1 instead, which is SubWay whenever SubWay
            // is unlocked because it is added right after SideWalk. With candidates SideWalk,
            // SubWay and FallingRock, values 3 and 4 become 1, giving SubWay 3 chances in 5. When
            // SideWalk is the only candidate, index 0 is used so the list is not read past its
            // end.
            it_StageIdx = al_CandidateStageList.Count > 1 ?
                    (it_StageIdx >= al_CandidateStageList.Count ? 1 : it_StageIdx) : 0;
            en_StageList[1] = (Params.Stage)al_CandidateStageList[it_StageIdx];

            // random extraneous sidewalk 
            al_CandidateStageList = new ArrayList();
            for (int i = 0; i < al_DiffStageList.Count; i++)
            {
                if ((Params.Stage)al_DiffStageList[i] != Params.Stage.SubWay
                    && ((weatherSort != Params.WeatherSort.Rain) || (((Params.Stage)al_DiffStageList[i] != Params.Stage.Construction)
                        && ((Params.Stage)al_DiffStageList[i] != Params.Stage.Zoo)))
                    && ((weatherSort != Params.WeatherSort.Wind) || (((Params.Stage)al_DiffStageList[i] != Params.Stage.FallingRock)
                        && ((Params.Stage)al_DiffStageList[i] != Params.Stage.Construction))))
                {
                    al_CandidateStageList.Add((Params.Stage)al_DiffStageList[i]);
                }
            }

            // The last slot uses the same filter as the first but draws uniformly; the integer
            // overload of Random.Range excludes its upper bound, so the index stays inside the
            // list.
            it_StageIdx = Random.Range(0, al_CandidateStageList.Count); //remove SideWalk
            en_StageList[2] = (Params.Stage)al_CandidateStageList[it_StageIdx];

            //마스터 모드 일때 설정
            if (saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200)
            {
                // At exact rank and experience values the random draw is replaced by a fixed
                // layout with one stage between two SideWalks: SubWay at rank 1 with 200,
                // FallingRock at rank 3 with 0, Construction at rank 4 with 0 and Zoo at rank 4
                // with 200. These checks use ==, so rank 1 with 210 experience keeps the random
                // layout.
                en_StageList[0] = Params.Stage.SideWalk;
                en_StageList[1] = Params.Stage.SubWay;
                en_StageList[2] = Params.Stage.SideWalk;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
            {
                en_StageList[0] = Params.Stage.SideWalk;
                en_StageList[1] = Params.Stage.FallingRock;
                en_StageList[2] = Params.Stage.SideWalk;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
            {
                en_StageList[0] = Params.Stage.SideWalk;
                en_StageList[1] = Params.Stage.Construction;
                en_StageList[2] = Params.Stage.SideWalk;
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200)
            {
                en_StageList[0] = Params.Stage.SideWalk;
                en_StageList[1] = Params.Stage.Zoo;
                en_StageList[2] = Params.Stage.SideWalk;
            }
            else if ((saveData.getUserDevilkingData().it_UserDevilkingRank == 2 &&
                (saveData.getUserDevilkingData().it_UserDevilkingEXE == 200 || saveData.getUserDevilkingData().it_UserDevilkingEXE == 400 || saveData.getUserDevilkingData().it_UserDevilkingEXE == 600))
                || (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && (saveData.getUserDevilkingData().it_UserDevilkingEXE == 200 || saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)))
            {
                // At rank 2 with 200, 400 or 600 experience, or rank 3 with 200 or 400, only the
                // first slot is forced to SideWalk and the other two keep their random picks.
                en_StageList[0] = Params.Stage.SideWalk;
            }
        }

		//cat load
		if (stageData.it_CatCount > 0)
        {
            // The cat obstacle is loaded only when the stage data calls for cats; the column
            // prefab below is loaded for every run.
            oj_CatObstacle = Resources.Load("Prefabs/Obstacles/CatObstacle");
        }
        
        oj_Column = Resources.Load("Prefabs/Obstacles/Column");

        im_LoadingGage.fillAmount = 0.50f;
        yield return null;

        //resource 2
        oj_TimeMachine = Resources.Load("Prefabs/Items/TimeMachine");
        oj_RandomBox = Resources.Load("Prefabs/Items/RandomBox");
        oj_GetItem = Resources.Load("Prefabs/Items/GetItem");
        oj_Bonus = Resources.Load("Prefabs/Items/Bonus");
        oj_Money = Resources.Load("Prefabs/Items/Money");

        // MakeUser runs after the item prefabs are loaded and before the Story/Boss branch below
        // reads userControl.getMaxSpeed() for the tunnel position.
        MakeUser();

        im_LoadingGage.fillAmount = 0.75f;
        yield return null;

        // The extra skill effect is chosen by the played character's character index; the
        // devilking (-1) loads neither effect.
        if (stageData.it_UserChrIdx != -1 && saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx == 3) //fire robot
        {
            oj_Skill6Effect = Resources.Load("Prefabs/Users/Skill6Effect");
        }
        else if (stageData.it_UserChrIdx != -1 && saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_ChrIdx == 4) //rainbow mint
        {
            oj_Skill7Effect = Resources.Load("Prefabs/Users/Skill7Effect");
        }

        if (gameSort == Params.GameSort.Versus)
        { //pvp
            // Versus replaces the stage list with a single stage; the Story/Boss stage picks above
            // never run for Versus, so no chosen stages are lost.
            en_StageList = new Params.Stage[1];

            EnermyControlList = new EnermyControl[4];
            // For each opponent in ja_YourList an enemy is spawned under tf_Units and given its
            // YourData; the ground and monster group prefabs are loaded inside the loop.
            for (int i = 0; i < stageData.ja_YourList.Length; i++)
            {
                YourData yourData = stageData.ja_YourList[i];
                oj_SideWalk = Resources.Load("Prefabs/Grounds/PVESideWalk");
                oj_CrossWalk = Resources.Load("Prefabs/Grounds/PVECrossWalk");
                oj_MonsterGroup = Resources.Load("Prefabs/Monsters/MonsterGroup");

                GameObject go = Instantiate(Resources.Load("Prefabs/Users/Enermy"), tf_Units) as GameObject;
                EnermyControlList[i] = go.GetComponent<EnermyControl>();
                EnermyControlList[i].setData(yourData);
            }

            // One boss is spawned for every Params.Boss value except the last, with the loop index
            // cast to the enum. With four names, the three bosses receive 100, 200 and 300 as the
            // fourth setData argument and 300 as the fifth, and no callbacks are passed.
            for (int i = 0; i < System.Enum.GetNames(typeof(Params.Boss)).Length - 1; i++)
            {
                GameObject go = Instantiate(Resources.Load(Params.getBossPath((Params.Boss)i)), tf_Units)as GameObject;
                bossControl = go.GetComponent<BossControl>();
                bossControl.setData(true, (Params.Boss)i, -1, (i + 1) * 100, 100 * (System.Enum.GetNames(typeof(Params.Boss)).Length - 1),
                false, tf_Projectile, null, null, null);
            }
        }
        else if (gameSort == Params.GameSort.Story || gameSort == Params.GameSort.Boss)
        { //story
            if (weatherSort == Params.WeatherSort.Rain)
            {
                // Rain tints the sun light with a fixed color for Story and Boss runs.
                SunLight.color = new Color32((byte)193, (byte)234, (byte)234, (byte)255);
            }

            oj_SideWalk = Resources.Load("Prefabs/Grounds/SideWalk");
            oj_SideWalk2 = Resources.Load("Prefabs/Grounds/SideWalk2");
            oj_SideWalkNight = Resources.Load("Prefabs/Grounds/SideWalkNight");
            oj_CrossWalk = Resources.Load("Prefabs/Grounds/CrossWalk1");
            oj_CrossWalkNight = Resources.Load("Prefabs/Grounds/CrossWalkNight");
            oj_SubwayWalk = Resources.Load("Prefabs/Grounds/SubwayWalk");
            oj_SubwayIn = Resources.Load("Prefabs/Buildings/SubwayIn");
            oj_SubwayOut = Resources.Load("Prefabs/Buildings/SubwayOut");
            oj_BBCompanyIn = Resources.Load("Prefabs/Buildings/BBCompanyIn");
            oj_BBCompanyOut = Resources.Load("Prefabs/Buildings/BBCompanyOut");
            oj_TicketBarrier = Resources.Load("Prefabs/Buildings/TicketBarrier");
            oj_BossSideWalk = Resources.Load("Prefabs/Grounds/BossSideWalk");
            oj_BonusSideWalk = Resources.Load("Prefabs/Grounds/BonusSideWalk");

            if (gameSort == Params.GameSort.Boss)
            {
                // The boss is instantiated inactive. Its setData callbacks route the boss's
                // trigger strings to CameraControl and UIControl and its completion to SuccessRun,
                // which lets the boss drive this manager.
                GameObject go = Instantiate(Resources.Load(Params.getBossPath((Params.Boss)stageData.it_BossSort)), tf_Units) as GameObject;
                go.gameObject.SetActive(false);
                bossControl = go.GetComponent<BossControl>();
                bossControl.setData(false, (Params.Boss)stageData.it_BossSort, it_BossHP, 20, 20, true, tf_Projectile,
                    delegate (string st_Trigger)
                    {
                        CameraControl(st_Trigger);
                    },
                    delegate (string st_Trigger)
                    {
                        UIControl(st_Trigger);
                    },
                    delegate
                    {
                        SuccessRun();
                    });
                im_BossHPImage.sprite = Resources.Load(Params.getBossHPPath((Params.Boss)stageData.it_BossSort), typeof(Sprite)) as Sprite;
                // In Boss runs the tunnel's map index runs from 0 to en_StageList.Length - 2
                // because the integer Random.Range excludes its maximum, so the last stage never
                // gets the tunnel; Story runs may place it in any stage.
                it_TunnelMapPos = Random.Range(0, en_StageList.Length - 1);
            }
            else
            {
                it_TunnelMapPos = Random.Range(0, en_StageList.Length);
            }
            // The tunnel's x position keeps twice the user's top speed clear of both ends of a map
            // of it_MapCount * 20; with max speed 10 and it_MapCount 5 it lands between 20 and 80.
            fl_TunnelXPos = Random.Range(userControl.getMaxSpeed() * 2, stageData.it_MapCount * 20 - userControl.getMaxSpeed() * 2);
        }
        else if (gameSort == Params.GameSort.AngelCom)
        {
            // AngelCom loads only the plain sidewalk and crosswalk grounds, with no subway, night,
            // boss or bonus variants.
            oj_SideWalk = Resources.Load("Prefabs/Grounds/SideWalk");
            oj_SideWalk2 = Resources.Load("Prefabs/Grounds/SideWalk2");
            oj_CrossWalk = Resources.Load("Prefabs/Grounds/CrossWalk1");
        }

        // The spot light prefab is loaded only for night runs.
        if(bl_Night)
		{
            //^o^ spotlight load
            oj_SpotLight = Resources.Load("Prefabs/Lights/SpotLight");
        }

        // NextStageControl receives four callbacks into this manager: build the next stage, start
        // running, show the result and set the result. MakeStage is started by name, the same way
        // as at the end of this method.
        am_NextStage.GetComponent<NextStageControl>().setCallMakeStage(
            delegate
            {
                StartCoroutine("MakeStage");
            },
            delegate
            {
                StartRun();
            },
            delegate
            {
                VisibleResult();
            },
            delegate
            {
                SetResult();
            }
        );

        //0 is dont watch 3d intro. 1 is watch 3d intro
        it_UserTutorialWatch = saveData.getUserData().it_UserTutorialWatch;

        // When the saved tutorial flag is 1, the run is forced into a single-stage Normal game
        // with moving up and down, fever and the skill button turned off. This happens after all
        // loading, so the assets chosen for the original game sort stay loaded.
        if (it_UserTutorialWatch == 1)
        {
            gameSort = Params.GameSort.Normal;
            en_StageList = new Params.Stage[1];
            setEnableMoveUp(false);
            setEnableMoveDown(false);
            tf_MoveUp.gameObject.SetActive(false);
            tf_MoveDown.gameObject.SetActive(false);
            go_Fever.SetActive(false);
            tf_Skill.gameObject.SetActive(false);
        }

        // The time label shows the whole seconds of fl_Time at normal size, followed by a smaller
        // fraction inside a rich text size tag. The fraction is the text after the first '.' in
        // the result of ChangFloatToTime, so that result must contain a dot or the index lookup
        // throws.
        StringBuilder st_Time = new StringBuilder();
        st_Time.Append((int)fl_Time);
        st_Time.Append(" <size=55>");
        st_Time.Append(ChangFloatToTime(fl_Time).Split('.')[1]);
        st_Time.Append("</size>");
        tx_Time.text = st_Time.ToString();
        
        im_LoadingGage.fillAmount = 1.00f;

        long lg_UseTime = Util.currentTimeMillis() - lg_StartTime;
        // The loading screen stays up at least three seconds: if loading took 1200 ms the
        // coroutine waits a further 1.8 s, and if it took 3000 ms or more it waits only one frame.
        if (lg_UseTime < 3000)
        {
            yield return new WaitForSeconds((3000 - lg_UseTime) / 1000f);
        }
        else
        {
            yield return null;
        }

        // MakeStage is started only after the wait, so stage building finds every prefab above
        // already loaded.
        StartCoroutine("MakeStage");
    }
#endregion
}
