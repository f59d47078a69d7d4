/*
 * Drives a truck-like ControlledObj. FixedUpdate moves and turns the rigidbody from the left stick
 * and aims a two-part turret from the right stick. Update copies the right bumper into both guns'
 * triggers. Awake caches the rigidbody, the first child d_Materiel and the first two child guns,
 * and passes velomod on to both guns. Die spawns the explosion and deactivates the truck.
 */
using UnityEngine;

public class c_Truck : ControlledObj
{
    public d_Materiel materiel;
    public float velomod = 0.5f;
    public float moveSpeed = 5f;
    private float clampedSubrot;
    public Transform mainrot;
    public float baseRotSpeed = 60f;
    public float turretRotSpeed;
    public Transform subrot;
    public float minRot;
    public float maxRot;
    public d_wep_Gun rk1;
    public d_wep_Gun rk2;
    public GameObject explosion;

    new void OnEnable()
    {
        LinkToDamageDealer();
    }

    void Awake()
    {
        rgbdy = GetComponent<Rigidbody>();
        materiel = GetComponentInChildren<d_Materiel>();
        var guns = GetComponentsInChildren<d_wep_Gun>();
        rk1 = guns[0];
        // Needs at least two d_wep_Gun children, or this index throws.
        rk2 = guns[1];
        rk1.velomod = rk2.velomod = velomod;
    }

    // Use this for initialization
    void Start () {
        materiel.FullHealth();
    }
	
	void FixedUpdate () {
        MoveTruck();
        RotateTurret();
	}

    void MoveTruck()
    {
        // The yaw step is multiplied by lsy, so the truck only turns while moving forward or back,
        // and the same stick direction turns the other way when reversing.
        rgbdy.MoveRotation(rgbdy.rotation * Quaternion.Euler(transform.up * baseRotSpeed * lsx*Time.deltaTime*lsy));
        rgbdy.MovePosition(transform.position + transform.forward * lsy * moveSpeed * Time.deltaTime);
    }
    void RotateTurret()
    {
        mainrot.Rotate(Vector3.up * turretRotSpeed * rsx * Time.deltaTime);
        clampedSubrot += turretRotSpeed * Time.deltaTime * -rsy;
        // maxRot is passed as the lower bound and minRot as the upper, so maxRot must hold the
        // smaller pitch angle.
        clampedSubrot = Mathf.Clamp(clampedSubrot, maxRot, minRot);
        subrot.localEulerAngles = new Vector3(clampedSubrot, 0, 0);
    }

    void Update()
    {
        rk1.triggersDown = rk2.triggersDown = bumpR;
    }

    public override void Die()
    {
        Instantiate(explosion, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }


}
