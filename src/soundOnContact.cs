/*
 * Plays the clip held by this object's MultiAudioSource once at this position whenever a collider
 * enters its trigger; leaving does nothing.
 */
using UnityEngine;
using Assets.MultiAudioListener;

public class soundOnContact : MonoBehaviour
{
    private MultiAudioSource audiosource;

    private void Awake()
    {
        audiosource = GetComponent<MultiAudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        AudioSource.PlayClipAtPoint(audiosource.AudioClip, transform.position, 1f);
    }

    private void OnTriggerExit(Collider other)
    {
        
    }
}
