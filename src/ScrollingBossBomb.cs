/*
 * Fires its Activate event and hides itself when the player touches it; ResetOnPlayerDeath shows
 * it again so it can be touched once more.
 */
using UnityEngine;
using UnityEngine.Events;
namespace TapBounce
{
    public class ScrollingBossBomb : OverlappingObject
    {
        public UnityEvent Activate;

        public void Start()
        {
        }

        public void ResetOnPlayerDeath()
        {
            gameObject.SetActive(true);
        }
        public override bool PlayerOverLapsWithThis()
        {
            Activate.Invoke();
            gameObject.SetActive(false);
            return false;
        }

    }
}
