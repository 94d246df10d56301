using System;
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Keeps one music event playing and raises BeatEvent on each beat of its timeline.
	/// </summary>
	public static class BackGroundMusic{
		public static event Action BeatEvent;
		public static float LastBeatT;
		static string currentMusic;
		static FMOD.Studio.EventInstance musicInstance;
		// Kept in a field so the callback handed to FMOD is not collected.
		static readonly FMOD.Studio.EVENT_CALLBACK beatCallback = OnBeat;

		public static void SwitchToMusic(string music)
		{
			if(music == currentMusic)
			{
				return;
			}
			if(!string.IsNullOrEmpty(currentMusic))
			{
				musicInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
				musicInstance.release();
			}
			currentMusic = music;
			if(string.IsNullOrEmpty(music))
			{
				return;
			}
			musicInstance = FMODUnity.RuntimeManager.CreateInstance(music);
			musicInstance.setCallback(beatCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_BEAT);
			musicInstance.start();
		}

		static FMOD.RESULT OnBeat(FMOD.Studio.EVENT_CALLBACK_TYPE type, IntPtr instance, IntPtr parameters)
		{
			LastBeatT = Time.time;
			if(BeatEvent != null)
			{
				BeatEvent();
			}
			return FMOD.RESULT.OK;
		}
	}
}
