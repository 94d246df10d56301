/*
 * Fires activated when the player's y comes within activationRange of this object's y, and
 * deactivated once it leaves deactivationRange; horizontal distance is ignored. Start sets
 * isActive from the player's starting position without invoking activated. As a result, if the
 * player starts inside the range, nothing fires until they leave and come back. A
 * deactivationRange larger than activationRange means the player must travel further out to
 * deactivate than to activate.
 */
using UnityEngine;
using UnityEngine.Events;
namespace TapBounce {
    /// <summary>
    /// Invokes an event when the player comes within range, and another when the player leaves the deactivation range.
    /// </summary>

    public class PlayerProximityEvent : MonoBehaviour {
    	
    	public UnityEvent activated;

    	public UnityEvent deactivated;

    	public float activationRange;
    	public float deactivationRange;

    	Transform target;

    	public bool isActive;

    	// Use this for initialization
    	void Start () {

    		target = JumpingLevel._currentLevel.player.transform;

    		//check in case already activated

    		if (target.position.y < (activationRange + transform.position.y)) {
    			// Comparisons are strict, so a player exactly on the boundary counts as outside.
    			if (target.position.y > (-activationRange + transform.position.y)) {
    				isActive = true;
    			} else {
    				isActive = false;
    			}
    		} else {
    			isActive = false;
    		}
    	}
    	
    	// Update is called once per frame
    	void Update () {

    		if (!isActive) {
    			if (target.position.y < (activationRange + transform.position.y)) {
    				if (target.position.y > (-activationRange + transform.position.y)) {
    					activated.Invoke();
    					isActive = true;
    				}
    			}
    		} else {
    			// With activation 5 and deactivation 8, activation happens at 4.9 above, and
    			// deactivation only beyond 8 above or below.
    			if (target.position.y > (deactivationRange + transform.position.y) ||
    				target.position.y < (-deactivationRange + transform.position.y)) {
    				deactivated.Invoke();
    				isActive = false;
    			}
    		}
    	}

    	/// <summary>
    	/// Red lines mark plus and minus activationRange and black lines the deactivation range,
    	/// each 10 units wide.
    	/// </summary>
    	void OnDrawGizmosSelected () {

    		//StartActivation

    		Color drawColor = Color.red;

    		Gizmos.color = drawColor;

    		Vector3 startVector;

    		startVector = new Vector3(0, activationRange) + transform.position;
    		Gizmos.DrawLine(startVector + Vector3.left * 5, startVector + Vector3.right * 5);

    		startVector = new Vector3(0, -activationRange) + transform.position;
    		Gizmos.DrawLine(startVector + Vector3.left * 5, startVector + Vector3.right * 5);

    		Gizmos.color = Color.black;

    		startVector = new Vector3(0, deactivationRange) + transform.position;
    		Gizmos.DrawLine(startVector + Vector3.left * 5, startVector + Vector3.right * 5);
   		
    		startVector = new Vector3(0, -deactivationRange) + transform.position;
    		Gizmos.DrawLine(startVector + Vector3.left * 5, startVector + Vector3.right * 5);
    	}
    }
}
