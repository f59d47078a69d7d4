/*
 * Trigger that instantly kills any player whose root object carries a p_playerController.
 */
using UnityEngine;

public class killField : MonoBehaviour {

	p_playerController pc;
	
	private void OnTriggerEnter(Collider other)
	{
		if ((pc = other.transform.root.GetComponent<p_playerController>()) != null) {
			pc.materiel.InstaKill();
		}
	}

}
