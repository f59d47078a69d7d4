/*
 * Drives a mech's Rigidbody on each physics step from the stick values held in lsx, lsy and rsx.
 * Per local axis, velocity moves toward a slope-reduced top speed, using separate forward and
 * reverse acceleration plus drag. It then yaws the body, adds a timed dash impulse with a
 * cooldown, and sets vertical velocity by dash, ground or air state. Ground contact and slope
 * angle are measured at the end of a step, so the next step uses them.
 */
using System;
using UnityEngine;


public class m_Mech : MonoBehaviour {
	public Rigidbody rb;
	public ControlledObj co;

	internal float lsy;
	internal float lsx;
	internal float rsx;

	[Header("moveStats")]
	public Vector3 trueVeloLocal;
	public Vector3 intentVelo;
	public Vector3 pseudoVeloLocal;
	public Vector3 momentumVector; //For anim etc

	Vector3 intentworldvelo;
	Vector3 trueforward;


	[Header("groundCheck")]
	public Collider[] c;
	public CapsuleCollider cc;
	public Transform point;
	public Transform cube;
	public bool groundcontact;
	public LayerMask mask;

	public enum GroundState {
		flat,
		slope,
		step,
		aerial
	};

	public float affectedTopSpeed;

	public GroundState groundstate;
	public float slopeangle;
	public float minstepangle;
	public float slopeForce;
	public float slopeForceRayLength;

	[Header("dashVals")]
    public bool dashavailable;
    public bool isDashing;
	public float currdashremaining;
	public float dashdelayremaining;
	public Vector3 worlddashvelo;

	[Header("baseMove")]
	//movement stats
    public float turnRate = 120f;
    public float accelH = 30f;
    public float topSpeedH = 10f;
    public float acceHreverse = 60f;
    public float dragH = 1.5f;

    public bool drawsphere = true;
    public float maxdist = 1f;
    public float fallspeed = 5f;

	[Header("slopeVals")]
    public float slopeSpeedDivisor = 5f;
    public float maxslope = 20f;
    public float maxstepdist = 2f;

    public float dashdura = 0.5f;
    public float dashdelay = 2f;
    public float dashforce = 10f;
    public float liftforce = 10f;

	private void Awake() {
		 rb = this.GetComponentInParent<Rigidbody>();
		 // Rigidbody drag is zeroed; horizontal slowing comes from dragH below instead.
		 rb.drag = 0f;
		 co = this.GetComponentInParent<ControlledObj>();
	}

