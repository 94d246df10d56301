using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// The tap input: a press this frame, and whether it landed on the left half of the screen.
	/// </summary>
	public static class MobileInput{
		public static bool InputGot
		{
			get { return Input.GetMouseButtonDown(0); }
		}

		public static bool isInputLeft
		{
			get { return Input.mousePosition.x < Screen.width / 2f; }
		}
	}
}
