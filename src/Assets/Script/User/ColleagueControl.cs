/*
 * Places a companion unit in the battle view and picks its animation. The x offset and a depth
 * slot come from the caller, and the slot decides both the z position and the sorting layer. The
 * animator is chosen from the player's saved devil king or character data, depending on which unit
 * this is.
 */
using UnityEngine;

public class ColleagueControl : MonoBehaviour
{
    bool bl_ChangeZPos;
    /// <summary>
    /// A depth slot index used both into Params.fl_ZPosList and as the suffix of a sorting layer
    /// name.
    /// </summary>
    int it_PosZ;

    Params.UserSort userSort;

    OnSkillEffect onSkillEffect;

    void Start()
    {
        // The unit's own AudioControl component is turned off as soon as it starts.
        GetComponent<AudioControl>().enabled = false;
    }

    void FixedUpdate()
    {
    }

    public void setData(Params.UserSort userSort, float fl_PosX, int it_PosZ,  OnSkillEffect onSkillEffect)
    {
        this.it_PosZ = it_PosZ;

        // it_PosZ must be a valid index into Params.fl_ZPosList.
        transform.localPosition = new Vector3(fl_PosX, 0, Params.fl_ZPosList[it_PosZ]);

        // For example, slot 2 puts the whole hierarchy on the sorting layer "Line2".
        changeLayer(transform, "Line" + it_PosZ);

        this.userSort = userSort;
        if (userSort == Params.UserSort.User)
        {
            // A devil king rank of -1 falls back to the skin-based animator. Any other rank loads
            // the animator for that rank.
            if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank == -1)
            {
                GetComponent<Animator>().runtimeAnimatorController = Resources.Load(Params.getUserSkinAnimatorPath(userSort, SaveData.Instance().getUserDevilkingData().it_UserDevilkingSkinIdx), typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            }
            else
            {
                GetComponent<Animator>().runtimeAnimatorController = Resources.Load(Params.getUserDevilkingAnimatorPath(SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank), typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            }
        }
        else
        {
            // A non-User unit maps to the character index one below its UserSort value. For
            // example, a UserSort value of 2 reads the record for ChrSort 1.
            GetComponent<Animator>().runtimeAnimatorController = Resources.Load(Params.getUserSkinAnimatorPath(userSort, SaveData.Instance().getUserChrDataByChrIdx((Params.ChrSort)(userSort - 1)).it_UserChrSkinIdx), typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        }
    }

    /// <summary>
    /// Walks the hierarchy depth-first, recursing into every child. It sets the layer on each
    /// sprite, particle, trail or canvas renderer it finds, and skips objects that have none.
    /// </summary>
    public void changeLayer(Transform transform, string st_Order)
    {
        SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = st_Order;
        }

        ParticleSystemRenderer particleSystemRenderer = transform.GetComponent<ParticleSystemRenderer>();
        if (particleSystemRenderer != null)
        {
            particleSystemRenderer.sortingLayerName = st_Order;
        }

        TrailRenderer trailRenderer = transform.GetComponent<TrailRenderer>();
        if (trailRenderer != null)
        {
            trailRenderer.sortingLayerName = st_Order;
        }

        Canvas canvas = transform.GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.sortingLayerName = st_Order;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            changeLayer(transform.GetChild(i), st_Order);
        }
    }

    void OnTriggerEnter(Collider col)
    { }

    void OnTriggerStay(Collider col)
    { }

    void OnTriggerExit(Collider col)
    { }

    public void setUserState(Params.UnitState unitState)
    { }

    public delegate void OnSkillEffect(int it_SkillIdx, int it_EffectState);
}
