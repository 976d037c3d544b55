/*
 * Spawns the level's content ahead of the player and removes it behind. The content is rock walls,
 * manholes, bonus coins, falling rocks, pedestrians, bulldozers, animals, monsters, bicycles and
 * looping traffic. Each Make method compares userControl's x with a stored next-spawn coordinate
 * or with the last object it spawned, instantiates prefabs under a parent transform when the
 * player is close enough, then advances that marker, so the methods are meant to be called
 * repeatedly. Bonus manholes record their lanes in al_BonusMoneyList, which MakeMoney reads
 * through it_BonusManholeIndex to lay coin arcs over them. pc_Before, the last pedestrian, also
 * steers manhole and bicycle placement, and CheckObstacle pauses the run for one-time dialogs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;
using System;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

public partial class GoToWorkManager : MonoBehaviour
{
    #region Method
    /// <summary>
    /// Culls old entries from al_AngelObstacleList, then, while the next group marker
    /// fl_AngelObstaclePos is near, adds one randomly chosen group in the three lanes and moves the
    /// marker past it.
    /// </summary>
    public void MakeAngelObstacle()
    {
        // Walks backwards so RemoveAt does not shift entries still to be visited; the condition i
        // > 0 leaves entry 0 out of the sweep.
        for (int i = al_AngelObstacleList.Count - 1; i > 0; i--)
        {
            GameObject go_Temp = (GameObject)al_AngelObstacleList[i];

            if (go_Temp != null)
            {
                // Anything more than 20 units behind the player is dropped from the list and
                // destroyed; continue skips the null check below for it.
                if (go_Temp.transform.localPosition.x < userControl.transform.localPosition.x - 20)
                {
                    al_AngelObstacleList.RemoveAt(i);
                    Destroy(go_Temp);
                    continue;
                }
            }

            // Unity's overloaded == treats already destroyed objects as null, so such stale
            // references are only removed from the list, not destroyed again.
            if (go_Temp == null)
            {
                al_AngelObstacleList.RemoveAt(i);
            }
        }

        // A group is added only once the marker is less than 10 units ahead of the player, so one
        // call adds at most one group.
        if (fl_AngelObstaclePos < userControl.transform.localPosition.x + 10)
        {
            // Each map counts as 20 units; with it_MapCount 5, no new groups are made after the
            // player passes x = 80.
            if(userControl.transform.localPosition.x < stageData.it_MapCount * 20 - 20)
            {
                // Random.Range with ints excludes its max, so temp runs from -1 to (number of enum
                // names - 3); with five names that is -1..2.
                int temp = UnityEngine.Random.Range(-1, System.Enum.GetNames(typeof(Params.AngelObstacleSort)).Length - 2);

                // A draw of -1 is folded into Normal, which gives Normal two of the possible
                // draws.
                Params.AngelObstacleSort en_TempAngelObstacleSort = temp < 0 ? Params.AngelObstacleSort.Normal : (Params.AngelObstacleSort)temp;

                // it_Difficulty / 3 is integer division, so the factor drops by 0.1 every three
                // levels: with max speed 10 and difficulty 7, 7 / 3 = 2 and the gap is 10 × 0.5 =
                // 5.
                float fl_ObstacleGap = userControl.getMaxSpeed() * (0.7f - stageData.it_Difficulty / 3 * 0.1f);

                // Floor of 0.2 × max speed; it takes over from difficulty 18 onward, where the
                // factor would fall below 0.2.
                if (fl_ObstacleGap < userControl.getMaxSpeed() * 0.2f)
                {
                    fl_ObstacleGap = userControl.getMaxSpeed() * 0.2f;
                }

                // The marker moves first, so the new group sits at the advanced position; the
                // Fever and Skill cases spawn nothing but still use up this gap.
                fl_AngelObstaclePos += fl_ObstacleGap;

                int it_ManholeSort = 0;

                switch (en_TempAngelObstacleSort)
                {
                    case Params.AngelObstacleSort.Normal:

                        // Here it_ManholeSort picks the lane left free; rocks fill the other two.
                        it_ManholeSort = UnityEngine.Random.Range(0, 3);

                        for(int i = 0; i < 3; i++)
                        {
                            if(i != it_ManholeSort)
                            {
                                GameObject go_Temp = Instantiate(oj_Rock, tf_Obstacles) as GameObject;

                                // fl_ZPosList[i] gives lane i's depth, and the sorting layer
                                // "Line" + i keeps the draw order in line with it.
                                go_Temp.transform.localPosition = new Vector3(fl_AngelObstaclePos, 0, Params.fl_ZPosList[i]);

                                go_Temp.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + i;

                                al_AngelObstacleList.Add(go_Temp);
                            }
                        }
                        break;

                    // A manhole in a random lane, then two rock walls across all three lanes. With
                    // max speed 10, the walls are at +7.5 and +15, and the marker then moves a
                    // further 22.5.
                    case Params.AngelObstacleSort.Manhole:

                        it_ManholeSort = UnityEngine.Random.Range(0, 3);

                        GameObject go_ManholeTemp = Instantiate(oj_Manhole, tf_Obstacles) as GameObject;

                        // setData receives the x position and lane, and ManholeControl places
                        // itself.
                        go_ManholeTemp.GetComponent<ManholeControl>().setData(fl_AngelObstaclePos, it_ManholeSort);

                        al_AngelObstacleList.Add(go_ManholeTemp);

                        for (int i = 0; i < 3; i++)
                        {
                            GameObject go_Temp = Instantiate(oj_Rock, tf_Obstacles) as GameObject;

                            go_Temp.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.5f * userControl.getMaxSpeed() * 1.5f, 0, Params.fl_ZPosList[i]);

                            go_Temp.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + i;

                            al_AngelObstacleList.Add(go_Temp);


                            go_Temp = Instantiate(oj_Rock, tf_Obstacles) as GameObject;

                            go_Temp.transform.localPosition = new Vector3(fl_AngelObstaclePos + 1 * userControl.getMaxSpeed() * 1.5f, 0, Params.fl_ZPosList[i]);

                            go_Temp.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + i;

                            al_AngelObstacleList.Add(go_Temp);
                        }

                        // 1.5 × 1.5 = 2.25 × max speed, which puts the next group's gap beyond the
                        // second wall.
                        fl_AngelObstaclePos += 1.5f * userControl.getMaxSpeed() * 1.5f;

                        break;

                    // A colleague in a random lane, followed by three rock walls. The colleague's
                    // skill callback is routed to SkillEffect.
                    case Params.AngelObstacleSort.MiniFever:

                        it_ManholeSort = UnityEngine.Random.Range(0, 3);


                        // The colleague goes under tf_Colleagues rather than tf_Obstacles, but is
                        // still tracked in al_AngelObstacleList so it is culled like the rocks.
                        GameObject go_ColleagueTemp = Instantiate(oj_Colleague, tf_Colleagues) as GameObject;

                        go_ColleagueTemp.GetComponent<ColleagueControl>().setData(Params.UserSort.Devilking, fl_AngelObstaclePos, it_ManholeSort, new ColleagueControl.OnSkillEffect((it_SkillIdx, it_EffectState) => {
                            SkillEffect(it_SkillIdx, it_EffectState);
                        }));

                        al_AngelObstacleList.Add(go_ColleagueTemp);


                        for (int i = 0; i < 3; i++)
                        {
                            GameObject go_Temp = Instantiate(oj_Rock, tf_Obstacles) as GameObject;

                            // The walls sit at 0.5, 0.75 and 1.0 × max speed ahead (0.2, 0.3 and
                            // 0.4 × 2.5). With speed 10 that is +5, +7.5 and +10.
                            go_Temp.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.2f * userControl.getMaxSpeed() * 2.5f, 0, Params.fl_ZPosList[i]);

                            go_Temp.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + i;

                            al_AngelObstacleList.Add(go_Temp);


                            go_Temp = Instantiate(oj_Rock, tf_Obstacles) as GameObject;

                            go_Temp.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.3f * userControl.getMaxSpeed() * 2.5f, 0, Params.fl_ZPosList[i]);

                            go_Temp.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + i;

                            al_AngelObstacleList.Add(go_Temp);

                            go_Temp = Instantiate(oj_Rock, tf_Obstacles) as GameObject;

                            go_Temp.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.4f * userControl.getMaxSpeed() * 2.5f, 0, Params.fl_ZPosList[i]);

                            go_Temp.GetComponent<SpriteRenderer>().sortingLayerName = "Line" + i;

                            al_AngelObstacleList.Add(go_Temp);
                        }

                        // Moves the marker 1.25 × max speed, 12.5 at speed 10, just past the last
                        // wall.
                        fl_AngelObstaclePos += 0.5f * userControl.getMaxSpeed() * 2.5f;

                        break;

                    case Params.AngelObstacleSort.Fever:
                        break;

                    case Params.AngelObstacleSort.Skill:
						break;
                }
            }

        }

    }

    /// <summary>
    /// Two modes. In bonus mode it lays manholes at a fixed spacing and records their lanes.
    /// Otherwise it places one manhole at a time at a run-wide position that depends on weather,
    /// game sort and the last pedestrian.
    /// </summary>
    public void MakeManhole()
    {
        if (bl_Bonus)
        {
            // 2.5 × 1.5 × 1.3 × 1.5 = 7.3125 × max speed, for example 73.125 at speed 10.
            // MakeMoney recomputes the same value, and the two must stay equal.
            float fl_BonusManholeGap = userControl.getMaxSpeed() * 2.5f * 1.5f * 1.3f * 1.5f;

            // Zero means unset, so the first bonus manhole lands at 0.3 gaps; every later one is a
            // whole gap further, at (k + 0.3) × gap.
            if (fl_NextBonusManholeXPos == 0)
            {
                fl_NextBonusManholeXPos = fl_BonusManholeGap * 0.3f;
            }

            // Manholes are created once the player is within two gaps of the next spot, one per
            // call.
            if (userControl.getXPos() >= fl_NextBonusManholeXPos - fl_BonusManholeGap * 2)
            {
                GameObject go_BonusManhole = Instantiate(oj_BonusManhole, tf_BonusItems) as GameObject;

                int it_TempSort = UnityEngine.Random.Range(0, 3);

                // The lane of the k-th bonus manhole is stored at index k; MakeMoney depends on
                // this order.
                al_BonusMoneyList.Add(it_TempSort);

                go_BonusManhole.GetComponent<ManholeControl>().setData(fl_NextBonusManholeXPos, it_TempSort);

                fl_NextBonusManholeXPos += fl_BonusManholeGap;
            }
        }
        else
        {
            // Outside Boss mode, the player's x is turned into a run-wide distance by adding stage
            // × it_MapCount × 20. A manhole is made once that distance is within 10 units of the
            // next manhole position.
            if (userControl.getXPos() + (gameSort == Params.GameSort.Boss ? 0 : it_CurrentStage * stageData.it_MapCount * 20) + 10 > (fl_NextMonholeXPos))
            {
                GameObject go_Manhole = Instantiate(oj_Manhole, tf_Items) as GameObject;

                if (weatherSort == Params.WeatherSort.Rain)
                {
                    // Only stage 1 of a Boss game skips the rain handling and falls to the spacing
                    // rules in the else.
                    if(!(gameSort == Params.GameSort.Boss) || it_CurrentStage != 1)
					{
                        // In rain, one manhole in three is Dry and the rest are Splash.
                        go_Manhole.GetComponent<ManholeControl>().setManholeSort(UnityEngine.Random.Range(0, 3) == 0 ? ManholeControl.ManholeSort.Dry : ManholeControl.ManholeSort.Splash);

                        if (pc_Before != null)
                        {
                            // Keeps the old target so the loop can tell when the new one is at
                            // least 10 units further.
                            float fl_TempNextXPos = fl_NextMonholeXPos;

                            float fl_TempPersonXPos = pc_Before.transform.localPosition.x;

                            // The difference starts at 0, so the loop runs at least once. Each
                            // pass aims at a point half a pedestrian gap before the next
                            // pedestrian slot, scales that distance by s / (2.2 + s), and moves
                            // one gap further each time.
                            while (fl_NextMonholeXPos - fl_TempNextXPos < 10)
                            {
                                fl_NextMonholeXPos = (fl_TempPersonXPos - userControl.transform.localPosition.x - stageData.fl_PeopleGap / 2) * userControl.getMaxSpeed() / (2.2f + userControl.getMaxSpeed()) + userControl.getXPos();

                                fl_TempPersonXPos += stageData.fl_PeopleGap;
                            }
                        }
                        else
                        {
                            // With no pedestrian yet, the next manhole is simply 10 units further.
                            fl_NextMonholeXPos += 10;
                        }
                    }
                    else
                    {
						// Versus uses a fixed 130-unit spacing and Normal or Boss a random 70 to
						// 200. Any other game sort leaves the position unchanged.
						if (gameSort == Params.GameSort.Versus)
						{
                            fl_NextMonholeXPos += 130;
						}
						else if(gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss)
						{
                            fl_NextMonholeXPos += UnityEngine.Random.Range(70f, 200f);
						}
                    }
                }
				else
				{
                    if (gameSort == Params.GameSort.Versus)
                    {
                        fl_NextMonholeXPos += 130;
                    }
                    else if (gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss)
                    {
                        fl_NextMonholeXPos += UnityEngine.Random.Range(70f, 200f);
                    }
				}

                // The manhole is placed at the newly advanced target. The same stage offset is
                // subtracted back to give a stage-local x, and the lane is random.
                go_Manhole.GetComponent<ManholeControl>().setData(fl_NextMonholeXPos - (gameSort == Params.GameSort.Boss ? 0 : it_CurrentStage * stageData.it_MapCount * 20), UnityEngine.Random.Range(0, 3));
            }
        }
    }

    /// <summary>
    /// Puts a coin every 3 units during the bonus run. Coins inside a manhole's arc window follow a
    /// parabola, with an extra ground coin beside them.
    /// </summary>
    public void MakeMoney()
    {
        float fl_BonusManholeGap = userControl.getMaxSpeed() * 2.5f * 1.5f * 1.3f * 1.5f;

        // Zero means unset, so the first coin is at x = 3.
        if (fl_NextMoneyXPos == 0)
        {
            fl_NextMoneyXPos = 3;
        }

        // Coins are created as soon as the player is within 10 units of the next coin spot, one
        // step per call.
        if (userControl.getXPos() >= fl_NextMoneyXPos - 10)
        {
            GameObject go_Money = Instantiate(oj_Money, tf_BonusItems) as GameObject;

            int it_TempSort = 0;
            float fl_TempYPos = 0;

            // Before any bonus manhole exists, coins sit on the ground in random lanes.
            if (al_BonusMoneyList.Count == 0)
            {
                it_TempSort = UnityEngine.Random.Range(0, 3);

                go_Money.GetComponent<MoneyControl>().setData(0, fl_NextMoneyXPos, fl_TempYPos, it_TempSort);
            }
            else if (fl_NextMoneyXPos < (it_BonusManholeIndex + 1.3f) * fl_BonusManholeGap && fl_NextMoneyXPos > (it_BonusManholeIndex + 0.3f) * fl_BonusManholeGap)
            {
                // The window runs from manhole k at (k + 0.3) × gap to one gap later. fl_Temp
                // turns the distance past the manhole into time at a horizontal speed of 3.75 ×
                // max speed: with speed 10, a coin 37.5 units past the manhole gets t = 1 and
                // height v.y - 10.
                float fl_Temp = (fl_NextMoneyXPos - (it_BonusManholeIndex + 0.3f) * fl_BonusManholeGap) / (userControl.getMaxSpeed() * 2.5f * 1.5f);

                fl_TempYPos = Params.v2_ManholeSpeed.y * fl_Temp + -10 * fl_Temp * fl_Temp;

                // Points past the landing spot would come out below the ground, so they are held
                // at 0.
                if (fl_TempYPos <= 0)
                {
                    fl_TempYPos = 0;
                }

                // An arc coin uses the lane of the manhole it is flying over.
                it_TempSort = (int)al_BonusMoneyList[it_BonusManholeIndex];

                go_Money.GetComponent<MoneyControl>().setData(0, fl_NextMoneyXPos, fl_TempYPos, it_TempSort);


                // A second coin is made at the same x, on the ground in a random lane.
                go_Money = Instantiate(oj_Money, tf_BonusItems) as GameObject;


                fl_TempYPos = 0;

                it_TempSort = UnityEngine.Random.Range(0, 3);

                go_Money.GetComponent<MoneyControl>().setData(0, fl_NextMoneyXPos, fl_TempYPos, it_TempSort);
            }
            else if (fl_NextMoneyXPos > (it_BonusManholeIndex + 1.3f) * fl_BonusManholeGap)
            {
                // Beyond the current window the index moves to the next manhole. That needs
                // MakeManhole to have already added its lane to al_BonusMoneyList.
                it_BonusManholeIndex++;

                it_TempSort = (int)al_BonusMoneyList[it_BonusManholeIndex];

                go_Money.GetComponent<MoneyControl>().setData(0, fl_NextMoneyXPos, fl_TempYPos, it_TempSort);
            }
            else
            {
                // Before the window, and on its exact edges, coins stay on the ground in the
                // current manhole's lane.
                it_TempSort = (int)al_BonusMoneyList[it_BonusManholeIndex];

                go_Money.GetComponent<MoneyControl>().setData(0, fl_NextMoneyXPos, fl_TempYPos, it_TempSort);
            }

            fl_NextMoneyXPos += 3;
        }
    }

    /// <summary>
    /// Only on FallingRock stages. Every 0.25 s of fixed time, it drops a row of three rocks, one
    /// per lane, 1.05 × max speed × 0.25 further along, for example 2.625 units at speed 10.
    /// </summary>
    public void MakeFallingRock()
    {
        if (en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
        {
            // Once the rock front is more than 3 units ahead of the player, the rock-crash flag is
            // set and no new rows are made. The flag clears only after the player is more than 2
            // units past the front, so it does not flicker at one threshold.
            if (fl_BeforeRockPos - userControl.transform.localPosition.x > 3)
            {
                userControl.setRockCrash(true);
            }
            else if (userControl.isRockCrash())
            {
                if (userControl.transform.localPosition.x - fl_BeforeRockPos > 2)
                {
                    userControl.setRockCrash(false);
                }
            }
            else if (!userControl.isRockCrash() && Time.fixedTime - fl_BeforeRockTime > 0.25f)
            {
                fl_BeforeRockPos += userControl.getMaxSpeed() * 0.25f * 1.05f;

                GameObject go_FallingRockTemp = Instantiate(oj_FallingRock, tf_Obstacles) as GameObject;

                go_FallingRockTemp.GetComponent<FallingRockControl>().setData(fl_BeforeRockPos, 0);

                go_FallingRockTemp = Instantiate(oj_FallingRock, tf_Obstacles) as GameObject;

                go_FallingRockTemp.GetComponent<FallingRockControl>().setData(fl_BeforeRockPos, 1);

                go_FallingRockTemp = Instantiate(oj_FallingRock, tf_Obstacles) as GameObject;

                go_FallingRockTemp.GetComponent<FallingRockControl>().setData(fl_BeforeRockPos, 2);

                // Using fixed time keeps the 0.25 s spacing tied to the physics clock.
                fl_BeforeRockTime = Time.fixedTime;
            }
        }
    }

    /// <summary>
    /// Pedestrians are not used on Construction or Zoo stages or in the Hentai area, which have
    /// their own spawners.
    /// </summary>
    public void MakePeople()
    {
        if (en_StageList[it_CurrentStage] != Params.Stage.Construction && en_StageList[it_CurrentStage] != Params.Stage.Zoo && CurrentAreaSort != Params.AreaSort.Hentai)
        {
            // Spawns when there is no previous pedestrian, or when the player's x + 15 is more
            // than fl_PeopleGap past the last one. In RushHour the spacing is a fixed 6.5.
            if (pc_Before == null || (CurrentAreaSort != Params.AreaSort.RushHour && userControl.transform.localPosition.x + 15 - pc_Before.transform.localPosition.x > stageData.fl_PeopleGap) || (CurrentAreaSort == Params.AreaSort.RushHour && userControl.transform.localPosition.x + 15 - pc_Before.transform.localPosition.x > 6.5f))
            {
                // In Versus, nothing spawns near each 100-unit mark. With max speed 10 the limit
                // is 150 / 12.2 + 20 ≈ 32.3, so nothing spawns once x % 100 is above about 67.7.
                if (gameSort != Params.GameSort.Versus || Mathf.Abs(100 - userControl.transform.localPosition.x % 100) > 15 / (2.2f + userControl.getMaxSpeed()) * userControl.getMaxSpeed() + 20)
                {
                    int it_TempSort = 0;

                    if (CurrentAreaSort == Params.AreaSort.RushHour)
                    {
                        // RushHour always spawns pairs; otherwise Range(1, 3) gives a single
                        // person or a pair.
                        it_TempSort = 2;
                    }
                    else
                    {
                        it_TempSort = UnityEngine.Random.Range(1, 3);
                    }

                    if (it_TempSort == 1)
                    {
                        int it_TempPos = UnityEngine.Random.Range(0, 3);

                        GameObject go_Temp = Instantiate(oj_PeapleList[UnityEngine.Random.Range(0, oj_PeapleList.Length)], tf_Characters) as GameObject;

                        go_Temp.GetComponent<PeopleControl>().setData(gameSort == Params.GameSort.Versus ? Params.PeopleSort.Aladdin : Params.PeopleSort.Normal, it_TempPos, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                        go_Temp.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                        go_Temp.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                        pc_Before = go_Temp.GetComponent<PeopleControl>();
                    }
                    else if (it_TempSort == 2)
                    {
                        // The first person takes lane 0 or 1 and the second a higher lane, so the
                        // pair uses two different lanes and leaves one free. For example, first 1
                        // gives second 2.
                        int it_TempPos = UnityEngine.Random.Range(0, 2);

                        GameObject go_Temp = Instantiate(oj_PeapleList[UnityEngine.Random.Range(0, oj_PeapleList.Length)], tf_Characters) as GameObject;

                        go_Temp.GetComponent<PeopleControl>().setData(gameSort == Params.GameSort.Versus ? Params.PeopleSort.Aladdin : Params.PeopleSort.Normal, it_TempPos, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                        go_Temp.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                        go_Temp.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                        it_TempPos = UnityEngine.Random.Range(it_TempPos + 1, 3);

                        go_Temp = Instantiate(oj_PeapleList[UnityEngine.Random.Range(0, oj_PeapleList.Length)], tf_Characters) as GameObject;

                        go_Temp.GetComponent<PeopleControl>().setData(gameSort == Params.GameSort.Versus ? Params.PeopleSort.Aladdin : Params.PeopleSort.Normal, it_TempPos, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                        go_Temp.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                        go_Temp.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                        // pc_Before keeps only the last person spawned; the spacing check,
                        // MakeManhole and MakeBycircle all measure from it.
                        pc_Before = go_Temp.GetComponent<PeopleControl>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// On Construction stages, a bulldozer appears every 2 × fl_PeopleGap; Range(0, 2) limits it to
    /// lane 0 or 1.
    /// </summary>
    public void MakeBulldozer()
    {
        if (en_StageList[it_CurrentStage] == Params.Stage.Construction)
        {
            if (pc_Bulldozer == null || userControl.transform.localPosition.x + 15 - pc_Bulldozer.transform.localPosition.x > stageData.fl_PeopleGap * 2)
            {
                int it_TempSort = UnityEngine.Random.Range(0, 2);

                GameObject go_Temp = Instantiate(oj_Bulldozer, tf_Characters) as GameObject;

                go_Temp.GetComponent<PeopleControl>().setData(Params.PeopleSort.Bulldozer, it_TempSort, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                go_Temp.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                go_Temp.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                pc_Bulldozer = go_Temp.GetComponent<PeopleControl>();
            }
        }
    }

    /// <summary>
    /// On Zoo stages outside the Hentai area, animals are spawned at a spacing of 1.5 ×
    /// fl_PeopleGap, either singly or as a pair of corgis.
    /// </summary>
    public void MakeAnimal()
    {
        if (en_StageList[it_CurrentStage] == Params.Stage.Zoo && CurrentAreaSort != Params.AreaSort.Hentai)
        {
            if (pc_Animal == null || userControl.transform.localPosition.x + 15 - pc_Animal.transform.localPosition.x > stageData.fl_PeopleGap * 1.5f)
            {

                int it_TempPos = 0;

                int it_TempSort = 0;

                if (CurrentAreaSort == Params.AreaSort.RushHour)
                {
                    it_TempSort = 2;
                }
                else
                {
                    it_TempSort = UnityEngine.Random.Range(1, 3);
                }

                if (it_TempSort == 1)
                {
                    it_TempPos = UnityEngine.Random.Range(0, 3);


                    // Range(1, 3) yields 1 or 2, so a single animal is one of those two prefabs,
                    // and its PeopleSort value is the index + 4.
                    int it_AnimalIndex = UnityEngine.Random.Range(1, 3);

                    GameObject go_Temp = Instantiate(oj_AnimalList[it_AnimalIndex], tf_Characters) as GameObject;

                    go_Temp.GetComponent<PeopleControl>().setData((Params.PeopleSort)(it_AnimalIndex + 4), it_TempPos, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                    go_Temp.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                    go_Temp.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                    if (it_AnimalIndex == 0)
                    {
                        int it_UsingPos = UnityEngine.Random.Range(it_TempPos - 1 < 0 ? 0 : it_TempPos - 1, it_TempPos + 1 > 2 ? 2 : it_TempPos + 1);

                        go_Temp.GetComponent<PeopleControl>().setMovePos(it_UsingPos);
                    }

                    pc_Animal = go_Temp.GetComponent<PeopleControl>();
                }
                else if (it_TempSort == 2)
                {
                    // The first corgi takes a random lane.
                    int it_TempPos_1 = UnityEngine.Random.Range(0, 3);
                    int it_TempPos_2 = it_TempPos_1;

                    GameObject go_Temp_Corgi = Instantiate(oj_AnimalList[0], tf_Characters) as GameObject;

                    go_Temp_Corgi.GetComponent<PeopleControl>().setData(Params.PeopleSort.WelshCorgi, it_TempPos_1, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                    go_Temp_Corgi.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                    go_Temp_Corgi.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                    // The max is exclusive: lane 0 stays 0, lane 1 moves to 0 or 1, and lane 2
                    // moves to 1.
                    it_TempPos_2 = UnityEngine.Random.Range(it_TempPos_1 - 1 < 0 ? 0 : it_TempPos_1 - 1, it_TempPos_1 + 1 > 2 ? 2 : it_TempPos_1 + 1);

                    go_Temp_Corgi.GetComponent<PeopleControl>().setMovePos(it_TempPos_2);

                    pc_Animal = go_Temp_Corgi.GetComponent<PeopleControl>();

                    // A second corgi is added only when the first did not start in lane 2.
                    if (it_TempPos_1 != 2)
                    {
                        // Collects the lanes used by neither the first corgi's start nor its
                        // target; there are one or two of them.
                        ArrayList tempArrayList = new ArrayList();
                        for (int i = 0; i < 3; i++)
                        { 
                            if (i != it_TempPos_1 && i != it_TempPos_2)
                            {
                                tempArrayList.Add(i);
                            }
                        }

                        int it_TempPos_3 = (int)tempArrayList[UnityEngine.Random.Range(0, tempArrayList.Count)];

                        // ArrayList.Remove matches by value, so the chosen lane is taken out and
                        // at most one free lane remains.
                        tempArrayList.Remove(it_TempPos_3);

                        go_Temp_Corgi = Instantiate(oj_AnimalList[0], tf_Characters) as GameObject;

                        go_Temp_Corgi.GetComponent<PeopleControl>().setData(Params.PeopleSort.WelshCorgi, it_TempPos_3, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                        go_Temp_Corgi.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                        go_Temp_Corgi.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

                        // With one free lane left, a coin flip may send the second corgi there,
                        // but never across two lanes. For example, start 1 with free lane 2 may
                        // move; start 0 with free lane 2 stays.
                        if (tempArrayList.Count == 1 && UnityEngine.Random.Range(0, 2) == 1 && Math.Abs((int)tempArrayList[0] - it_TempPos_3) != 2)
                        {
                            go_Temp_Corgi.GetComponent<PeopleControl>().setMovePos((int)tempArrayList[0]);
                        }
                        else
                        {
                            go_Temp_Corgi.GetComponent<PeopleControl>().setMovePos(it_TempPos_3);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Monsters are spaced 15 units apart, or 3 in the Hentai area. The lane is random, and the
    /// prefab depends on the area or stage.
    /// </summary>
    public void MakeMonsters()
    {
        if (mc_Before == null || (CurrentAreaSort != Params.AreaSort.Hentai && userControl.transform.localPosition.x + 15 - mc_Before.transform.localPosition.x > 15) || (CurrentAreaSort == Params.AreaSort.Hentai && userControl.transform.localPosition.x + 15 - mc_Before.transform.localPosition.x > 3))
        {
            int it_TempPos = UnityEngine.Random.Range(0, 3);

            int it_TempSort = 0;

            // Hentai area gives sort 0, Road 0 or 1, and SubWay 2 or 3; any other stage keeps 0.
            if(CurrentAreaSort == Params.AreaSort.Hentai)
            {
                it_TempSort = 0;
            }
            else if(en_StageList[it_CurrentStage] == Params.Stage.Road)
            {
                it_TempSort = UnityEngine.Random.Range(0, 2);
            }
            else if(en_StageList[it_CurrentStage] == Params.Stage.SubWay)
            {
                it_TempSort = UnityEngine.Random.Range(2, 4);
            }

            // The same number selects both the prefab in oj_MonsterList and the MonsterSort value,
            // so the two orders must match.
            GameObject go_Temp = Instantiate(oj_MonsterList[it_TempSort], tf_Characters) as GameObject;

            // Hits on a monster add to it_HitMonsterCount before fever is added.
            go_Temp.GetComponent<MonsterControl>().setData((Params.MonsterSort)it_TempSort, it_TempPos, new MonsterControl.AddFever((int it_AddFever) => { it_HitMonsterCount++; AddFever(it_AddFever); }), new MonsterControl.AddCombo(() => { AddCombo(2); }));
            go_Temp.GetComponent<MonsterControl>().setMonsterState(Params.UnitState.Normal);
            go_Temp.GetComponent<MonsterControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);

            mc_Before = go_Temp.GetComponent<MonsterControl>();
        }
    }

    /// <summary>
    /// Bicycles are gated by progress: rank -1, rank above 2, or rank 2 with at least 200 EXE.
    /// </summary>
    public void MakeBycircle()
    {
        if (saveData.getUserDevilkingData().it_UserDevilkingRank == -1 || (saveData.getUserDevilkingData().it_UserDevilkingRank > 2) || (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE >= 200))
        {
            // No bicycles in rain or off Road stages.
            if ((weatherSort == Params.WeatherSort.Rain || en_StageList[it_CurrentStage] != Params.Stage.Road))
            {
                return;
            }
            if (pc_Before != null)
            {
                // A bicycle is placed only after a pedestrian exists. It is replaced only in the
                // Normal area, once the last one is more than 40 units behind the player's x + 15.
                if (pc_Bycircle == null || (CurrentAreaSort == Params.AreaSort.Normal && userControl.transform.localPosition.x + 15 - pc_Bycircle.transform.localPosition.x > 40))
                {
                    float fl_TempPos = pc_Before.transform.localPosition.x;

                    fl_TempPos += stageData.fl_PeopleGap;

                    // The turn point is one pedestrian gap past the last pedestrian, with the
                    // distance from the player scaled by (6 + s) / (2.2 + s). At s = 10 that
                    // factor is about 1.31.
                    float fl_TempTurnPos = (fl_TempPos - userControl.transform.localPosition.x - stageData.fl_PeopleGap / 2) * (6 + userControl.getMaxSpeed()) / (2.2f + userControl.getMaxSpeed()) + userControl.transform.localPosition.x;

                    int it_TempSort = UnityEngine.Random.Range(0, 3);

                    GameObject go_Temp = Instantiate(oj_Bycircle, tf_Characters) as GameObject;

                    go_Temp.GetComponent<PeopleControl>().setData(Params.PeopleSort.Bycicle, fl_TempTurnPos, it_TempSort, weatherSort, en_StageList[it_CurrentStage], new PeopleControl.AddFever((int it_AddFever) => { AddFever(it_AddFever); }), new PeopleControl.AddCombo(() => { AddCombo(2); }));
                    go_Temp.GetComponent<PeopleControl>().setPeopleState(Params.UnitState.Normal);
                    go_Temp.GetComponent<PeopleControl>().setLineIndicator(oj_LineIndicator, tf_LineIndicators);


                    // Only one bicycle exists at a time, so the previous one is destroyed when a
                    // new one is made.
                    if (pc_Bycircle != null)
                    {
                        Destroy(pc_Bycircle.gameObject);
                    }


                    pc_Bycircle = go_Temp.GetComponent<PeopleControl>();

                    // The first bicycle is remembered so CheckObstacle can time its one-time
                    // dialog.
                    if (tf_FirstBycircle == null)
                    {
                        tf_FirstBycircle = go_Temp.transform;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each branch shows a dialog once, when its first object comes within 8 units of the player,
    /// at an exact rank and EXE value. The else-if chain handles at most one per call.
    /// </summary>
    public void CheckObstacle()
    {
        if (tf_FirstBycircle != null && bl_FirstBycircle && saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200)
        {
            if (tf_FirstBycircle.localPosition.x - userControl.transform.localPosition.x < 8)
            {
                // The flag is cleared before the dialog opens, so later calls cannot open it
                // again. Running and lane changes stay off until the dialog's callback turns them
                // back on.
                bl_FirstBycircle = false;
                bl_Run = false;
                setEnableMoveUp(false);
                setEnableMoveDown(false);

                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;

                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Bycircle, false, 0, new DialogControl.NextWork(() => {
                    bl_Run = true;
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                }));
            }
        }
        else if (tf_FirstConstructionObstacle != null && bl_FirstConstructionObstacle && saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 200)
        {
            if (tf_FirstConstructionObstacle.localPosition.x - userControl.transform.localPosition.x < 8)
            {
                bl_FirstConstructionObstacle = false;
                bl_Run = false;
                setEnableMoveUp(false);
                setEnableMoveDown(false);

                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;

                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.ConstructionObstacle, false, 0, new DialogControl.NextWork(() => {
                    bl_Run = true;
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                }));
            }
        }
        else if (tf_FirstCat != null && bl_FirstCat && saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 400)
        {
            if (tf_FirstCat.localPosition.x - userControl.transform.localPosition.x < 8)
            {
                bl_FirstCat = false;
                bl_Run = false;
                setEnableMoveUp(false);
                setEnableMoveDown(false);

                GameObject go_Dialog = Instantiate(oj_Dialog) as GameObject;

                go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Cat, false, 0, new DialogControl.NextWork(() => {
                    bl_Run = true;
                    setEnableMoveUp(true);
                    setEnableMoveDown(true);
                }));
            }
        }
    }

    /// <summary>
    /// Spawns a random car after 1 to 5 seconds, then starts itself again by name, so it loops
    /// until stopped by that name.
    /// </summary>
    IEnumerator MakeCar()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));

        GameObject go_Car = Instantiate(oj_CarList[UnityEngine.Random.Range(0, oj_CarList.Length)], tf_Cars) as GameObject;

        // The flag passed to setPos separates large cars (false) from small cars (true).
        go_Car.GetComponent<CarControl>().setPos(false);

        StartCoroutine("MakeCar");
    }

    /// <summary>
    /// Same loop as MakeCar, with a shorter delay of 0.5 to 2.5 seconds, for small cars.
    /// </summary>
    IEnumerator MakeSmallCar()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));

        GameObject go_SmallCar = Instantiate(oj_SmallCarList[UnityEngine.Random.Range(0, oj_SmallCarList.Length)], tf_Cars) as GameObject;

        go_SmallCar.GetComponent<CarControl>().setPos(true);

        StartCoroutine("MakeSmallCar");
    }

    /// <summary>
    /// After the click sound, rewarded items in the result data lead to the MakeBox coroutine; with
    /// none, the screen goes straight to Finish.
    /// </summary>
    public void OnClickOK()
    {
        audioControl.PlayButtonClick();

        if (((JArray)jo_ResultData["ja_UserGetItemList"]).Count > 0)
        {
            StartCoroutine("MakeBox");
        }
        else
        {
            Finish();
        }
    }
    #endregion
}
