/*
 * Flies a projectile by hand. On each physics step it may pitch (mortar) or jitter (inacc) its
 * heading, then steps forward and sweeps a sphere over that step. On a hit it spawns explsn and
 * destroys itself. It first passes its d_antiMateriel to the struck d_Materiel, unless the hit has
 * no buckstop or materiel, or the materiel is the shooter's own. Without a hit it is removed after
 * projdura seconds.
 */
using System;
using UnityEngine;

public class RaycastProjectile : MonoBehaviour
{
	private d_antiMateriel antiMateriel;

	private Collider thiscol;

	private bool capsule;

	private float colradius;

	private Vector3 currentpos;

	public float projspeed;

	public float projdura;

	private Vector3 forward;

	private Vector3 nextpos;

	private Vector3 normalizeddirection;

	public bool drawline;

	public bool inacc;

	public float inaccV;

	public float inaccH;

	public bool mortar;

	public GameObject explsn;

	public LayerMask layermask;

	private buckstop buckstop;

	private d_Materiel otherMateriel;

	private d_antiMateriel otherAntiMateriel;

	public bool explode;

	public float radius;

	public Transform centerpoint;

	public CapsuleCollider cc;

	public float drawlinedura = 10f;

	public float mortarrate = 1f;

	public RaycastProjectile()
	{
	}

	private void Awake()
	{
		this.antiMateriel = base.GetComponent<d_antiMateriel>();
		this.thiscol = base.GetComponentInChildren<CapsuleCollider>();
		if (this.thiscol.GetType() == typeof(CapsuleCollider))
		{
			this.capsule = true;
			// The sweep radius is half the collider object's local x scale, not the collider's own
			// radius: a scale of 0.4 gives 0.2.
			this.colradius = this.thiscol.transform.localScale.x / 2f;
		}
		UnityEngine.Object.Destroy(base.gameObject, this.projdura);
		this.currentpos = base.transform.position;
		if (this.explode)
		{
			this.radius = this.cc.radius;
		}
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// This is the step length for this tick. With projspeed 100 and a 0.02 s step it is 2
		// units, and the turns below scale with it.
		float step = this.projspeed * Time.deltaTime;
		if (!this.mortar)
		{
			if (this.inacc)
			{
				Vector3 jitter = new Vector3(UnityEngine.Random.Range(-this.inaccV, this.inaccV), UnityEngine.Random.Range(-this.inaccH, this.inaccH), 0f);
				base.transform.localEulerAngles += jitter * step;
			}
		}
		else
		{
			// Adds mortarrate degrees of pitch about local x per unit travelled, tipping the nose
			// downward: with mortarrate 1 and a 2-unit step that is 2 degrees.
			base.transform.localEulerAngles += Vector3.right * this.mortarrate * step;
		}
		this.currentpos = base.transform.position;
		this.forward = this.currentpos + base.transform.forward * step;
		this.nextpos = this.forward;
		this.normalizeddirection = (this.nextpos - this.currentpos).normalized;
		if (this.drawline)
		{
			Debug.DrawLine(this.currentpos, this.nextpos, Color.yellow, this.drawlinedura);
		}
		RaycastHit[] raycastHitArray = new RaycastHit[0];
		if (this.capsule)
		{
			raycastHitArray = Physics.SphereCastAll(this.thiscol.transform.position, this.colradius, this.normalizeddirection, step, this.layermask);
		}
		if (raycastHitArray.Length == 0)
		{
			base.transform.position = this.nextpos;
			return;
		}
		// Every branch breaks, so only the first hit in the array is handled.
		for (int i = 0; i < raycastHitArray.Length; i++)
		{
			Vector3 point = raycastHitArray[i].point;
			// A sphere that already overlaps a collider at the start of the sweep reports a zero
			// point, so the explosion uses the current position instead.
			if (point == Vector3.zero)
			{
				point = this.currentpos;
			}
			this.buckstop = raycastHitArray[i].collider.GetComponentInParent<buckstop>();
			if (this.buckstop == null)
			{
				this.InstExplosion(point);
				break;
			}
			else
			{
				this.otherMateriel = this.buckstop.GetComponentInChildren<d_Materiel>();
				if (this.otherMateriel == null)
				{
					this.InstExplosion(point);
					break;
				}
				else if (this.otherMateriel == this.antiMateriel.damagedealer.materiel)
				{
					this.InstExplosion(point);
					break;
				}
				else
				{
					this.otherMateriel.materielTakeDamage(this.antiMateriel);
					this.InstExplosion(point);
					break;
				}
			}
		}
	}

	private void InstExplosion(Vector3 pos)
	{
		this.explsn = UnityEngine.Object.Instantiate<GameObject>(this.explsn);
		this.explsn.transform.position = pos;
		this.explsn.transform.rotation = base.transform.rotation;
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
