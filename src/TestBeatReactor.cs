/*
 * Toggles its SpriteRenderer on each BackGroundMusic beat. It unsubscribes on destroy so the
 * static event drops the destroyed object.
 */
using UnityEngine;

namespace TapBounce{
	public class TestBeatReactor : MonoBehaviour {
		SpriteRenderer spriteRenderer;
		// Use this for initialization
		void Start () {
			spriteRenderer = GetComponent<SpriteRenderer>();
			BackGroundMusic.BeatEvent+= ReactToBeat;
		}
		void OnDestroy()
		{
			BackGroundMusic.BeatEvent-= ReactToBeat;
		}
		public void ReactToBeat()
		{
			spriteRenderer.enabled = !spriteRenderer.enabled;
		}
		
	}
}
