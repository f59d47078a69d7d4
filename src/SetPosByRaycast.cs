/*
 * Each physics step casts a ray forward up to range. It moves the first child to the hit point, or
 * to the ray's far end when nothing is hit, and records the hit GameObject or null.
 */
using UnityEngine;

public class SetPosByRaycast : MonoBehaviour {

	public Transform t;
	RaycastHit rayhit;
	public LayerMask layerMask = 1;
	public bool drawgizmo = true;

	public GameObject hitObject;
	public float range;

	private void Awake()
	{
		
		// Requires at least one child; that child's Transform becomes the marker the ray
		// positions.
		t = transform.GetChild(0).GetComponent<Transform>();
	}

	private void FixedUpdate()
	{
		CastRay();
	}

	void CastRay() {
	if (Physics.Raycast(transform.position, transform.forward, out rayhit, range, layerMask)) {
		
		t.position = rayhit.point;
		DrawLine(Color.gray);
		hitObject = rayhit.collider.gameObject;
	}
	else 
		{
		t.position = transform.position + (transform.forward*range);
		
		DrawLine(Color.white);
		hitObject = null;
		}
	
	}

	void DrawLine(Color color) {
		Debug.DrawLine(transform.position, t.position, color);
	}

	void OnDrawGizmos() {
		if (drawgizmo) { 
		DrawLine(Color.white);
		}

	}

	
}
