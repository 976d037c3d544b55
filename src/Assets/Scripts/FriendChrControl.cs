/*
 * Shows another player's devil king and characters in a read-only viewer with left and right
 * paging. setData stores the friend's devil king data and character list, draws the portrait and
 * renders index -1, which is the devil king. OnClickLeft and OnClickRight step it_ChrIdx, load the
 * incoming portrait into im_ChrNext, fire an Animator trigger and lock both arrows. FinishChange
 * must follow every such step: it unlocks the arrows, moves the incoming sprite into im_ChrNow and
 * calls SetChrData to redraw the panel. bl_Change is the shared flag that keeps a second click
 * from starting before FinishChange runs.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs an Animator on the same GameObject with "Left" and "Right" triggers, and a Button
/// component on both go_Left and go_Right, since the click handlers and FinishChange fetch these
/// with GetComponent.
/// </summary>
public class FriendChrControl : MonoBehaviour {

    /// <summary>
    /// setData gives both canvases the camera passed in by the caller.
    /// </summary>
    public Canvas cv_Back;
    public Canvas cv_Front;

    /// <summary>
    /// OnClickBack destroys this object, and Unity destroys its children with it.
    /// </summary>
    public GameObject go_Backgournd;

    /// <summary>
    /// Paging arrows. During a transition both are set non-interactable, and FinishChange hides
    /// whichever arrow would step past either end of the range.
    /// </summary>
    public GameObject go_Left;
    public GameObject go_Right;
    /// <summary>
    /// The stat panel is shown only for the devil king or an active character. For locked or
    /// missing characters it is hidden and tx_Yet is shown instead.
    /// </summary>
    public GameObject go_ChrStat;

    /// <summary>
    /// im_ChrNow shows the current portrait. im_ChrNext is filled by a click handler with the
    /// incoming portrait, then copied into im_ChrNow and cleared by FinishChange.
    /// </summary>
    public Image im_ChrNow;
    public Image im_ChrNext;
    public Image im_Skill;
    public Image im_Exe;
    public Image im_Emblem;
    public Image im_Weapon;

    public Text tx_Name;
    /// <summary>
    /// Written only in the locked and missing-character views, so other views leave whatever text
    /// it last held.
    /// </summary>
    public Text tx_Info;
    public Text tx_Skill;
    public Text tx_Level;
    public Text tx_Exe;
    public Text tx_Buff;
    public Text tx_Yet;
    public Text tx_WeaponLevel;

    /// <summary>
    /// Each tx_AddX field shows "+n" beside the matching base stat, or an empty string when the
    /// bonus is 0.
    /// </summary>
    public Text tx_Reinforce;
    public Text tx_MaxSpeed;
    public Text tx_Accel;
    public Text tx_Mana;
    public Text tx_Avoid;
    public Text tx_AddMaxSpeed;
    public Text tx_AddAccel;
    public Text tx_AddMana;
    public Text tx_AddAvoid;

    public Text tx_Fury;
    public Text tx_Lucky;
    public Text tx_Strength;
    public Text tx_Power;
    public Text tx_AddFury;
    public Text tx_AddLucky;
    public Text tx_AddStrength;
    public Text tx_AddPower;

    /// <summary>
    /// SetChrData colours these two effects by reinforcement tier, or hides them when the tier is
    /// below the lowest threshold.
    /// </summary>
    public ParticleSystem ps_ReinforceEffect;
    public ParticleSystem ps_ReinforceEffect2;

    /// <summary>
    /// Set by setData. OnClickBack reactivates it before this view destroys itself.
    /// </summary>
    private GameObject go_FriendMain;

    /// <summary>
    /// True from a successful left or right click until FinishChange runs. While it is true, both
    /// click handlers ignore input.
    /// </summary>
    private bool bl_Change = false;
    /// <summary>
    /// -1 selects the devil king. Values 0 to (number of Params.ChrSort names − 1) select a
    /// character, and its decimal string is the key into jo_UserChrList.
    /// </summary>
    private int it_ChrIdx = -1;

    /// <summary>
    /// Assigned in Start. All three click handlers call it, so they depend on Start having run
    /// first.
    /// </summary>
    private AudioControl audioControl;

    /// <summary>
    /// Both are assigned by setData. Every later render and portrait lookup reads from these two
    /// objects.
    /// </summary>
    private JObject jo_UserDevilkingData;
    private JObject jo_UserChrList;

    /// <summary>
    /// Plays the click sound, shows the friend main screen again, then destroys this view's
    /// background object.
    /// </summary>
    public void OnClickBack() {
        audioControl.PlayButtonClick();

        go_FriendMain.SetActive(true);
        Destroy(go_Backgournd);
    }

    /// <summary>
    /// Looks for an existing audio object by Unity's "(Clone)" instance name so it is not
    /// duplicated. Only a newly created instance gets the DontDestory call, and a found instance is
    /// reused as is.
    /// </summary>
    private void Start() {
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null) {
            go_Audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go_Audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        } else {
            audioControl = go_Audio.GetComponent<AudioControl>();
        }
    }

    /// <summary>
    /// Must be called after instantiation and before any paging. jo_FriendData has to hold
    /// "jo_UserChrList" and "jo_UserDevilkingData" as JSON objects, because the devil king fields
    /// are read straight away, and casting a value that is not an object throws.
    /// </summary>
    public void setData(GameObject go_FriendMain, JObject jo_FriendData, Camera camera) {
        this.go_FriendMain = go_FriendMain;
        jo_UserChrList = (JObject)jo_FriendData["jo_UserChrList"];
        jo_UserDevilkingData = (JObject)jo_FriendData["jo_UserDevilkingData"];

        // The left arrow starts hidden because the view opens on index -1, the lower end of the
        // range.
        go_Left.gameObject.SetActive(false);

        // A devil king rank of -1 loads a skin sprite, using character index -1 and the stored
        // skin index. Any other rank loads the rank-specific devil king sprite.
        if ((int)jo_UserDevilkingData["it_UserDevilkingRank"] == -1) {
            im_ChrNow.sprite = Resources.Load(Params.getSkinPath(-1, (int)jo_UserDevilkingData["it_UserDevilkingSkinIdx"]), typeof(Sprite)) as Sprite;
        } else {
            im_ChrNow.sprite = Resources.Load(Params.getDevilkingPath((int)jo_UserDevilkingData["it_UserDevilkingRank"]), typeof(Sprite)) as Sprite;
        }

        // Locked characters tint the portrait black, so the opening portrait is reset to untinted
        // white.
        im_ChrNow.color = Color.white;

        // Gives both canvases the same camera so the back and front layers render together.
        cv_Back.worldCamera = camera;
        cv_Front.worldCamera = camera;

        // Renders the panel for the current index, which is -1 on the first call.
        SetChrData();
    }

    /// <summary>
    /// Fills the whole panel for it_ChrIdx and has three cases: the devil king (-1), an active
    /// character from jo_UserChrList, and a locked or missing character. The portrait sprite is
    /// never set here; only its colour changes.
    /// </summary>
    private void SetChrData() {
        // Devil king case. Every value comes from jo_UserDevilkingData except the emblem and the
        // fixed level and experience texts.
        if (it_ChrIdx == -1) {
            im_ChrNow.color = Color.white;
            im_Emblem.sprite = Resources.Load("Images/UIs/Icons/Emblem", typeof(Sprite)) as Sprite;
            // The devil king always shows level 0, a fixed message and an empty experience bar.
            tx_Level.text = "경력 0";
            tx_Exe.text = "마왕은 경력이 쌓이지 않습니다";
            tx_Buff.text = "<color=white>특수 버프</color> 없음";
            im_Exe.fillAmount = 0.0f;

            // Each stat is shown as base plus bonus. For example, it_DevilkingMaxSpeed 10 with
            // it_UserDevilkingAddMaxSpeed 3 shows "10" and "+3", while a bonus of 0 shows "10" and
            // an empty string.
            tx_Reinforce.text = "남은 횟수 : " + (int)jo_UserDevilkingData["it_UserDevilkingReinforceCount"];
            tx_MaxSpeed.text = (int)jo_UserDevilkingData["it_DevilkingMaxSpeed"] + "";
            tx_AddMaxSpeed.text = (int)jo_UserDevilkingData["it_UserDevilkingAddMaxSpeed"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_UserDevilkingAddMaxSpeed"];
            tx_Accel.text = (int)jo_UserDevilkingData["it_DevilkingAccel"] + "";
            tx_AddAccel.text = (int)jo_UserDevilkingData["it_UserDevilkingAddAccel"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_UserDevilkingAddAccel"];
            tx_Mana.text = (int)jo_UserDevilkingData["it_DevilkingMana"] + "";
            tx_AddMana.text = (int)jo_UserDevilkingData["it_UserDevilkingAddMana"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_UserDevilkingAddMana"];
            tx_Avoid.text = (int)jo_UserDevilkingData["it_DevilkingAvoid"] + "";
            tx_AddAvoid.text = (int)jo_UserDevilkingData["it_UserDevilkingAddAvoid"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_UserDevilkingAddAvoid"];

            // Weapon rank -1 means no weapon. The weapon-dependent bonuses are then cleared, and
            // only the base values are shown.
            if ((int)jo_UserDevilkingData["it_WeaponRank"] == -1) {
                im_Weapon.sprite = Resources.Load("Images/UIs/Weapon/-1", typeof(Sprite)) as Sprite;

                tx_WeaponLevel.text = "무기 선택 전";

                tx_Fury.text = (int)jo_UserDevilkingData["it_DevilkingFury"] + "";
                tx_AddFury.text = "";
                tx_Lucky.text = (int)jo_UserDevilkingData["it_DevilkingLucky"] + "";
                tx_AddLucky.text = "";
                tx_Strength.text = (int)jo_UserDevilkingData["it_DevilkingStrength"] + "";
                tx_AddStrength.text = "";
                tx_Power.text = (int)jo_UserDevilkingData["it_DevilkingPower"] + "";
                tx_AddPower.text = "";
            } else {
                // The sprite comes from the weapon rank and stat order. Ranks 0 to 3 each get a
                // tier label with a "+level" suffix, so rank 2 at level 5 shows "희귀 무기 +5강".
                im_Weapon.sprite = Resources.Load(Params.getWeaponPath((int)jo_UserDevilkingData["it_WeaponRank"], (int)jo_UserDevilkingData["it_WeaponStatOrder"]), typeof(Sprite)) as Sprite;
                im_Weapon.color = Color.white;

                if ((int)jo_UserDevilkingData["it_WeaponRank"] == 0) {
                    tx_WeaponLevel.text = "일반 무기 +" + (int)jo_UserDevilkingData["it_WeaponLevel"] + "강";
                } else if ((int)jo_UserDevilkingData["it_WeaponRank"] == 1) {
                    tx_WeaponLevel.text = "고급 무기 +" + (int)jo_UserDevilkingData["it_WeaponLevel"] + "강";
                } else if ((int)jo_UserDevilkingData["it_WeaponRank"] == 2) {
                    tx_WeaponLevel.text = "희귀 무기 +" + (int)jo_UserDevilkingData["it_WeaponLevel"] + "강";
                } else if ((int)jo_UserDevilkingData["it_WeaponRank"] == 3) {
                    tx_WeaponLevel.text = "전설 무기 +" + (int)jo_UserDevilkingData["it_WeaponLevel"] + "강";
                }

                // With a weapon, each of the four stats shows the character base value plus the
                // weapon's bonus, which is hidden when it is 0.
                tx_Fury.text = (int)jo_UserDevilkingData["it_DevilkingFury"] + "";
                tx_AddFury.text = (int)jo_UserDevilkingData["it_WeaponFury"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_WeaponFury"];
                tx_Lucky.text = (int)jo_UserDevilkingData["it_DevilkingLucky"] + "";
                tx_AddLucky.text = (int)jo_UserDevilkingData["it_WeaponLucky"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_WeaponLucky"];
                tx_Strength.text = (int)jo_UserDevilkingData["it_DevilkingStrength"] + "";
                tx_AddStrength.text = (int)jo_UserDevilkingData["it_WeaponStrength"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_WeaponStrength"];
                tx_Power.text = (int)jo_UserDevilkingData["it_DevilkingPower"] + "";
                tx_AddPower.text = (int)jo_UserDevilkingData["it_WeaponPower"] == 0 ? "" : "+" + (int)jo_UserDevilkingData["it_WeaponPower"];
            }

            // The devil king's name comes from the saved data. Characters take theirs from
            // Params.getChrName instead.
            tx_Name.text = (string)jo_UserDevilkingData["st_UserDevilkingName"];

            // The skill icon path depends on both the equipped skill index and the skin index.
            im_Skill.sprite = Resources.Load(Params.getSkillPath((int)jo_UserDevilkingData["it_UserDevilkingUseSkillIdx"], (int)jo_UserDevilkingData["it_UserDevilkingSkinIdx"]), typeof(Sprite)) as Sprite;
            im_Skill.color = Color.white;

            tx_Skill.text = Params.getDevilkingSkillContent((int)jo_UserDevilkingData["it_UserDevilkingUseSkillIdx"]);

            go_ChrStat.SetActive(true);
            tx_Yet.gameObject.SetActive(false);

            // Both effects are switched on first. The tier chain below then recolours them, or
            // switches them off again when the tier is too low.
            ps_ReinforceEffect.gameObject.SetActive(true);
            ps_ReinforceEffect2.gameObject.SetActive(true);

            // The tier is measured against a unit u = Params.getChrReinforce(-1)[2][0]. A bonus of
            // exactly 5u is magenta, at least 4u violet, at least 3u cyan, at least 2u red, and
            // anything lower hides the effects. With u = 2: 10 is magenta, 8–9 violet, 6–7 cyan,
            // 4–5 red and 0–3 off. A value above 5u fails the equality test and lands in the
            // violet branch.
            if ((int)jo_UserDevilkingData["it_UserDevilkingAddMaxSpeed"] == Params.getChrReinforce(-1)[2][0] * 5) {
                Gradient ChrLvUpColor = new Gradient();
                ChrLvUpColor.colorKeys = new GradientColorKey[]{
                   new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                   new GradientColorKey((new Color32(255, 0, 255, 255)), 0.6f)
                };

                // Particle system modules are structs whose setters write through to the system,
                // so assigning to this local copy changes the live effect.
                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = ChrLvUpColor;

                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                // The second effect gets the same two-colour random start colour in every visible
                // tier; only the first effect's gradient end colour marks the tier.
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            } else if ((int)jo_UserDevilkingData["it_UserDevilkingAddMaxSpeed"] >= Params.getChrReinforce(-1)[2][0] * 4) {
                Gradient ChrLvUpColor = new Gradient();
                ChrLvUpColor.colorKeys = new GradientColorKey[]{
                   new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                   new GradientColorKey((new Color32(93, 0, 255, 255)), 0.6f)
                };

                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = ChrLvUpColor;

                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            } else if ((int)jo_UserDevilkingData["it_UserDevilkingAddMaxSpeed"] >= Params.getChrReinforce(-1)[2][0] * 3) {
                Gradient ChrLvUpColor = new Gradient();
                ChrLvUpColor.colorKeys = new GradientColorKey[]{
                   new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                   new GradientColorKey((new Color32(0, 202, 255, 255)), 0.6f)
                };

                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = ChrLvUpColor;

                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            } else if ((int)jo_UserDevilkingData["it_UserDevilkingAddMaxSpeed"] >= Params.getChrReinforce(-1)[2][0] * 2) {
                Gradient ChrLvUpColor = new Gradient();
                ChrLvUpColor.colorKeys = new GradientColorKey[]{
                   new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                   new GradientColorKey((new Color32(255, 0, 0, 255)), 0.6f)
                };

                ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                colorModule.color = ChrLvUpColor;

                ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
            } else {
                // Below 2u no tier applies, so both effects stay hidden.
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }

        } else if (jo_UserChrList.TryGetValue("" + it_ChrIdx, out JToken jToken)) {
            if ((int)jToken["it_UserChrActive"] == 1) {
                im_ChrNow.color = Color.white;
                // The emblem index is the level divided by 4 in integer division, so level 9 loads
                // "Emblem2" and levels 0–3 load "Emblem0".
                im_Emblem.sprite = Resources.Load("Images/UIs/Icons/Emblem" + (int)jToken["it_UserChrLevel"] / 4, typeof(Sprite)) as Sprite;
                tx_Level.text = "경력 " + jToken["it_UserChrLevel"];
                // The buff text is chosen by character type and current level.
                tx_Buff.text = "<color=white>특수 버프</color> " + Params.getChrBuff((Params.ChrSort)it_ChrIdx, (int)jToken["it_UserChrLevel"]);
                // Bar and percentage use the same ratio, exe / (level × 400). At level 3 with 600
                // experience, the fill is 600 / 1200 = 0.5, and the text is 600 / 12 = 50,
                // formatted by Util.getFloatNumber with 1 as its second argument and followed by
                // "%".
                im_Exe.fillAmount = (int)jToken["it_UserChrExe"] / ((int)jToken["it_UserChrLevel"] * 400.0f);
                tx_Exe.text = (Util.getFloatNumber((int)jToken["it_UserChrExe"] / ((int)jToken["it_UserChrLevel"] * 4.0f), 1)) + "%";

                // Same base-plus-bonus layout as the devil king branch, read from the character
                // entry instead.
                tx_Reinforce.text = "남은 횟수 : " + (int)jToken["it_UserChrReinforceCount"];
                tx_MaxSpeed.text = (int)jToken["it_ChrMaxSpeed"] + "";
                tx_AddMaxSpeed.text = (int)jToken["it_UserChrAddMaxSpeed"] == 0 ? "" : "+" + (int)jToken["it_UserChrAddMaxSpeed"];
                tx_Accel.text = (int)jToken["it_ChrAccel"] + "";
                tx_AddAccel.text = (int)jToken["it_UserChrAddAccel"] == 0 ? "" : "+" + (int)jToken["it_UserChrAddAccel"];
                tx_Mana.text = (int)jToken["it_ChrMana"] + "";
                tx_AddMana.text = (int)jToken["it_UserChrAddMana"] == 0 ? "" : "+" + (int)jToken["it_UserChrAddMana"];
                tx_Avoid.text = (int)jToken["it_ChrAvoid"] + "";
                tx_AddAvoid.text = (int)jToken["it_UserChrAddAvoid"] == 0 ? "" : "+" + (int)jToken["it_UserChrAddAvoid"];

                // Rank -1 again means no weapon, which clears the four weapon bonus texts.
                if ((int)jToken["it_WeaponRank"] == -1) {
                    im_Weapon.sprite = Resources.Load("Images/UIs/Weapon/-1", typeof(Sprite)) as Sprite;

                    tx_WeaponLevel.text = "무기 선택 전";

                    tx_Fury.text = (int)jToken["it_ChrFury"] + "";
                    tx_AddFury.text = "";
                    tx_Lucky.text = (int)jToken["it_ChrLucky"] + "";
                    tx_AddLucky.text = "";
                    tx_Strength.text = (int)jToken["it_ChrStrength"] + "";
                    tx_AddStrength.text = "";
                    tx_Power.text = (int)jToken["it_ChrPower"] + "";
                    tx_AddPower.text = "";
                } else {
                    im_Weapon.sprite = Resources.Load(Params.getWeaponPath((int)jToken["it_WeaponRank"], (int)jToken["it_WeaponStatOrder"]), typeof(Sprite)) as Sprite;
                    im_Weapon.color = Color.white;

                    // The weapon tier labels follow the same rank-to-label mapping as the devil
                    // king branch.
                    if ((int)jToken["it_WeaponRank"] == 0) {
                        tx_WeaponLevel.text = "일반 무기 +" + (int)jToken["it_WeaponLevel"] + "강";
                    } else if ((int)jToken["it_WeaponRank"] == 1) {
                        tx_WeaponLevel.text = "고급 무기 +" + (int)jToken["it_WeaponLevel"] + "강";
                    } else if ((int)jToken["it_WeaponRank"] == 2) {
                        tx_WeaponLevel.text = "희귀 무기 +" + (int)jToken["it_WeaponLevel"] + "강";
                    } else if ((int)jToken["it_WeaponRank"] == 3) {
                        tx_WeaponLevel.text = "전설 무기 +" + (int)jToken["it_WeaponLevel"] + "강";
                    }

                    tx_Fury.text = (int)jToken["it_ChrFury"] + "";
                    tx_AddFury.text = (int)jToken["it_WeaponFury"] == 0 ? "" : "+" + (int)jToken["it_WeaponFury"];
                    tx_Lucky.text = (int)jToken["it_ChrLucky"] + "";
                    tx_AddLucky.text = (int)jToken["it_WeaponLucky"] == 0 ? "" : "+" + (int)jToken["it_WeaponLucky"];
                    tx_Strength.text = (int)jToken["it_ChrStrength"] + "";
                    tx_AddStrength.text = (int)jToken["it_WeaponStrength"] == 0 ? "" : "+" + (int)jToken["it_WeaponStrength"];
                    tx_Power.text = (int)jToken["it_ChrPower"] + "";
                    tx_AddPower.text = (int)jToken["it_WeaponPower"] == 0 ? "" : "+" + (int)jToken["it_WeaponPower"];
                }

                // The name comes from Params by character type rather than from the friend's data.
                tx_Name.text = Params.getChrName((Params.ChrSort)it_ChrIdx);

                // The skill icon is built from the entry's skill index and skin index, and the
                // description comes from Params by character type.
                im_Skill.sprite = Resources.Load(Params.getSkillPath((int)jToken["it_ChrSkillIdx"], (int)jToken["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                im_Skill.color = Color.white;

                tx_Skill.text = Params.getChrSkillContent((Params.ChrSort)it_ChrIdx);

                go_ChrStat.SetActive(true);
                tx_Yet.gameObject.SetActive(false);

                ps_ReinforceEffect.gameObject.SetActive(true);
                ps_ReinforceEffect2.gameObject.SetActive(true);

                // Same tier rule as the devil king, but the unit comes from
                // Params.getChrReinforce(it_ChrIdx). Each character type can therefore have its
                // own thresholds.
                if ((int)jToken["it_UserChrAddMaxSpeed"] == Params.getChrReinforce(it_ChrIdx)[2][0] * 5) {
                    Gradient ChrLvUpColor = new Gradient();
                    ChrLvUpColor.colorKeys = new GradientColorKey[]{
                       new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                       new GradientColorKey((new Color32(255, 0, 255, 255)), 0.6f)
                    };

                    ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                    colorModule.color = ChrLvUpColor;

                    ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                    mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
                } else if ((int)jToken["it_UserChrAddMaxSpeed"] >= Params.getChrReinforce(it_ChrIdx)[2][0] * 4) {
                    Gradient ChrLvUpColor = new Gradient();
                    ChrLvUpColor.colorKeys = new GradientColorKey[]{
                       new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                       new GradientColorKey((new Color32(93, 0, 255, 255)), 0.6f)
                    };

                    ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                    colorModule.color = ChrLvUpColor;

                    ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                    mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
                } else if ((int)jToken["it_UserChrAddMaxSpeed"] >= Params.getChrReinforce(it_ChrIdx)[2][0] * 3) {
                    Gradient ChrLvUpColor = new Gradient();
                    ChrLvUpColor.colorKeys = new GradientColorKey[]{
                       new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                       new GradientColorKey((new Color32(0, 202, 255, 255)), 0.6f)
                    };

                    ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                    colorModule.color = ChrLvUpColor;

                    ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                    mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
                } else if ((int)jToken["it_UserChrAddMaxSpeed"] >= Params.getChrReinforce(it_ChrIdx)[2][0] * 2) {
                    Gradient ChrLvUpColor = new Gradient();
                    ChrLvUpColor.colorKeys = new GradientColorKey[]{
                       new GradientColorKey((new Color32(255, 207, 59, 255)), 0.1f),
                       new GradientColorKey((new Color32(255, 0, 0, 255)), 0.6f)
                    };

                    ParticleSystem.ColorOverLifetimeModule colorModule = ps_ReinforceEffect.colorOverLifetime;
                    colorModule.color = ChrLvUpColor;

                    ParticleSystem.MainModule mainModule = ps_ReinforceEffect2.main;
                    mainModule.startColor = new ParticleSystem.MinMaxGradient(new Color32(255, 207, 59, 66), new Color32(242, 137, 65, 118));
                } else {
                    ps_ReinforceEffect.gameObject.SetActive(false);
                    ps_ReinforceEffect2.gameObject.SetActive(false);
                }
            } else {
                // Locked view: the stat panel is hidden, tx_Yet is shown, the portrait is tinted
                // black and the numbers are replaced with "--".
                go_ChrStat.SetActive(false);
                tx_Yet.gameObject.SetActive(true);
                im_ChrNow.color = new Color(0, 0, 0);
                tx_Level.text = "--";
                tx_Exe.text = "--";
                tx_Buff.text = "<color=white>--</color>";
                im_Exe.fillAmount = 0.0f;

                tx_MaxSpeed.text = "--";
                tx_AddMaxSpeed.text = "";
                tx_Accel.text = "--";
                tx_AddAccel.text = "";
                tx_Mana.text = "--";
                tx_AddMana.text = "";
                tx_Avoid.text = "--";
                tx_AddAvoid.text = "";

                tx_Name.text = Params.getChrName((Params.ChrSort)it_ChrIdx);
                // tx_Info is filled only in this view and the missing-entry view below.
                tx_Info.text = Params.getChrBeforeInfo((Params.ChrSort)it_ChrIdx);

                // A black tint hides the skill icon's look without clearing its sprite.
                im_Skill.color = Color.black;
                tx_Skill.text = "";

                // Locked characters never show reinforcement effects.
                ps_ReinforceEffect.gameObject.SetActive(false);
                ps_ReinforceEffect2.gameObject.SetActive(false);
            }
        } else {
            // No entry exists for this index in the friend's list, so the same locked view is
            // shown as for an inactive entry.
            go_ChrStat.SetActive(false);
            tx_Yet.gameObject.SetActive(true);
            im_ChrNow.color = new Color(0, 0, 0);
            tx_Level.text = "--";
            tx_Exe.text = "--";
            tx_Buff.text = "<color=white>--</color>";
            im_Exe.fillAmount = 0.0f;

            tx_MaxSpeed.text = "--";
            tx_AddMaxSpeed.text = "";
            tx_Accel.text = "--";
            tx_AddAccel.text = "";
            tx_Mana.text = "--";
            tx_AddMana.text = "";
            tx_Avoid.text = "--";
            tx_AddAvoid.text = "";

            tx_Name.text = Params.getChrName((Params.ChrSort)it_ChrIdx);
            tx_Info.text = Params.getChrBeforeInfo((Params.ChrSort)it_ChrIdx);

            im_Skill.color = Color.black;
            tx_Skill.text = "";

            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Steps one character forward. Clicks are ignored during a transition and at the last index,
    /// which is the ChrSort name count minus 1. With 5 names the highest index is 4.
    /// </summary>
    public void OnClickRight() {
        audioControl.PlayButtonClick();

        if (!bl_Change && it_ChrIdx != System.Enum.GetNames(typeof(Params.ChrSort)).Length - 1) {
            it_ChrIdx++;
            // Starts the slide animation and sets bl_Change. FinishChange has to run afterwards to
            // clear the flag and unlock the arrows.
            GetComponent<Animator>().SetTrigger("Right");
            bl_Change = true;

            // The effects are hidden during the slide and shown again by SetChrData once
            // FinishChange redraws the panel.
            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);

            go_Left.GetComponent<Button>().interactable = false;
            go_Right.GetComponent<Button>().interactable = false;

            // Chooses the incoming portrait. The devil king uses the same rank and skin rule as
            // setData.
            if (it_ChrIdx == -1) {
                if ((int)jo_UserDevilkingData["it_UserDevilkingRank"] == -1) {
                    im_ChrNext.sprite = Resources.Load(Params.getSkinPath(-1, (int)jo_UserDevilkingData["it_UserDevilkingSkinIdx"]), typeof(Sprite)) as Sprite;
                } else {
                    im_ChrNext.sprite = Resources.Load(Params.getDevilkingPath((int)jo_UserDevilkingData["it_UserDevilkingRank"]), typeof(Sprite)) as Sprite;
                }

                im_ChrNext.color = Color.white;
            } else {
                // An active entry shows its skin sprite untinted. A missing or inactive one shows
                // the base character sprite tinted black as a silhouette.
                if (jo_UserChrList.TryGetValue("" + it_ChrIdx, out JToken jToken) && (int)jToken["it_UserChrActive"] == 1) {
                    im_ChrNext.sprite = Resources.Load(Params.getSkinPath(it_ChrIdx, (int)jToken["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = Color.white;
                } else {
                    im_ChrNext.sprite = Resources.Load(Params.getChrPath((Params.ChrSort)it_ChrIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = new Color(0, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of OnClickRight: it steps back one index and stops at -1, the devil king.
    /// </summary>
    public void OnClickLeft() {
        audioControl.PlayButtonClick();

        if (!bl_Change && it_ChrIdx != -1) {
            it_ChrIdx--;
            // Starts the slide animation. Until FinishChange runs, both arrows stay locked and
            // further clicks are ignored.
            GetComponent<Animator>().SetTrigger("Left");
            bl_Change = true;

            ps_ReinforceEffect.gameObject.SetActive(false);
            ps_ReinforceEffect2.gameObject.SetActive(false);

            go_Left.GetComponent<Button>().interactable = false;
            go_Right.GetComponent<Button>().interactable = false;

            // Moving back to -1 loads the devil king portrait with the same rank and skin rule as
            // setData.
            if (it_ChrIdx == -1) {
                if ((int)jo_UserDevilkingData["it_UserDevilkingRank"] == -1) {
                    im_ChrNext.sprite = Resources.Load(Params.getSkinPath(-1, (int)jo_UserDevilkingData["it_UserDevilkingSkinIdx"]), typeof(Sprite)) as Sprite;
                } else {
                    im_ChrNext.sprite = Resources.Load(Params.getDevilkingPath((int)jo_UserDevilkingData["it_UserDevilkingRank"]), typeof(Sprite)) as Sprite;
                }

                im_ChrNext.color = Color.white;
            } else {
                // The incoming portrait follows the same active-or-silhouette rule as
                // OnClickRight.
                if (jo_UserChrList.TryGetValue("" + it_ChrIdx, out JToken jToken) && (int)jToken["it_UserChrActive"] == 1) {
                    im_ChrNext.sprite = Resources.Load(Params.getSkinPath(it_ChrIdx, (int)jToken["it_UserChrSkinIdx"]), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = Color.white;
                } else {
                    im_ChrNext.sprite = Resources.Load(Params.getChrPath((Params.ChrSort)it_ChrIdx), typeof(Sprite)) as Sprite;
                    im_ChrNext.color = new Color(0, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Ends a transition started by either click handler. Until it runs, bl_Change stays true and
    /// both arrows stay non-interactable.
    /// </summary>
    public void FinishChange() {
        go_Left.GetComponent<Button>().interactable = true;
        go_Right.GetComponent<Button>().interactable = true;

        // At index -1 the left arrow is hidden. Otherwise it is shown.
        if (it_ChrIdx == -1) {
            go_Left.gameObject.SetActive(false);
        } else {
            go_Left.gameObject.SetActive(true);
        }

        // Uses the same upper bound as OnClickRight, so the right arrow disappears on the last
        // character.
        if (it_ChrIdx == System.Enum.GetNames(typeof(Params.ChrSort)).Length - 1) {
            go_Right.gameObject.SetActive(false);
        } else {
            go_Right.gameObject.SetActive(true);
        }

        // Only the sprite is copied here. The click handlers set im_ChrNext's tint, but SetChrData
        // sets im_ChrNow's tint again, so the black silhouette carries over only when SetChrData
        // picks the locked view.
        im_ChrNow.sprite = im_ChrNext.sprite;
        im_ChrNext.sprite = null;
        bl_Change = false;

        // Redraws the panel for the new index after the sprite swap and the flag reset.
        SetChrData();
    }
}
