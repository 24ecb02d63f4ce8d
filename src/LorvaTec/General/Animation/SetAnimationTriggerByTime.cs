/*
 * Each time this component is enabled, it fires the named trigger on the target Animator after
 * ActivateAfter seconds.
 */
using UnityEngine;


namespace LorvaTec.General.Animation
{
	public class SetAnimationTriggerByTime : MonoBehaviour
	{
		public Animator TargetAnimator;
		public string AnimationTriggerName = "Start";
		
		public float ActivateAfter = 1.0f;

		private void OnEnable()
		{
			Invoke(nameof(ActivateTrigger), ActivateAfter);
		}

		private void ActivateTrigger()
		{
			TargetAnimator.SetTrigger(AnimationTriggerName);
		}
	}
}
