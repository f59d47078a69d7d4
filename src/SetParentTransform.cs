/*
 * Reparents this object under parent, in Awake when atStart is false and in Start otherwise,
 * optionally zeroing its local position and rotation.
 */
using UnityEngine;

public class SetParentTransform: MonoBehaviour {

	public Transform parent;
	
	public bool resetTransform;
	public bool atStart = true;

	private void Awake()
	{
		if (!atStart) {
			ParentSet();
		}
	}

	private void Start()
	{
		if (atStart) 
		{
			ParentSet();
		}
	}

	private void ParentSet() {
		transform.SetParent(parent);
		if (resetTransform) {
			transform.localEulerAngles = transform.localPosition = Vector3.zero;
		}
	}
}
