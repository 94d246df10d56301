/*
 * Setup for an orbit level. Awake sets CurrentLevel and initializes the camera. Unity runs every
 * Awake in the scene before any Start, so by then Start can spawn the player and place it in orbit
 * around startPlanet at startDegree.
 */
using UnityEngine;

namespace TapBounce{
public class Level : MonoBehaviour {
	public GameObject playerPrefab;
	public OrbitGameCamera levelCamera;
	public OrbitingPlanet startPlanet;
	public float startDegree;
	public static Level CurrentLevel;
	// Use this for initialization
	void Awake () {
		CurrentLevel =this;
		levelCamera.Initialize();
	}
	void Start()
	{
		GameObject playerObject = Instantiate(playerPrefab);
		playerObject.GetComponent<Player>().TeleportToOrbit(startPlanet,startDegree);
	}
}

}
