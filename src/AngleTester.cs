/*
 * Holds a reference to an OrbitingPlanet; its per-frame update does nothing.
 */
using UnityEngine;

namespace TapBounce
{
    public class AngleTester : MonoBehaviour
    {
        #region Public Fields

        public OrbitingPlanet orbitPoint;

        #endregion

        #region Private Methods

        void Update()
        {

        }

        #endregion
    }
}
