/*
 * Fires an Animator trigger through StartAnimation and raises OnEventHappened whenever
 * EventHappened is called, such as from an animation event on the clip that plays.
 */
using System;
using UnityEngine;

namespace LorvaTec.General.Animation
{
    [RequireComponent(typeof(Animator))]
    public class CallbackOnAnimationEvent : MonoBehaviour
    {
        [Tooltip("The name of the event trigger, that starts the required event.")]
        public string EventStartTrigger = "StartEvent";

        private Animator _animator;
        public event EventHandler OnEventHappened;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        public void StartAnimation()
        {
            // Awake must have run first so that _animator is set, and EventStartTrigger must name
            // a trigger parameter in the controller.
            _animator.SetTrigger(EventStartTrigger);
        }

        public void EventHappened()
        {
            // When nothing has subscribed, the call does nothing.
            if (OnEventHappened != null)
            {
                OnEventHappened(this, EventArgs.Empty);
            }
        }
    }
}
