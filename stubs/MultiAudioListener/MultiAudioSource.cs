// Stand-in for the multi-listener audio source plug-in (Assets.MultiAudioListener): there is no
// sound, so it keeps its clip, its loop flag and whether it plays.
using UnityEngine;

namespace Assets.MultiAudioListener
{
	public class MultiAudioSource : MonoBehaviour
	{
		public AudioClip AudioClip;
		public bool Loop;
		bool playing;

		public bool IsPlaying => playing;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
