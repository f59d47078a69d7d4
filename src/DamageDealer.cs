/*
 * Base for whatever owns a controlled object and receives combat events: a name, faction, UI rig
 * and materiel, plus empty virtual callbacks for kills, deaths, respawns and linking that
 * subclasses override.
 */
using UnityEngine;

public class DamageDealer : MonoBehaviour {
    public string ddName;
    public string faction;

    /// <summary>
    /// Reads fall back to the GameObject name when ddName is null or empty.
    /// </summary>
    internal string getddName {
      get {
           string returnVal = !string.IsNullOrEmpty(ddName) ? ddName : gameObject.name;
           return returnVal;
       }
       set {
           ddName = value;
       }
   }
   public p_UIandCam UIandCam;
   public d_Materiel materiel;
   
 
   public virtual void callWepChange(Weapon wep) {
       UIandCam.weptext.text = wep.wepState;
   }

   public virtual void callMaterielChange (d_Materiel d_Materiel) {
   }

    public virtual void YouKilled(bool friendlyfire) {
    }

    public virtual void YouDied () {
    }

    public virtual void YouRespawned(){
    }

    public virtual void LinkControlledObject(ControlledObj newco) {
    }
}
