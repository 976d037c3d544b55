/*
 * Moves a projectile along x on each fixed step while GoToWorkManager.bl_Run is set. An Ally
 * projectile is destroyed once it is more than 20 units ahead of the player, and an Enermy
 * projectile once it is more than 20 units behind. setData picks the speed, the height and the
 * lane depth. On contact, an Ally projectile stuns People or crashes Monsters, while an Enermy
 * projectile that touches the User makes a Normal player Invincible. Each hit triggers the
 * "Destroy" animation, and Destroy() removes the GameObject.
 */
using UnityEngine;

public class ProjectileControl : MonoBehaviour
{
    Params.Boss boss;
    /// <summary>
    /// A z shift taken from the object's depth scale. For example, localScale.z 0.2 gives 0.1 ·
    /// 0.7071 · 10 ≈ 0.71.
    /// </summary>
    float fl_OffSet;
    float fl_ProejctileSpeed;

    Params.ProjectileDirection projectileDirection;

    bool bl_Run = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (GoToWorkManager.bl_Run)
        {
            // A positive speed moves it right, toward the region ahead of the player.
            transform.localPosition = new Vector3(transform.localPosition.x + fl_ProejctileSpeed * Time.fixedDeltaTime, transform.localPosition.y, transform.localPosition.z);

            if (projectileDirection == Params.ProjectileDirection.Ally)
            {
                if (transform.localPosition.x - GoToWorkManager.userControl.transform.localPosition.x > 20)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else if (projectileDirection == Params.ProjectileDirection.Enermy)
            {
                if (GoToWorkManager.userControl.transform.localPosition.x - transform.localPosition.x > 20)
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

    }

    public void setData(Params.ProjectileDirection projectileDirection, float fl_PosX, int it_PosZ)
    {
        this.projectileDirection = projectileDirection;

        if (projectileDirection == Params.ProjectileDirection.Ally)
        {
            // An Ally projectile moves at twice the player's maximum speed, so it outruns the
            // player. An Enermy projectile moves left at a fixed 5 units/s.
            fl_ProejctileSpeed = GoToWorkManager.userControl.getMaxSpeed() * 2;
        }
        else
        {
            fl_ProejctileSpeed = -5f;
        }
        
        fl_OffSet = transform.localScale.z / 2 * Mathf.Cos(45 * Mathf.Deg2Rad) * 10;

        transform.localPosition = new Vector3(fl_PosX, 1, Params.fl_ZPosList[it_PosZ] + 1 + fl_OffSet);
    }

    public void setData(Params.ProjectileDirection projectileDirection,float fl_ProjectileSpeed, float fl_ProjectileYPos, float fl_PosX, int it_PosZ)
    {
        this.projectileDirection = projectileDirection;

        // Negated, so a positive argument moves it left. For example, speed 3, y 2 and lane z 4
        // give speed −3 and z = 4 + 2 + offset, because height is added to depth too.
        fl_ProejctileSpeed = -fl_ProjectileSpeed;

        fl_OffSet = transform.localScale.z / 2 * Mathf.Cos(45 * Mathf.Deg2Rad) * 10;

        transform.localPosition = new Vector3(fl_PosX, fl_ProjectileYPos, Params.fl_ZPosList[it_PosZ] + fl_ProjectileYPos + fl_OffSet);
    }

    public Params.ProjectileDirection getProjectileDirection()
    {
        return projectileDirection;
    }

    public void Run()
    {
        bl_Run = true;
    }

    public void Stop()
    {
        bl_Run = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (projectileDirection == Params.ProjectileDirection.Ally)
        {
            if (col.tag == "People")
            {
                // Assumes any collider tagged People carries a PeopleControl, and any tagged
                // Monster a MonsterControl.
                col.GetComponent<PeopleControl>().Stun();
                GetComponent<Animator>().SetTrigger("Destroy");
            }
            else if (col.tag == "Monster")
            {
                col.GetComponent<MonsterControl>().Crash();
                GetComponent<Animator>().SetTrigger("Destroy");
            }
        }
        else if (projectileDirection == Params.ProjectileDirection.Enermy)
        {
            if (col.tag == "User")
            {
                Crash();
                GetComponent<Animator>().SetTrigger("Destroy");
            }
        }
    }

    private void OnTriggerStay(Collider col)
    {

    }

    private void OnTriggerExit(Collider col)
    {

    }

    public void Crash()
    {
        // Only a Normal player becomes Invincible; any other player state is left as it is.
        if (GoToWorkManager.userControl.getUserState() == Params.UnitState.Normal)
        {
            GoToWorkManager.userControl.setUserState(Params.UnitState.Invincible);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
