/*
 * Steers a controlled unit toward moveTarget with the left stick. On each physics step it reads
 * four bumper sensors and converts the offset to the target into local space. It writes the
 * sideways part to lsx and the forward part to lsy, or zero when within closeenough or when
 * shouldmove is off. Setup must run before the first step, and Init replaces moveTarget with a
 * fresh child.
 */
using System;
using UnityEngine;

public class aiB_Move : MonoBehaviour
{
	public ControlledObj co;

	public bool shouldmove;

	public Transform baseObject;

	public Transform moveTarget;

	public float disttomovetarget;

	public float closeenough = 0.5f;

	private Vector3 v;

	public Vector3 moveinput;

	private RaycastHit hit;

	private Color c;

	public Transform checkdirs;

	private ai_bumbercheck[] dir = new ai_bumbercheck[4];

	public bool[] dirchecks;

	public LayerMask layerMask;

	public float checkdist = 3f;

	public aiB_Move()
	{
	}

	private void CheckDirs()
	{
		for (int i = 0; i < this.dir.Length; i++)
		{
			this.dirchecks[i] = this.dir[i].colliding;
		}
	}

	public void Init()
	{
		if (this.moveTarget != null)
		{
			UnityEngine.Object.Destroy(this.moveTarget.gameObject);
		}
		this.moveTarget = (new GameObject()).transform;
		this.moveTarget.SetParent(base.transform);
		this.moveTarget.position = this.baseObject.position;
		this.moveTarget.name = "MoveTarget";
	}

	private void FixedUpdate()
	{
		this.CheckDirs();
		this.disttomovetarget = Vector3.Distance(this.moveTarget.position, this.baseObject.position);
		if (!this.shouldmove || this.disttomovetarget <= this.closeenough)
		{
			this.v = Vector3.zero;
			this.moveinput = Vector3.zero;
		}
		else
		{
			this.MoveToTarget();
		}
		this.MoveInputs();
	}

	private void MoveInputs()
	{
		// Only an offset longer than 1 loses its height and is scaled to unit length; shorter
		// offsets pass unchanged.
		if (this.v.magnitude > 1f)
		{
			this.v.y = 0f;
			this.v.Normalize();
		}
		bool overlong = this.v.magnitude > 1f;
		// Blocked sensors push sideways. Moving forward, sensor 0 adds 1 to x and sensor 1
		// subtracts 1; backing up, sensors 2 and 3 do the same. Input (0, 0, 1) with sensor 0
		// blocked gives lsx 1 and lsy 1.
		if (this.v.z > 0f)
		{
			if (this.dirchecks[0])
			{
				this.v.x += 1f;
			}
			if (this.dirchecks[1])
			{
				this.v.x -= 1f;
			}
		}
		if (this.v.z < 0f)
		{
			if (this.dirchecks[2])
			{
				this.v.x += 1f;
			}
			if (this.dirchecks[3])
			{
				this.v.x -= 1f;
			}
		}
		if (overlong)
		{
			this.v.Normalize();
		}
		this.moveinput = this.v;
		this.co.lsx = this.v.x;
		this.co.lsy = this.v.z;
	}

	private void MoveToTarget()
	{
		this.v = this.baseObject.transform.InverseTransformDirection(this.moveTarget.position - this.baseObject.position);
	}

	public void Setup()
	{
		this.co = base.GetComponentInChildren<ControlledObj>();
		this.baseObject = this.co.transform;
		this.SetupDirCheck();
	}

	private void SetupDirCheck()
	{
		for (int i = 0; i < this.dir.Length; i++)
		{
			// Sensor i is the i-th child of checkdirs, so checkdirs needs at least four children
			// that carry an ai_bumbercheck.
			this.dir[i] = this.checkdirs.GetChild(i).GetComponent<ai_bumbercheck>();
		}
		this.dirchecks = new bool[this.dir.Length];
	}
}
