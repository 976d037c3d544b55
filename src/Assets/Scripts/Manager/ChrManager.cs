/*
 * Fills the character detail panel from saved data for whichever entry it_ChrIdx selects. Index -1
 * reads getUserDevilkingData; other indices up to 6 read their UserChrData, and a character must
 * also be active to show stats. Any higher index shows only the tx_Yet notice. For an active
 * character it also works out, for display only, how much experience and level have decayed since
 * dt_UserChrRefreshTime, and whether the 30-minute buff cooldown is over. The call ends by
 * starting the ChrTimer coroutine if ct_ChrTimer is null, so repeated refreshes rely on that field
 * to avoid a second timer.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ChrManager : MonoBehaviour
{
    /// <summary>
    /// Rebuilds every widget the current index needs on each call. The branches share the same
    /// widgets, so a branch must set anything the previous character could have left behind.
    /// Nothing is written back to saveData here: the decayed level and experience exist only in
    /// locals.
    /// </summary>
    void SetChrData()
    {
        // The -1 entry has no level, experience or buff cycle, so those widgets get fixed
        // placeholder text. Its stats, weapon, skill and name all come from getUserDevilkingData.
        if (it_ChrIdx == -1)
        {
            im_ChrNow.color = Color.white;
            // Loads the plain "Emblem" sprite with no level suffix, unlike the level-based emblem
            // used for regular characters.
            im_Emblem.sprite = Resources.Load("Images/UIs/Icons/Emblem", typeof(Sprite)) as Sprite;
            go_Skill.SetActive(true);
            go_Stat.SetActive(true);
            tf_Mission.gameObject.SetActive(false);
            tx_Yet.gameObject.SetActive(false);
            tx_Schedule.gameObject.SetActive(false);
            go_NoGain.SetActive(false);
            // The portrait button is what claims the timed buff. Disabling it and resetting the
            // Animator to "Initial" keeps this entry from ever offering a buff.
            im_ChrNow.GetComponent<Button>().interactable = false;
            tx_BuffTime.text = string.Empty;
            tx_BuffTime.GetComponent<Animator>().SetTrigger("Initial");
            bl_BuffActive = false;
            tx_Level.text = "경력 0";
            tx_Exe.text = "마왕은 경력이 쌓이지 않습니다";
            tx_Buff.text = "<color=white>특수 버프</color> 없음";
            tx_BuffCount.text = "--";
            im_Exe.fillAmount = 0;
            // Each stat shows its base value. The matching Add label shows "+N" only when the
            // bonus is non-zero, so a zero bonus leaves the label blank rather than showing "+0".
            tx_MaxSpeed.text = saveData.getUserDevilkingData().it_UserDevilkingMaxSpeed + string.Empty;
            tx_AddMaxSpeed.text = saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed;
            tx_Accel.text = saveData.getUserDevilkingData().it_UserDevilkingAccel + string.Empty;
            tx_AddAccel.text = saveData.getUserDevilkingData().it_UserDevilkingAddAccel == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddAccel;
            tx_Mana.text = saveData.getUserDevilkingData().it_UserDevilkingMana + string.Empty;
            tx_AddMana.text = saveData.getUserDevilkingData().it_UserDevilkingAddMana == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddMana;
            tx_Avoid.text = saveData.getUserDevilkingData().it_UserDevilkingAvoid + string.Empty;
            tx_AddAvoid.text =  saveData.getUserDevilkingData().it_UserDevilkingAddAvoid == 0 ? string.Empty : "+" + saveData.getUserDevilkingData().it_UserDevilkingAddAvoid;
            tx_Fury.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingFury;
            tx_Lucky.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingLucky;
            tx_Strength.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingStrength;
            tx_Power.text = string.Empty + saveData.getUserDevilkingData().it_UserDevilkingPower;

            // Weapon bonuses for the four secondary stats come from the equipped weapon's record.
            // When getWeaponData returns null for the stored index, those labels are cleared.
            if (saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx) == null)
            {
                tx_AddFury.text = string.Empty;
                tx_AddLucky.text = string.Empty;
                tx_AddStrength.text = string.Empty;
                tx_AddPower.text = string.Empty;
            }
            else
            {
                tx_AddFury.text =
                    "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponFury;
                tx_AddLucky.text =
                    "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponLucky;
                tx_AddStrength.text =
                    "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponStrength;
                tx_AddPower.text =
                    "+" + saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx).it_WeaponPower;
            }

            // A weapon index of -1 means nothing is equipped; any other index loads the sprite
            // chosen by the weapon's rank and stat order.
            if (saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx != -1)
            {
                SaveData.WeaponData weaponData =
                    saveData.getWeaponData(saveData.getUserDevilkingData().it_UserDevilkingWeaponIdx);

                im_Weapon.sprite =
                    Resources.Load(Params.getWeaponPath(weaponData.it_WeaponRank, weaponData.it_WeaponStatOrder),
                        typeof(Sprite)) as Sprite;
                im_Weapon.color = Color.white;

                // Ranks 0 to 3 each have their own label, followed by the weapon's enhancement
                // level. A rank outside that range leaves tx_Weapon holding whatever text it had
                // before.
                if (weaponData.it_WeaponRank == 0)
                    tx_Weapon.text = "일반 무기 +" + weaponData.it_WeaponLevel + "강";
                else if (weaponData.it_WeaponRank == 1)
                    tx_Weapon.text = "고급 무기 +" + weaponData.it_WeaponLevel + "강";
                else if (weaponData.it_WeaponRank == 2)
                    tx_Weapon.text = "희귀 무기 +" + weaponData.it_WeaponLevel + "강";
                else if (weaponData.it_WeaponRank == 3)
                    tx_Weapon.text = "전설 무기 +" + weaponData.it_WeaponLevel + "강";
            }
            else
            {
                // With no weapon, the button shows the "-1" placeholder sprite and a
                // not-yet-chosen label.
                im_Weapon.sprite = Resources.Load("Images/UIs/Weapon/-1", typeof(Sprite)) as Sprite;
                tx_Weapon.text = "무기 선택 전";
            }


            tx_Name.text = saveData.getUserDevilkingData().st_UserDevilkingName;
            im_Skill.sprite =
                Resources.Load(Params.getSkillPath(saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx, saveData.getUserDevilkingData().it_UserDevilkingSkinIdx),
                    typeof(Sprite)) as Sprite;
            im_Skill.color = Color.white;
            tx_Skill.text =
                Params.getDevilkingSkillContent(saveData.getUserDevilkingData().it_UserDevilkingUseSkillIdx);

            tx_ReinforceCount.text = "남은 횟수 : " + saveData.getUserDevilkingData().it_UserDevilkingReinforceCount;
            // Shows bought skins over the total. getSkinMaxIdx returns the highest index, so one
            // is added to get the count: a max index of 4 gives "n/5".
            tx_SkinCount.text = saveData.getBoughtSkinCount(-1) + "/" + (Params.getSkinMaxIdx(-1) + 1);
            bt_Skin.interactable = true;
            bt_Reinforce.interactable = true;
            im_Weapon.GetComponent<Button>().interactable = true;
            // The set-main button is enabled only when this entry is not already the user's main
            // character.
            bt_UserChrMain.interactable = saveData.getUserData().it_UserChrMain != it_ChrIdx;

            // Both particle objects are switched on first so each tier below only recolours them.
            // The final else switches them back off.
            ps_ReinforceEffect.gameObject.SetActive(true);
            ps_ReinforceEffect2.gameObject.SetActive(true);

            // Picks an effect tier from how far the max-speed bonus has been reinforced, in
            // multiples of getChrReinforce(it_ChrIdx)[2][0]. With a step of 2: exactly 10 gives
            // the top tier, 8 or more gives tier four, 6 or more tier three, 4 or more tier two,
            // and under 4 hides the effect. The top tier uses ==, so a bonus above five steps
            // falls into tier four.
            if (saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed ==
                Params.getChrReinforce(it_ChrIdx)[2][0] * 5)
            {
                var gradient = new Gradient();
                gradient.colorKeys = new[]
                {
                    new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(255, 0, 255, 255), 0.6f)
                };
                // ColorOverLifetimeModule and MainModule are structs that write through to their
                // ParticleSystem. Assigning through these local copies therefore changes the live
                // effect without any reassignment.
                ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                particleColor.color = gradient;

                // The second system's start colour is the same two-colour range in every tier.
                // Only the end key of the first system's gradient changes from tier to tier.
                ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                psMain.startColor = new ParticleSystem.MinMaxGradient(
                    new Color32(255, 207, 59, 66),
                    new Color32(242, 137, 65, 118));
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed >=
                Params.getChrReinforce(it_ChrIdx)[2][0] * 4)
            {
                var gradient = new Gradient();
                gradient.colorKeys = new[]
                {
                    new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(93, 0, 255, 255), 0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                particleColor.color = gradient;

                ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                psMain.startColor = new ParticleSystem.MinMaxGradient(
                    new Color32(255, 207, 59, 66),
                    new Color32(242, 137, 65, 118));
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed >=
                Params.getChrReinforce(it_ChrIdx)[2][0] * 3)
            {
                var gradient = new Gradient();
                gradient.colorKeys = new[]
                {
                    new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(0, 202, 255, 255), 0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                particleColor.color = gradient;

                ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                psMain.startColor = new ParticleSystem.MinMaxGradient(
                    new Color32(255, 207, 59, 66),
                    new Color32(242, 137, 65, 118));
            }
            else if (saveData.getUserDevilkingData().it_UserDevilkingAddMaxSpeed >=
                Params.getChrReinforce(it_ChrIdx)[2][0] * 2)
            {
                var gradient = new Gradient();
                gradient.colorKeys = new[]
                {
                    new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                    new GradientColorKey(new Color32(255, 0, 0, 255), 0.6f)
                };
                ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                particleColor.color = gradient;
                ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                psMain.startColor = new ParticleSystem.MinMaxGradient(
                    new Color32(255, 207, 59, 66),
                    new Color32(242, 137, 65, 118));
            }
            else
            {
                // Below two reinforce steps, the effects switched on above are hidden again.
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }
        }
        else if (it_ChrIdx <= 6)
        {
            // A character is shown in full only if a UserChrData record exists for it and its
            // it_UserChrActive flag is 1. Otherwise the locked view with its unlock mission is
            // shown.
            if (saveData.hasUserChrDataByChrIdx((Params.ChrSort) it_ChrIdx) &&
                saveData.getUserChrDataByChrIdx((Params.ChrSort) it_ChrIdx).it_UserChrActive == 1)
            {
                SaveData.UserChrData userChrData = saveData.getUserChrDataByChrIdx((Params.ChrSort) it_ChrIdx);
                im_ChrNow.color = Color.white;
                // The emblem suffix is the level divided by 4 using integer division. Levels 1–3
                // load Emblem0, 4–7 load Emblem1 and 8–11 load Emblem2.
                im_Emblem.sprite = Resources.Load("Images/UIs/Icons/Emblem" + userChrData.it_UserChrLevel / 4,
                    typeof(Sprite)) as Sprite;
                go_Skill.SetActive(true);
                go_Stat.SetActive(true);
                tf_Mission.gameObject.SetActive(false);
                tx_Yet.gameObject.SetActive(false);
                tx_Schedule.gameObject.SetActive(false);
                go_NoGain.SetActive(false);

                // The buff can be claimed once 30 minutes have passed since dt_UserChrBuffTime.
                // Until then the portrait button is disabled and the text counts down to that
                // moment. For example, a buff taken at 12:00 shows a countdown to 12:30.
                if (Util.getParsedDate(userChrData.dt_UserChrBuffTime) + TimeSpan.FromMinutes(30) >=
                    Util.NowTime())
                {
                    im_ChrNow.GetComponent<Button>().interactable = false;
                    tx_BuffTime.text = "경험치, 특수 버프 받기\r\n남은 시간 " +
                                       Util.getRemainTime(Util.getParsedDate(userChrData.dt_UserChrBuffTime) +
                                                           TimeSpan.FromMinutes(30));
                    tx_BuffTime.GetComponent<Animator>().SetTrigger("Initial");
                    bl_BuffActive = false;
                }
                else
                {
                    im_ChrNow.GetComponent<Button>().interactable = true;
                    // When the cooldown is over, the "Active" trigger animates the prompt and
                    // bl_BuffActive records that a claim is possible.
                    tx_BuffTime.GetComponent<Animator>().SetTrigger("Active");
                    bl_BuffActive = true;
                }

                // The buff description depends on both the character and its current stored level.
                // The decayed level computed below is not used for this text.
                tx_Buff.text = "<color=white>특수 버프</color> " +
                               Params.getChrBuff((Params.ChrSort) it_ChrIdx, userChrData.it_UserChrLevel);
                tx_BuffCount.text = userChrData.it_UserChrBuffCount + string.Empty;

                // Experience decays by 100 for each full 3-hour period (10,800,000 ms) since
                // dt_UserChrRefreshTime. The cast truncates partial periods: 7 hours elapsed gives
                // 2 periods, so 200 is subtracted.
                TimeSpan time = Util.NowTime() - Util.getParsedDate(userChrData.dt_UserChrRefreshTime);
                int it_DownExe = (int) (time.TotalMilliseconds / 10800000d) * 100;
                int level = userChrData.it_UserChrLevel;
                int exe = userChrData.it_UserChrExe - it_DownExe;
                // Levels 1, 4 and 8 are floors. If experience would go negative at one of them, it
                // stops at 0 instead of dropping a level.
                if (exe < 0)
                {
                    if (level == 1 || level == 4 || level == 8)
                    {
                        exe = 0;
                    }
                }

                // Each pass drops one level and adds that lower level's full capacity of level*400
                // back. For example, level 5 with 150 exe minus 200 gives -50; it becomes level 4
                // with -50 + 1600 = 1550. From level 2 with -500, it becomes level 1 with -100,
                // and the floor then clamps it to 0. The floors are what end the loop once the
                // level reaches 8, 4 or 1.
                while (exe < 0)
                {
                    level--;
                    exe += level * 400;
                    if (exe < 0)
                    {
                        if (level == 1 || level == 4 || level == 8)
                        {
                            exe = 0;
                        }
                    }
                }

                tx_Level.text = "경력 " + level;

                // Each level holds level*400 experience, so 800 exe at level 4 fills the bar
                // halfway (800 / 1600 = 0.5).
                im_Exe.fillAmount = exe / (level * 400f);
                // At a floor level with zero experience no further decay is possible, so a floor
                // message replaces the countdown.
                if (level == 1 && exe == 0)
                {
                    tx_Exe.text = "뉴비 하한선 입니다";
                }
                else if (level == 4 && exe == 0)
                {
                    tx_Exe.text = "프로 하한선 입니다";
                }
                else if (level == 8 && exe == 0)
                {
                    tx_Exe.text = "베테랑 하한선 입니다";
                }
                else
                {
                    // The next decay happens at the end of the current 3-hour period. With 7 hours
                    // elapsed, that is 2 + 1 = 3 periods, or 9 hours after the refresh time: 2
                    // hours from now.
                    var dt_NextExeDown = Util.getParsedDate(userChrData.dt_UserChrRefreshTime).AddMilliseconds(
                        ((long) (time.TotalMilliseconds / 10800000d) + 1L) * 10800000L);
                    // One decay of 100 is 100/(level*400) of the bar, written as 100/(level*4)
                    // percent, so level 5 shows 5%. At zero experience the next decay lands in the
                    // level below, so the percentage uses level-1 instead: from level 5 that is
                    // 100/16, or 6.25, passed to getFloatNumber with 1 as the precision.
                    if (exe != 0)
                    {
                        tx_Exe.text = Util.getRemainTime(dt_NextExeDown) + " 후 경험치 " +
                                      Util.getFloatNumber(100f / (level * 4f), 1) + "% 감소";
                    }
                    else
                    {
                        tx_Exe.text = Util.getRemainTime(dt_NextExeDown) + " 후 경험치 " +
                                      Util.getFloatNumber(100f / ((level - 1) * 4f), 1) + "% 감소";
                    }
                }

                tx_MaxSpeed.text = userChrData.it_ChrMaxSpeed + string.Empty;
                tx_AddMaxSpeed.text = userChrData.it_UserChrAddMaxSpeed == 0
                    ? string.Empty
                    : "+" + userChrData.it_UserChrAddMaxSpeed;
                tx_Accel.text = userChrData.it_ChrAccel + string.Empty;
                tx_AddAccel.text = userChrData.it_UserChrAddAccel == 0 ? string.Empty : "+" + userChrData.it_UserChrAddAccel;
                tx_Mana.text = userChrData.it_ChrMana + string.Empty;
                tx_AddMana.text = userChrData.it_UserChrAddMana == 0 ? string.Empty : "+" + userChrData.it_UserChrAddMana;
                tx_Avoid.text = userChrData.it_ChrAvoid + string.Empty;
                tx_AddAvoid.text = userChrData.it_UserChrAddAvoid == 0 ? string.Empty : "+" + userChrData.it_UserChrAddAvoid;
                tx_Fury.text = string.Empty + userChrData.it_ChrFury;
                tx_Lucky.text = string.Empty + userChrData.it_ChrLucky;
                tx_Strength.text = string.Empty + userChrData.it_ChrStrength;
                tx_Power.text = string.Empty + userChrData.it_ChrPower;

                // Same weapon-bonus logic as the -1 branch, but keyed by this character's
                // it_UserChrWeaponIdx.
                if (saveData.getWeaponData(userChrData.it_UserChrWeaponIdx) == null)
                {
                    tx_AddFury.text = string.Empty;
                    tx_AddLucky.text = string.Empty;
                    tx_AddStrength.text = string.Empty;
                    tx_AddPower.text = string.Empty;
                }
                else
                {
                    tx_AddFury.text =
                        "+" + saveData.getWeaponData(userChrData.it_UserChrWeaponIdx).it_WeaponFury;
                    tx_AddLucky.text =
                        "+" + saveData.getWeaponData(userChrData.it_UserChrWeaponIdx).it_WeaponLucky;
                    tx_AddStrength.text =
                        "+" + saveData.getWeaponData(userChrData.it_UserChrWeaponIdx).it_WeaponStrength;
                    tx_AddPower.text =
                        "+" + saveData.getWeaponData(userChrData.it_UserChrWeaponIdx).it_WeaponPower;
                }

                // An index of -1 shows the placeholder. Any other index loads the weapon's sprite
                // and its rank label.
                if (userChrData.it_UserChrWeaponIdx != -1)
                {
                    SaveData.WeaponData weaponData = saveData.getWeaponData(userChrData.it_UserChrWeaponIdx);

                    im_Weapon.sprite =
                        Resources.Load(Params.getWeaponPath(weaponData.it_WeaponRank, weaponData.it_WeaponStatOrder),
                            typeof(Sprite)) as Sprite;
                    im_Weapon.color = Color.white;

                    if (weaponData.it_WeaponRank == 0)
                        tx_Weapon.text = "일반 무기 +" + weaponData.it_WeaponLevel + "강";
                    else if (weaponData.it_WeaponRank == 1)
                        tx_Weapon.text = "고급 무기 +" + weaponData.it_WeaponLevel + "강";
                    else if (weaponData.it_WeaponRank == 2)
                        tx_Weapon.text = "희귀 무기 +" + weaponData.it_WeaponLevel + "강";
                    else if (weaponData.it_WeaponRank == 3)
                        tx_Weapon.text = "전설 무기 +" + weaponData.it_WeaponLevel + "강";
                }
                else
                {
                    im_Weapon.sprite = Resources.Load("Images/UIs/Weapon/-1", typeof(Sprite)) as Sprite;
                    tx_Weapon.text = "무기 선택 전";
                }

                // Regular characters take their display name from Params. The -1 entry instead
                // uses the name stored in its save data.
                tx_Name.text = Params.getChrName((Params.ChrSort) it_ChrIdx);
                im_Skill.sprite =
                    Resources.Load(Params.getSkillPath(userChrData.it_ChrSkillIdx, userChrData.it_UserChrSkinIdx),
                        typeof(Sprite)) as Sprite;
                im_Skill.color = Color.white;
                tx_Skill.text = Params.getChrSkillContent((Params.ChrSort) it_ChrIdx);

                tx_ReinforceCount.text = "남은 횟수 : " + userChrData.it_UserChrReinforceCount;
                tx_SkinCount.text = saveData.getBoughtSkinCount(it_ChrIdx) + "/" +
                                    (Params.getSkinMaxIdx(it_ChrIdx) + 1);
                bt_Skin.interactable = true;
                bt_Reinforce.interactable = true;
                im_Weapon.GetComponent<Button>().interactable = true;
                bt_UserChrMain.interactable = saveData.getUserData().it_UserChrMain != it_ChrIdx;

                ps_ReinforceEffect.gameObject.SetActive(true);
                ps_ReinforceEffect2.gameObject.SetActive(true);

                // Same five-way effect tiering as the -1 branch, measured on this character's
                // it_UserChrAddMaxSpeed against its own reinforce step.
                if (userChrData.it_UserChrAddMaxSpeed == Params.getChrReinforce(it_ChrIdx)[2][0] * 5)
                {
                    var gradient = new Gradient();
                    gradient.colorKeys = new[]
                    {
                        new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                        new GradientColorKey(new Color32(255, 0, 255, 255), 0.6f)
                    };
                    ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                    particleColor.color = gradient;

                    ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                    psMain.startColor = new ParticleSystem.MinMaxGradient(
                        new Color32(255, 207, 59, 66),
                        new Color32(242, 137, 65, 118));
                }
                else if (userChrData.it_UserChrAddMaxSpeed >=
                         Params.getChrReinforce(it_ChrIdx)[2][0] * 4)
                {
                    var gradient = new Gradient();
                    gradient.colorKeys = new[]
                    {
                        new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                        new GradientColorKey(new Color32(93, 0, 255, 255), 0.6f)
                    };
                    ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                    particleColor.color = gradient;

                    ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                    psMain.startColor = new ParticleSystem.MinMaxGradient(
                        new Color32(255, 207, 59, 66),
                        new Color32(242, 137, 65, 118));
                }
                else if (userChrData.it_UserChrAddMaxSpeed >= Params.getChrReinforce(it_ChrIdx)[2][0] * 3)
                {
                    var gradient = new Gradient();
                    gradient.colorKeys = new[]
                    {
                        new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                        new GradientColorKey(new Color32(0, 202, 255, 255), 0.6f)
                    };
                    ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                    particleColor.color = gradient;

                    ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                    psMain.startColor = new ParticleSystem.MinMaxGradient(
                        new Color32(255, 207, 59, 66),
                        new Color32(242, 137, 65, 118));
                }
                else if (userChrData.it_UserChrAddMaxSpeed >= Params.getChrReinforce(it_ChrIdx)[2][0] * 2)
                {
                    var gradient = new Gradient();
                    gradient.colorKeys = new[]
                    {
                        new GradientColorKey(new Color32(255, 207, 59, 255), 0.1f),
                        new GradientColorKey(new Color32(255, 0, 0, 255), 0.6f)
                    };
                    ParticleSystem.ColorOverLifetimeModule particleColor = ps_ReinforceEffect.colorOverLifetime;
                    particleColor.color = gradient;
                    ParticleSystem.MainModule psMain = ps_ReinforceEffect2.main;
                    psMain.startColor = new ParticleSystem.MinMaxGradient(
                        new Color32(255, 207, 59, 66),
                        new Color32(242, 137, 65, 118));
                }
                else
                {
                    ps_ReinforceEffect.gameObject.SetActive(false);
                    ps_ReinforceEffect2.gameObject.SetActive(false);
                }

                // The "ChrBuff" PlayerPrefs key acts as a one-shot flag. When it is present, a
                // Dialog prefab is created and configured through DialogControl.SetData.
                if (PlayerPrefs.HasKey("ChrBuff"))
                {
                    GameObject go_Dialog = Instantiate(Resources.Load("Prefabs/UIs/Dialog")) as GameObject;
                    go_Dialog.GetComponent<DialogControl>().SetData(DialogControl.DialogSort.Dracula, true, 4,
                        null);

                    // Deleting the key right after showing the dialog makes it appear once, not on
                    // every refresh.
                    PlayerPrefs.DeleteKey("ChrBuff");
                }
            }
            else
            {
                // Locked view for a character that has no record or is inactive. It shows a black
                // silhouette, the pre-unlock info text and the mission list. The level,
                // experience, buff and main stats show "--", and every action button and effect is
                // disabled.
                im_ChrNow.color = new Color(0, 0, 0);
                tx_Info.text = Params.getChrBeforeInfo((Params.ChrSort) it_ChrIdx);
                go_Skill.SetActive(false);
                go_Stat.SetActive(false);
                tf_Mission.gameObject.SetActive(true);
                tx_Yet.gameObject.SetActive(false);
                go_NoGain.SetActive(true);
                // setMission fills tf_Mission with the unlock conditions for this character. The
                // mission panel is shown only in this branch.
                setMission((Params.ChrSort) it_ChrIdx);
                tx_Level.text = "--";
                tx_Exe.text = "--";
                tx_Buff.text = "<color=white>--</color>";
                tx_BuffCount.text = "--";

                tx_BuffTime.text = string.Empty;
                tx_BuffTime.GetComponent<Animator>().SetTrigger("Initial");
                bl_BuffActive = false;
                im_Exe.fillAmount = 0;
                tx_MaxSpeed.text = "--";
                tx_AddMaxSpeed.text = string.Empty;
                tx_Accel.text = "--";
                tx_AddAccel.text = string.Empty;
                tx_Mana.text = "--";
                tx_AddMana.text = string.Empty;
                tx_Avoid.text = "--";
                tx_AddAvoid.text = string.Empty;
                tx_Name.text = Params.getChrName((Params.ChrSort) it_ChrIdx);
                im_Skill.color = Color.black;
                tx_Skill.text = string.Empty;

                tx_ReinforceCount.text = "남은 횟수 : -";
                bt_UserChrMain.interactable = false;
                bt_Reinforce.interactable = false;
                im_Weapon.GetComponent<Button>().interactable = false;
                bt_Skin.interactable = false;
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }
        }
        else
        {
            // Indices above 6 show only the tx_Yet notice: both the mission panel and the stat
            // panels are hidden, and all action buttons and effects are disabled.
            im_ChrNow.color = new Color(0, 0, 0);
            tx_Info.text = Params.getChrBeforeInfo((Params.ChrSort) it_ChrIdx);
            go_Skill.SetActive(false);
            go_Stat.SetActive(false);
            tf_Mission.gameObject.SetActive(false);
            tx_Yet.gameObject.SetActive(true);
            bt_UserChrMain.interactable = false;
            bt_Reinforce.interactable = false;
            im_Weapon.GetComponent<Button>().interactable = false;
            bt_Skin.interactable = false;
            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);
        }

        // StartCoroutine is called by name, so it returns nothing assigned here. Keeping to one
        // running ChrTimer depends on ct_ChrTimer being set while it runs.
        if (ct_ChrTimer == null)
        {
            StartCoroutine("ChrTimer");
        }
    }
}
