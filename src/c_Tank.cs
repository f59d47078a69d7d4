/*
 * Drives a rigidbody tank from ControlledObj inputs. The left stick turns and moves the hull, and
 * the right stick yaws the turret mount and pitches the gun mount. The bumpers hold the cannon and
 * machine-gun triggers, and Die swaps the tank for an explosion.
 */
using UnityEngine;

public class c_Tank : ControlledObj {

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

    public d_wep_Gun cannon;
    public d_wep_Gun mg;
    public GameObject explosion;
    // Use this for initialization
    void OnEnable() {
        LinkToDamageDealer();
    }
    void Awake() {
        rgbdy = GetComponent<Rigidbody>();
        materiel = GetComponentInChildren<d_Materiel>();
        d_wep_Gun[] guns = GetComponentsInChildren<d_wep_Gun>();
        // Guns are taken by hierarchy order, the first as cannon and the second as machine gun, so
        // at least two must exist.
        cannon = guns[0];
        mg = guns[1];
        cannon.velomod = mg.velomod = velomod;

    }

    void Start() {
        materiel.FullHealth();
    }

    void FixedUpdate() {
        MoveTank();
        RotateTurret();

    }
    void MoveTank() {
        rgbdy.MoveRotation(rgbdy.rotation * Quaternion.Euler(transform.up * baseRotSpeed * lsx * Time.deltaTime));
        rgbdy.MovePosition(transform.position + transform.forward * lsy * moveSpeed * Time.deltaTime);

    }
    void RotateTurret() {
        mainrot.Rotate(Vector3.up * turretRotSpeed * rsx * Time.deltaTime);

        clampedSubrot += turretRotSpeed * Time.deltaTime * -rsy;
        // maxRot is the lower clamp bound and minRot the upper.
        clampedSubrot = Mathf.Clamp(clampedSubrot, maxRot, minRot);
        subrot.localEulerAngles = new Vector3(clampedSubrot, 0, 0);
    }

    private void Update() {
        // Trigger state is copied every frame, so firing lasts exactly as long as the bumper is
        // held.
        cannon.triggersDown = bumpR;
        mg.triggersDown = bumpL;
    }

    public override void Die() {
        Instantiate(explosion, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }
}
