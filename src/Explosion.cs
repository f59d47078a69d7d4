/*
 * Plays the assigned sound and particle effect together each time Space is pressed; both fields
 * must be set, or Update throws.
 */
using Assets.MultiAudioListener;
using UnityEngine;

public class Explosion : MonoBehaviour 
{
    public MultiAudioSource AudioSource = null;
    public ParticleSystem Particles = null;

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Space))
        {
            AudioSource.Play();
            Particles.Play();
        }
	}
}
