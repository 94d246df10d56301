/*
 * Scales the obstacle between its starting scale and a smaller one. Awake turns minSize from
 * per-axis factors into an absolute scale, so a start of (2,2,1) with minSize (0.5,0.5,1) gives
 * (1,1,1). ToMaxSize and ToLowSize animate after stopping any running coroutine. The instant
 * overrides set the scale directly, and warning and cool down both use the small size.
 */
using UnityEngine;

namespace TapBounce {
		public class ResizingEnemy : FlippableObstacle {

		public ChangeCurve minimizeCurve;
		public ChangeCurve maximizeCurve;

		public Vector3 minSize;

		Vector3 startSize;

		void Awake () {
			startSize = transform.localScale;

			minSize = new Vector3(transform.localScale.x * minSize.x, transform.localScale.y * minSize.y, transform.localScale.z * minSize.z);

		}

		public void ToMaxSize () {
			StopAllCoroutines();
			StartCoroutine(StaticCoroutines.ChangeSize(transform, startSize, maximizeCurve.Lenght, maximizeCurve.AnimationCurve));
		}

		public void ToLowSize () {
			StopAllCoroutines();
			StartCoroutine(StaticCoroutines.ChangeSize(transform, minSize, minimizeCurve.Lenght, minimizeCurve.AnimationCurve));
		}

		public override void InstantlyActivate()
		{
			transform.localScale = startSize;
		}

		public override void InstantlyCoolDown()
		{
			transform.localScale = minSize;
		}

		public override void InstantlyWarn()
		{
			transform.localScale = minSize;
		}
	}
}
