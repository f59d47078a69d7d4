/*
 * Moves a rigidbody ship from ControlledObj stick inputs and turns its main turret mount. On a
 * fixed interval it lets each child turret's aimer run target acquisition through one shared
 * detector. Damage arrives through the child materiel, and losing engine parts lowers speed and
 * turning. Die freezes weapons and aim while a timed series of explosions plays around the hull.
 * Explosions keep running after death, but movement and gun AI stop.
 */
using UnityEngine;

public class c_Battleship : ControlledObj {

    public d_Materiel materiel;

    public float velomod = 0.5f;

    public float moveSpeed = 5.0f;
    public float baseRotSpeed = 60.0f;
    public Transform mainrot;
    public float turretRotSpeed;
    private float clampedSubrot;
    public Transform subrot;
    public float minRot;
    public float maxRot;

    public float explosionduration = 10.0f;
    public float explosdelay = 1.0f;
    public float explvariancey = 20f;
    public float explvariancex = 20f;
    public float explvariancez = 20f;
    public bool dead;
    public GameObject explosion;
    public float currexplodedura;
    public float currexplosdelay;
    public bool isexploding;
    private Vector3 exploposition;

    public float speedLossOnEngineDestruct = 5.9f;
    private float fullspeed;
    private float fullturn;

    public float checkfreq = 0.5f;
    private aiB_Detect radar;
    public c_Turret[] turrets;
    public aiB_Aim[] aimers;
    float currcheckdelay;

    // Use this for initialization
    void Awake() {
        rgbdy = GetComponent<Rigidbody>();
        materiel = GetComponentInChildren<d_Materiel>();
        // fullspeed and fullturn keep the starting values, so each engine loss removes a fixed
        // share of the original rather than of what remains.
        fullspeed = moveSpeed;
        fullturn = baseRotSpeed;
        radar = GetComponentInChildren<aiB_Detect>();
        turrets = GetComponentsInChildren<c_Turret>();
        // aimers[i] is the aimer under turrets[i], and HandleGunAIs relies on this index pairing.
        aimers = new aiB_Aim[turrets.Length];
        for (int i = 0; i < turrets.Length; i++) {
            aimers[i] = turrets[i].GetComponentInChildren<aiB_Aim>();
        }

    }
    private void OnEnable() {
        LinkToDamageDealer();
        // Die deactivates the materiel, so re-enabling the ship restores it.
        materiel.gameObject.SetActive(true);
    }
    void Start() {
        materiel.FullHealth();

        // Guns and turrets, including inactive ones, get the nearest DamageDealer on or above this
        // object as their owner.
        foreach (d_wep_Gun wep in GetComponentsInChildren<d_wep_Gun>(true)) {
            wep.myDamageDealer = GetComponentInParent<DamageDealer>();
        }

        foreach (c_Turret cturr in GetComponentsInChildren<c_Turret>(true)) {
            cturr.dd = GetComponentInParent<DamageDealer>();
        }

    }

    void FixedUpdate() {
        if (isexploding)
            DoExplosions();
        if (dead)
            return;

        MoveTank();
        RotateTurret();

        HandleGunAIs();

    }
    void MoveTank() {
        // Yaw is baseRotSpeed degrees per second scaled by lsx; forward motion is moveSpeed units
        // per second scaled by lsy.
        rgbdy.MoveRotation(rgbdy.rotation * Quaternion.Euler(transform.up * baseRotSpeed * lsx * Time.deltaTime));
        rgbdy.MovePosition(transform.position + transform.forward * lsy * moveSpeed * Time.deltaTime);

    }
    void RotateTurret() {
        mainrot.Rotate(Vector3.up * turretRotSpeed * rsx * Time.deltaTime);

        clampedSubrot += turretRotSpeed * Time.deltaTime * -rsy;
        // maxRot is passed as the lower bound and minRot as the upper, e.g. maxRot -30 and minRot
        // 10 keep pitch within -30 to 10.
        clampedSubrot = Mathf.Clamp(clampedSubrot, maxRot, minRot);
        subrot.localEulerAngles = new Vector3(clampedSubrot, 0, 0);
    }


    public override void Die() {
        if (dead)
            return;

        isexploding = true;
        currexplodedura = explosionduration;

        dead = true;

        materiel.gameObject.SetActive(false);

        foreach (aiB_Shoot shot in GetComponentsInChildren<aiB_Shoot>()) {
            shot.usewep = false;
        }
        foreach (aiB_Aim aim in GetComponentsInChildren<aiB_Aim>()) {
            aim.enabled = false;
        }
        foreach (c_Turret turr in GetComponentsInChildren<c_Turret>()) {
            turr.rsx = 0;
            turr.rsy = 0;
        }

        foreach (d_wep_Gun gun in GetComponentsInChildren<d_wep_Gun>()) {
            gun.triggersDown = false;
        }
    }

    void DoExplosions() {
        currexplodedura -= Time.deltaTime;
        if (currexplodedura <= 0) {
            isexploding = false;
        }

        currexplosdelay -= Time.deltaTime;
        // currexplosdelay starts at 0, so the first explosion spawns on the first tick; with the
        // defaults of 10 s and 1 s about ten spawn.
        if (currexplosdelay <= 0) {
            currexplosdelay = explosdelay;
        }
        else
            return;

        // Offsets use world axes: up 0 to explvariancey, and plus or minus explvariancex and
        // explvariancez sideways.
        exploposition = transform.position + Vector3.up * Random.Range(0, explvariancey) + Vector3.right * Random.Range(-explvariancex, explvariancex) + Vector3.forward * Random.Range(-explvariancez, explvariancez);
        Instantiate(explosion, exploposition, transform.rotation);

    }
    public void PartDestruct(d_Materiel subobject) {
        if (subobject.subObjectType == d_Materiel.SubObjectType.engine) { //lose speed 
            // With the default divisor 5.9, each engine loss takes about 0.85 off a starting
            // moveSpeed of 5 and about 10.2 off a turn rate of 60.
            moveSpeed -= fullspeed / speedLossOnEngineDestruct;
            baseRotSpeed -= fullturn / speedLossOnEngineDestruct;
            print(moveSpeed);
            print(subobject.name);

        }
        // Every destroyed part, engine or not, passes its percentage on as direct damage to the
        // ship.
        materiel.materielTakeDirectDamage(subobject.subobjHealthAsPercent);
    }

    void HandleGunAIs() {
        currcheckdelay -= Time.deltaTime;
        if (currcheckdelay <= 0)
            currcheckdelay = checkfreq;
        else
            return;

        for (int i = 0; i < turrets.Length; i++) {
            // The radar is shared, so its aimer must be set before each call for the result to
            // reach the right turret.
            radar.aimer = aimers[i];
            radar.TargetAcquisitions(turrets[i].transform);
        }
    }
}
