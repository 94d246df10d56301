/*
 * Hides a target object with an explosion effect when destroyed and shows it again, without
 * effects, when reset; ObstacleClearingBomb destroys these in its radius.
 */
using UnityEngine;

namespace TapBounce
{
    public class DestroyableObject : MonoBehaviour
    {
        public ParticleSystem explosionParticle;
        public GameObject targetGameObject;

        void Start()
        {

        }

        public void ResetThis()
        {

            targetGameObject.SetActive(true);
        }

        public void DestroyThis()
        {
            explosionParticle.Play();
            targetGameObject.SetActive(false);
        }
    }
}
