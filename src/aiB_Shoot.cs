/*
 * Decides when a unit pulls one trigger. On each physics step CheckTarget casts a ray from the
 * gun's spawn point. It marks an enemy in sight only when the ray hits a DamageDealer of another
 * faction that has a materiel. AttackInputs then releases the trigger, runs timed bursts, or fires
 * at a slow or close target, and writes the result to bumpL or bumpR.
 */
using UnityEngine;

public class aiB_Shoot : MonoBehaviour
{
	public ControlledObj co;

	public DamageDealer dd;

	public d_wep_Gun gun;

	public bool usewep;

	public aiB_Shoot.Button button;

	public aiB_Shoot.Function function;

	public float attackthreshold = 3f;

	public float tooclose = 5f;

	public float targettraveldist;

	private Vector3 oldtargetpos;

	public float targetdist;

	public float mgburstdura = 1f;

	public float mgburstdelay = 0.5f;

	public bool firingmg;

	public float currmgburst;

	public float currmgburstdelay;

	public d_Materiel targetedMateriel;

	public bool drawline;

	public Transform currtarget;

	public d_Materiel currtargetmat;

	public DamageDealer currtargetdd;

	public bool enemyinsights;

	private float checkdist = 1000f;

	private RaycastHit hit;

	public LayerMask layerMask;

	private Color color;

	private Vector3 distpos;

	public aiB_Shoot()
	{
	}

	public void AttackInputs()
	{
		if (!this.usewep || !this.enemyinsights)
		{
			this.TriggerHeld(false);
			return;
		}
		if (this.function == aiB_Shoot.Function.burst)
		{
			this.Burst();
			return;
		}
		this.OnSlowOrClose();
	}

	private void Awake()
	{
		this.co = base.GetComponentInChildren<ControlledObj>();
		this.dd = base.GetComponentInParent<DamageDealer>();
	}

	private void Burst()
	{
		// With mgburstdura 1 and mgburstdelay 0.5, the trigger is held for 1 s and released for
		// 0.5 s, repeating. The timers advance only while an enemy is in sight, because
		// AttackInputs returns earlier otherwise.
		if (this.firingmg)
		{
			if (this.currmgburst > 0f)
			{
				this.TriggerHeld(true);
				this.currmgburst -= Time.deltaTime;
				return;
			}
			else
			{
				this.TriggerHeld(false);
				this.currmgburstdelay = this.mgburstdelay;
				this.firingmg = false;
				return;
			}
		}
		if (this.currmgburstdelay > 0f)
		{
			this.currmgburstdelay -= Time.deltaTime;
			return;
		}
		else
		{
			this.currmgburst = this.mgburstdura;
			this.firingmg = true;
			return;
		}
	}

	public void CheckTarget()
	{
		this.enemyinsights = false;
		this.currtargetdd = null;
		this.currtargetmat = null;
		this.currtarget = null;
		this.color = Color.white;
		// The debug line colour records the outcome: red for an enemy, green for the same faction,
		// yellow for no materiel, black for no own DamageDealer, white for nothing hit.
		if (Physics.Raycast(this.gun.Spawn.position, this.gun.Spawn.forward, out this.hit, this.checkdist, this.layerMask))
		{
			this.distpos = this.hit.point;
			this.currtarget = this.hit.transform;
			this.currtargetdd = this.hit.transform.GetComponentInParent<DamageDealer>();
			if (this.currtargetdd != null)
			{
				this.currtargetmat = this.currtargetdd.materiel;
				if (this.currtargetmat != null)
				{
					if (this.dd == null)
					{
						this.color = Color.black;
					}
					else if (this.currtargetdd.faction != this.dd.faction)
					{
						this.color = Color.red;
						this.enemyinsights = true;
					}
					else
					{
						this.color = Color.green;
					}
				}
				else
				{
					this.color = Color.yellow;
				}
			}
		}
		else
		{
			this.distpos = this.gun.Spawn.position + this.gun.Spawn.forward * this.checkdist;
		}
		Debug.DrawLine(this.gun.Spawn.position, this.distpos, this.color);
	}

	private void FixedUpdate()
	{
		this.CheckTarget();
		this.AttackInputs();
	}

	private void OnSlowOrClose()
	{
		if (this.targetedMateriel == null)
		{
			this.TriggerHeld(false);
			return;
		}
		else
		{
			Transform target = this.targetedMateriel.transform;
			// Target speed is the distance moved since the previous step divided by the step time.
			// Moving 0.05 units in a 0.02 s step gives 2.5, which is under the default
			// attackthreshold of 3, so the gun fires. oldtargetpos starts at the origin, so the
			// first reading measures from there.
			this.targettraveldist = Vector3.Distance(target.position, this.oldtargetpos) / Time.deltaTime;
			this.oldtargetpos = target.position;
			this.targetdist = Vector3.Distance(target.position, base.transform.position);
			if (this.targettraveldist <= this.attackthreshold || this.targetdist <= this.tooclose)
			{
				this.TriggerHeld(true);
				return;
			}
			else
			{
				this.TriggerHeld(false);
				return;
			}
		}
	}

	private void TriggerHeld(bool held)
	{
		// A gun that is neither full auto nor rechambered has its trigger released, so a
		// semi-automatic weapon is let go between shots.
		if (!this.gun.fullAuto && !this.gun.rechambered)
		{
			held = false;
		}
		if (this.button == aiB_Shoot.Button.lb)
		{
			this.co.bumpL = held;
			return;
		}
		this.co.bumpR = held;
	}

	public enum Button
	{
		rb,
		lb
	}

	public enum Function
	{
		onSlowOrClose,
		burst
	}
}
