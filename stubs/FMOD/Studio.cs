// Stand-in for the FMOD Studio API handles (EventInstance, VCA, Bus): silent; state lives in shared records.
using System;
using FMODUnity;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE, ERR_INVALID_PARAM, ERR_EVENT_NOTFOUND }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    [Flags]
    public enum EVENT_CALLBACK_TYPE : uint
    {
        CREATED = 1u << 0, DESTROYED = 1u << 1, STARTING = 1u << 2, STARTED = 1u << 3, RESTARTED = 1u << 4,
        STOPPED = 1u << 5, TIMELINE_MARKER = 1u << 11, TIMELINE_BEAT = 1u << 12, ALL = 0xFFFFFFFFu
    }

    public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, IntPtr instance, IntPtr parameters);

    // A handle: copies share the record, and the default handle is invalid.
    public struct EventInstance
    {
        internal InstanceRecord r;
        internal EventInstance(InstanceRecord record) { r = record; }

        public bool isValid() { return r != null && !r.Destroyed; }

        RESULT Do(Action<InstanceRecord> change)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            change(r);
            return RESULT.OK;
        }

        public RESULT start() { return Do(x => x.Start()); }
        public RESULT stop(STOP_MODE mode) { return Do(x => x.Stop(mode)); }
        public RESULT release() { return Do(x => x.Release()); }
        public RESULT setPitch(float pitch) { return Do(x => x.Pitch = pitch); }
        public RESULT setVolume(float volume) { return Do(x => x.Volume = volume); }
        public RESULT setPaused(bool paused) { return Do(x => x.Paused = paused); }
        public RESULT getVolume(out float volume) { volume = isValid() ? r.Volume : 0f; return Do(x => { }); }
        public RESULT getPaused(out bool paused) { paused = isValid() && r.Paused; return Do(x => { }); }
        public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask = EVENT_CALLBACK_TYPE.ALL)
        {
            return Do(x => { x.Callback = callback; x.CallbackMask = callback == null ? 0 : callbackmask; });
        }
    }

    public struct VCA
    {
        internal MixerRecord r;
        internal VCA(MixerRecord record) { r = record; }
        public bool isValid() { return r != null; }
        /// <summary>
        /// The volume is stored but scales nothing, since no instance reads it. An FMOD VCA scales
        /// the events under it.
        /// </summary>
        public RESULT setVolume(float volume) { if (r == null) return RESULT.ERR_INVALID_HANDLE; r.Volume = volume; return RESULT.OK; }
        public RESULT getVolume(out float volume) { volume = r?.Volume ?? 0f; return r == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK; }
    }

    public struct Bus
    {
        internal MixerRecord r;
        internal Bus(MixerRecord record) { r = record; }
        public bool isValid() { return r != null; }
        public RESULT setVolume(float volume) { if (r == null) return RESULT.ERR_INVALID_HANDLE; r.Volume = volume; return RESULT.OK; }
        public RESULT getVolume(out float volume) { volume = r?.Volume ?? 0f; return r == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK; }
        /// <summary>
        /// Mute and pause only set flags that no event instance reads. In FMOD they silence or halt
        /// every event routed through the bus.
        /// </summary>
        public RESULT setMute(bool mute) { if (r == null) return RESULT.ERR_INVALID_HANDLE; r.Muted = mute; return RESULT.OK; }
        public RESULT setPaused(bool paused) { if (r == null) return RESULT.ERR_INVALID_HANDLE; r.Paused = paused; return RESULT.OK; }
        public RESULT getPaused(out bool paused) { paused = r != null && r.Paused; return r == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK; }
    }
}
