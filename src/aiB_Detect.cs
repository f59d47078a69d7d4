/*
 * Finds hostile units around this object and hands the nearest one to its aimer and shooters.
 * Every checkfreq seconds it overlaps a sphere of radius scanrange and sorts the DamageDealers it
 * finds into enemies and allies by comparing factions. It then picks the nearest enemy materiel.
 * Awake needs a DamageDealer and an aiB_Aim among the parents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class aiB_Detect : MonoBehaviour
{
	public DamageDealer dd;

	public aiB_Aim aimer;

	public aiB_Shoot[] shooters;

	public float checkfreq = 0.5f;

	private float currcheckdelay;

	public float scanrange = 50f;

	private float targetdist;

	public LayerMask layerMask;

	private DamageDealer checkdd;

	public bool drawspheres;

	public g_GameManager gm;

	public List<DamageDealer> enemydd = new List<DamageDealer>();

	public List<DamageDealer> allydd = new List<DamageDealer>();

	public d_Materiel targetedMateriel;

	public aiB_Detect()
	{
	}

	private void Awake()
	{
		this.dd = base.GetComponentInParent<DamageDealer>();
		this.aimer = base.transform.GetComponentInParent<aiB_Aim>();
		this.shooters = this.aimer.GetComponentsInChildren<aiB_Shoot>();
	}

	private void FixedUpdate()
	{
		this.currcheckdelay -= Time.deltaTime;
		// currcheckdelay starts at 0, so the first scan runs on the first physics step.
		if (this.currcheckdelay <= 0f)
		{
			this.currcheckdelay = this.checkfreq;
			this.TargetAcquisitions(base.transform);
		}
	}

	private void OnDrawGizmos()
	{
		if (this.drawspheres || this.gm.drawradarspheres)
		{
			Gizmos.color = (this.enemydd.Count <= 0 ? Color.blue : Color.red);
			Gizmos.DrawWireSphere(base.transform.position, this.scanrange);
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = (this.enemydd.Count <= 0 ? Color.blue : Color.red);
		Gizmos.DrawWireSphere(base.transform.position, this.scanrange);
	}

	public void SetTarget(d_Materiel m)
	{
		// A null target makes the aimer aim straight ahead and clears every shooter's target.
		if (m == null)
		{
			this.aimer.aimTarget = null;
		}
		else
		{
			this.aimer.aimTarget = m.transform;
		}
		for (int i = 0; i < this.shooters.Length; i++)
		{
			this.shooters[i].targetedMateriel = m;
		}
		if (m == null)
		{
			this.targetedMateriel = null;
		}
		else
		{
			this.targetedMateriel = m;
		}
	}

	public void TargetAcquisitions(Transform lookloc)
	{
		this.enemydd.Clear();
		this.allydd.Clear();
		Collider[] colliderArray = Physics.OverlapSphere(lookloc.position, this.scanrange, this.layerMask);
		for (int i = 0; i < colliderArray.Length; i++)
		{
			if (colliderArray[i].gameObject.activeInHierarchy)
			{
				// Several colliders can lead to the same DamageDealer, so the Contains checks keep
				// each one only once.
				this.checkdd = colliderArray[i].GetComponentInParent<DamageDealer>();
				if (this.checkdd != null)
				{
					if (this.checkdd.faction != this.dd.faction)
					{
						if (!this.enemydd.Contains(this.checkdd))
						{
							this.enemydd.Add(this.checkdd);
						}
					}
					else if (!this.allydd.Contains(this.checkdd))
					{
						this.allydd.Add(this.checkdd);
					}
				}
			}
		}
		// Only enemies whose materiel is nearer than scanrange count. With enemies at 30 and 20
		// and a scanrange of 50, the target is set to the one at 30 and then to the one at 20. If
		// enemies exist but none is that near, the previous target stays.
		float closest = this.scanrange;
		if (this.enemydd.Count == 0)
		{
			this.SetTarget(null);
			return;
		}
		foreach (DamageDealer damageDealer in this.enemydd)
		{
			if (damageDealer.materiel == null)
			{
				continue;
			}
			float distance = Vector3.Distance(lookloc.position, damageDealer.materiel.transform.position);
			if (distance >= closest)
			{
				continue;
			}
			closest = distance;
			this.SetTarget(damageDealer.materiel);
		}
	}
}
