namespace TapBounce{
	/// <summary>
	/// What a level change goes to and how: the target scene and world, and whether to recolour mid-way, scroll the camera with the curtain and show the level number.
	/// </summary>
	public class SceneTransitionInformation{
		public int targetBuildIndex;
		public WorldColorSchemes targetColorScheme;
		public bool switchColorSchemeMidTransition;
		public bool isGoalTransition;
		public bool showDigits;

		public SceneTransitionInformation(int targetBuildIndex, WorldColorSchemes targetColorScheme, bool switchColorSchemeMidTransition, bool isGoalTransition, bool showDigits)
		{
			this.targetBuildIndex = targetBuildIndex;
			this.targetColorScheme = targetColorScheme;
			this.switchColorSchemeMidTransition = switchColorSchemeMidTransition;
			this.isGoalTransition = isGoalTransition;
			this.showDigits = showDigits;
		}
	}
}
