/*
 * Plays the impact clip on the attached AudioSource when a collision's impulse exceeds
 * ImpactThreshold, and skips colliders on layers numbered above Layer.LeftHand. The volume rises
 * linearly with the impulse and is clamped to 1, so an impulse of 5 with the default limit of 10
 * plays at 0.5.
 */
using UnityEngine;
using Vocario;

namespace LorvaTec.General.Objects
{
	[RequireComponent(typeof(AudioSource))]
	public class SoundOnCollision : MonoBehaviour
	{
		public AudioClip ImpactSound;
		public float ImpactThreshold = 1f;
		public float MaxVolumeImpactForce = 10f;
		private AudioSource _audioPlayer;

		private void Awake()
		{
			_audioPlayer = GetComponent<AudioSource>();
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (collision.gameObject.layer > (int) Layer.LeftHand)
			{
				return;
			}
			if (collision.impulse.magnitude > ImpactThreshold)
			{
				var volume  = collision.impulse.magnitude/MaxVolumeImpactForce;
				volume = Mathf.Clamp(volume, 0, 1);
				_audioPlayer.Stop();
				_audioPlayer.PlayOneShot(ImpactSound, volume);
				
				Log.DebugEvent(this, "Impact sound played. Force=" +collision.impulse.magnitude);
			}
		}
	}
}
