// Stand-in for the MoreMountains Feedbacks module: a feedback whose initialization and play call
// its custom hooks, and a rotation feedback that turns its target. Written from the game's calls;
// not the vendor's code.
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMFeedback : MonoBehaviour
    {
        public void Initialization(GameObject owner)
        {
            CustomInitialization(owner);
        }

        public void Play(Vector3 position, float feedbacksIntensity = 1f)
        {
            CustomPlayFeedback(position, feedbacksIntensity);
        }

        protected virtual void CustomInitialization(GameObject owner)
        {
        }

        protected virtual void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
        }
    }

    public class MMFeedbackRotation : MMFeedback
    {
        public Transform AnimateRotationTarget;

        /// <summary>
        /// The angle, in degrees around z, that a play turns the target to.
        /// </summary>
        public float RemapCurveOne = 1f;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f)
        {
            AnimateRotationTarget.rotation = Quaternion.Euler(0f, 0f, RemapCurveOne * feedbacksIntensity);
        }
    }
}
