/*
 * Holds hit points for a damageable object and turns incoming d_antiMateriel hits into damage
 * scaled by projectile type and the game manager's damagemod. When a DamageDealer is linked, hull
 * changes are reported to it and kills are credited to the attacker. Every hit is recorded through
 * g_GameManager. Death either marks a battleship sub-part as destroyed or ends the parent
 * ControlledObj or rootObj. OnEnable restores full health, so reactivating an object revives it.
 */
using UnityEngine;

public class d_Materiel : MonoBehaviour {
    public int basehull = 100; //base materiel health for playercontroller (or if enemy dies and then is revived and so it will never be anything else)
    public float hull;
    public int maxhull = 100;// materiel full health for this specific object.
    public GameObject rootObj;
    public Transform camrotateondeath;
    public DamageDealer thisMaterielDamageDealer;
    public ControlledObj co;
    public bool dead;
    public bool subobj;
    public SubObjectType subObjectType;
    public c_Battleship bs;
    public GameObject smokin;
    public bool invuln;
    public enum SubObjectType { engine, gun};
    /// <summary>
    /// Each value is the number of hits of that type, or seconds of blade contact, that take
    /// basehull to zero at damagemod 1. For example, one bullet does 100/100 = 1 and one cannon
    /// shell does 100/2.22 ≈ 45.
    /// </summary>
    public float bulletstokill = 100, cannontokill = 2.22f, rocketstokill = 6, bladesecondstokill = 3;
    public float subobjHealthAsPercent = 6.666f;
    void Awake()
    {
        co = GetComponentInParent<ControlledObj>();
        bs = GetComponentInParent<c_Battleship>();
        if(smokin)
            smokin.SetActive(false);
    }

    void OnEnable()
    {
        FullHealth();
    }

    // Use this for initialization
    void Start () {
		
	}
    public void materielTakeDamage(d_antiMateriel am)
    {
        if(dead)
            return;
        // Hits whose dealer is this object's own DamageDealer are ignored.
        if(am.damagedealer == thisMaterielDamageDealer)
        {
            //dont attack self
        } else {
            if (invuln)
            {
                // Invulnerable targets still get the hit recorded, with zero damage.
                g_GameManager.gm.RecordDamage(am.damagedealer, this, am.type, 0, hull <= 0);
                return;
            }
            float mod = g_GameManager.gm.damagemod;
            float damage = 0;
            switch (am.type)
            {
                case d_antiMateriel.projType.bullet:
                    damage = (basehull / bulletstokill)*mod;
                    break;

                case d_antiMateriel.projType.cannon:
                    damage = (basehull / cannontokill)*mod;
                    break;

                case d_antiMateriel.projType.rocket:
                    damage = (basehull / rocketstokill)*mod;
                    break;

                case d_antiMateriel.projType.knife:
                    // A blade never harms its own wielder. With meleeinstakill, the damage exceeds
                    // the current hull so the hit always kills.
                    if (am.damagedealer.materiel != this)
                    {
                        if (g_GameManager.gm.meleeinstakill)
                        {
                            damage = hull + 999f;
                            break;
                        }
                        // Blade damage arrives on every trigger-stay call, so it is scaled by
                        // frame time to make bladesecondstokill a duration rather than a hit
                        // count.
                        damage = (basehull / bladesecondstokill * Time.deltaTime)*mod;
                    }
                    break;
            }
            hull -= damage;
            if (thisMaterielDamageDealer != null)
            {
                thisMaterielDamageDealer.callMaterielChange(this);
                if (hull <= 0)
                {
                    // The flag tells the attacker whether the kill was on its own faction.
                    am.damagedealer.YouKilled(am.damagedealer.faction == thisMaterielDamageDealer.faction);
                    Die();
                }
                g_GameManager.gm.RecordDamage(am.damagedealer, this, am.type, damage, hull <= 0);
                return;
            }
            if (hull <= 0)
            {
                Die();
            }
            g_GameManager.gm.RecordDamage(am.damagedealer, this, am.type, damage, hull <= 0);
            return;
            
        }
    }
    /// <summary>
    /// Subtracts the raw amount only: no death check, no UI notification and no record.
    /// </summary>
    public void materielTakeDirectDamage(float percent)
    {
        hull -= percent;
    }
    void Die()
    {
        dead = true;
        // Sub-parts stay in place as smoking wrecks and report to the battleship, instead of
        // ending the whole object.
        if (subobj)
        {
            smokin.SetActive(true);
            if (rootObj)
                rootObj.SetActive(false);
            bs.PartDestruct(this);
        } else
        {
            if (co != null)
            {
                co.Die();
            } else
            {
                Destroy(rootObj);
            }
        }
    }
    void OnDisable()
    {
        // A battleship part disabled while still alive counts as destroyed.
        if (subobj && !dead)
            Die();
    }
    public void InstaKill()
    {
        hull = 0;
        Die();
    }
    public void FullHealth()
    {
        // Without a game manager, the start multiplier stays at 1.
        float starthullmod = 1;
        if(g_GameManager.gm != null)
        {
            starthullmod = g_GameManager.gm.basehullmulti;
        }
        hull = starthullmod * maxhull;
        if(g_GameManager.gm != null && thisMaterielDamageDealer is p_playerController)
        {
            // The player starts with extra overhull on top of the normal hull, limited by the cap
            // in AddBoon.
            AddBoon(basehull * g_GameManager.gm.overhullmulti);
        }
        if (thisMaterielDamageDealer != null)
            thisMaterielDamageDealer.callMaterielChange(this);
        dead = false;
    }
    public void AddBoon(int i)
    {
        hull += i;

        // The cap is normal plus overhull capacity. For example, maxhull 100 with basehullmulti 1
        // and overhullmulti 1 gives a cap of 200. This method needs both the game manager and the
        // dealer to be set.
        float cap = maxhull * g_GameManager.gm.basehullmulti + maxhull * g_GameManager.gm.overhullmulti;
        if (hull > cap)
            hull = cap;
        thisMaterielDamageDealer.callMaterielChange(this);
    }
}
