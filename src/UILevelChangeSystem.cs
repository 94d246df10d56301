using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

namespace TapBounce{
	/// <summary>
	/// Moves a curtain off the screen when a scene starts, and over it when the level changes, loading the target scene once it is covered.
	/// </summary>
	public class UILevelChangeSystem : MonoBehaviour{
		public RectTransform curtain;
		public Vector3 curtainOpenPosition;
		public Vector3 curtainClosedPosition;
		public ChangeCurve curtainLeaveCurve;
		public ChangeCurve curtainFallCurve;
		/// <summary>
		/// How far the camera scrolls up with the curtain in a goal transition.
		/// </summary>
		public float goalTransitionCameraScroll;
		public TextMeshProUGUI levelDigits;
		static ChangeCurve overrideCurtainFallCurve;
		static bool overrideGoalTransition;

		public void SceneStartSequence(Action sequenceDone)
		{
			curtain.anchoredPosition = curtainClosedPosition;
			StartCoroutine(StaticCoroutines.MoveToAnchoredPosition(curtain, curtainOpenPosition, curtainLeaveCurve.Lenght, curtainLeaveCurve.AnimationCurve, sequenceDone));
		}

		/// <summary>
		/// The next transition falls along this curve and takes this goal-transition flag instead of its own.
		/// </summary>
		public static void OverrideSceneChangeSettings(ChangeCurve curtainFallCurve, bool isGoalTransition)
		{
			overrideCurtainFallCurve = curtainFallCurve;
			overrideGoalTransition = isGoalTransition;
		}

		public void LevelTransition(SceneTransitionInformation information)
		{
			ChangeCurve fallCurve = curtainFallCurve;
			bool isGoalTransition = information.isGoalTransition;
			if(overrideCurtainFallCurve != null)
			{
				fallCurve = overrideCurtainFallCurve;
				isGoalTransition = overrideGoalTransition;
				overrideCurtainFallCurve = null;
			}
			levelDigits.enabled = information.showDigits;
			if(information.showDigits)
			{
				levelDigits.text = RuntimeData.ChangeLevelBuildDisplayNumbers(information.targetBuildIndex).ToString();
			}
			if(information.switchColorSchemeMidTransition)
			{
				StartCoroutine(StaticCoroutines.WaitBeforeDoingSomething(fallCurve.Lenght / 2, () => SwitchColorScheme(information.targetColorScheme)));
			}
			Action loadTarget = () => SceneManager.LoadScene(information.targetBuildIndex);
			if(isGoalTransition)
			{
				JumpGameCamera camera = JumpingLevel._currentLevel._camera;
				float cameraStart = camera.transform.position.y - camera.CameraOffSet.y;
				camera.StayOnPlaceBoundless();
				StartCoroutine(StaticCoroutines.LevelChangeCurtainScroll(curtain, curtainClosedPosition, cameraStart, cameraStart + goalTransitionCameraScroll, fallCurve.Lenght, fallCurve.AnimationCurve, loadTarget));
			}else{
				StartCoroutine(StaticCoroutines.MoveToAnchoredPosition(curtain, curtainClosedPosition, fallCurve.Lenght, fallCurve.AnimationCurve, loadTarget));
			}
		}

		void SwitchColorScheme(WorldColorSchemes world)
		{
			ColorScheme scheme = JumpingLevel._currentLevel.levelColorScheme;
			scheme.levelColorData = RuntimeData.GetColorScheme(world);
			scheme.RevertToColorData();
		}
	}
}
