/*
 * Damage source on a trigger collider. While active and sustained, on every physics step it
 * overlaps a collider under a buckstop, it damages the first d_Materiel found below that buckstop.
 * Instances that are not sustained deal nothing from this code.
 */
using UnityEngine;

public class d_antiMateriel : MonoBehaviour {
    public DamageDealer damagedealer; //root
    public enum projType { bullet, cannon, rocket, knife, arty};
    public projType type;
    public bool sustained;
    private buckstop buckstop;
    private d_Materiel m;
    public bool active = true;

    void OnTriggerStay(Collider other)
    {
        if (!active)
            return;
        if (sustained)
        {
            buckstop = other.GetComponentInParent<buckstop>();
            if (buckstop != null)
            {
                m = buckstop.GetComponentInChildren<d_Materiel>();
                if(m != null)
                {
                    m.materielTakeDamage(this);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {

        
    }
}