	public void FixedUpdate() {

		co.currSpeedAsString = (System.Math.Round(rb.velocity.magnitude, 0) + "mps/" + topSpeedH);

		//===========================PHYSICS MAGIC

		//Convert velos
		trueVeloLocal = rb.transform.InverseTransformDirection(rb.velocity); 
		// pseudoVeloLocal is local velocity with the dash impulse removed, so acceleration and
		// drag act only on the mech's own motion.
		pseudoVeloLocal = trueVeloLocal; 

		//Discard forward motion during dash
		isDashing = currdashremaining > 0;
		if (isDashing) {
			pseudoVeloLocal -= rb.transform.InverseTransformDirection(worlddashvelo);
		}

		// Example: topSpeedH 10 on a 20 degree slope with divisor 5 gives a top speed of 10 - 4 =
		// 6.
		affectedTopSpeed = (topSpeedH - (slopeangle/slopeSpeedDivisor));

		//during a dash allow lateral movement to control direction appropriate, prevents shit twitch
		if (isDashing) {
			// While dashing, stick input is normalized to full length and falls back to the root's
			// forward vector when the stick is centered, so intent stays at full speed.
			Vector3 newinput = new Vector3(lsx, 0, lsy).normalized;
			if (newinput == Vector3.zero) {
				newinput = transform.root.forward.normalized;
			}
			lsy = newinput.z;
			lsx = newinput.x;
		}

		
		// No input, or already past the top speed: apply drag instead of acceleration. With dragH
		// 1.5 and a 0.02 s step, speed is multiplied by 0.97. If the stick points against the
		// motion, it brakes at acceHreverse toward the stick's target.
		if (lsy == 0 ||
		 isoutside(pseudoVeloLocal.z, -affectedTopSpeed, affectedTopSpeed)
		 ) { 
			intentVelo.z = pseudoVeloLocal.z * (1-(dragH*Time.deltaTime));
				//check for sign conflicts
				if (lsy != 0 && Math.Sign(lsy) != Math.Sign(pseudoVeloLocal.z)) {
					intentVelo.z = Mathf.MoveTowards(pseudoVeloLocal.z, affectedTopSpeed*lsy, acceHreverse * Time.deltaTime);
				}
			}
		else {

				// Pushing with the current motion uses accelH and pushing against it uses
				// acceHreverse. Math.Sign(0) is 0, so starting from rest counts as reverse.
				var appropriateAccel = Math.Sign(lsy) == Math.Sign(pseudoVeloLocal.z) ? accelH : acceHreverse;

				intentVelo.z = Mathf.MoveTowards(pseudoVeloLocal.z, affectedTopSpeed * lsy, appropriateAccel * Time.deltaTime);				
			}

			// Same rules applied to the sideways axis.
			if (lsx == 0 || isoutside(pseudoVeloLocal.x, -affectedTopSpeed, affectedTopSpeed)) {
				//drag
				intentVelo.x = pseudoVeloLocal.x * (1-(dragH*Time.deltaTime));
				//check for sign conflicts
				if (lsx != 0 && Math.Sign(lsx) != Math.Sign(pseudoVeloLocal.x)) {
					intentVelo.x = Mathf.MoveTowards(pseudoVeloLocal.x, affectedTopSpeed*lsx, acceHreverse * Time.deltaTime);
				}
			}
			else {
				//acceleration, force reverse immediately
				var appropriateAccel = Math.Sign(lsx) == Math.Sign(pseudoVeloLocal.x) ? accelH:acceHreverse;				
				intentVelo.x = Mathf.MoveTowards(pseudoVeloLocal.x, affectedTopSpeed * lsx, appropriateAccel * Time.deltaTime);
				}

		// Per-axis velocity as a fraction of the unslowed top speed.
		momentumVector = new Vector3 (pseudoVeloLocal.x/topSpeedH, 0, pseudoVeloLocal.z/topSpeedH);

		//TEST: rotate the ship after TRANSLATING the ship
		rb.MoveRotation(rb.rotation * Quaternion.Euler(Vector3.up * turnRate * rsx * Time.deltaTime));

		//Apply transformed velocity
		intentworldvelo = rb.transform.TransformDirection(intentVelo);

		// Ticks the dash timers after isDashing was read, so the step on which a dash expires
		// still gets lift but adds a zero impulse.
		UpdateWorldDashVelo();

		//GroundVsAerial
		if (isDashing) {
			intentworldvelo.y = liftforce * Time.deltaTime;
		}
		else if (groundcontact) {
			intentworldvelo.y = -2f * Time.deltaTime;
		} else {
			intentworldvelo.y = intentworldvelo.y + (-fallspeed * Time.deltaTime);
		}
		
		// Horizontal velocity is replaced by the intended one, while intentworldvelo.y is added to
		// the current vertical velocity, so vertical speed accumulates across steps; the dash
		// impulse is added on top afterwards.
		rb.velocity= rb.velocity +(new Vector3(intentworldvelo.x - rb.velocity.x, intentworldvelo.y, intentworldvelo.z - rb.velocity.z));
		

		//Apply impulse dash
		rb.velocity += worlddashvelo;

		// Faces the transform along horizontal velocity; skipped when there is no horizontal
		// motion, to avoid a zero forward vector.
		Vector3 horizontalRB = rb.velocity;
		horizontalRB.y = 0;
		trueforward = horizontalRB;

		if (trueforward != Vector3.zero) {
			transform.forward = trueforward;
		}
		
		//Check ground states

		c =  Physics.OverlapSphere(transform.position + cc.center, cc.radius, mask);
		// Any collider in mask overlapping the sphere at the capsule's center and radius counts as
		// ground contact.
		groundcontact = (c.Length == 0) ? false : true;

		RaycastHit hit;
		// A hit's surface normal sets slopeangle (its angle from up) and tilts the cube to match;
		// a miss resets both to flat.
		if (Physics.Raycast(point.position, point.forward, out hit, maxdist, mask)) {
		Debug.DrawLine(point.position, hit.point, Color.red);
		slopeangle = Vector3.Angle(Vector3.up, hit.normal);		
		cube.up = hit.normal;
	}

		else {

		Debug.DrawRay(point.position, point.forward * maxdist, Color.green);
		slopeangle = 0f;
		cube.up = Vector3.up;
		}
	}

	void OnDrawGizmos() {
		if (drawsphere) {
		Gizmos.DrawSphere(transform.position + cc.center, cc.radius);
		}
		
	}

	public void SetLocalImpulseVelo() {
		
		// Does nothing while the cooldown runs.
		if (!dashavailable) {return;}

		// Dash direction is the stick input rotated into world space, or the body's forward when
		// the stick is centered; dashforce sets its speed.
		Vector3 newinput = rb.transform.TransformDirection(new Vector3(lsx, 0, lsy)).normalized;
		if (newinput == Vector3.zero) {
			newinput = rb.transform.forward;
		}

		worlddashvelo = newinput * dashforce; //straight into transform world space for now
		dashavailable = false;
		currdashremaining = dashdura;
		dashdelayremaining = dashdelay;
		
	}

	/// <summary>
	/// Counts down the dash and clears the impulse when it ends. The cooldown counts from the
	/// dash's start and re-enables it at zero: dashdura 0.5 and dashdelay 2 give about half a
	/// second of dash, ready again about 2 s after it began.
	/// </summary>
	void UpdateWorldDashVelo() {

		if (currdashremaining>0)
		{currdashremaining -= Time.deltaTime;}
		else
		{worlddashvelo = Vector3.zero;
		 currdashremaining = 0;	}

		 //delay refreshing till no longer dashing
		 if (!dashavailable) {
		 	dashdelayremaining -= Time.deltaTime;
		 }
		 
		 //refresh dash
		if(dashdelayremaining <= 0) {
			dashavailable = true;
			dashdelayremaining = 0;
		}
	}

	/// <summary>
	/// Half-open range: min is inclusive and max is exclusive.
	/// </summary>
	internal bool isbetween (float i, float min, float max) {
	return min <= i && i < max;
	}

	/// <summary>
	/// Strict comparison: values equal to min or max count as inside.
	/// </summary>
	internal bool isoutside(float i, float min, float max)
	{
		return i<min || i>max;
	}

	/// <summary>
	/// Compares magnitudes, ignoring sign.
	/// </summary>
	internal bool isgreater(float check, float against) {
		return Math.Abs(check) > Math.Abs(against);
	}


}
