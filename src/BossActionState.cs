/*
 * A boss state that hands control to the boss's next state as soon as it is killed.
 */
using UnityEngine;

namespace TapBounce
{
    public class BossActionState : BossMonsterState
    {
        public override void Die()
        {
            monster.NextState();
        }
    }
}
