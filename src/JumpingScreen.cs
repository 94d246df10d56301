/*
 * Screen section whose floor stays hidden until any 2D trigger contact. The contact shows the
 * floor and turns off GoalCollider, so later contacts only repeat the same settings.
 */
using UnityEngine;

namespace TapBounce{
public class JumpingScreen : MonoBehaviour {
	public Transform cameraTopLeftBound;
	public Transform cameraTopRightBound;
	public Collider2D GoalCollider;
	public GameObject FloorGameObject;
	// Use this for initialization
	void Start () {
		FloorGameObject.SetActive(false);
	}
	public void ChangeToThisLevel()
	{
		FloorGameObject.SetActive(true);
		GoalCollider.enabled = false;
	}
	void OnTriggerEnter2D(Collider2D collision)
	{
		ChangeToThisLevel();
	}
}
}
