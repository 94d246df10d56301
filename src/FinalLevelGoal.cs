/*
 * The goal of the last level: it sets the completion flag before the base goal sequence, then
 * swaps in its own curtain curve and moves on without level digits.
 */
using UnityEngine;

namespace TapBounce{
public class FinalLevelGoal : Goal {
	public ChangeCurve overrideMainMenuCurtainFallCurve;
	protected override void GoalChangeWaitDone()
	{
		UILevelChangeSystem.OverrideSceneChangeSettings(overrideMainMenuCurtainFallCurve,false);
		JumpingLevel._currentLevel.ChangeToNextLevel(false);
	}
	public override void PlayerReachedGoal()
	{
		RuntimeData.sessionSaveData.GameHasBeenCompleted = true;
		base.PlayerReachedGoal();
	}
}
}
