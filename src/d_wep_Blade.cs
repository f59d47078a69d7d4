/*
 * Melee weapon driven by an Animator. While selected, Update sets the Slash parameter from the
 * trigger. The blade registers itself with the animator's EventCaller. The blade has three visual
 * states, and only hot enables its sustained d_antiMateriel and the map marker that FixedUpdate
 * keeps aligned to the blade. State changes set the weapon text and the chambered flag, which
 * reach the owner's UI only while the weapon is selected.
 */
using UnityEngine;

public class d_wep_Blade : Weapon {
    public Animator anim;
    public Transform shoulderRot;
    public Transform hand;
    public Transform holster;
    public Transform blade;
    private bool shouldrot = true;
    public GameObject cold;
    public GameObject warm;
    public GameObject hot;
    public d_antiMateriel am;
    public GameObject blademapobj;
    public enum BladeState { cold, warm, hot};
    public BladeState bladestate;

    public override void ResetWep()
    {
        triggersDown = false;
        releasedTrigger = true;
        AttachBlade(false);
        anim.SetTrigger("Reset");
        SetBladeState(BladeState.cold);
    }

    void Awake()
    {
        myDamageDealer = GetComponentInParent<DamageDealer>();
        // The damager lives under the hot object, which can be inactive, hence the lookup that
        // includes inactive children. Marking it sustained makes it deal damage on every trigger
        // stay.
        am = hot.GetComponentInChildren<d_antiMateriel>(true);
        am.damagedealer = myDamageDealer;
        am.sustained = true;
        var ec = anim.GetComponent<EventCaller>();
        ec.wb = this;
        ResetWep();
    }

    void Update()
    {
        if (selected)
        {
            anim.SetBool("Slash", triggersDown);
        }
    }


    void FixedUpdate()
    {
        // The marker only follows the blade while the damager is live, which is the hot state.
        if (!am.active)
            return;
        blademapobj.transform.position = blade.position;
        // Only yaw is copied so the map marker stays flat.
        blademapobj.transform.eulerAngles = new Vector3(0, blade.eulerAngles.y, 0);
    }

    public override void LookAtTarget(Transform target)
    {
        if(shouldrot)
            shoulderRot.LookAt(target);
    }

    public void AttachBlade(bool inhand)
    {
        if (inhand)
        {
            blade.SetParent(hand);
            blade.localEulerAngles = Vector3.up * 90;
            blade.localPosition = Vector3.zero;
        }
        else
        {
            // Holstering also counts as rechambered.
            blade.SetParent(holster);
            blade.localPosition = blade.localEulerAngles = Vector3.zero;
            rechambered = true;
        }
    }

    public override void wepSetActive(bool active)
    {
        selected = active;
        if (selected)
        {
            anim.SetBool("Draw", true);
        }
        else
        {
            triggersDown = false;
            releasedTrigger = true;
            anim.SetBool("Draw", false);
            // Deselecting clears any aim rotation applied by LookAtTarget.
            shoulderRot.localEulerAngles = Vector3.zero;
        }
    }

    public void BladeReadied()
    {
        ChangeWepText(wepName + ":Readied");
        ToggleChambered(true);
    }
    public void BladeReadying()
    {
        ChangeWepText(wepName + ":Readying");
    }

    public override void ReloadAction()
    {
        
    }

    public void SetBladeState(BladeState newstate)
    {
        // Setting the current state again does nothing, so text and visuals are not reapplied.
        if (newstate == bladestate)
        {
            return;
        }
        if (newstate == BladeState.hot)
        {
            
            bladestate = BladeState.hot;
            am.active = true;
            blademapobj.SetActive(true);
            ChangeWepText(wepName + ":Engaged");
            cold.SetActive(false);
            warm.SetActive(false);
            hot.SetActive(true);
            // While engaged, the chambered indicator reads false.
            ToggleChambered(false);
        }
        else
        {
            // Every state other than hot disables the damager and the map marker first. The warm
            // and cold branches below then set the visuals.
            am.active = false;
            blademapobj.SetActive(false);
        }
        if (newstate == BladeState.warm)
        {
            bladestate = BladeState.warm;
            ChangeWepText(wepName + ":Active");
            cold.SetActive(false);
            warm.SetActive(true);
            hot.SetActive(false);
        }
        if (newstate == BladeState.cold)
        {
            bladestate = BladeState.cold;
            ChangeWepText(wepName + ":Inactive");
            cold.SetActive(true);
            warm.SetActive(false);
            hot.SetActive(false);
        }
    }

    void ChangeWepText(string s)
    {
        wepState = s;
        if(selected)
            myDamageDealer.callWepChange(this);
    }

    void ToggleChambered(bool rechambered)
    {
        this.rechambered = rechambered;
        // The weapon text and the chambered flag are always stored, but the UI only hears about
        // them while the weapon is selected.
        if(selected)
            myDamageDealer.UIandCam.ToggleChambered(rechambered);
    }
}
