/*
 * Base for boss states: MoveToState stores the owning boss, and subclasses call it first so their
 * other overrides can use monster; the other hooks do nothing by default.
 */
using UnityEngine;

namespace TapBounce
{
    public class BossMonsterState : MonoBehaviour
    {
        protected BossMonster monster;
        public virtual void Die() { }
        public virtual void MoveToState(BossMonster monster)
        {
            this.monster = monster;
        }
        public virtual void ExitState()
        {

        }
        public virtual void ResetState()
        {

        }
        public virtual void Tick(float deltaTime)
        {
        }
    }
}
