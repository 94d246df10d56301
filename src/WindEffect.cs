/*
 * Pushes the player while the player's position is inside a collider. Entering sets a new wind on
 * the player along this object's up direction times WindAmount, and leaving only clears its flag;
 * both act only on the change, so the wind is set once per entry.
 */
using UnityEngine;

namespace TapBounce
{
    public class WindEffect : MonoBehaviour
    {
        Transform playerTransform;
        public Collider2D effectCollider;
        public float WindAmount;
        public bool isTakingEffect;
        void Start()
        {
            playerTransform = JumpingLevel._currentLevel.player.transform;
        }


        public void Update()
        {
            if (isTakingEffect)
            {
                if (!effectCollider.OverlapPoint(playerTransform.position))
                {
                    LoseEffect();
                }
            }
            else
            {
                if (effectCollider.OverlapPoint(playerTransform.position))
                {
                    TakeEffect();

                }
            }
        }

        public void TakeEffect()
        {
            isTakingEffect = true;
            // The direction follows the object's rotation, so turning the zone turns the wind.
            JumpingLevel._currentLevel.player.playerWind = new PlayerAffectingWind(transform.up *WindAmount, true);
        }

        public void LoseEffect()
        {
            isTakingEffect = false;
            // The old affection vector is left in place; only the flag changes.
            JumpingLevel._currentLevel.player.playerWind.isTakingEffect = false;
        }
    }

    public struct PlayerAffectingWind{
        public Vector2 affection;
        public bool isTakingEffect;
        public PlayerAffectingWind(Vector2 affection, bool isTakingEffect)
        {
            this.isTakingEffect = isTakingEffect;
            this.affection = affection;
        }
    }
}
