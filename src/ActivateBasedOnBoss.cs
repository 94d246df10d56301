/*
 * Turns an obstacle on or off through inspector events, depending on whether the scene's boss has
 * reached a given state index, checking once at start and then on each state change.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    public class ActivateBasedOnBoss : MonoBehaviour
    {
        BossMonster monster;
        public int stateToActivateIn;
        public UnityEvent activateObstacle;
        public UnityEvent deactivateObstacle;

        private void Start()
        {
            // A BossMonster must exist when Start runs, or the next line throws.
            monster = FindObjectOfType<BossMonster>();
            // If the boss is already at or past the threshold, the obstacle is activated and no
            // listener is added, so later state changes are not tracked.
            if (monster._currentStateIndex >= stateToActivateIn)
            {
                Activate();
            }
            else
            {
                Deactivate();
                monster.currentStateChanged += CheckIfNeededToActivate;
            }
        }

        private void OnDestroy()
        {
            if (monster != null)
            {
                monster.currentStateChanged -= CheckIfNeededToActivate;
            }
        }

        /// <summary>
        /// Uses greater-or-equal, so an obstacle for state 2 stays on in states 3 and up and turns
        /// off again if the index drops below 2.
        /// </summary>
        public void CheckIfNeededToActivate(int monsterState)
        {
            if (monsterState >= stateToActivateIn)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
        }

        public void Deactivate()
        {
            deactivateObstacle.Invoke();
        }
        public void Activate()
        {

            activateObstacle.Invoke();
        }
    }
}
