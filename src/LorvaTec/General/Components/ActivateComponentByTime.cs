/*
 * Keeps the target Behaviour off until ActivateAfter seconds after each enable, then turns it off
 * again DeactivateAfter seconds after that same enable if that delay is positive. OnDisable clears
 * both flags and switches the target off, so a delayed call that arrives after disabling does
 * nothing.
 */
using UnityEngine;


namespace LorvaTec.General.Components
{
	public class ActivateComponentByTime : MonoBehaviour
	{
		public float ActivateAfter = 1.0f;
		public Behaviour TargetComponent;
		public float DeactivateAfter = 0.0f;

		private bool _isActivating;
		private bool _isDeactivating;

		private void Awake()
		{
			TargetComponent.enabled = false;
		}

		private void OnEnable()
		{
			_isActivating = true;
			Invoke(nameof(ActivateComponent), ActivateAfter);
			if (DeactivateAfter > 0.0f)
			{
				_isDeactivating = true;
				Invoke(nameof(DeactivateComponent), DeactivateAfter);
			}
		}

		private void OnDisable()
		{
			TargetComponent.enabled = false;
			_isDeactivating = false;
			_isActivating = false;
		}

		private void ActivateComponent()
		{
			if (!_isActivating)
			{
				return;
			}

			TargetComponent.enabled = true;
			_isActivating = false;
		}

		private void DeactivateComponent()
		{
			if (!_isDeactivating)
			{
				return;
			}
			TargetComponent.enabled = false;
			_isDeactivating = false;
		}
	}
}
