/*
 * Wraps the player across the screen: each mirror watches one side, and when the player's position
 * passes it, the player moves to just inside the paired mirror with the same vertical offset.
 * Start pushes each mirror outward by half the player's width, so the wrap waits until the player
 * has fully crossed the original line, and UpdateWalls snaps the obstacles above and below to a
 * set gap.
 */
using UnityEngine;
namespace TapBounce
{
    public class TeleportingMirror : MonoBehaviour
    {
        public TeleportingMirror pair;
        Transform playerTransform;
        public float baseTeleportOffSet = 0.1f;
        public float desiredSize;
        public bool isLeftMirror;
        float teleportDirection;
        private void Start()
        {
            playerTransform = JumpingLevel._currentLevel.player.transform;
            if (isLeftMirror)
            {
                teleportDirection = -1;
                transform.position -= new Vector3(JumpingPlayer.PlayerWidth/2, 0, 0);
            }
            else
            {
                teleportDirection = 1;
                transform.position += new Vector3(JumpingPlayer.PlayerWidth / 2, 0, 0);
            }
        }

        void Awake()
        {
            // Only the first of the two to wake fills in the other's link, so setting pair on one
            // mirror is enough.
            if (pair != null && pair.pair == null)
            {
                pair.pair = this;
            }
        }

        public void Update()
        {
            bool teleported = false;
            if (isLeftMirror)
            {
                if (playerTransform.position.x < transform.position.x)
                {
                    teleported = true;
                }
            }
            else
            {
                if(playerTransform.position.x > transform.position.x)
                {
                    teleported = true;
                }
            }

            if (teleported)
            {
                Vector3 change = new Vector3(playerTransform.position.x - transform.position.x, playerTransform.position.y - transform.position.y, playerTransform.position.z);
                // The extra offset lands the player inside the pair so it does not wrap straight
                // back: with the left mirror at -5, the right at 5, the player at -5.2 and offset
                // 0.1, the new x is 4.7.
                change.x += baseTeleportOffSet * teleportDirection;
                Vector3 newPosition = pair.transform.position + change;
                newPosition.z = playerTransform.position.z;
                playerTransform.position = newPosition;                        
            }
        }

        private void OnDrawGizmosSelected()
        {
            Color color = Color.red;
            Gizmos.color = color;
        }
        public void UpdateWalls()
        {

            for (int i = -1; i < 2; i += 2)
            {
                // Casts down and then up, and moves the first Obstacle hit so its near edge sits
                // desiredSize from the mirror; with desiredSize 2 and a wall 1 tall, its centre
                // goes 2.5 away.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up * i, 100, LayerMask.GetMask("Obstacle"));
                if (hit)
                {
                    Bounds bounds = hit.collider.bounds;
                    Transform t = hit.collider.transform;
                    t.position = new Vector3(t.position.x, transform.position.y + (desiredSize + bounds.size.y / 2) * i, t.position.z);
                }
            }
        }

    }
}
