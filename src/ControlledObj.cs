/*
 * Base component for anything a player drives. A controller writes stick, trigger and bumper
 * values into its public fields each frame and calls its Tap methods on button presses. Subclasses
 * override the empty virtual hooks for actions, damage display, death and respawn.
 */
using UnityEngine;

public class ControlledObj : MonoBehaviour {
	public DamageDealer dd;
	public Rigidbody rgbdy;
	public float fuel = 100f;
	public float lsy;
	public float lsx;
	public float rsy;
	public float rsx;
	public float rt;
	public float lt;
	public bool bumpR;
	public bool bumpL;
	public bool HoldSelect;
	public Transform camMount;
	public string currSpeedAsString;
	
	

	/// <summary>
	/// Searches this object and its parents for a DamageDealer; a match is stored in dd and handed
	/// this object.
	/// </summary>
	public virtual void LinkToDamageDealer() {
		if ((dd = GetComponentInParent<DamageDealer>()) != null) {
			dd.LinkControlledObject(this);
		}
	}

	public virtual void TapA(){}
	public virtual void TapY(){}
	public virtual void TapX(){}
	public virtual void TapRB() {}
	public virtual void TapLB() {}
	public virtual void TapDPadU() {}
	public virtual void TapDPadD() {}
	public virtual void TapDPadL() {}
	public virtual void TapDPadR() {}

	public virtual void ReflectDamage(d_Materiel m) {}
	public virtual void Die(){}
	public virtual void Respawn() {}

}
