using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public partial class GoToWorkManager : MonoBehaviour    //스테이지 셋팅 및 관련된 기능
{
    IEnumerator MakeStage()
    {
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

        if (gameSort == Params.GameSort.MainStory || gameSort == Params.GameSort.Boss)
        {
            //시간 기계 생성
            while (fl_TimeMachineXPos >= it_CurrentStage * stageData.it_MapCount * 20 &&
                fl_TimeMachineXPos < (it_CurrentStage + 1) * stageData.it_MapCount * 20 &&
                stageData.it_TimeMachineCount > 0)
            {
                GameObject HNTNob_NewTimeMachine = (GameObject)Instantiate(oj_TimeMachine, tf_Items);
                HNTNob_NewTimeMachine.GetComponent<TimeMachineControl>().setData(it_CurrentStage, fl_TimeMachineXPos - (it_CurrentStage * stageData.it_MapCount * 20), 1,
                    (it_Index, go_This) =>
                    {
                        it_TimeMachineCount++;
                        fl_Time += 10;
                    });
                //남은 시간 기계 수
                stageData.it_TimeMachineCount--;
                fl_TimeMachineXPos += stageData.fl_TimeMachineGap;
            }
            //초보자 도움 또는 이벤트 맨홀 또는 랜덤 맨홀 함정 생성
            if (it_UserTutorialWatch == 1)
            {
                GameObject HNTNob_NewManhole = (GameObject)Instantiate(oj_Manhole, tf_Items);
                HNTNob_NewManhole.GetComponent<ManholeControl>().setManholeSort(ManholeControl.ManholeSort.Item);
                HNTNob_NewManhole.GetComponent<ManholeControl>().setData(35, 1);
            }
            else
            {
                //초보자 도움 랜덤 상자 생성
                GameObject HNTNob_NewRandomBox = (GameObject)Instantiate(oj_RandomBox, tf_Items);
                HNTNob_NewRandomBox.GetComponent<RandomBoxControl>().setData((RandomBoxControl.RandomBoxSort)Random.Range(0, 4), stageData.it_MapCount * 20 * 0.25f, Random.Range(0, 3));

                HNTNob_NewRandomBox = (GameObject)Instantiate(oj_RandomBox, tf_Items);
                HNTNob_NewRandomBox.GetComponent<RandomBoxControl>().setData((RandomBoxControl.RandomBoxSort)Random.Range(0, 4), stageData.it_MapCount * 20 * 0.75f, Random.Range(0, 3));
                //랜덤 상자 생성
                for (int i = 0; i < fl_GetItemPosList.Length; i++)
                {
                    if (fl_GetItemPosList[i] >= it_CurrentStage * stageData.it_MapCount * 20 && fl_GetItemPosList[i] <= (it_CurrentStage + 1) * stageData.it_MapCount * 20)
                    {
                        GameObject HNTNob_NewGetItem = (GameObject)Instantiate(oj_GetItem, tf_Items);
                        HNTNob_NewGetItem.GetComponent<GetItemControl>().setData(fl_GetItemPosList[i] - (it_CurrentStage * stageData.it_MapCount * 20), Random.Range(0, 3));
                    }
                }
                //보너스 생성
                if (!bl_BonusFinish)
                {
                    if (!(gameSort == Params.GameSort.Boss && it_CurrentStage == 2))
                    {
                        int HNTInt_BonusSort = Random.Range(0, 5);
                        HNTInt_BonusSort = HNTInt_BonusSort < 4 ? 1 : 2;

                        GameObject HNTNob_NewBonus = (GameObject)Instantiate(oj_Bonus, tf_Items);
                        if (HNTInt_BonusSort == 1)
                        {
                            HNTNob_NewBonus.GetComponent<BonusControl>().setData(Random.Range(10f, stageData.it_MapCount * 20f - 10f), Random.Range(0, 3));
                        }
                        else
                        {
                            HNTNob_NewBonus.GetComponent<BonusControl>().setData(Random.Range(10f, stageData.it_MapCount * 20f / 2f - 10f), Random.Range(0, 3));
                        }

                        if (HNTInt_BonusSort == 2)
                        {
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
                    GameObject HNTNob_NewTunnel = (GameObject)Instantiate(oj_Tunnel, tf_Items);
                    HNTNob_NewTunnel.GetComponent<TunnelControl>().setData(fl_TunnelXPos, Random.Range(0, 3));
                }

                CurrentAreaSort = Params.AreaSort.Normal;

                if (it_UserTutorialWatch != 1 && gameSort != Params.GameSort.Boss && gameSort != Params.GameSort.Versus)
                {
                    //갑자기 결정된 구역을 발생시킨다.
                    if (en_StageList[it_CurrentStage] == Params.Stage.Construction ||
                        en_StageList[it_CurrentStage] == Params.Stage.Zoo)
                    {
                        ArrayList AL_DefaultList = new ArrayList();
                        for (int i = 0; i < al_DiffAreaList.Count; i++)
                        {
                            if ((Params.AreaSort)al_DiffAreaList[i] != Params.AreaSort.RushHour)
                            {
                                AL_DefaultList.Add((Params.AreaSort)al_DiffAreaList[i]);
                            }
                        }

                        areaSort = (Params.AreaSort)AL_DefaultList[Random.Range(0, AL_DefaultList.Count)];
                    }
                    else
                    {
                        int HNTInt_TestAreaSortResult = Random.Range(-1, al_DiffAreaList.Count);
                        areaSort = (Params.AreaSort)(HNTInt_TestAreaSortResult < 1 ? al_DiffAreaList[0] : al_DiffAreaList[HNTInt_TestAreaSortResult]);
                    }

                    //튜토리얼 완료후 구역 설명 구역을 연속으로 발현 시키기 위함
                    if (it_CurrentStage == 0 && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)
                    {
                        areaSort = Params.AreaSort.Hentai;
                    }
                    if (it_CurrentStage == 0 && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 600)
                    {
                        areaSort = Params.AreaSort.RushHour;
                    }

                    if (areaSort != Params.AreaSort.Normal)
                    {
                        fl_AreaPos = Random.Range(stageData.it_MapCount / 2 * 20f, stageData.it_MapCount * 20f - 40f);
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

        if ((en_StageList[it_CurrentStage] == Params.Stage.City ||
            en_StageList[it_CurrentStage] == Params.Stage.FallingRock ||
            en_StageList[it_CurrentStage] == Params.Stage.Construction ||
             en_StageList[it_CurrentStage] == Params.Stage.Zoo))      //배경은 도시로 설정
        {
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
                    GameObject HNTNob_NewGround = (GameObject)Instantiate(oj_SideWalk, tf_Grounds);
                    HNTNob_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
                }

                float HNTFloat_XPos = -10;
                int HNTInt_OrderInLayer = 0;
                int HNTInt_PreInt_RandomBuildingSort = -1;
                while (HNTFloat_XPos < 70)
                {
                    ArrayList HNTObject_TestBuildingArray = new ArrayList();
                    for (int i = 0; i < oj_BuildingList.Length; i++)
                    {
                        if (i != HNTInt_PreInt_RandomBuildingSort)
                        {
                            HNTObject_TestBuildingArray.Add(i);
                        }
                    }

                    //랜덤 건물
                    int HNTInt_RandomBuildingSort = (int)HNTObject_TestBuildingArray[Random.Range(0, HNTObject_TestBuildingArray.Count)];
                    HNTInt_PreInt_RandomBuildingSort = HNTInt_RandomBuildingSort;

                    GameObject HNTOnb_NewBuilding = (GameObject)Instantiate(oj_BuildingList[HNTInt_RandomBuildingSort], tf_Buildings);
                    HNTOnb_NewBuilding.transform.localPosition = new Vector3(HNTFloat_XPos + Params.fl_BuildingSizeList[HNTInt_RandomBuildingSort] / 2 + (gameSort == Params.GameSort.Versus ? Random.Range(3f, 5f) : 0), 0, 9.3f);
                    HNTFloat_XPos = HNTOnb_NewBuilding.transform.localPosition.x + Params.fl_BuildingSizeList[HNTInt_RandomBuildingSort] / 2 - 1;
                    HNTOnb_NewBuilding.transform.GetComponent<SpriteRenderer>().sortingOrder = -HNTInt_OrderInLayer;
                    HNTInt_OrderInLayer++;
                }

                for (int i = 0; i < stageData.it_MapCount + 1; i++)
                {
                    GameObject HNTNob_NewGround = (GameObject)Instantiate(oj_BossSideWalk, tf_BossGrounds);
                    HNTNob_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
                }

                HNTFloat_XPos = -10;
                HNTInt_OrderInLayer = 0;
                HNTInt_PreInt_RandomBuildingSort = -1;
                while (HNTFloat_XPos < 20 * (it_BossHP + 0.5f))
                {
                    ArrayList HNTObject_TestBuildingArray = new ArrayList();
                    for (int i = 0; i < oj_BossBuildingList.Length; i++)
                    {
                        if (i != HNTInt_PreInt_RandomBuildingSort)
                        {
                            HNTObject_TestBuildingArray.Add(i);
                        }
                    }

                    //랜덤 건물
                    int HNTInt_RandomBuildingSort = (int)HNTObject_TestBuildingArray[Random.Range(0, HNTObject_TestBuildingArray.Count)];
                    HNTInt_PreInt_RandomBuildingSort = HNTInt_RandomBuildingSort;
                    float HNTFloat_RandomSpace = Random.Range(2, 4);

                    GameObject HNTOnb_NewBuilding = (GameObject)Instantiate(oj_BossBuildingList[HNTInt_RandomBuildingSort], tf_BossBuildings);
                    HNTOnb_NewBuilding.transform.localPosition = new Vector3(HNTFloat_XPos + Params.fl_BossBuildingSizeList[HNTInt_RandomBuildingSort] + HNTFloat_RandomSpace, 0, 9.3f);
                    HNTFloat_XPos = HNTFloat_XPos + HNTOnb_NewBuilding.transform.localScale.x + Params.fl_BossBuildingSizeList[HNTInt_RandomBuildingSort] + HNTFloat_RandomSpace;
                    HNTOnb_NewBuilding.transform.GetComponent<SpriteRenderer>().sortingOrder = -HNTInt_OrderInLayer;
                    HNTInt_OrderInLayer++;
                }
            }
            else
            {
                if (weatherSort == Params.WeatherSort.Rain)
                {
                    go_Rain.SetActive(true);
                    StartCoroutine("RainCircleControl");
                }

                int HNTInt_ConstructionPos = en_StageList[it_CurrentStage] == Params.Stage.FallingRock ? -1 : Random.Range(1, stageData.it_MapCount);     //버스 정류장 또는 자동 판매기 위치 int로 정하기
                int HNTInt_ConstructionCount = stageData.it_ConstructionCount;
                int HNTInt_CatCount = stageData.it_CatCount;

                //몬스터 미리 설정
                if (gameSort == Params.GameSort.Versus)      //대전 모드
                {
                    for (int i = 0; i < stageData.it_MapCount + 1; i++)
                    {
                        GameObject HNTNob_NewMonsterGroup = (GameObject)Instantiate(oj_MonsterGroup, tf_MonsterGroups);
                        HNTNob_NewMonsterGroup.GetComponent<Animator>().SetTrigger(Random.Range(0, 3) + "");
                        HNTNob_NewMonsterGroup.transform.localPosition = new Vector3(i * 15, 0, 9);
                    }
                }
                else if (gameSort == Params.GameSort.MainStory || gameSort == Params.GameSort.Boss)   //모험 또는 보스전
                {
                    //지하철 입출구
                    if (it_CurrentStage > 0 && en_StageList[it_CurrentStage - 1] == Params.Stage.SubWay)
                    {
                        GameObject HNTNob_NewObstacle = (GameObject)Instantiate(oj_SubwayOut, tf_Buildings);
                        HNTNob_NewObstacle.transform.localPosition = new Vector3(-2.4f, HNTNob_NewObstacle.transform.localPosition.y, HNTNob_NewObstacle.transform.localPosition.z);
                    }

                    if (it_CurrentStage == 2 || it_UserTutorialWatch == 1)
                    {
                        GameObject HNTNob_NewObstacle = (GameObject)Instantiate(oj_BBCompanyIn, tf_Buildings);
                        HNTNob_NewObstacle.transform.localPosition = new Vector3(stageData.it_MapCount * 20 + 1.2f, HNTNob_NewObstacle.transform.localPosition.y, HNTNob_NewObstacle.transform.localPosition.z);
                    }
                    else if (it_CurrentStage < en_StageList.Length - 1 && en_StageList[it_CurrentStage + 1] == Params.Stage.SubWay)
                    {
                        GameObject HNTNob_NewObstacle = (GameObject)Instantiate(oj_SubwayIn, tf_Buildings);
                        HNTNob_NewObstacle.transform.localPosition = new Vector3(stageData.it_MapCount * 20 + 2, HNTNob_NewObstacle.transform.localPosition.y, HNTNob_NewObstacle.transform.localPosition.z);
                    }
                    //떨어지는 맵에서는 버스 정류장, 자동 판매기, 공사장 x
                    if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
                    {
                        HNTInt_ConstructionPos = stageData.it_MapCount;
                        HNTInt_ConstructionCount = 0;
                        HNTInt_CatCount = 0;
                    }
                }

                //자동 판매기, 버스 정류장 만들 위치 구하기
                ArrayList HNTArray_ConstructionPos = new ArrayList();
                if (HNTInt_ConstructionCount > 0)
                {
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 ||
                       saveData.getUserDevilkingData().it_UserDevilkingRank > 3 ||
                       (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 200))
                    {
                        for (int i = 0; i < HNTInt_ConstructionCount; i++)
                        {
                            float HNTFloat_Section = Random.Range((float)(i + 1) / (HNTInt_ConstructionCount + 1), (float)(i + 2) / (HNTInt_ConstructionCount + 1));
                            //버스 정류장 또는 자동 판매기 포지션 정하기
                            float HNTFloat_ObstacleXPos = HNTFloat_Section < ((float)HNTInt_ConstructionPos - 1) / (stageData.it_MapCount - 3) ?
                                (stageData.it_MapCount - 3) * 20 * HNTFloat_Section : (stageData.it_MapCount - 3) * 20 * HNTFloat_Section + 40;

                            if (areaSort == Params.AreaSort.Normal || (areaSort != Params.AreaSort.Normal && (HNTFloat_ObstacleXPos < fl_AreaPos || HNTFloat_ObstacleXPos > fl_AreaPos + 40)))
                            {
                                GameObject HNTNob_NewObstacle = (GameObject)Instantiate(oj_ConstructionObstacle, tf_Obstacles);
                                HNTNob_NewObstacle.transform.localPosition = new Vector3(HNTFloat_ObstacleXPos, 0.01f, Params.fl_ConstructionObstacleZPosList[Random.Range(0, 3)]);
                                HNTArray_ConstructionPos.Add(HNTFloat_ObstacleXPos);

                                if (tf_FirstConstructionObstacle == null)
                                {
                                    tf_FirstConstructionObstacle = HNTNob_NewObstacle.transform;
                                }
                            }
                        }
                    }
                }

                //고양이 만들 위치 구하기
                if (HNTInt_CatCount > 0)
                {
                    if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 ||
                        saveData.getUserDevilkingData().it_UserDevilkingRank > 3 ||
                        (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 400))
                    {
                        for (int i = 0; i < HNTInt_CatCount; i++)
                        {
                            float HNTFloat_Section = Random.Range((float)(i + 1) / (HNTInt_CatCount + 1), (float)(i + 2) / (HNTInt_CatCount + 1));
                            //버스 정류장 또는 자동 판매기 포지션 정하기
                            float HNTFloat_ObstacleXPos = HNTFloat_Section < ((float)HNTInt_ConstructionPos - 1) / (stageData.it_MapCount - 3) ?
                                (stageData.it_MapCount - 3) * 20 * HNTFloat_Section : (stageData.it_MapCount - 3) * 20 * HNTFloat_Section + 40;

                            if (areaSort == Params.AreaSort.Normal || (areaSort != Params.AreaSort.Normal && (HNTFloat_ObstacleXPos < fl_AreaPos || HNTFloat_ObstacleXPos > fl_AreaPos + 40)))
                            {
                                GameObject HNTNob_NewObstacle = (GameObject)Instantiate(oj_CatObstacle, tf_Obstacles);
                                HNTNob_NewObstacle.transform.GetChild(0).GetComponent<CatObstacleControl>().setData(HNTFloat_ObstacleXPos);

                                if (tf_FirstCat == null)
                                {
                                    tf_FirstCat = HNTNob_NewObstacle.transform;
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < stageData.it_MapCount + 1; i++)
                {
                    GameObject HNTNob_NewGround;
                    if (i == HNTInt_ConstructionPos)    //버스 정류장, 고양이 자동 판매기 위치에 횡단 보도
                    {
                        if (it_CurrentStage == 4)
                        {
                            HNTNob_NewGround = (GameObject)Instantiate(oj_CrossWalkNight, tf_Grounds);
                        }
                        else
                        {
                            HNTNob_NewGround = (GameObject)Instantiate(oj_CrossWalk, tf_Grounds);
                        }
                    }
                    else
                    {
                        if (it_CurrentStage == 4)
                        {
                            HNTNob_NewGround = (GameObject)Instantiate(oj_SideWalkNight, tf_Grounds);       //그외 인도는 보도블록
                        }
                        else if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
                        {
                            HNTNob_NewGround = (GameObject)Instantiate(oj_SideWalk2, tf_Grounds);    //특별한 맵
                        }
                        else
                        {
                            HNTNob_NewGround = (GameObject)Instantiate(oj_SideWalk, tf_Grounds);    //그외 인도는 보도블록
                        }
                    }
                    HNTNob_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
                }

                float HNTFloat_XPos = -10;
                int HNTInt_OrderInLayer = 0;
                int HNTInt_PreInt_RandomBuildingSort = -1;
                int HNTInt_ConstructionIndex = 0;

                if (it_CurrentStage == 4)
                {
                    oj_BuildingList = new Object[Params.st_PVEBuildingPathList.Length];
                    for (int i = 0; i < oj_BuildingList.Length; i++)
                    {
                        oj_BuildingList[i] = Resources.Load(Params.st_PVEBuildingPathList[i]);
                    }
                }

                while (HNTFloat_XPos < 20 * (stageData.it_MapCount + 0.5f))
                {
                    ArrayList HNTObject_TestBuildingArray = new ArrayList();
                    for (int i = 0; i < oj_BuildingList.Length; i++)
                    {
                        if (i != HNTInt_PreInt_RandomBuildingSort)
                        {
                            HNTObject_TestBuildingArray.Add(i);
                        }
                    }

                    //랜덤 건물
                    int HNTInt_RandomBuildingSort = (int)HNTObject_TestBuildingArray[Random.Range(0, HNTObject_TestBuildingArray.Count)];

                    if (HNTFloat_XPos + Params.fl_BuildingSizeList[HNTInt_RandomBuildingSort] > 20 * ((float)HNTInt_ConstructionPos - 0.5f) &&
                         HNTFloat_XPos < 20 * ((float)HNTInt_ConstructionPos + 0.5f))
                    {
                        bool HNTBool_ItCanSpace = false;
                        for (int i = 0; i < Params.fl_BuildingSizeList.Length; i++)
                        {
                            if (HNTFloat_XPos + Params.fl_BuildingSizeList[i] + (gameSort == Params.GameSort.Versus ? 5 : 0) <= 20 * ((float)HNTInt_ConstructionPos - 0.5f) &&
                                 HNTInt_RandomBuildingSort != i)
                            {
                                HNTBool_ItCanSpace = true;
                                HNTInt_RandomBuildingSort = i;

                                break;
                            }
                        }

                        if (!HNTBool_ItCanSpace)
                        {
                            HNTFloat_XPos = 20 * ((float)HNTInt_ConstructionPos + 0.5f);
                        }
                    }
                    HNTInt_PreInt_RandomBuildingSort = HNTInt_RandomBuildingSort;

                    GameObject HNTOnb_NewBuilding = (GameObject)Instantiate(oj_BuildingList[HNTInt_RandomBuildingSort], tf_Buildings);
                    HNTOnb_NewBuilding.transform.localPosition = new Vector3(HNTFloat_XPos + Params.fl_BuildingSizeList[HNTInt_RandomBuildingSort] / 2 + (gameSort == Params.GameSort.Versus ? Random.Range(3f, 5f) : 0), 0, 9.3f);
                    HNTFloat_XPos = HNTOnb_NewBuilding.transform.localPosition.x + Params.fl_BuildingSizeList[HNTInt_RandomBuildingSort] / 2 - 1;
                    HNTOnb_NewBuilding.transform.GetComponent<SpriteRenderer>().sortingOrder = -HNTInt_OrderInLayer;
                    HNTInt_OrderInLayer++;

                    //버스 정류장 또는 자동 판매기
                    if (HNTInt_ConstructionCount > 0 && HNTInt_ConstructionIndex < HNTArray_ConstructionPos.Count)
                    {
                        if ((float)HNTArray_ConstructionPos[HNTInt_ConstructionIndex] >= HNTFloat_XPos &&
                            (float)HNTArray_ConstructionPos[HNTInt_ConstructionIndex] <= HNTFloat_XPos + 14.9f)
                        {
                            GameObject HNTNob_NewConstruction = (GameObject)Instantiate(oj_Construction, tf_Buildings);
                            HNTNob_NewConstruction.transform.localPosition = new Vector3(HNTFloat_XPos + 7.45f + (gameSort == Params.GameSort.Versus ? Random.Range(2f, 5f) : 0), 0, 9.3f);
                            HNTFloat_XPos = HNTNob_NewConstruction.transform.localPosition.x + 7.45f - 1;
                            HNTNob_NewConstruction.transform.GetComponent<SpriteRenderer>().sortingOrder = -HNTInt_OrderInLayer;
                            HNTInt_OrderInLayer++;
                            HNTInt_ConstructionIndex++;
                        }
                    }
                }
            }

            if (bl_Night)
            {
                SunLight.gameObject.SetActive(false);
                for (float i = -6; i < 20 * (stageData.it_MapCount + 0.5f); i += 10)
                {
                    GameObject HNTNob_NewLight = (GameObject)Instantiate(oj_SpotLight, tf_NightLight);
                    HNTNob_NewLight.transform.localPosition = new Vector3(i, 5, 8);
                }
            }
            else
            {
                SunLight.gameObject.SetActive(true);
            }

            fl_CameraFinishXPos = stageData.it_MapCount * 20 - 3.5f;
        }
        else if (en_StageList[it_CurrentStage] == Params.Stage.SubWay)
        {
            if (weatherSort == Params.WeatherSort.Rain)
            {
                go_Rain.SetActive(false);
                StopCoroutine("RainCircleControl");
            }

            //개찰구
            GameObject HNTNob_NewObstacle = (GameObject)Instantiate(oj_TicketBarrier);
            HNTNob_NewObstacle.transform.SetParent(tf_Buildings);
            HNTNob_NewObstacle.transform.localPosition = new Vector3(stageData.it_MapCount * 20 + 2.5f, HNTNob_NewObstacle.transform.localPosition.y, HNTNob_NewObstacle.transform.localPosition.z);

            for (int i = 0; i < stageData.it_MapCount + 1; i++)
            {
                GameObject HNTNob_NewGround = (GameObject)Instantiate(oj_SubwayWalk, tf_Grounds);
                HNTNob_NewGround.transform.localPosition = new Vector3(i * 20, 0, 7.3f);
            }

            for (int i = 1; i < stageData.it_MapCount * 2; i++)
            {
                GameObject HNTNob_NewGround = (GameObject)Instantiate(oj_Column, tf_Obstacles);
                int HNTInt_RandomBackGround = Random.Range(0, 3);
                HNTNob_NewGround.transform.localPosition = new Vector3(i * 17, 0, Params.fl_ZPosList[HNTInt_RandomBackGround] - 0.3f);
                HNTNob_NewGround.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + HNTInt_RandomBackGround;
                HNTNob_NewGround.GetComponent<SpriteRenderer>().sortingOrder = 500;
            }

            fl_CameraFinishXPos = stageData.it_MapCount * 20 - 3.5f;
        }

        if (bl_Start)      //스테이지 클리어 후 시작 화면
        {
            if (fl_NextMonholeXPos != 0)
            {
                GameObject HNTNob_NewManhole = (GameObject)Instantiate(oj_Manhole, tf_Items);
                HNTNob_NewManhole.GetComponent<ManholeControl>().setData(fl_NextMonholeXPos - (it_CurrentStage * stageData.it_MapCount * 20), Random.Range(0, Params.fl_ZPosList.Length));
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

        if (go_Loading.activeSelf)
        {
            go_Loading.SetActive(false);
        }
    }

    public void Tutorial1()
    {
        if (pc_Before != null)      //호프집 직원 : 차단 버튼 알려주기
        {
            if (pc_Before.transform.localPosition.x - userControl.transform.localPosition.x < 8 && it_UserTutorialSort == 2)
            {
                bl_Run = false;

                GameObject HNTNob_NewDialog = (GameObject)Instantiate(oj_Dialog);
                HNTNob_NewDialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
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
            if (mc_Before.transform.localPosition.x - userControl.transform.localPosition.x < 8 && it_UserTutorialSort == 4)
            {
                bl_Run = false;

                GameObject HNTNob_NewDialog = (GameObject)Instantiate(oj_Dialog);
                HNTNob_NewDialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
                {
                    //튜토리얼
                    tf_Block.gameObject.SetActive(true);
                    go_BlockButton.SetActive(false);
                    tf_Block.SetAsLastSibling();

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
            if (mc_Before.transform.localPosition.x < userControl.transform.localPosition.x && it_UserTutorialSort == 5)
            {
                GameObject HNTNob_NewMonster = (GameObject)Instantiate(oj_MonsterList[0], tf_Characters);
                HNTNob_NewMonster.GetComponent<MonsterControl>().setData(Params.MonsterSort.Hentai, 1,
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
                HNTNob_NewMonster.GetComponent<MonsterControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                mc_Before = HNTNob_NewMonster.GetComponent<MonsterControl>();
                return;
            }
        }

        if (pc_Before != null)      //특별 능력 사용
        {
            if (pc_Before.transform.localPosition.x - userControl.transform.localPosition.x < 3 && it_UserTutorialSort == 6)
            {
                bl_Run = false;

                GameObject HNTNob_NewDialog = (GameObject)Instantiate(oj_Dialog);
                HNTNob_NewDialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.State1, true, it_UserTutorialSort, () =>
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

            bl_Run = true;
            userControl.Run();
            GameObject HNTNob_NewPerson = (GameObject)Instantiate(oj_PeapleList[Random.Range(0, oj_PeapleList.Length)], tf_Characters);
            HNTNob_NewPerson.GetComponent<PeopleControl>().setData(Params.PeopleSort.People, 1, weatherSort, en_StageList[it_CurrentStage],
                (int it_AddFever) =>
                {
                    AddFever(2);

                    Tutorial1Monster();
                },
                () =>
                {
                    AddCombo(2);
                });
            HNTNob_NewPerson.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

            pc_Before = HNTNob_NewPerson.GetComponent<PeopleControl>();

            it_UserTutorialSort++;
        }
    }
}
