/*
 * Flies a rigidbody helicopter from ControlledObj inputs: right stick x yaws, the left stick moves
 * forward and sideways, and the right trigger sets climb or descent. Right stick y pitches a
 * sub-mount. The bumpers fire paired rockets and machine guns, and Die swaps the helicopter for an
 * explosion.
 */
using UnityEngine;

public class c_Heli : ControlledObj {

    public d_Materiel materiel;

    public float velomod = 0.5f;

    public float rotrate = 100.0f;
    public Transform rotor;
    float y;
    public float moveSpeed = 8.0f;
    public float baseRotSpeed = 40.0f;
    public Transform subrot;
    private float clampedSubrot;
    public float minRot = 90.0f;
    public float maxRot = -90.0f;


    public d_wep_Gun mgL;
    public d_wep_Gun mgR;
    public d_wep_Gun rkL;
    public d_wep_Gun rkR;

    public GameObject explosion;
    // Use this for initialization
    void OnEnable() {
        base.LinkToDamageDealer();
    }
    void Awake() {
        materiel = GetComponentInChildren<d_Materiel>();
        rgbdy = GetComponent<Rigidbody>();
        d_wep_Gun[] guns = GetComponentsInChildren<d_wep_Gun>();
        // Guns are taken by hierarchy order, the first two as machine guns and the next two as
        // rockets, so at least four must exist.
        mgL = guns[0];
        mgR = guns[1];
        rkL = guns[2];
        rkR = guns[3];

        mgL.velomod = mgR.velomod = velomod;
        rkL.velomod = rkR.velomod = velomod;

    }

    void Start() {
        materiel.FullHealth();
    }

	void FixedUpdate () {
        rotor.Rotate((rotrate * Vector3.up) / Time.deltaTime);
		Move();
		RotateSub();
	}

	void Move() {
        rgbdy.MoveRotation(rgbdy.rotation * Quaternion.Euler(transform.up * baseRotSpeed * rsx * Time.deltaTime));

		if (rt > 0f) {
			// Both branches compute (rt - 0.5) / 0.5: rt 0.75 climbs at 0.5, rt 0.25 gives -0.5,
			// and rt 0 hovers.
			if (rt > 0.5)
				y = (rt - 0.5f) / 0.5f;
			else
				y = -(rt - 0.5f) / -0.5f;
		}
		else
			y = 0f;
		rgbdy.MovePosition(transform.position + transform.forward * lsy * moveSpeed * Time.deltaTime +
			transform.right * lsx * moveSpeed * Time.deltaTime + transform.up * y * moveSpeed * Time.deltaTime);
	}


	void RotateSub() {
		clampedSubrot += baseRotSpeed * Time.deltaTime * -rsy;
		// maxRot (-90) is the lower bound and minRot (90) the upper.
		clampedSubrot = Mathf.Clamp(clampedSubrot, maxRot, minRot);
		subrot.localEulerAngles = new Vector3(clampedSubrot, 0, 0);
	}

	void Update() {
		rkL.triggersDown = rkR.triggersDown = bumpR;
		mgL.triggersDown = mgR.triggersDown = bumpL;
	}

	public override void Die() {
		Instantiate(explosion, transform.position, transform.rotation);
		gameObject.SetActive(false);
	}
}
