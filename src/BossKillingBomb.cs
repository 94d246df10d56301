/*
 * Finds the scene's boss at start and calls its Die whenever KillBoss is invoked.
 */
using UnityEngine;

namespace TapBounce
{
    public class BossKillingBomb : MonoBehaviour
    {
        BossMonster monster;
        public int stateToActivateIn;
        void Start()
        {
            monster = FindObjectOfType<BossMonster>();
        }

        public void KillBoss()
        {
            monster.Die();
        }
    }
}
