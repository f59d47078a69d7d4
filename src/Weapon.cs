/*
 * Base class for weapons, with virtual hooks for activation, HUD text, aiming and reloading. The
 * default ReloadAction and ResetWep do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour {

    public string wepName;
    public DamageDealer myDamageDealer;

    public string wepState;

    internal bool selected;
    public bool triggersDown;
    internal bool releasedTrigger;

    public bool fullAuto;
    public bool rechambered;

	public virtual void wepSetActive(bool active) {

        selected = active;
        // Deactivating clears triggersDown. In both cases releasedTrigger is set to true and the
        // rechambered flag is passed to ToggleChambered.
        if (!active) {
            triggersDown = false;
        }
        releasedTrigger = true;
        myDamageDealer.UIandCam.ToggleChambered(rechambered);
    }

    public virtual void wepUpdateString(string s) {

        myDamageDealer.UIandCam.weptext.text = s;
    }

    public virtual void LookAtTarget(Transform target) {

        transform.LookAt(target);
    }

    public virtual void ReloadAction() {

    }

    public virtual void ResetWep() {
    }
}
