/*
 * Every movefreq seconds, replaces the local rotation and position with fresh random offsets
 * within plus or minus the configured angles and distances, giving jitter around the parent.
 */
using UnityEngine;

public class innacurizer : MonoBehaviour {

	public float	vertacc,
					horiacc,

					movehori,
					movevert,

					movetimer,
					movefreq = 0.2f;

	private void FixedUpdate()
	{
		movetimer -= Time.deltaTime;

		if (movetimer <= 0) {
			movetimer = movefreq;
		
				transform.localEulerAngles = Vector3.zero + Vector3.right * random(vertacc) + Vector3.up * random(horiacc) ; 
				transform.localPosition = Vector3.zero + Vector3.right * random(movehori) + Vector3.up * random(movevert);
				
				
		}
	}

	/// <summary>
	/// Symmetric range around zero; an input of zero keeps that axis still.
	/// </summary>
	float random(float input) {return Random.Range(-input, input); }

}
