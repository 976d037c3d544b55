/*
 * Builds the current stage as a coroutine and then drives the opening tutorial steps. MakeStage
 * first moves the player and enemies back to the map start and clears leftover objects. It then
 * spawns pickups and picks a special area for story and boss runs, and lays out ground tiles,
 * buildings and obstacles for the stage type. Last, it either plays the transition into the next
 * stage or starts the stage or the tutorial. Tutorial1 is polled and advances one step per call
 * using the shared counter it_UserTutorialSort and the last spawned person (pc_Before) or monster
 * (mc_Before). OnClickBlockButton opens the tutorial at step 1 and moves the counter to step 2,
 * which Tutorial1 handles next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public partial class GoToWorkManager : MonoBehaviour    //스테이지 셋팅 및 관련된 기능
{
    /// <summary>
    /// Stage coordinates are in units of 20 per map tile, so a stage is it_MapCount * 20 long.
    /// Stage k covers global x from k * it_MapCount * 20; with it_MapCount 5, stage 1 spans 100 to
    /// 200. Global positions are turned into stage-local ones by subtracting that offset.
    /// </summary>
    IEnumerator MakeStage()
    {
        // Player, enemies and the dracula character are moved back before RemoveAll and before any
        // spawning, so new objects are placed relative to the reset positions.
        userControl.ChangeMapPos(0);

        if (EnermyControlList != null)
        {
            for (int i = 0; i < EnermyControlList.Length; i++)
            {
                EnermyControlList[i].ChangeMapPos();
            }
        }

        if (draculaControl != null)
        {
            draculaControl.ChangeMapPos();
        }

        UserMapPos();

        // Only FallingRock stages turn on rock collisions for the player, reset the last rock
        // position and show rt_MapEnermy; every other stage hides it.
        if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
        {
            userControl.setRockCrash(true);
            fl_BeforeRockPos = 0;
            rt_MapEnermy.gameObject.SetActive(true);
        }
        else
        {
            rt_MapEnermy.gameObject.SetActive(false);
        }

        RemoveAll();        //파괴되지 않은 맵에 있는 오브젝트를 모두 제거해 준다.

        // Pickups, bonuses and special areas are only generated in MainStory and Boss runs; Versus
        // skips straight to the layout below.
        if (gameSort == Params.GameSort.MainStory || gameSort == Params.GameSort.Boss)
        {
            //시간 기계 생성
            while (fl_TimeMachineXPos >= it_CurrentStage * stageData.it_MapCount * 20 &&
                fl_TimeMachineXPos < (it_CurrentStage + 1) * stageData.it_MapCount * 20 &&
                stageData.it_TimeMachineCount > 0)
            {
                // The loop keeps spawning while the next time machine position lies in this
                // stage's half-open window and some remain. With it_MapCount 5 on stage 1, a
                // global x of 130 becomes local x 30. Positions left over roll into a later
                // stage's call.
                GameObject go_NewTimeMachine = (GameObject)Instantiate(oj_TimeMachine, tf_Items);
                go_NewTimeMachine.GetComponent<TimeMachineControl>().setData(it_CurrentStage, fl_TimeMachineXPos - (it_CurrentStage * stageData.it_MapCount * 20), 1,
                    (it_Index, go_This) =>
                    {
                        // Picking up a time machine counts it and adds 10 to the remaining time.
                        it_TimeMachineCount++;
                        fl_Time += 10;
                    });
                //남은 시간 기계 수
                stageData.it_TimeMachineCount--;
                // Advancing by the gap and decrementing the remaining count together end the loop
                // once the next position leaves this stage or the supply runs out.
                fl_TimeMachineXPos += stageData.fl_TimeMachineGap;
            }
            //초보자 도움 또는 이벤트 맨홀 또는 랜덤 맨홀 함정 생성
            if (it_UserTutorialWatch == 1)
            {
                // In the tutorial run a single item manhole is placed at x 35 in lane index 1, in
                // place of all random pickups and areas.
                GameObject go_NewManhole = (GameObject)Instantiate(oj_Manhole, tf_Items);
                go_NewManhole.GetComponent<ManholeControl>().setManholeSort(ManholeControl.ManholeSort.Item);
                go_NewManhole.GetComponent<ManholeControl>().setData(35, 1);
            }
            else
            {
                //초보자 도움 랜덤 상자 생성
                GameObject go_NewRandomBox = (GameObject)Instantiate(oj_RandomBox, tf_Items);
                // Random.Range with ints excludes the upper bound, so the box sort is 0 to 3 and
                // the lane is 0 to 2. The two boxes sit at 25% and 75% of the stage length, 25 and
                // 75 when it_MapCount is 5.
                go_NewRandomBox.GetComponent<RandomBoxControl>().setData((RandomBoxControl.RandomBoxSort)Random.Range(0, 4), stageData.it_MapCount * 20 * 0.25f, Random.Range(0, 3));

                go_NewRandomBox = (GameObject)Instantiate(oj_RandomBox, tf_Items);
                go_NewRandomBox.GetComponent<RandomBoxControl>().setData((RandomBoxControl.RandomBoxSort)Random.Range(0, 4), stageData.it_MapCount * 20 * 0.75f, Random.Range(0, 3));
                //랜덤 상자 생성
                for (int i = 0; i < fl_GetItemPosList.Length; i++)
                {
                    // Both ends of the window are inclusive here, unlike the time machine check,
                    // so an item exactly on a boundary passes for both neighbouring stages.
                    if (fl_GetItemPosList[i] >= it_CurrentStage * stageData.it_MapCount * 20 && fl_GetItemPosList[i] <= (it_CurrentStage + 1) * stageData.it_MapCount * 20)
                    {
                        GameObject go_NewGetItem = (GameObject)Instantiate(oj_GetItem, tf_Items);
                        go_NewGetItem.GetComponent<GetItemControl>().setData(fl_GetItemPosList[i] - (it_CurrentStage * stageData.it_MapCount * 20), Random.Range(0, 3));
                    }
                }
                //보너스 생성
                if (!bl_BonusFinish)
                {
                    // No bonus is made on the boss arena stage, which is Boss mode at stage index
                    // 2.
                    if (!(gameSort == Params.GameSort.Boss && it_CurrentStage == 2))
                    {
                        int it_BonusSort = Random.Range(0, 5);
                        // Values 0 to 3 map to one bonus and 4 maps to two, giving about an 80/20
                        // split.
                        it_BonusSort = it_BonusSort < 4 ? 1 : 2;

                        GameObject go_NewBonus = (GameObject)Instantiate(oj_Bonus, tf_Items);
                        if (it_BonusSort == 1)
                        {
                            // A single bonus may land anywhere at least 10 units from either end;
                            // with a 100-unit stage that is 10 to 90.
                            go_NewBonus.GetComponent<BonusControl>().setData(Random.Range(10f, stageData.it_MapCount * 20f - 10f), Random.Range(0, 3));
                        }
                        else
                        {
                            // With two bonuses the first is kept to the first half, 10 to 40 for a
                            // 100-unit stage.
                            go_NewBonus.GetComponent<BonusControl>().setData(Random.Range(10f, stageData.it_MapCount * 20f / 2f - 10f), Random.Range(0, 3));
                        }

                        if (it_BonusSort == 2)
                        {
                            // The second bonus uses the second half, 60 to 90 for a 100-unit
                            // stage, and is kept in go_SecondBonus. The field is cleared to null
                            // when only one bonus is made.
                            go_SecondBonus = (GameObject)Instantiate(oj_Bonus, tf_Items);
                            go_SecondBonus.GetComponent<BonusControl>().setData(Random.Range(stageData.it_MapCount * 20f / 2f + 10f, stageData.it_MapCount * 20f - 10f), Random.Range(0, 3));
                        }
                        else
                        {
                            go_SecondBonus = null;
                        }
                    }
                }
                //터널 생성 위치가 도달하면 생성
                if (it_CurrentStage == it_TunnelMapPos)
                {
                    GameObject go_NewTunnel = (GameObject)Instantiate(oj_Tunnel, tf_Items);
                    // fl_TunnelXPos is passed as is, without subtracting the stage offset, so it
                    // is used as a stage-local position.
                    go_NewTunnel.GetComponent<TunnelControl>().setData(fl_TunnelXPos, Random.Range(0, 3));
                }

                // CurrentAreaSort is reset here, while areaSort, which the rest of this method
                // reads, is chosen below.
                CurrentAreaSort = Params.AreaSort.Normal;

                // Special areas are only rolled outside the tutorial and outside Boss and Versus
                // modes; otherwise areaSort stays Normal.
                if (it_UserTutorialWatch != 1 && gameSort != Params.GameSort.Boss && gameSort != Params.GameSort.Versus)
                {
                    //갑자기 결정된 구역을 발생시킨다.
                    if (en_StageList[it_CurrentStage] == Params.Stage.Construction ||
                        en_StageList[it_CurrentStage] == Params.Stage.Zoo)
                    {
                        // On Construction and Zoo stages RushHour is filtered out, and the area is
                        // drawn evenly from what remains in al_DiffAreaList.
                        ArrayList al_DefaultList = new ArrayList();
                        for (int i = 0; i < al_DiffAreaList.Count; i++)
                        {
                            if ((Params.AreaSort)al_DiffAreaList[i] != Params.AreaSort.RushHour)
                            {
                                al_DefaultList.Add((Params.AreaSort)al_DiffAreaList[i]);
                            }
                        }

                        areaSort = (Params.AreaSort)al_DefaultList[Random.Range(0, al_DefaultList.Count)];
                    }
                    else
                    {
                        // The range runs from -1 to Count - 1, and both -1 and 0 pick entry 0.
                        // Entry 0 therefore has double weight: with 3 entries it is chosen 2 times
                        // in 4.
                        int it_AreaSortIndex = Random.Range(-1, al_DiffAreaList.Count);
                        areaSort = (Params.AreaSort)(it_AreaSortIndex < 1 ? al_DiffAreaList[0] : al_DiffAreaList[it_AreaSortIndex]);
                    }

                    //튜토리얼 완료후 구역 설명 구역을 연속으로 발현 시키기 위함
                    if (it_CurrentStage == 0 && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)
                    {
                        // These two checks override the random pick on the first stage at
                        // devilking rank 2: EXE 400 forces Hentai and EXE 600 forces RushHour. The
                        // rank-2 EXE values make the areas appear in a fixed order.
                        areaSort = Params.AreaSort.Hentai;
                    }
                    if (it_CurrentStage == 0 && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600)
                    {
                        areaSort = Params.AreaSort.RushHour;
                    }

                    if (areaSort != Params.AreaSort.Normal)
                    {
                        // it_MapCount / 2 is integer division, so with it_MapCount 5 the area
                        // starts between 40 and 60. The area is treated as 40 units long when
                        // obstacles are placed.
                        fl_AreaPos = Random.Range(stageData.it_MapCount / 2 * 20f, stageData.it_MapCount * 20f - 40f);
                        // Only Hentai and RushHour set a warning text; any other non-Normal area
                        // keeps whatever text was there.
                        switch (areaSort)
                        {
                            case Params.AreaSort.Hentai:
                                tx_AreaWarning.text = "변태 출몰 지역";
                                break;
                            case Params.AreaSort.RushHour:
                                tx_AreaWarning.text = "인구 밀집 지역";
                                break;
                        }
                    }
                }
                else
                {
                    areaSort = Params.AreaSort.Normal;
                }
            }
        }

        // City, FallingRock, Construction and Zoo all use the street layout; SubWay has its own
        // branch below.
        if ((en_StageList[it_CurrentStage] == Params.Stage.City ||
            en_StageList[it_CurrentStage] == Params.Stage.FallingRock ||
            en_StageList[it_CurrentStage] == Params.Stage.Construction ||
             en_StageList[it_CurrentStage] == Params.Stage.Zoo))      //배경은 도시로 설정
        {
            // The boss arena replaces the normal street. Rain or wind effects are stopped, with
            // the wind speed zeroed, and the boss is shown.
            if (gameSort == Params.GameSort.Boss && it_CurrentStage == 2)
            {
                if (weatherSort == Params.WeatherSort.Rain)
                {
                    go_Rain.SetActive(false);
                    StopCoroutine("RainCircleControl");
                }
                else if (weatherSort == Params.WeatherSort.Wind)
                {
                    go_Wind.SetActive(false);
                    rt_Wind.gameObject.SetActive(false);
                    StopCoroutine("WindControl");
                    fl_WindSpeed = 0;
                }

                bossControl.gameObject.SetActive(true);

                for (int i = 0; i < 2; i++)
                {
                    // Only two regular sidewalk tiles, at x 0 and 20, are laid in the arena.
                    GameObject go_NewGround = (GameObject)Instantiate(oj_SideWalk, tf_Grounds);
                    go_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
                }

                float fl_XPos = -10;
                int it_OrderInLayer = 0;
                int it_PreRandomBuildingSort = -1;
                // Buildings are laid from x -10 up to 70. The list excludes the previous building
                // index, so the same building never appears twice in a row.
                while (fl_XPos < 70)
                {
                    ArrayList al_BuildingSortList = new ArrayList();
                    for (int i = 0; i < oj_BuildingList.Length; i++)
                    {
                        if (i != it_PreRandomBuildingSort)
                        {
                            al_BuildingSortList.Add(i);
                        }
                    }

                    //랜덤 건물
                    int it_RandomBuildingSort = (int)al_BuildingSortList[Random.Range(0, al_BuildingSortList.Count)];
                    it_PreRandomBuildingSort = it_RandomBuildingSort;

                    GameObject go_NewBuilding = (GameObject)Instantiate(oj_BuildingList[it_RandomBuildingSort], tf_Buildings);
                    go_NewBuilding.transform.localPosition = new Vector3(fl_XPos + Params.fl_BuildingSizeList[it_RandomBuildingSort] / 2 + (gameSort == Params.GameSort.Versus ? Random.Range(3f, 5f) : 0), 0, 9.3f);
                    // Each building is centred half its size past fl_XPos, and the next one starts
                    // 1 unit before its right edge, so neighbours overlap by 1. A 10-wide building
                    // at -10 is centred at -5, and the next starts at -1.
                    fl_XPos = go_NewBuilding.transform.localPosition.x + Params.fl_BuildingSizeList[it_RandomBuildingSort] / 2 - 1;
                    // Each later building gets a lower sorting order, so it is drawn behind the
                    // one before it.
                    go_NewBuilding.transform.GetComponent<SpriteRenderer>().sortingOrder = -it_OrderInLayer;
                    it_OrderInLayer++;
                }

                for (int i = 0; i < stageData.it_MapCount + 1; i++)
                {
                    GameObject go_NewGround = (GameObject)Instantiate(oj_BossSideWalk, tf_BossGrounds);
                    go_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
                }

                fl_XPos = -10;
                it_OrderInLayer = 0;
                it_PreRandomBuildingSort = -1;
                // The boss street is built until it reaches 20 * (it_BossHP + 0.5), so its length
                // grows with the boss's HP.
                while (fl_XPos < 20 * (it_BossHP + 0.5f))
                {
                    ArrayList al_BuildingSortList = new ArrayList();
                    for (int i = 0; i < oj_BossBuildingList.Length; i++)
                    {
                        if (i != it_PreRandomBuildingSort)
                        {
                            al_BuildingSortList.Add(i);
                        }
                    }

                    //랜덤 건물
                    int it_RandomBuildingSort = (int)al_BuildingSortList[Random.Range(0, al_BuildingSortList.Count)];
                    it_PreRandomBuildingSort = it_RandomBuildingSort;
                    // The int overload of Random.Range is used, so the gap between boss buildings
                    // is 2 or 3 units.
                    float fl_RandomSpace = Random.Range(2, 4);

                    GameObject go_NewBuilding = (GameObject)Instantiate(oj_BossBuildingList[it_RandomBuildingSort], tf_BossBuildings);
                    go_NewBuilding.transform.localPosition = new Vector3(fl_XPos + Params.fl_BossBuildingSizeList[it_RandomBuildingSort] + fl_RandomSpace, 0, 9.3f);
                    // The next start adds the new building's scale.x, its listed size and the same
                    // random gap to the old start.
                    fl_XPos = fl_XPos + go_NewBuilding.transform.localScale.x + Params.fl_BossBuildingSizeList[it_RandomBuildingSort] + fl_RandomSpace;
                    go_NewBuilding.transform.GetComponent<SpriteRenderer>().sortingOrder = -it_OrderInLayer;
                    it_OrderInLayer++;
                }
            }
            else
            {
                if (weatherSort == Params.WeatherSort.Rain)
                {
                    go_Rain.SetActive(true);
                    // Rain is restarted here because the boss arena and subway branches switch it
                    // off.
                    StartCoroutine("RainCircleControl");
                }

                // it_ConstructionPos is the index of the ground tile that becomes a crosswalk,
                // from 1 to it_MapCount - 1. It is -1 on FallingRock stages, which matches no
                // tile.
                int it_ConstructionPos = en_StageList[it_CurrentStage] == Params.Stage.FallingRock ? -1 : Random.Range(1, stageData.it_MapCount);     //버스 정류장 또는 자동 판매기 위치 int로 정하기
                int it_ConstructionCount = stageData.it_ConstructionCount;
                int it_CatCount = stageData.it_CatCount;

                //몬스터 미리 설정
                if (gameSort == Params.GameSort.Versus)      //대전 모드
                {
                    for (int i = 0; i < stageData.it_MapCount + 1; i++)
                    {
                        GameObject go_NewMonsterGroup = (GameObject)Instantiate(oj_MonsterGroup, tf_MonsterGroups);
                        // Versus places a monster group every 15 units and fires an animator
                        // trigger named "0", "1" or "2".
                        go_NewMonsterGroup.GetComponent<Animator>().SetTrigger(Random.Range(0, 3) + "");
                        go_NewMonsterGroup.transform.localPosition = new Vector3(i * 15, 0, 9);
                    }
                }
                else if (gameSort == Params.GameSort.MainStory || gameSort == Params.GameSort.Boss)   //모험 또는 보스전
                {
                    //지하철 입출구
                    if (it_CurrentStage > 0 && en_StageList[it_CurrentStage - 1] == Params.Stage.SubWay)
                    {
                        // A subway exit is placed at the start when the previous stage was
                        // underground.
                        GameObject go_NewObstacle = (GameObject)Instantiate(oj_SubwayOut, tf_Buildings);
                        go_NewObstacle.transform.localPosition = new Vector3(-2.4f, go_NewObstacle.transform.localPosition.y, go_NewObstacle.transform.localPosition.z);
                    }

                    if (it_CurrentStage == 2 || it_UserTutorialWatch == 1)
                    {
                        // Stage index 2 and the tutorial end at the company entrance, which takes
                        // priority over a subway entrance even if the next stage is SubWay.
                        GameObject go_NewObstacle = (GameObject)Instantiate(oj_BBCompanyIn, tf_Buildings);
                        go_NewObstacle.transform.localPosition = new Vector3(stageData.it_MapCount * 20 + 1.2f, go_NewObstacle.transform.localPosition.y, go_NewObstacle.transform.localPosition.z);
                    }
                    else if (it_CurrentStage < en_StageList.Length - 1 && en_StageList[it_CurrentStage + 1] == Params.Stage.SubWay)
                    {
                        // The first check on stage index keeps the lookup of the next stage inside
                        // the array.
                        GameObject go_NewObstacle = (GameObject)Instantiate(oj_SubwayIn, tf_Buildings);
                        go_NewObstacle.transform.localPosition = new Vector3(stageData.it_MapCount * 20 + 2, go_NewObstacle.transform.localPosition.y, go_NewObstacle.transform.localPosition.z);
                    }
                    //떨어지는 맵에서는 버스 정류장, 자동 판매기, 공사장 x
                    if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
                    {
                        // On FallingRock stages the crosswalk moves to the last tile, index
                        // it_MapCount, and no construction obstacles or cats are made.
                        it_ConstructionPos = stageData.it_MapCount;
                        it_ConstructionCount = 0;
                        it_CatCount = 0;
                    }
                }

                //자동 판매기, 버스 정류장 만들 위치 구하기
                ArrayList al_ConstructionPos = new ArrayList();
                if (it_ConstructionCount > 0)
                {
                    // Construction obstacles only appear at rank -1, above 3, or at rank 3 with at
                    // least 200 EXE.
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 ||
                       saveData.getUserDevilkingData().it_UserDevilkingRank > 3 ||
                       (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 200))
                    {
                        for (int i = 0; i < it_ConstructionCount; i++)
                        {
                            // For N obstacles, obstacle i is drawn from the fraction band
                            // (i+1)/(N+1) to (i+2)/(N+1). With N = 2 the bands are 1/3 to 2/3 and
                            // 2/3 to 1, so positions rise with i.
                            float fl_Section = Random.Range((float)(i + 1) / (it_ConstructionCount + 1), (float)(i + 2) / (it_ConstructionCount + 1));
                            //버스 정류장 또는 자동 판매기 포지션 정하기
                            float fl_ObstacleXPos = fl_Section < ((float)it_ConstructionPos - 1) / (stageData.it_MapCount - 3) ?
                                (stageData.it_MapCount - 3) * 20 * fl_Section : (stageData.it_MapCount - 3) * 20 * fl_Section + 40;

                            // When a special area exists, obstacles inside its 40-unit span are
                            // dropped, not moved, so fewer than it_ConstructionCount may be
                            // placed.
                            if (areaSort == Params.AreaSort.Normal || (areaSort != Params.AreaSort.Normal && (fl_ObstacleXPos < fl_AreaPos || fl_ObstacleXPos > fl_AreaPos + 40)))
                            {
                                GameObject go_NewObstacle = (GameObject)Instantiate(oj_ConstructionObstacle, tf_Obstacles);
                                go_NewObstacle.transform.localPosition = new Vector3(fl_ObstacleXPos, 0.01f, Params.fl_ConstructionObstacleZPosList[Random.Range(0, 3)]);
                                // The accepted positions are kept in rising order. The building
                                // loop matches them in that order to insert construction
                                // buildings.
                                al_ConstructionPos.Add(fl_ObstacleXPos);

                                // Only the first obstacle is stored; an existing reference is
                                // kept, not overwritten.
                                if (tf_FirstConstructionObstacle == null)
                                {
                                    tf_FirstConstructionObstacle = go_NewObstacle.transform;
                                }
                            }
                        }
                    }
                }

                //고양이 만들 위치 구하기
                if (it_CatCount > 0)
                {
                    // Cats need the same rank rule as construction obstacles, but with at least
                    // 400 EXE at rank 3.
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 ||
                        saveData.getUserDevilkingData().it_UserDevilkingRank > 3 ||
                        (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 400))
                    {
                        for (int i = 0; i < it_CatCount; i++)
                        {
                            // Cats use the same banding and the same 40-unit shift past the
                            // crosswalk as construction obstacles.
                            float fl_Section = Random.Range((float)(i + 1) / (it_CatCount + 1), (float)(i + 2) / (it_CatCount + 1));
                            //버스 정류장 또는 자동 판매기 포지션 정하기
                            float fl_ObstacleXPos = fl_Section < ((float)it_ConstructionPos - 1) / (stageData.it_MapCount - 3) ?
                                (stageData.it_MapCount - 3) * 20 * fl_Section : (stageData.it_MapCount - 3) * 20 * fl_Section + 40;

                            if (areaSort == Params.AreaSort.Normal || (areaSort != Params.AreaSort.Normal && (fl_ObstacleXPos < fl_AreaPos || fl_ObstacleXPos > fl_AreaPos + 40)))
                            {
                                GameObject go_NewObstacle = (GameObject)Instantiate(oj_CatObstacle, tf_Obstacles);
                                // A cat's position is handed to its child's CatObstacleControl,
                                // not set on the spawned root.
                                go_NewObstacle.transform.GetChild(0).GetComponent<CatObstacleControl>().setData(fl_ObstacleXPos);

                                if (tf_FirstCat == null)
                                {
                                    tf_FirstCat = go_NewObstacle.transform;
                                }
                            }
                        }
                    }
                }

                // it_MapCount + 1 tiles are laid 20 apart, from 0 to it_MapCount * 20, one more
                // than the stage length.
                for (int i = 0; i < stageData.it_MapCount + 1; i++)
                {
                    GameObject go_NewGround;
                    if (i == it_ConstructionPos)    //버스 정류장, 고양이 자동 판매기 위치에 횡단 보도
                    {
                        // Stage index 4 uses the night variants of both tile kinds.
                        if (it_CurrentStage == 4)
                        {
                            go_NewGround = (GameObject)Instantiate(oj_CrossWalkNight, tf_Grounds);
                        }
                        else
                        {
                            go_NewGround = (GameObject)Instantiate(oj_CrossWalk, tf_Grounds);
                        }
                    }
                    else
                    {
                        if (it_CurrentStage == 4)
                        {
                            go_NewGround = (GameObject)Instantiate(oj_SideWalkNight, tf_Grounds);       //그외 인도는 보도블록
                        }
                        else if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
                        {
                            go_NewGround = (GameObject)Instantiate(oj_SideWalk2, tf_Grounds);    //특별한 맵
                        }
                        else
                        {
                            go_NewGround = (GameObject)Instantiate(oj_SideWalk, tf_Grounds);    //그외 인도는 보도블록
                        }
                    }
                    go_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
                }

                float fl_XPos = -10;
                int it_OrderInLayer = 0;
                int it_PreRandomBuildingSort = -1;
                int it_ConstructionIndex = 0;

                if (it_CurrentStage == 4)
                {
                    // On stage index 4 the building prefabs are reloaded from the Resources paths
                    // in Params.st_PVEBuildingPathList. Because the field is replaced, later
                    // stages keep these prefabs too. Sizes are still read from
                    // Params.fl_BuildingSizeList by the same index, so the two lists must line up.
                    oj_BuildingList = new Object[Params.st_PVEBuildingPathList.Length];
                    for (int i = 0; i < oj_BuildingList.Length; i++)
                    {
                        oj_BuildingList[i] = Resources.Load(Params.st_PVEBuildingPathList[i]);
                    }
                }

                // Buildings are laid until the street covers 20 * (it_MapCount + 0.5).
                while (fl_XPos < 20 * (stageData.it_MapCount + 0.5f))
                {
                    ArrayList al_BuildingSortList = new ArrayList();
                    for (int i = 0; i < oj_BuildingList.Length; i++)
                    {
                        if (i != it_PreRandomBuildingSort)
                        {
                            al_BuildingSortList.Add(i);
                        }
                    }

                    //랜덤 건물
                    int it_RandomBuildingSort = (int)al_BuildingSortList[Random.Range(0, al_BuildingSortList.Count)];

                    // This checks whether the chosen building would overlap the crosswalk tile's
                    // span, 20 * (pos - 0.5) to 20 * (pos + 0.5), which is 50 to 70 for pos 3.
                    if (fl_XPos + Params.fl_BuildingSizeList[it_RandomBuildingSort] > 20 * ((float)it_ConstructionPos - 0.5f) &&
                         fl_XPos < 20 * ((float)it_ConstructionPos + 0.5f))
                    {
                        bool bl_CanSpace = false;
                        // The first other building that still ends before the span is swapped in,
                        // with 5 extra units needed in Versus for its random offset.
                        for (int i = 0; i < Params.fl_BuildingSizeList.Length; i++)
                        {
                            if (fl_XPos + Params.fl_BuildingSizeList[i] + (gameSort == Params.GameSort.Versus ? 5 : 0) <= 20 * ((float)it_ConstructionPos - 0.5f) &&
                                 it_RandomBuildingSort != i)
                            {
                                bl_CanSpace = true;
                                it_RandomBuildingSort = i;

                                break;
                            }
                        }

                        if (!bl_CanSpace)
                        {
                            // If nothing fits, the start jumps to the far side of the crosswalk,
                            // 70 for pos 3, and the original pick is placed there.
                            fl_XPos = 20 * ((float)it_ConstructionPos + 0.5f);
                        }
                    }
                    it_PreRandomBuildingSort = it_RandomBuildingSort;

                    GameObject go_NewBuilding = (GameObject)Instantiate(oj_BuildingList[it_RandomBuildingSort], tf_Buildings);
                    go_NewBuilding.transform.localPosition = new Vector3(fl_XPos + Params.fl_BuildingSizeList[it_RandomBuildingSort] / 2 + (gameSort == Params.GameSort.Versus ? Random.Range(3f, 5f) : 0), 0, 9.3f);
                    fl_XPos = go_NewBuilding.transform.localPosition.x + Params.fl_BuildingSizeList[it_RandomBuildingSort] / 2 - 1;
                    go_NewBuilding.transform.GetComponent<SpriteRenderer>().sortingOrder = -it_OrderInLayer;
                    it_OrderInLayer++;

                    //버스 정류장 또는 자동 판매기
                    if (it_ConstructionCount > 0 && it_ConstructionIndex < al_ConstructionPos.Count)
                    {
                        // If the next recorded obstacle lies within 14.9 units past the current
                        // start, a 14.9-wide construction building is placed there. It uses the
                        // same 1-unit overlap rule as other buildings.
                        if ((float)al_ConstructionPos[it_ConstructionIndex] >= fl_XPos &&
                            (float)al_ConstructionPos[it_ConstructionIndex] <= fl_XPos + 14.9f)
                        {
                            GameObject go_NewConstruction = (GameObject)Instantiate(oj_Construction, tf_Buildings);
                            go_NewConstruction.transform.localPosition = new Vector3(fl_XPos + 7.45f + (gameSort == Params.GameSort.Versus ? Random.Range(2f, 5f) : 0), 0, 9.3f);
                            fl_XPos = go_NewConstruction.transform.localPosition.x + 7.45f - 1;
                            go_NewConstruction.transform.GetComponent<SpriteRenderer>().sortingOrder = -it_OrderInLayer;
                            it_OrderInLayer++;
                            // Only one construction position is checked per building, so the index
                            // moves forward one step at a time.
                            it_ConstructionIndex++;
                        }
                    }
                }
            }

            // At night the sun is turned off and a spot light is placed every 10 units, from x -6
            // to the end of the street.
            if (bl_Night)
            {
                SunLight.gameObject.SetActive(false);
                for (float i = -6; i < 20 * (stageData.it_MapCount + 0.5f); i += 10)
                {
                    GameObject go_NewLight = (GameObject)Instantiate(oj_SpotLight, tf_NightLight);
                    go_NewLight.transform.localPosition = new Vector3(i, 5, 8);
                }
            }
            else
            {
                SunLight.gameObject.SetActive(true);
            }

            // The camera stops 3.5 units before the stage end.
            fl_CameraFinishXPos = stageData.it_MapCount * 20 - 3.5f;
        }
        else if (en_StageList[it_CurrentStage] == Params.Stage.SubWay)
        {
            // Underground stages stop the rain.
            if (weatherSort == Params.WeatherSort.Rain)
            {
                go_Rain.SetActive(false);
                StopCoroutine("RainCircleControl");
            }

            //개찰구
            GameObject go_NewObstacle = (GameObject)Instantiate(oj_TicketBarrier);
            go_NewObstacle.transform.SetParent(tf_Buildings);
            // The ticket barrier is placed 2.5 units past the stage end.
            go_NewObstacle.transform.localPosition = new Vector3(stageData.it_MapCount * 20 + 2.5f, go_NewObstacle.transform.localPosition.y, go_NewObstacle.transform.localPosition.z);

            for (int i = 0; i < stageData.it_MapCount + 1; i++)
            {
                GameObject go_NewGround = (GameObject)Instantiate(oj_SubwayWalk, tf_Grounds);
                go_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
            }

            // Columns are placed 17 apart for i from 1 to 2 * it_MapCount - 1; with it_MapCount 5
            // that is 9 columns at x 17 to 153.
            for (int i = 1; i < stageData.it_MapCount * 2; i++)
            {
                GameObject go_NewColumn = (GameObject)Instantiate(oj_Column, tf_Obstacles);
                int it_RandomZPos = Random.Range(0, 3);
                go_NewColumn.transform.localPosition = new Vector3(i * 17, 0, Params.fl_ZPosList[it_RandomZPos] - 0.3f);
                // Each column uses the sorting layer of its random lane ("Line" plus the lane
                // index) with order 500, so it sorts with that lane's objects.
                go_NewColumn.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + it_RandomZPos;
                go_NewColumn.GetComponent<SpriteRenderer>().sortingOrder = 500;
            }

            fl_CameraFinishXPos = stageData.it_MapCount * 20 - 3.5f;
        }

        // When bl_Start is set, the stage is shown for one second and then the NextStageOut
        // trigger is fired, instead of starting play.
        if (bl_Start)      //스테이지 클리어 후 시작 화면
        {
            if (fl_NextMonholeXPos != 0)
            {
                GameObject go_NewManhole = (GameObject)Instantiate(oj_Manhole, tf_Items);
                // fl_NextMonholeXPos is a global position, so the stage offset is subtracted; 0
                // means no manhole is carried over.
                go_NewManhole.GetComponent<ManholeControl>().setData(fl_NextMonholeXPos - (it_CurrentStage * stageData.it_MapCount * 20), Random.Range(0, Params.fl_ZPosList.Length));
            }
            CameraControl();

            yield return new WaitForSeconds(1f);        //1초 있다가 씬 이동
            am_NextStage.SetTrigger("NextStageOut");

        }
        else
        {
            CameraControl();

            if (it_UserTutorialWatch == 1)
            {
                // In the tutorial the level coroutine is not started. Fever and skill are enabled
                // and both move buttons are locked until Tutorial1 unlocks them.
                audioControl.PlayBGM(Params.AudioClip.Play);  //배경음악 플레이
                //초보자 도움
                Tutorial1Person();
                setEnableFever(true);
                setEnableSkill(true);
                setEnableMoveUp(false);
                setEnableMoveDown(false);
            }
            else
            {
                StartCoroutine("StageLevel");
            }
        }

        // The loading screen is hidden last. On the bl_Start path that happens only after the
        // one-second wait.
        if (go_Loading.activeSelf)
        {
            go_Loading.SetActive(false);
        }
    }

    /// <summary>
    /// Each call handles at most one step, picked by it_UserTutorialSort. The counter is raised as
    /// soon as a dialog opens, not when it closes, so a step cannot fire twice while its dialog is
    /// up.
    /// </summary>
    public void Tutorial1()
    {
        if (pc_Before != null)      //호프집 직원 : 차단 버튼 알려주기
        {
            // Step 2 fires when the tutorial person is less than 8 units ahead. Running pauses and
            // the dialog opens; closing it shows and enables both move buttons and the block
            // overlay, hides the block button, and brings the move buttons to the front.
            if (pc_Before.transform.localPosition.x - userControl.transform.localPosition.x < 8 && it_UserTutorialSort == 2)
            {
                bl_Run = false;

                GameObject go_NewDialog = (GameObject)Instantiate(oj_Dialog);
                go_NewDialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
                {
                    tf_MoveUp.gameObject.SetActive(true);
                    tf_MoveDown.gameObject.SetActive(true);
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);

                    //튜토리얼
                    tf_Block.gameObject.SetActive(true);
                    go_BlockButton.SetActive(false);
                    tf_MoveUp.SetAsLastSibling();
                    tf_MoveDown.SetAsLastSibling();
                }
                );
                it_UserTutorialSort++;
                return;
            }

        }

        if (mc_Before != null)      //몬스터 : 텍스트 없음, 차단 버튼 누를떄까지 멈추기
        {
            // Step 4 does the same when the monster comes within 8 units.
            if (mc_Before.transform.localPosition.x - userControl.transform.localPosition.x < 8 && it_UserTutorialSort == 4)
            {
                bl_Run = false;

                GameObject go_NewDialog = (GameObject)Instantiate(oj_Dialog);
                go_NewDialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
                {
                    //튜토리얼
                    tf_Block.gameObject.SetActive(true);
                    go_BlockButton.SetActive(false);
                    tf_Block.SetAsLastSibling();

                    // Only the move button leading off the edge lane is enabled: down from lane 2,
                    // up from lane 0. In lane 1 neither is enabled here.
                    if (userControl.getZPos() == 2)
                    {
                        tf_MoveDown.SetAsLastSibling();
                        setEnableMoveDown(true);
                    }
                    else if (userControl.getZPos() == 0)
                    {
                        tf_MoveUp.SetAsLastSibling();
                        setEnableMoveUp(true);
                    }
                }
                );
                it_UserTutorialSort++;
                return;
            }
        }

        if (mc_Before != null)      //몬스터 : 몬스터 생성
        {
            // Step 5 fires once the old monster is behind the player and spawns a Hentai monster.
            // Its hit callback adds 50 fever and calls Tutorial1Skill; the other callback adds 2
            // combo.
            if (mc_Before.transform.localPosition.x < userControl.transform.localPosition.x && it_UserTutorialSort == 5)
            {
                GameObject go_NewMonster = (GameObject)Instantiate(oj_MonsterList[0], tf_Characters);
                go_NewMonster.GetComponent<MonsterControl>().setData(Params.MonsterSort.Hentai, 1,
                    (int it_AddMonsterFever) =>
                    {
                        it_HitMonsterCount++;
                        AddFever(50);

                        //튜토리얼
                        Tutorial1Skill();
                    },
                    () =>
                    {
                        AddCombo(2);
                    });
                go_NewMonster.GetComponent<MonsterControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                // The counter is not raised in this step. mc_Before is swapped to the new monster,
                // so later calls test against it.
                mc_Before = go_NewMonster.GetComponent<MonsterControl>();
                return;
            }
        }

        if (pc_Before != null)      //특별 능력 사용
        {
            // Step 6 fires when the person is less than 3 units ahead. Its dialog then shows the
            // block overlay and the skill button on top.
            if (pc_Before.transform.localPosition.x - userControl.transform.localPosition.x < 3 && it_UserTutorialSort == 6)
            {
                bl_Run = false;

                GameObject go_NewDialog = (GameObject)Instantiate(oj_Dialog);
                go_NewDialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
                {
                    //튜토리얼
                    tf_Block.gameObject.SetActive(true);
                    tf_Skill.gameObject.SetActive(true);
                    tf_Block.SetAsLastSibling();
                    tf_Skill.SetAsLastSibling();
                }
                );
                it_UserTutorialSort++;
            }

        }
    }


    public void OnClickBlockButton()    //차단 버튼
    {
        // Only step 1 does anything. It hides the block overlay and its second child, and puts the
        // fever gauge images back to white at scale 1 with a red outline.
        if (it_UserTutorialSort == 1)     //몬스터 차단하기
        {
            tf_Block.gameObject.SetActive(false);
            tf_Block.GetChild(1).gameObject.SetActive(false);
            tf_FeverGage.GetComponent<Image>().color = Color.white;
            tf_FeverGage.GetChild(0).GetComponent<Image>().color = Color.white;
            tf_FeverGage.GetChild(1).GetComponent<Image>().color = Color.white;
            tf_FeverGage.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
            tf_FeverGage.GetChild(2).GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            tf_FeverGage.GetChild(3).GetComponent<Outline>().effectColor = new Color32(221, 0, 20, 255);

            // Running resumes and a random person is spawned. Hitting it adds 2 fever and moves on
            // to the monster part through Tutorial1Monster.
            bl_Run = true;
            userControl.Run();
            GameObject go_NewPerson = (GameObject)Instantiate(oj_PeapleList[Random.Range(0, oj_PeapleList.Length)], tf_Characters);
            go_NewPerson.GetComponent<PeopleControl>().setData(Params.PeopleSort.People, 1, weatherSort, en_StageList[it_CurrentStage],
                (int it_AddFever) =>
                {
                    AddFever(2);

                    Tutorial1Monster();
                },
                () =>
                {
                    AddCombo(2);
                });
            go_NewPerson.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

            // This person is the pc_Before that Tutorial1 measures for step 2, and moving the
            // counter to 2 is what enables that check.
            pc_Before = go_NewPerson.GetComponent<PeopleControl>();

            it_UserTutorialSort++;
        }
    }
}
