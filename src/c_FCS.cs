/*
 * Casts a ray from aimLoc each physics step. It places fcsTarget on the nearest hit outside this
 * object's own hierarchy, or at maxRange ahead, and can turn the sibling guns to look at it.
 */
using UnityEngine;

public class c_FCS : MonoBehaviour {
	Transform root;

	public bool drawLine = true;
	public d_wep_Gun[] wep;
	public float maxRange = 100f;


	private RaycastHit closecast;
	public bool wepslookat;

	public Transform aimLoc;
	public Transform fcsTarget;

	// Use this for initialization
	void Awake() {
		root = transform.root;
		wep = transform.parent.GetComponentsInChildren<d_wep_Gun>();
	}

	void FixedUpdate() {
		bool hit = false;

		RaycastHit[] hits = Physics.RaycastAll(aimLoc.position, aimLoc.forward, maxRange);
		// Hits come unordered, so the minimum is tracked; an own-hull hit at 40 and an enemy hit
		// at 70 put the target at 70.
		float shortest = maxRange;
		for (int i = 0; i < hits.Length; i++) {
			if (hits[i].collider.transform.root == root)
				continue;

			float dist = hits[i].distance;
			if (dist < shortest) {
				closecast = hits[i];
				shortest = dist;
			}

			fcsTarget.position = closecast.point;
			hit = true;
		}
		if (!hit)
			fcsTarget.position = aimLoc.position + aimLoc.forward * maxRange;

		if (wepslookat) {
			for (int i = 0; i < wep.Length; i++) {

				wep[i].LookAtTarget(fcsTarget);
			}

		}
	}
	void OnDrawGizmos() {
		if (drawLine)
			Debug.DrawLine(aimLoc.position, fcsTarget.position, Color.red);
	}

}
