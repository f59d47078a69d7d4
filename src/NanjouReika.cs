/*
 * On each physics step, places the move target of every aiB_Move found beneath it at Awake onto
 * terget's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class NanjouReika : MonoBehaviour
{
	public Transform terget;

	public List<aiB_Move> movers = new List<aiB_Move>();

	public NanjouReika()
	{
	}

	private void Awake()
	{
		this.movers.AddRange(base.GetComponentsInChildren<aiB_Move>());
	}

	private void FixedUpdate()
	{
		for (int i = 0; i < this.movers.Count; i++)
		{
			this.movers[i].moveTarget.position = this.terget.position;
		}
	}
}
