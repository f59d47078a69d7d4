/*
 * Runs a player-controlled mech. Input taps and sticks from ControlledObj select weapons, colour
 * schemes and camera views, and are passed on to the m_Mech mover, with movement cut off when fuel
 * is in use and empty. Each physics step drains fuel, pitches the active view's rotation object
 * and enforces a kill height. Death leaves a physics ragdoll copy and random boon drops and parks
 * the camera; Respawn reverses that state and moves the mech to a random spawn spot. Boons picked
 * up by trigger contact add ammo, armour or fuel.
 */
using UnityEngine;

[SelectionBase]
public class c_Mech : ControlledObj {

    WeaponSelector wepSelector;
    ColorSchemes colorSchema;
    d_Materiel materiel;
    m_Mech mechMover;
    p_playerController pc;

    public GameObject[] overhullplates;


    public enum View {
        drone, cockpit, dead
    }
    public View view;
    /// <summary>
    /// Remembers the last live view so Respawn can restore it, since switching to the dead view
    /// leaves it untouched.
    /// </summary>
    View storedview;

    Transform rotObjActual;
    public Transform rotObjdrone;
    public Transform droneloc;
    public Transform rotObjcockpit;
    public Transform cockpitloc;
    public Transform deadrotObj;

    bool useFuel;
    float movemod;
    public int fueldrain = 1;

    public float toodangfast = 3f;


    float minRot = -90;
    float maxRot = 90;
    float newRotX;

    public int killHeight = -10;
    public bool dead;
    public GameObject deathsplosion;

    public GameObject ragdollRoot;
    public GameObject[] boons; //0 == Small, 1 == Large, 2 == Fuel

    public bool logBoonRolls;

    float boonSpread = 1;

    public GameObject[] onDestruct;


    private void OnEnable() {
        base.LinkToDamageDealer();
        if (dead)
            Respawn();

    }
    // Use this for initialization
    void Awake() {
        rgbdy = GetComponent<Rigidbody>();
        wepSelector = GetComponentInChildren<WeaponSelector>(true);
        colorSchema = GetComponentInChildren<ColorSchemes>(true);

        // Overhull plates start hidden, and ReflectDamage shows them as hull rises past maxhull.
        for (int i = 0; i < overhullplates.Length; i++) {
            overhullplates[i].SetActive(false);
        }

        materiel = GetComponentInChildren<d_Materiel>(true);
        mechMover = GetComponentInChildren<m_Mech>(true);
        // pc is still null here, so this first switch skips notifying the player controller.
        SwitchView(view);
        pc = GetComponentInParent<p_playerController>();
        dd = GetComponentInParent<DamageDealer>();
    }

    public override void TapA() {
        if (dead)
            Respawn();
        else
            mechMover.SetLocalImpulseVelo();
    }
    public override void TapY() {
        wepSelector.SwitchWep(true);
    }
    public override void TapX() {
        wepSelector.selectedWep.ReloadAction();
    }
    /// <summary>
    /// With select held, the bumpers cycle colour schemes forward and back.
    /// </summary>
    public override void TapRB() {
        if (HoldSelect)
            colorSchema.SwitchScheme(true);
    }
    public override void TapLB() {
        if (HoldSelect)
            colorSchema.SwitchScheme(false);
    }
    public override void TapDPadU() {
        // Without select, the pad picks weapon slots (up 0, right 1, left 2, down 3); with select
        // held, up and down choose the cockpit or drone view.
        if (!HoldSelect)
            wepSelector.SwitchWep(0);
        else
            SwitchView(View.cockpit);
    }
    public override void TapDPadD() {
        if (!HoldSelect)
            wepSelector.SwitchWep(3);
        else
            SwitchView(View.drone);

    }
    public override void TapDPadL() {
        if (!HoldSelect)
            wepSelector.SwitchWep(2);
    }
    public override void TapDPadR() {
        if (!HoldSelect)
            wepSelector.SwitchWep(1);
    }
    void Update() {
        // Holding select keeps the selected weapon from firing; otherwise the right bumper acts as
        // its trigger.
        if (HoldSelect)
            wepSelector.selectedWep.triggersDown = false;
        else
            wepSelector.selectedWep.triggersDown = bumpR;

        mechMover.rsx = rsx;

        // Turning always passes through, but movement is zeroed when fuel is in use and has run
        // out.
        if (!useFuel || fuel > 0) {
            mechMover.lsy = lsy;
            mechMover.lsx = lsx;
        }
        else
            mechMover.lsx = mechMover.lsy = 0;

    }
    public void SwitchView(View newview) {
        if (newview == View.drone) {
            rotObjActual = rotObjdrone;
            camMount.SetParent(droneloc);
            camMount.localPosition = camMount.localEulerAngles = Vector3.zero;
            storedview = view = View.drone;
            if (pc != null)
                pc.SwitchView(false);
        }
        else if (newview == View.cockpit) {
            rotObjActual = rotObjcockpit;
            camMount.SetParent(cockpitloc);
            camMount.localPosition = camMount.localEulerAngles = Vector3.zero;
            storedview = view = View.cockpit;
            if (pc != null)
                pc.SwitchView(true);
        }
        else if (newview == View.dead) {
            // The dead view keeps the camera's local pose and does not change view or storedview;
            // both pitch objects are levelled.
            camMount.SetParent(deadrotObj);
            rotObjdrone.localEulerAngles = rotObjcockpit.localEulerAngles = Vector3.zero;
            if (pc != null)
                pc.SwitchView(false);
        }
    }

