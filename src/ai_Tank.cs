/*
 * Acts as an AI pilot for a ControlledObj, writing its stick inputs each physics step. Movement
 * steers the left stick toward moveTarget while shouldmove is set. Combat then picks the nearest
 * active player materiel within seekrange, aims the right stick at it or straight ahead, and
 * tracks the target's speed. LinkControlledObject must run first, since every input write goes
 * through co.
 */
using System.Collections.Generic;
using UnityEngine;

public class ai_Tank : aiBase {

	bool initd;
	public float seekrange = 50f;
	public float tooclose = 5f;
	public float attackthreshold = 3f;

	ControlledObj co;

	public bool shouldmove;
	public Transform baseObject;
	public Transform moveTarget;
	public Vector3 moveinput;

	public d_Materiel targetedMateriel;
	public List<d_Materiel> targetlist;
	public bool drawspheres;

	public Transform rotationObject;
	public Vector3 targetrotation;
	public Vector3 desirrota;
	Vector3 targetposition;
	public Vector3 inputrotation;

	public c_Tank tc;
	public bool shouldattack;
	public bool usecannon;

	public float targetdist;
	Vector3 oldtargetpos;
	public float targettraveldist;
	public float mgburstdura = 5f;
	public float mgburstdelay = 3f;
	public bool usemg;

	public bool firingmg;
	public float currmgburst;
	public float currmgburstdelay;

	// Use this for initialization
	void Awake() {
		Init();
	}

	void Start () {
		
	}
	public override void LinkControlledObject(ControlledObj newco) {
		SetupControlledObj(newco);
	}

	public void Init() {
		if (initd)
			return;

	}
	void SetupControlledObj(ControlledObj newco) {
		co = newco;
		// Inactive children are searched too, and the found materiel reports damage back to this
		// AI.
		materiel = co.GetComponentInChildren<d_Materiel>(true);
		materiel.thisMaterielDamageDealer = this;
	}
	void FixedUpdate() {
		HandleMovement();
		HandleCombat();

	}
	public void HandleMovement() {
		if (shouldmove)
			MoveToTarget();

	}
	void MoveToTarget() {
		moveinput = baseObject.transform.InverseTransformDirection(moveTarget.position - baseObject.transform.position);
		Move();
	}
	void Move(Vector3 v) {
		// Long vectors lose their height and become unit length, so local (3, 8, 4) gives lsx 0.6
		// and lsy 0.8.
		if (v.magnitude > 1) {
			v.y = 0;
			v.Normalize();
		}

		co.lsx = v.x;
		co.lsy = v.z;
	}
	void Move() {
		Move(moveinput);
	}
	void HandleCombat() {
		TargetAcquisitions();
		LockOn();
		AttackInputs();

	}
	void TargetAcquisitions() {
		// A held target is only re-checked, never swapped for a closer one; once it is dropped, a
		// new one is chosen on the next tick.
		if (targetedMateriel != null) {
			targetdist = Vector3.Distance(targetedMateriel.transform.position, this.transform.position);
			if (targetdist > seekrange || !targetedMateriel.gameObject.activeInHierarchy)
				targetedMateriel = null;
			return;
		}
		else {
			targetlist = new List<d_Materiel>();
			foreach (p_playerController p_pc in g_GameManager.gm.playerControllers) {
				if (!p_pc.materiel.gameObject.activeInHierarchy)
					continue;
				targetlist.Add(p_pc.materiel);
			}
		}
		// With seekrange 50 and players at 30 and 60, the one at 30 is chosen; anything at
		// seekrange or beyond is ignored.
		float closest = seekrange;
		foreach (d_Materiel m in targetlist) {
			float thisdistance = Vector3.Distance(this.transform.position, m.transform.position);
			if (thisdistance >= closest)
				continue;
			closest = thisdistance;
			targetedMateriel = m;
		}

	}
	void OnDrawGizmos() {
		if (!drawspheres)
			return;
		Gizmos.color = (targetedMateriel == null ? Color.white : Color.yellow);
		Gizmos.DrawWireSphere(this.transform.position, seekrange);
		Gizmos.color = (targetdist <= tooclose ? Color.red : Color.yellow);
		Gizmos.DrawWireSphere(this.transform.position, tooclose);
	}

	void SetTarget(d_Materiel m) {
		if (m == null) {
			targetedMateriel = null;
			print("Target Destroyed");
			co.bumpL = co.bumpR = false;
			return;
		}

		targetedMateriel = m;
		print("Commencing Hostilities");

	}
	void LockOn() {
		if (targetedMateriel == null)
			targetposition = baseObject.position + baseObject.transform.forward * 10;
		else {
			targetposition = targetedMateriel.transform.position;
		}
		inputrotation = rotationObject.transform.InverseTransformDirection(targetposition - rotationObject.transform.position);
		Turn();
	}

	void Turn() {
		Vector3 v = inputrotation;
		// Forward distance is dropped, so sideways and vertical offsets drive yaw and pitch and
		// fall to zero once aligned.
		v.z = 0;

		if (v.magnitude > 1) {
			v.Normalize();
		}

		co.rsx = v.x;
		co.rsy = v.y;
	}

	/// <summary>
	/// Angles above 180 become negative, e.g. 270 becomes -90.
	/// </summary>
	float CheckRound(float f) {
		if (f > 180)
			f -= 360;

		return f;

	}
	public void AttackInputs() {

		if (targetedMateriel == null)
			return;

		// Distance moved since the last tick divided by the step time gives units per second; the
		// first reading uses whatever oldtargetpos held before.
		targettraveldist =  (Vector3.Distance(targetedMateriel.transform.position, oldtargetpos) / Time.deltaTime);
		oldtargetpos = targetedMateriel.transform.position;

		if (!shouldattack)
			return;

	}
}
