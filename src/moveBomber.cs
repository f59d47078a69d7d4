/*
 * Moves the object forward each physics step and deactivates it once its z passes travelrange. At
 * start it gives nearby Rigidbodies its forward speed and reparents spawn spots onto the players'
 * controlled objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class moveBomber : MonoBehaviour {

	public g_GameManager gm;
	public float speed;

	public List<Rigidbody> cargo = new List<Rigidbody>();

	public float travelrange = 500;

	// Use this for initialization
	void Start () {
		Rigidbody rb;
		// Each Rigidbody within 30 units is added once, even if several of its colliders overlap,
		// and gains speed along this object's forward.
		var preloadedloot = Physics.OverlapSphere(transform.position, 30);
		for (int i = 0; i < preloadedloot.Length; i++) {
			if (preloadedloot[i].gameObject.activeInHierarchy) {

				if ((rb = preloadedloot[i].GetComponentInParent<Rigidbody>()) != null && !cargo.Contains(rb)) {
				
					cargo.Add(rb);
					rb.velocity += speed*transform.forward;		
				}

			}
		}
		
		gm = GetComponentInParent<g_GameManager>();
		// Requires at least four spawn spots and four player controllers, each with a controlled
		// object already set.
		for (int i = 0; i < 4; i++) {
			GetComponentInChildren<g_spawnManager>().spawnspots[i].SetParent(gm.playerControllers[i].co.transform);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
		if (transform.position.z > travelrange) {
			gameObject.SetActive(false);
		}
	}
}