    void FixedUpdate() {

        useFuel = (g_GameManager.gm.fuelusemod != 0);

        if (!dead && useFuel) {
            movemod = Mathf.Clamp01(new Vector2(lsx, lsy).magnitude);
            // Drain is fueldrain times fuelusemod, doubled at full stick: fueldrain 1 and
            // fuelusemod 2 cost 2 per second idle and 4 at full tilt.
            fuel -= ((fueldrain * g_GameManager.gm.fuelusemod) + (fueldrain * movemod * g_GameManager.gm.fuelusemod)) * Time.deltaTime;
            if (fuel < 0)
                fuel = 0;
        }


        if (transform.position.y < killHeight)
            materiel.InstaKill();

        RotateV();
        // Upward speed above toodangfast is removed entirely, not capped: a rise of 5 with the
        // default 3 becomes 0.
        if (rgbdy.velocity.y > toodangfast) {
            Vector3 v = rgbdy.velocity;
            v.y = 0;
            rgbdy.velocity = v;
        }
    }

    public void RotateV() {
        // newRotX is shared by both views and applied to whichever rotation object is active,
        // within -90 to 90.
        newRotX += mechMover.turnRate * Time.deltaTime * -rsy;
        newRotX = Mathf.Clamp(newRotX, minRot, maxRot);
        rotObjActual.localEulerAngles = new Vector3(newRotX, 0, 0);

    }

    public override void ReflectDamage(d_Materiel m) {
        // This is the overhull fraction. Plate i shows once hull exceeds maxhull and the fraction
        // reaches i, so hull 200 of 100 shows plates 0 and 1, and hull exactly at maxhull shows
        // none.
        float health = m.hull / m.maxhull - 1;
        for (int i = 0; i < overhullplates.Length; i++) {
            overhullplates[i].SetActive(m.hull > m.maxhull && health >= i);
        }

    }

    void OnTriggerEnter(Collider other) {
        Boon b = null;
        if ((b = other.gameObject.GetComponent<Boon>()) != null) {
            pickupBoon(b);
        }

    }

    public override void Die() {
        if (dead)
            return;

        dead = true;
        rgbdy.isKinematic = true;

        for (int i = 0; i < onDestruct.Length; i++) {
            onDestruct[i].gameObject.SetActive(false);
        }

        dd.YouDied();
        SwitchView(View.dead);

        rsx = 0;
        GameObject s = Instantiate(deathsplosion);
        s.transform.position = transform.position;

        RollForBoon();

        // The ragdoll is a copy under a new root named after the damage dealer, and Respawn leaves
        // it in the scene.
        Transform ragtransform = new GameObject().transform;
        ragtransform.name = dd.ddName + "RD";
        Mimic(ragdollRoot, ragtransform);

        // Copied bodies are made dynamic with gravity and start at rest, and their colliders are
        // switched on.
        Rigidbody[] ragbodies = ragtransform.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody b in ragbodies) {
            b.isKinematic = false;
            b.useGravity = true;
            b.velocity = b.angularVelocity = Vector3.zero;
        }
        Collider[] ragcolls = ragtransform.GetComponentsInChildren<Collider>();
        foreach (Collider c in ragcolls) {
            c.enabled = true;
        }
        Assets.MultiAudioListener.MultiAudioSource[] soundpieces = ragtransform.GetComponentsInChildren<Assets.MultiAudioListener.MultiAudioSource>(true);
        foreach (Assets.MultiAudioListener.MultiAudioSource p in soundpieces) {
            Destroy(p.gameObject);
        }

