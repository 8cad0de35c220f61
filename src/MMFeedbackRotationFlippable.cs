/*
 * A rotation feedback that mirrors its rotation when the character faces left. On initialization
 * it finds the CharacterOrientation2D on this object or a parent and caches the authored
 * RemapCurveOne once. Before each play it sets RemapCurveOne to that cached value or its negative,
 * based on the current facing.
 */
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class MMFeedbackRotationFlippable : MMFeedbackRotation
    {
        [SerializeField]
        private bool flipRotationOnCharacterFlip = true;

        private CharacterOrientation2D orientationComponent;

        private float initialRemapCurveOne;
        private bool isRemapCurveOneCached;

        protected override void CustomInitialization(GameObject owner)
        {
            base.CustomInitialization(owner);

            orientationComponent = GetComponentInParent<CharacterOrientation2D>();

            // Caches the value only once, so a later re-initialization doesn't store a value that
            // is already negated as the original.
            if(!isRemapCurveOneCached)
            {
                initialRemapCurveOne = RemapCurveOne;
                isRemapCurveOneCached = true;
            }

            UpdateRemapCurveOne();
        }

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1)
        {
            UpdateRemapCurveOne();
            base.CustomPlayFeedback(position, feedbacksIntensity);
        }

        protected virtual void UpdateRemapCurveOne()
        {
            if(flipRotationOnCharacterFlip)
            {
                // An authored 90 stays 90 when facing right and becomes -90 when facing left.
                RemapCurveOne = orientationComponent.IsFacingRight ? initialRemapCurveOne : -initialRemapCurveOne;
            }
        }
    }
}
