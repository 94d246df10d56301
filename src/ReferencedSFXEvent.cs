/*
 * Serializable pair that links an FMOD event path to an SFXreference key. SplashScreen hands an
 * array of these to SoundStatics.
 */
using System;
using UnityEngine;

namespace TapBounce{
	[Serializable]
	public class ReferencedSFXEvent{
		[FMODUnity.EventRef]
		public string SFXFmodEvent;
		public SFXreference eventReference;
	}
}
