// Stand-in for the engine's Animator: plays one named clip at a time, firing its events by name, then falls back to "Idle".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events;

        public AnimationClip(string name, float length, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.events = events ?? new AnimationEvent[0];
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips;
        // The float parameter that multiplies the clips' playback speed, as a state's speed multiplier does; none plays them at 1.
        public string speedParameter;
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips ?? new AnimationClip[0]; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour, IFrameTicker
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] AnimationClip clip;
        [NonSerialized] float clipTime;
        [NonSerialized] bool fresh;
        [NonSerialized] int plays;

        /// <summary>
        /// An unknown name is added silently here, whereas Unity logs a warning that the parameter
        /// does not exist.
        /// </summary>
        public void SetFloat(string name, float value) { floats[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = clip == null ? "Idle" : clip.name };
        }

        // As in the engine, playing the state that is already running does not restart it.
        public void Play(string stateName)
        {
            if (clip != null && clip.name == stateName) return;
            AnimationClip found = null;
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == stateName) { found = c; break; }
            if (found == null) { Debug.LogWarning("Animator.Play: state '" + stateName + "' could not be found"); return; }
            clip = found;
            clipTime = 0;
            fresh = true;
            plays++;
        }

        void IFrameTicker.EngineTick()
        {
            if (clip == null) return;
            AnimationClip playing = clip;
            int play = plays;
            string speedParameter = runtimeAnimatorController != null ? runtimeAnimatorController.speedParameter : null;
            float speed = speedParameter != null && floats.TryGetValue(speedParameter, out float value) ? value : 1;
            float from = clipTime, to = clipTime + Time.deltaTime * speed;
            bool inclusive = fresh;
            clipTime = to;
            fresh = false;
            var due = new List<AnimationEvent>();
            foreach (AnimationEvent e in playing.events)
                if (e != null && (e.time > from || (inclusive && e.time >= from)) && e.time <= to) due.Add(e);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (AnimationEvent e in due)
            {
                EngineLoop.SendToObject(gameObject, e.functionName, null, true);
                if (plays != play || destroyed) return;
            }
            // A clip always ends after its length here, whereas Unity restarts a clip whose loop
            // setting is on.
            if (clipTime >= playing.length) clip = null;
        }
    }
}
