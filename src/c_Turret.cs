/*
 * Stationary counterpart of the truck's turret. FixedUpdate aims the yaw part (mainrot) and the
 * pitch part (subrot) from the right stick, and Update forwards the right bumper to every gun in
 * primaweps.
 */
using UnityEngine;

public class c_Turret : ControlledObj
{
    public d_Materiel materiel;
    public float velomod=0.5f;
    public float clampedSubrot;
    public Transform mainrot;
    public float baseRotSpeed=60f;
    public float turretRotSpeed=60f;
    public Transform subrot;
    /// <summary>
    /// The defaults give a pitch range of -90 to 90 degrees. maxRot is used as the lower clamp
    /// bound.
    /// </summary>
    public float minRot=90, maxRot=-90;
    /// <summary>
    /// Every slot must be assigned before Awake, because the velomod loop dereferences each entry.
    /// </summary>
    public d_wep_Gun[] primaweps = new d_wep_Gun[1];
    public GameObject explosion;

    new void OnEnable()
    {
        LinkToDamageDealer();
    }

    void Awake()
    {
        rgbdy = GetComponent<Rigidbody>();
        materiel = GetComponentInChildren<d_Materiel>();
        for(int i = 0; i < primaweps.Length; i++)
        {
            primaweps[i].velomod = velomod;
        }
    }

    // Use this for initialization
    void Start () {
        materiel.FullHealth();
    }
	
	void FixedUpdate () {
        RotateTurret();
	}

    void RotateTurret()
    {
        mainrot.Rotate(Vector3.up * turretRotSpeed * rsx * Time.deltaTime);
        clampedSubrot += turretRotSpeed * Time.deltaTime * -rsy;
        clampedSubrot = Mathf.Clamp(clampedSubrot, maxRot, minRot);
        subrot.localEulerAngles = new Vector3(clampedSubrot, 0, 0);
    }

    void Update()
    {
        for (int i = 0; i < primaweps.Length; i++)
        {
            primaweps[i].triggersDown = bumpR;
        }
    }

    public override void Die()
    {
        Instantiate(explosion, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }


}
