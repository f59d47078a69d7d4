/*
 * Feeds the mech's movement into the leg animator on each physics step and, after animation,
 * copies this transform's world rotation onto Body.
 */
using UnityEngine;

public class LegAnimController : MonoBehaviour
{
	public Animator leganimator;

	public m_Mech mechMover;

	public Transform hips;

	public Transform Body;

	public float val = 1f;

	public LegAnimController()
	{
	}

	private void Awake()
	{
		// Searches from the root down and includes inactive objects.
		this.mechMover = base.transform.root.GetComponentInChildren<m_Mech>(true);
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// val scales momentum into blend values: with val 2, a z momentum of 6 gives zFloat 3.
		this.leganimator.SetFloat("zFloat", this.mechMover.momentumVector.z / this.val);
		this.leganimator.SetFloat("xFloat", this.mechMover.momentumVector.x / this.val);
		this.leganimator.SetBool("boostEngagedBool", this.mechMover.isDashing);
	}

	private void LateUpdate()
	{
		this.Body.eulerAngles = base.transform.eulerAngles;
	}

	private void OnAnimatorMove()
	{
	}
}
