/*
 * Base for objects that answer whether the player currently overlaps them; each subclass decides
 * how.
 */
using UnityEngine;

public abstract class OverlappingObject : MonoBehaviour {

	public abstract bool PlayerOverLapsWithThis();
}