        // Only the first Animator and EventCaller found are removed.
        Destroy(ragtransform.GetComponentInChildren<Animator>());
        Destroy(ragtransform.GetComponentInChildren<EventCaller>());
        d_Materiel m = ragtransform.gameObject.AddComponent<d_Materiel>();
        m.rootObj = ragtransform.gameObject;

    }

    GameObject Mimic(GameObject orig, Transform parent) {
        GameObject mimic = Instantiate(orig, parent);
        mimic.transform.position = orig.transform.position;
        // The new root has unit scale, so copying lossyScale into localScale keeps the ragdoll at
        // its world size.
        mimic.transform.localScale = orig.transform.lossyScale;
        mimic.transform.rotation = orig.transform.rotation;
        return mimic;
    }

    void RollForBoon() {
        string log = "";
        int r = roll();
        // One d6 roll decides the drop: 1-3 gives a small boon, 4-5 a large one, and 6 nothing.
        // After a drop, a roll of 1-3 adds a random extra, and then a roll of 1-2 adds a second
        // one.
        if (r <= 5) {
            GameObject m;

            if (r <= 3) {
                m = spawnboon(0);
            }
            else {
                m = spawnboon(1);
            }
            log += " " + m;

            if (roll() <= 3) {
                log += ", " + spawnboon();
                if (roll() <= 2)
                    log += ", " + spawnboon();
            }
        }
        log = log.Replace("(Clone)", "");
        log = log.Replace("(UnityEngine.GameObject)", "");
        if (logBoonRolls)
            Debug.LogError(log);

    }

    int roll() {
        // The integer overload excludes its maximum, giving 1 to 6.
        int d = Random.Range(1, 7);
        return d;
    }

    Vector3 randomloc() {
        return transform.position + new Vector3(Random.Range(-boonSpread, boonSpread), 0, Random.Range(-boonSpread, boonSpread));

    }
    GameObject spawnboon(int i) {
        Vector3 _deathrot = transform.eulerAngles;
        _deathrot.y = Random.Range(0, 360);
        GameObject g = Instantiate(boons[i], randomloc(), Quaternion.Euler(_deathrot));
        return g;

    }

    GameObject spawnboon() {
        // With fuel off the last entry is excluded, so three boons give index 0 or 1 instead of 0
        // to 2.
        int i = (g_GameManager.gm.fuelusemod == 0 ? boons.Length - 1 : boons.Length);
        i = Random.Range(0, i);

        GameObject g = spawnboon(i);
        return g;

    }

    public override void Respawn() {
        dead = false;
        rgbdy.isKinematic = false;
        
		for (int i = 0; i < onDestruct.Length; i++) {
			onDestruct[i].gameObject.SetActive(true);
		}

        dd.YouRespawned();
        SwitchView(storedview);


        materiel.FullHealth();
        wepSelector.ResetAllWeps();

        Transform t = g_GameManager.gm.spawnmanager.GetRandomSpawnSpot();
        transform.position = t.position;
        transform.rotation = t.rotation;

    }

    public void pickupBoon(Boon b) {
        if (b.oftype == Boon.BoonType.ammo) {
            // Ammo goes only to a selected d_wep_Gun; otherwise the boon is left in place.
            if (wepSelector.selectedWep is d_wep_Gun)
                (wepSelector.selectedWep as d_wep_Gun).AddBoon(b.val);
            else
                return;
        }
        if (b.oftype == Boon.BoonType.armor) {
            // Armour is refused at the cap of maxhull times basehullmulti plus maxhull times
            // overhullmulti, e.g. maxhull 100 with both multipliers at 1 caps at 200; a refused
            // boon stays.
            if (materiel.hull >= materiel.maxhull * g_GameManager.gm.basehullmulti + materiel.maxhull * g_GameManager.gm.overhullmulti)
                return;
            materiel.AddBoon(b.val);
        }
        if (b.oftype == Boon.BoonType.fuel) {
            fuel += b.val;
        }
        Destroy(b.gameObject);
    }
}
