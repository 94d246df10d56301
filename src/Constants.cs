/*
 * Holds game-wide values: the level count, a menu build index, the FMOD VCA and bus paths used for
 * volume and mute, and a default smoothing time.
 */
using UnityEngine;

namespace TapBounce
{
    public class Constants : MonoBehaviour
    {
        /// <summary>
        /// These are static but not const, so they can change at runtime.
        /// </summary>
        public static int AmountOfLevelsInTheGame = 27;//default 27
        public static int MainMenuIndex = 49;

        // FMOD
        public const string SFXVCAPath = "vca:/SFX";
        public const string MusicVCAPath = "vca:/Music";
        public const string MasterBusPath = "bus:/Master";
        public const string GamePlayBusPath = "bus:/Master/SFX/GamePlay";

        public const float DefaultSmoothDampToPointTime = 0.3f;
    }
}
