// Stand-in for the FMOD for Unity runtime manager: plays nothing, records what the game asked for, sends beats.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        // No sound banks here to read a tempo from: every event's timeline beats at this fixed tempo.
        public const float BeatsPerMinute = 120f;

        static readonly Dictionary<string, MixerRecord> vcas = new Dictionary<string, MixerRecord>();
        static readonly Dictionary<string, MixerRecord> buses = new Dictionary<string, MixerRecord>();
        static readonly List<InstanceRecord> instances = new List<InstanceRecord>();

        // Host/test-readable record of what the game did.
        public static readonly List<string> OneShots = new List<string>();
        public static IReadOnlyList<InstanceRecord> Instances => instances;
        public static IReadOnlyDictionary<string, MixerRecord> VCAs => vcas;
        public static IReadOnlyDictionary<string, MixerRecord> Buses => buses;

        /// <summary>
        /// Only a null or empty path throws here, and the same holds for GetBus and CreateInstance.
        /// Any other path is accepted and creates a shared record. FMOD for Unity throws for a path
        /// that is not in the loaded banks.
        /// </summary>
        public static VCA GetVCA(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new VCANotFoundException(path);
            return new VCA(Mixer(vcas, path));
        }

        public static Bus GetBus(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new BusNotFoundException(path);
            return new Bus(Mixer(buses, path));
        }

        static MixerRecord Mixer(Dictionary<string, MixerRecord> table, string path)
        {
            if (!table.TryGetValue(path, out MixerRecord m)) table[path] = m = new MixerRecord { Path = path };
            return m;
        }

        public static EventInstance CreateInstance(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new EventNotFoundException(path);
            var record = new InstanceRecord { Path = path };
            instances.Add(record);
            return new EventInstance(record);
        }

        /// <summary>
        /// Nothing plays and the position is ignored; only the path is recorded. FMOD creates,
        /// positions, starts and releases an instance.
        /// </summary>
        public static void PlayOneShot(string path, Vector3 position = new Vector3())
        {
            if (string.IsNullOrEmpty(path)) throw new EventNotFoundException(path);
            OneShots.Add(path);
        }

        public static void Reset()
        {
            foreach (InstanceRecord r in instances) r.Destroyed = true;
            instances.Clear(); OneShots.Clear(); vcas.Clear(); buses.Clear();
        }

        // Called by the engine loop at the end of each frame: delivers start/stop callbacks and timeline beats.
        internal static void Update()
        {
            double interval = 60.0 / BeatsPerMinute;
            foreach (InstanceRecord r in instances.ToArray())
            {
                // Only STARTED, RESTARTED, STOPPED and TIMELINE_BEAT ever reach a callback. FMOD
                // also sends types such as CREATED, STARTING and DESTROYED.
                EVENT_CALLBACK_TYPE pending = r.pending;
                r.pending = 0;
                foreach (var type in new[] { EVENT_CALLBACK_TYPE.STARTED, EVENT_CALLBACK_TYPE.RESTARTED, EVENT_CALLBACK_TYPE.STOPPED })
                    if ((pending & type) != 0) r.Fire(type);
                if (!r.Playing || r.Paused) continue;
                double before = r.Position;
                r.Position += Time.unscaledDeltaTime * r.Pitch;
                long crossed = (long)Math.Floor(r.Position / interval + 1e-6) - (long)Math.Floor(before / interval + 1e-6);
                for (long i = 0; i < crossed && r.Playing && !r.Paused; i++)
                {
                    r.Beats++;
                    r.Fire(EVENT_CALLBACK_TYPE.TIMELINE_BEAT);
                }
            }
        }
    }

    // Shared state of one VCA or bus path.
    public class MixerRecord
    {
        public string Path { get; internal set; }
        public float Volume { get; internal set; } = 1f;
        public bool Muted { get; internal set; }
        public bool Paused { get; internal set; }
    }

    // Shared state of one event instance: every copy of its handle sees it.
    public class InstanceRecord
    {
        public string Path { get; internal set; }
        public bool Started { get; internal set; }      // started at least once
        public bool Stopped { get; internal set; }      // stopped since the last start
        public bool Released { get; internal set; }
        public bool Destroyed { get; internal set; }    // released and not playing: the handle is no longer valid
        public int StartCount { get; internal set; }
        public STOP_MODE? LastStopMode { get; internal set; }
        public float Pitch { get; internal set; } = 1f;
        public float Volume { get; internal set; } = 1f;
        public bool Paused { get; internal set; }
        public double Position { get; internal set; }   // timeline seconds since the last start
        public int Beats { get; internal set; }         // timeline beats crossed while playing
        public EVENT_CALLBACK Callback { get; internal set; }
        public EVENT_CALLBACK_TYPE CallbackMask { get; internal set; }
        public bool Playing => Started && !Stopped && !Destroyed;
        internal EVENT_CALLBACK_TYPE pending;

        internal void Start()
        {
            pending |= Playing ? EVENT_CALLBACK_TYPE.RESTARTED : EVENT_CALLBACK_TYPE.STARTED;
            Started = true; Stopped = false; StartCount++; Position = 0;
        }

        internal void Stop(STOP_MODE mode)
        {
            if (!Playing) return;
            // The mode is only recorded, so an ALLOWFADEOUT stop ends at once with no fade.
            Stopped = true; LastStopMode = mode;
            pending |= EVENT_CALLBACK_TYPE.STOPPED;
            if (Released) Destroyed = true;
        }

        internal void Release()
        {
            Released = true;
            if (!Playing) Destroyed = true;
        }

        internal void Fire(EVENT_CALLBACK_TYPE type)
        {
            if (Callback == null || (CallbackMask & type) == 0) return;
            // Instance and parameters arrive as IntPtr.Zero, so a TIMELINE_BEAT handler gets none
            // of the beat properties that FMOD passes.
            try { Callback(type, IntPtr.Zero, IntPtr.Zero); }
            catch (Exception e)
            {
                EngineLoop.Errors.Add(e);
                Console.Error.WriteLine("[fmod] callback " + type + " threw " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute { }

    public class EventNotFoundException : Exception { public EventNotFoundException(string path) : base("FMOD event not found: '" + path + "'") { } }
    public class VCANotFoundException : Exception { public VCANotFoundException(string path) : base("FMOD VCA not found: '" + path + "'") { } }
    public class BusNotFoundException : Exception { public BusNotFoundException(string path) : base("FMOD bus not found: '" + path + "'") { } }
}
