/*
 * Coroutines that animate a transform's scale, rotation, local, world or anchored position, or
 * rect size from its current value to a target over a set duration, then snap to the final value
 * and invoke an optional callback. Each routine adds a per-frame step from one clock to a running
 * time: scaled, unscaled, unscaled clamped to 0.1 s, or JumpingLevel.GamePlayDeltaTime. It feeds
 * time divided by length through an easing curve and interpolates. Three routines instead drive
 * lists of IIteratorSequence, passing elapsed seconds to Tick until each reports completion.
 * Vector2ChangeCurve eases x and y on separate curves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TapBounce {

    public static class StaticCoroutines {


        /// <summary>
        /// Every sequence is ticked each frame with seconds since the routine's first frame on
        /// scaled Time.time. A sequence whose Tick returns true is removed from the caller's own
        /// list, which is changed in place. The callback runs once the list is empty, and an empty
        /// list runs it at once without yielding.
        /// </summary>
        public static IEnumerator IterateThroughAllIterators(List<IIteratorSequence> iterators, Action callBack = null) {
            float startTime = Time.time;
            while(iterators.Count > 0) {
                float timeSinceStart = Time.time - startTime;
                for (int a = 0; a < iterators.Count; a++) {
                    if (iterators[a].Tick(timeSinceStart)) {
                        iterators.Remove(iterators[a]);
                        // Stepping back keeps the loop from skipping the element that shifted down
                        // into the removed slot.
                        a--;
                    }
                }
                yield return null;
            }
            if (callBack != null) {
                callBack();
            }
        }

        /// <summary>
        /// Same as the routine above but clocked by Time.unscaledTime, so the sequences keep
        /// advancing while Time.timeScale is zero.
        /// </summary>
        public static IEnumerator UIIterateThroughAllIterators(List<IIteratorSequence> iterators, Action callBack = null) {
            float startTime = Time.unscaledTime;
            while (iterators.Count > 0) {
                float timeSinceStart = Time.unscaledTime - startTime;
                for (int a = 0; a < iterators.Count; a++) {
                    if (iterators[a].Tick(timeSinceStart)) {
                        iterators.Remove(iterators[a]);
                        a--;
                    }
                }
                yield return null;
            }
            if (callBack != null) {
                callBack();
            }
        }

        /// <summary>
        /// Only the last element is ticked each frame, so the list runs back to front, one sequence
        /// at a time. The time passed is measured from the routine's start, not from when that
        /// element became active. If the last element finishes at 1.2 s, the next one's first Tick
        /// already receives at least 1.2.
        /// </summary>
        public static IEnumerator IterateSequentiallyThroughIterators(List<IIteratorSequence> iterators, Action callBack = null) {
            float startTime = Time.time;
            while (iterators.Count > 0) {
                float timeSinceStart = Time.time - startTime;
                int lastIndex = iterators.Count - 1;
                if (iterators[lastIndex].Tick(timeSinceStart)) {
                    iterators.Remove(iterators[lastIndex]);
                }
                yield return null;
            }
            if (callBack != null) {
                callBack();
            }
        }

        public static IEnumerator WaitBeforeDoingSomething(float Length, Action callback) {
            // WaitForSeconds counts scaled time, so the delay stretches with Time.timeScale and
            // does not finish while it is zero.
            yield return new WaitForSeconds(Length);
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// The start scale is read on the first frame, and time advances before sampling, so the
        /// first applied value is already at deltaTime / length. LerpUnclamped lets curve values
        /// outside 0..1 overshoot. With length 0.5 and frames of 0.2 s, the samples are 0.4, 0.8
        /// and 1.2, then the scale snaps to the destination. A length of zero or less skips the
        /// loop and snaps at once.
        /// </summary>
        public static IEnumerator ChangeSize(Transform transform, Vector3 destinationSize, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startSize = transform.localScale;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.localScale = Vector3.LerpUnclamped(startSize, destinationSize, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.localScale = destinationSize;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// The start scale is captured before the delay, so any scale change made during the delay
        /// is overwritten by the animation, which interpolates from the captured value. The delay
        /// counts scaled deltaTime.
        /// </summary>
        public static IEnumerator ChangeSizeWithAddedTime(Transform transform, Vector3 destinationSize, float lenght, float startDelay, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startSize = transform.localScale;
            while (t < startDelay) {
                t += Time.deltaTime;
                yield return null;
            }
            t = 0;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.localScale = Vector3.LerpUnclamped(startSize, destinationSize, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.localScale = destinationSize;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Unscaled overload, so the scaling still runs while Time.timeScale is zero.
        /// </summary>
        public static IEnumerator ChangeSizeUnscaledDeltatime(Transform transform, Vector3 destinationSize, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startSize = transform.localScale;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                transform.localScale = Vector3.LerpUnclamped(startSize, destinationSize, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.localScale = destinationSize;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// The x and y axes follow their own curves. Vector2ChangeCurve.Lerp always returns z as 1,
        /// so z scale is 1 during the animation and takes the destination's z only at the final
        /// snap.
        /// </summary>
        public static IEnumerator ChangeSizeUnscaledDeltatime(Transform transform, Vector3 destinationSize, float lenght, Vector2ChangeCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startSize = transform.localScale;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                transform.localScale = easing.Lerp(startSize, destinationSize, t / lenght);
                yield return null;
            }
            transform.localScale = destinationSize;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Scaled-time version of the two-curve overload above.
        /// </summary>
        public static IEnumerator ChangeSize(Transform transform, Vector3 destinationSize, float lenght, Vector2ChangeCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startSize = transform.localScale;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.localScale = easing.Lerp(startSize, destinationSize, t / lenght);
                yield return null;
            }
            transform.localScale = destinationSize;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Ends by restoring the captured starting scale instead of the destination, so the object
        /// returns to its original size whatever the curves' final values are.
        /// </summary>
        public static IEnumerator SquishSizeUnscaledDeltatime(Transform transform, Vector3 destinationSize, float lenght, Vector2ChangeCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startSize = transform.localScale;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                transform.localScale = easing.Lerp(startSize, destinationSize, t / lenght);
                yield return null;
            }
            transform.localScale = startSize;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// The caller supplies the start size, and there is no final snap. The last frame's sample,
        /// taken at a ratio slightly above 1, stays in place, and z remains 1.
        /// </summary>
        public static IEnumerator SquishSize(Transform transform, Vector3 startSize, Vector3 destinationSize, float lenght, Vector2ChangeCurve easing, Action callback = null) {
            float t = 0;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.localScale = easing.Lerp(startSize, destinationSize, t / lenght);
                yield return null;
            }
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// The world rotation is captured before one idle frame, so nothing moves on the first
        /// frame and rotation set during it is overwritten. The target is given as Euler angles.
        /// </summary>
        public static IEnumerator RotateToRotation(Transform transform, Vector3 targetRotation, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Quaternion startRotation = transform.rotation;
            Quaternion rotation = Quaternion.Euler(targetRotation);
            yield return null;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.rotation = Quaternion.LerpUnclamped(startRotation, rotation, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.rotation = rotation;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Local-space move with one idle frame before motion starts, using scaled deltaTime.
        /// </summary>
        public static IEnumerator MoveToLocalPosition(Transform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.localPosition;
            yield return null;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.localPosition = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.localPosition = destination;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Waits two frames, then caps each step at 0.1 s. A 0.5 s hitch advances the move by only
        /// 0.1, so the motion stays visible instead of jumping to the end. The destination's z is
        /// dropped because anchoredPosition is two-dimensional.
        /// </summary>
        public static IEnumerator MoveToAnchoredPosition(RectTransform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.anchoredPosition;
            yield return null;
            yield return null;
            while (t < lenght) {
                t += Mathf.Clamp(Time.unscaledDeltaTime, 0, 0.1f);
                transform.anchoredPosition = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.anchoredPosition = destination;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// One eased ratio drives both the panel and the camera. Mathf.Lerp and Vector3.Lerp clamp
        /// the ratio to 0..1, so curve overshoot is held at the ends. With cameraStart 0, cameraEnd
        /// 10 and a ratio of 0.25, ForceMove receives 2.5. JumpingLevel._currentLevel must stay set
        /// for the whole scroll.
        /// </summary>
        public static IEnumerator LevelChangeCurtainScroll(RectTransform transform, Vector3 destination, float cameraStart, float cameraEnd, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.anchoredPosition;
            float ratio = 0;
            yield return null;
            yield return null;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                ratio = easing.Evaluate(t / lenght);
                transform.anchoredPosition = Vector3.Lerp(startLocation, destination, ratio);
                JumpingLevel._currentLevel._camera.ForceMove(Mathf.Lerp(cameraStart, cameraEnd, ratio));
                yield return null;
            }
            // Both panel and camera are snapped to their end values, because the last sampled
            // ratio may not be exactly 1.
            transform.anchoredPosition = destination;
            JumpingLevel._currentLevel._camera.ForceMove(cameraEnd);
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Same as MoveToAnchoredPosition but with no idle frames and an unclamped unscaled step.
        /// </summary>
        public static IEnumerator MoveToAnchoredPositionDefault(RectTransform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.anchoredPosition;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                transform.anchoredPosition = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.anchoredPosition = destination;
            if (callback != null) {
                callback();
            }
        }


        /// <summary>
        /// Animates sizeDelta, meaning width and height, not localScale, after two idle frames. The
        /// destination's z is ignored.
        /// </summary>
        public static IEnumerator ScaleRectTransform(RectTransform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.sizeDelta;
            yield return null;
            yield return null;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                transform.sizeDelta = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.sizeDelta = destination;
            if (callback != null) {
                callback();
            }
        }

        public static IEnumerator MoveToWorldPosition(Transform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.position;
            yield return null;
            while (t < lenght) {
                // Advances on JumpingLevel.GamePlayDeltaTime, so the move follows that gameplay
                // clock rather than Unity's timeScale directly.
                t += JumpingLevel.GamePlayDeltaTime;
                transform.position = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.position = destination;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// World-space move on unscaled time, after one idle frame.
        /// </summary>
        public static IEnumerator MoveToWorldPositionUnscaledDeltaTime(Transform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.position;
            yield return null;
            while (t < lenght) {
                t += Time.unscaledDeltaTime;
                transform.position = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.position = destination;
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Uses clamped Lerp, so curve values beyond 0..1 are held at the ends. The final step
        /// always returns the object to its start position, not the destination.
        /// </summary>
        public static IEnumerator MoveToAndBackToPosition(Transform transform, Vector3 destination, float lenght, AnimationCurve easing, Action callback = null) {
            float t = 0;
            Vector3 startLocation = transform.position;
            yield return null;
            while (t < lenght) {
                t += Time.deltaTime;
                transform.position = Vector3.Lerp(startLocation, destination, easing.Evaluate(t / lenght));
                yield return null;
            }
            transform.position = startLocation;
            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// Serializable so a duration and one curve can be edited together in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ChangeCurve {
        public float Lenght;
        public AnimationCurve AnimationCurve;
    }

    [System.Serializable]
    public class Vector2ChangeCurve {
        public float Lenght;
        public AnimationCurve XAnimationCurve;
        public AnimationCurve YAnimationCurve;
        /// <summary>
        /// Each axis evaluates its own curve at the same t. The Vector2 parameters drop any z
        /// passed in, and the result's z is always 1. With a=(1,1), b=(2,0.5), an X curve giving
        /// 0.5 and a Y curve giving 1, the result is (1.5, 0.5, 1).
        /// </summary>
        public Vector3 Lerp(Vector2 a, Vector2 b, float t) {
            return new Vector3(Mathf.LerpUnclamped(a.x, b.x, XAnimationCurve.Evaluate(t)), Mathf.LerpUnclamped(a.y, b.y, YAnimationCurve.Evaluate(t)), 1);
        }
    }
}
