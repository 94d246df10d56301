using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// A main-menu background; the menu shows the one whose Initialize returns true.
	/// </summary>
	public class MainMenuBackgroundEasing : MonoBehaviour{
		public virtual bool Initialize()
		{
			return true;
		}
	}
}
