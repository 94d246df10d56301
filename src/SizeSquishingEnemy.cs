/*
 * Pulses the object's local scale between two sizes along changeCurve, timed by gameplay time, and
 * in the editor draws a translucent box the size of the collider scaled by TargetSizeMultiplier.
 */
using UnityEngine;
namespace TapBounce
{
    public class SizeSquishingEnemy : MonoBehaviour
    {
        public Vector3 TargetSizeMultiplier;
        private Vector3 targetSize;
        private Vector3 startSize;

        public Vector2ChangeCurve changeCurve;
        [Range(0, 2)]
        public float startPointInCurve;
        private float t;
        private void Start()
        {
            startSize = transform.localScale;
            targetSize = Vector3.Scale(startSize, TargetSizeMultiplier);
            t = startPointInCurve * changeCurve.Lenght;
        }
        private void Update()
        {
            t += JumpingLevel.GamePlayDeltaTime;
            // PingPong divided by the length runs 0 to 1 and back over twice the curve length;
            // with length 1 and t 1.5 the blend is 0.5, heading back down.
            transform.localScale = changeCurve.Lerp(startSize, targetSize,Mathf.PingPong(t,changeCurve.Lenght) / changeCurve.Lenght);
        }
        private void OnDrawGizmos()
        {

            Collider2D collider = GetComponent<Collider2D>();
            if (collider != null)
            {
                var bounds = collider.bounds;
                var color = Color.red;
                color.a = 0.5f;
                Gizmos.color = color;
                Gizmos.DrawCube(transform.position, new Vector3(bounds.size.x * TargetSizeMultiplier.x, bounds.size.y * TargetSizeMultiplier.y,1));
            }
        }
    }
}
