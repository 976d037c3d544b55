/*
 * Drives the rank-up and reward presentation at the end of a work run, and applies in-run skill
 * effects to characters. RankUp is a coroutine that slides a gauge icon one rank slot. It then
 * shows a level-up panel whose reward text comes from jo_ResultData and whose unlock icon depends
 * on the saved rank. The player's confirm click starts Confirm for the coin-rain follow-up, and
 * LevelUpDevilGold separately opens a fame popup after a delay. SkillEffect switches on a skill
 * index and walks the children of tf_Characters, handing effect instances to PeopleControl or
 * MonsterControl components that sit in an x window around userControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

public partial class GoToWorkManager : MonoBehaviour {

    private IEnumerator RankUp()
    {
        // Slot k = rank - 1 sits at (k * 198.5 / 6 - 223, k * 369.6 / 6 - 173), so the gauge is
        // laid out in steps of one sixth of its full span. Rank 1 gives (-223, -173), and rank 7
        // would give (-24.5, 196.6).
        rt_LevelupGageIcon.anchoredPosition = new Vector2((saveData.getUserDevilkingData().it_UserDevilkingRank - 1) * 198.5f / 6f - 223, 
            (saveData.getUserDevilkingData().it_UserDevilkingRank - 1) * 369.6f / 6f - 173);

        go_LevelupGage.SetActive(true);

        yield return new WaitForSeconds(1f);

        // The step count is (int)(0.5 / fixedDeltaTime). With a fixed step of 0.02 that is 25, and
        // i runs from 1 to 25, so the fraction i * 0.02 / 0.5 reaches exactly 1 and the icon ends
        // one full slot past where it started.
        for(int i = 1; i < (int)(0.5f / Time.fixedDeltaTime) + 1; i++)
        {
            // Each wait lasts at least one rendered frame, so the slide can take longer than 0.5
            // seconds when frames are slower than the fixed step.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            rt_LevelupGageIcon.anchoredPosition = new Vector2((saveData.getUserDevilkingData().it_UserDevilkingRank - 1 + ((Time.fixedDeltaTime) / 0.5f * i)) * 198.5f / 6f - 223,
                (saveData.getUserDevilkingData().it_UserDevilkingRank - 1 + ((Time.fixedDeltaTime) / 0.5f * i)) * 369.6f / 6f - 173);
        }

        yield return new WaitForSeconds(0.5f);

        audioControl.SubPlayEffectSound(Params.AudioClip.LevelUp);
        audioControl.setSubLoop(false);

        go_LevelUp.SetActive(true);

        // The reward count is read from jo_ResultData, which must already contain
        // it_LevelUpDevilGold as a number when this coroutine reaches this point.
        go_LevelUp.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "마계석 " + (int)jo_ResultData["it_LevelUpDevilGold"] + "개";

        // An unlock icon and caption show only when experience is zero and rank is 1 to 4, with
        // each rank getting its own sprite and text. Any other rank, or a nonzero experience
        // value, hides the unlock slot instead.
        if(saveData.getUserDevilkingData().it_UserDevilkingRank == 1 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
        {
            go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Chr", typeof(Sprite)) as Sprite;
            go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "마왕군 개방!";
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 2 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
        {
            go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/Com", typeof(Sprite)) as Sprite;
            go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "회사 관리 개방!";
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 3 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
        {
            go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load("Images/UIs/Icons/PrepareToPVE", typeof(Sprite)) as Sprite;
            go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "경쟁전 및 스킬 개방!";
        }
        else if (saveData.getUserDevilkingData().it_UserDevilkingRank == 4 && saveData.getUserDevilkingData().it_UserDevilkingEXE == 0)
        {
            go_LevelUp.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load("Images/UIs/SkillIcons/2", typeof(Sprite)) as Sprite;
            go_LevelUp.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "스킬 개방!";
        }
        else
        {
            go_LevelUp.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        }

        go_LevelUpFlower.SetActive(true);
        // Passing true also starts any child particle systems of the flower effect.
        go_LevelUpFlower.GetComponent<ParticleSystem>().Play(true);

        yield return new WaitForSeconds(0.5f);

        // The gauge hides through its own Animator only after the level-up panel and particles are
        // already showing.
        go_LevelupGage.GetComponent<Animator>().SetTrigger("Disappear");
    }

    /// <summary>
    /// Called from the level-up confirm action. It closes the panel through its Finish trigger,
    /// then runs the reward sequence.
    /// </summary>
    public void OnClickLevelUpConfirm()
    {
        go_LevelUp.GetComponent<Animator>().SetTrigger("Finish");

        // Started by name, which lets StopCoroutine stop it with the same string.
        StartCoroutine("Confirm");
    }

    private IEnumerator Confirm()
    {
        am_UI.SetTrigger("UIResultNewConfirm");

        audioControl.SubPlayEffectSound(Params.AudioClip.Purchase);

        // The 0.6 second gap separates the purchase sound from the coin-rain sound and the coin
        // object appearing.
        yield return new WaitForSeconds(0.6f);

        audioControl.SubPlayEffectSound(Params.AudioClip.CoinRain);

        go_Coin.SetActive(true);
    }

    /// <summary>
    /// Waits 4 seconds, then shows a popup reporting the current fame value and the same reward
    /// count that RankUp displays.
    /// </summary>
    private IEnumerator LevelUpDevilGold()
    {
        yield return new WaitForSeconds(4f);

        // The popup prefab is loaded from Resources and parented under the scene object named UI,
        // so that object must exist when this runs.
        GameObject go_Popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        // The popup is opened in NoClose mode, and the message uses \r\n to put the reward on its
        // own line.
        go_Popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "명성 업",
            "명성이 " + saveData.getUserDevilkingData().it_UserDevilkingFame + " 되었습니다!\r\n보상 : 마계석 " + (int)jo_ResultData["it_LevelUpDevilGold"] + "개", "확인");
    }

    /// <summary>
    /// Applies the effect of skill it_SkillIdx to the characters under tf_Characters. Only indexes
    /// 2, 6, 7 and 8 have code that acts on anything.
    /// </summary>
    private void SkillEffect(int it_SkillIdx, int it_EffectState)
    {
        if(it_SkillIdx == 1)
        {
            
        }
        else if(it_SkillIdx == 2)
        {
            // Each child is checked for both components, so a child that has both is knocked back
            // and also crashed.
            for(int i = 0; i < tf_Characters.childCount; i++)
            {
                PeopleControl peopleControl = tf_Characters.GetChild(i).GetComponent<PeopleControl>();

                if(peopleControl != null)
                    peopleControl.KnockBack(2);

                MonsterControl monsterControl = tf_Characters.GetChild(i).GetComponent<MonsterControl>();

                if(monsterControl != null)
                    monsterControl.Crash();
            }
        }
        else if(it_SkillIdx == 5)
        {

        }
        else if (it_SkillIdx == 6)
        {
            for (int i = 0; i < tf_Characters.childCount; i++)
            {
                PeopleControl peopleControl = tf_Characters.GetChild(i).GetComponent<PeopleControl>();

                if (peopleControl != null)
                {
                    // Only these six people sorts are moved by this skill; any other sort falls
                    // through to the monster check below.
                    if(peopleControl.getPeopleSort() == Params.PeopleSort.NormalAdult || peopleControl.getPeopleSort() == Params.PeopleSort.Bycicle ||
                        peopleControl.getPeopleSort() == Params.PeopleSort.Slime || peopleControl.getPeopleSort() == Params.PeopleSort.WelshCorgi ||
                        peopleControl.getPeopleSort() == Params.PeopleSort.Giraffe || peopleControl.getPeopleSort() == Params.PeopleSort.Elephant)
                    {
                        // The window runs from 5 units behind to 12 units ahead of the user in
                        // local x, inclusive. With the user at x = 10, it covers 5 to 22.
                        if (peopleControl.transform.localPosition.x >= userControl.transform.localPosition.x - 5)
                        {
                            if (peopleControl.transform.localPosition.x <= userControl.transform.localPosition.x + 12f)
                            {
                                GameObject go_Effect = Instantiate(oj_Skill6Effect) as GameObject;

                                // Skin indexes 2 and 3 select the Legend and Legend2 animations;
                                // other skins keep the effect's default animation.
                                if (saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx == 2)
                                    go_Effect.GetComponent<Animator>().SetTrigger("Legend");

                                if (saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx == 3)
                                    go_Effect.GetComponent<Animator>().SetTrigger("Legend2");

                                peopleControl.setSkillMove(go_Effect);
                                // Skips the monster check, so a child handled as a person never
                                // receives a second effect in this pass.
                                continue;
                            }
                        }
                    }
                }
   
                MonsterControl monsterControl = tf_Characters.GetChild(i).GetComponent<MonsterControl>();

                if (monsterControl != null)
                {
                    if (monsterControl.transform.localPosition.x >= userControl.transform.localPosition.x - 5)
                    {
                        if (monsterControl.transform.localPosition.x <= userControl.transform.localPosition.x + 12f)
                        {
                            GameObject go_Effect = Instantiate(oj_Skill6Effect) as GameObject;

                            if (saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx == 2)
                                go_Effect.GetComponent<Animator>().SetTrigger("Legend");

                            if (saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx == 3)
                                go_Effect.GetComponent<Animator>().SetTrigger("Legend2");

                            monsterControl.setSkillMove(go_Effect);
                        }
                    }
                }
            }
        }
        else if (it_SkillIdx == 7)
        {
            // Unlike skill 6, the window is symmetric at 5 units each side, and characters whose
            // isSkillSet is already true are skipped.
            for (int i = 0; i < tf_Characters.childCount; i++)
            {
                PeopleControl peopleControl = tf_Characters.GetChild(i).GetComponent<PeopleControl>();

                if (peopleControl != null && !peopleControl.isSkillSet())
                {
                    if (peopleControl.transform.localPosition.x >= userControl.transform.localPosition.x - 5)
                    {
                        if (peopleControl.transform.localPosition.x <= userControl.transform.localPosition.x + 5)
                        {
                            GameObject go_Effect = Instantiate(oj_Skill7Effect) as GameObject;
                            go_Effect.GetComponent<Animator>().SetTrigger("Attack");
                            peopleControl.setSkill(go_Effect);
                            continue;
                        }
                    }
                }

                MonsterControl monsterControl = tf_Characters.GetChild(i).GetComponent<MonsterControl>();

                if (monsterControl != null && !monsterControl.isSkillSet())
                {
                    if (monsterControl.transform.localPosition.x >= userControl.transform.localPosition.x - 5)
                    {
                        if (monsterControl.transform.localPosition.x <= userControl.transform.localPosition.x + 5)
                        {
                            GameObject go_Effect = Instantiate(oj_Skill7Effect) as GameObject;
                            go_Effect.GetComponent<Animator>().SetTrigger("Attack");
                            monsterControl.setSkill(go_Effect);
                        }
                    }
                }
            }
        }
        else if (it_SkillIdx == 8)
        {
            // setEnableSkill runs before the isSkillEnable check, so the branch reads the user's
            // state after enabling.
            setEnableSkill(true);

            if(userControl.isSkillEnable())
            {
                // The "-1" suffix loads a variant of the skill icon for the current skill and
                // skin.
                im_Skill.sprite = Resources.Load(Params.getSkillPath(stageData.it_UserSkillIdx, saveData.getUserChrDataByUserChrIdx(stageData.it_UserChrIdx).it_UserChrSkinIdx) + "-1", typeof(Sprite)) as Sprite;
                // go_ManaLack serves both outcomes: it shows a use message here, and a lack
                // message with a Lack animation otherwise.
                go_ManaLack.SetActive(true);
                go_ManaLack.GetComponent<Text>().text = "브레스 사용!";
            }
            else
            {
                go_ManaLack.SetActive(true);
                go_ManaLack.GetComponent<Text>().text = "브레스\r\n마나 부족";
                go_ManaLack.GetComponent<Animator>().SetTrigger("Lack");
            }
        }
    }
}
