/*
 * Beam that stretches from its origin along up until something blocks it. Each frame two raycasts,
 * offset by laserWidth to each side, find the nearest blocker. The graphic is centred halfway
 * along the beam and scaled to that length. The impact particle sits at the end, facing back along
 * the beam.
 */
using UnityEngine;

namespace TapBounce
{
    public class Laser : MonoBehaviour
    {
        public float LaserMaxLenght;
        public LayerMask LaserBlockingMask;

        public float laserWidth;

        public Transform graphicsTransform;

        public ParticleSystem impactParticle;

        Collider2D laserCollider;
        Transform _thisTransform;

        float baseLaserLength;

        Vector3 baseLaserScale;

        void Start()
        {
            laserCollider = graphicsTransform.gameObject.GetComponent<Collider2D>();
            _thisTransform = GetComponent<Transform>();

            // Full length of the graphic at its base scale, taken from its collider's world-space
            // bounds.
            baseLaserLength = laserCollider.bounds.extents.y * 2;

            baseLaserScale = graphicsTransform.localScale;
        }

        void Update()
        {
            float lenght = LaserMaxLenght;

            RaycastHit2D queryResults = Physics2D.Raycast(_thisTransform.position + _thisTransform.right * laserWidth, _thisTransform.up, LaserMaxLenght, LaserBlockingMask);

            if (queryResults)
            {
                lenght = (queryResults.point - (Vector2)_thisTransform.position).magnitude;
            }

            // The second ray is limited to the first ray's length, so the beam ends at the nearer
            // of the two hits; lengths are measured from the centre origin.
            queryResults = Physics2D.Raycast(_thisTransform.position + -_thisTransform.right * laserWidth, _thisTransform.up, lenght, LaserBlockingMask);

            if (queryResults)
            {
                lenght = (queryResults.point - (Vector2)_thisTransform.position).magnitude;
            }

            graphicsTransform.position = _thisTransform.position + _thisTransform.up * (lenght / 2);

            // E.g. a base length of 2 and a hit 5 units away scale y by 2.5.
            graphicsTransform.localScale = new Vector3(baseLaserScale.x, baseLaserScale.y * (lenght / this.baseLaserLength), baseLaserScale.z);

            impactParticle.transform.position = _thisTransform.position + _thisTransform.up * lenght;
            impactParticle.transform.up = -_thisTransform.up;
        }
    }
}
