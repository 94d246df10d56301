/*
 * A background easing that always deactivates its object and returns true from Initialize only
 * when the saved game-completed flag equals enableOnGameHasBeenCompleted.
 */
using UnityEngine;
namespace TapBounce{
public class FlaggedBackgroundEasing : MainMenuBackgroundEasing
{
    public bool enableOnGameHasBeenCompleted;

    public override bool Initialize()
    {
        gameObject.SetActive(false);

        if(RuntimeData.sessionSaveData.GameHasBeenCompleted == enableOnGameHasBeenCompleted)
        {
            return true;
        }
        return false;
    }
}
}
