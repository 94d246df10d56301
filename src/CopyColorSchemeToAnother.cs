/*
 * At start, each configured pair copies the background, foreground and danger values from
 * newColors into target; a pair with either side unset is skipped.
 */
using UnityEngine;

namespace TapBounce{
public class CopyColorSchemeToAnother : MonoBehaviour
{
    public LeveLColorDataPair[] pairs;

    private void Start()
    {
        foreach(LeveLColorDataPair pair in pairs)
        {
            pair.Copy();
        }
    }
}

[System.Serializable]
public class LeveLColorDataPair{

    public LevelColorData target;
    public LevelColorData newColors;

    public void Copy()
    {
        if(target != null && newColors != null)
        {
            target.backGround = newColors.backGround;
            target.foreGround = newColors.foreGround;
            target.danger = newColors.danger;
        }
    }
}
}
