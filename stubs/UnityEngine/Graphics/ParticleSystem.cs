// Stand-in for the engine's particle system: a plain list of particles emitted, aged and moved once a frame, drawn nowhere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    // Particles live in the system's local space (the engine's default): born at the origin, moving along local up.
    public sealed class ParticleSystem : Component, IFrameTicker
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime, startLifetime, startSize;
            public Color startColor;
            public uint randomSeed;
        }

        /// <summary>
        /// Only the constant mode exists, so Unity's curve and random-between-two modes have no
        /// counterpart here.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>
        /// Only a single colour is held, so Unity's gradient and random-between modes have no
        /// counterpart here.
        /// </summary>
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public int maxParticles { get { return s.maxCount; } set { s.maxCount = Math.Max(0, value); } }
            public MinMaxGradient startColor { get { return s.colour; } set { s.colour = value.color; } }
            public MinMaxCurve startLifetime { get { return s.lifetime; } set { s.lifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return s.speed; } set { s.speed = value.constant; } }
            public MinMaxCurve startSize { get { return s.size; } set { s.size = value.constant; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get { return s.emissionOn; } set { s.emissionOn = value; } }
            public MinMaxCurve rateOverTime { get { return s.rate; } set { s.rate = value.constant; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem s;
            internal ShapeModule(ParticleSystem s) { this.s = s; }
            /// <summary>
            /// The length is kept, but no particle's position or direction depends on it, whereas
            /// Unity uses it as the cone's length when emitting from its volume.
            /// </summary>
            public float length { get { return s.shapeLength; } set { s.shapeLength = value; } }
        }

        static readonly System.Random seeds = new System.Random(1);

        int maxCount = 1000;
        Color colour = Color.white;
        float lifetime = 5f, speed = 5f, size = 1f, rate = 10f, shapeLength = 5f;
        bool emissionOn = true, emitting, paused;
        float pendingEmission;
        List<Particle> particles = new List<Particle>();

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public Color startColor { get { return colour; } set { colour = value; } }
        public float emissionRate { get { return rate; } set { rate = value; } }

        public bool isPlaying { get { return !paused && (emitting || particles.Count > 0); } }
        public int particleCount { get { return particles.Count; } }

        void ForAll(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }

        public void Play(bool withChildren = true)
        {
            ForAll(withChildren, p =>
            {
                if (!p.emitting) p.pendingEmission = 0;
                p.emitting = true;
                p.paused = false;
            });
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            ForAll(withChildren, p =>
            {
                p.emitting = p.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.particles.Clear();
            });
        }

        public void Pause(bool withChildren = true) { ForAll(withChildren, p => p.paused = true); }

        // Fast-forwards by t seconds in frame-sized steps as if playing, then leaves the system paused.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            ForAll(withChildren, p =>
            {
                if (restart) { p.particles.Clear(); p.pendingEmission = 0; }
                p.emitting = true;
                p.paused = false;
                for (float left = t; left > 0; left -= EngineLoop.FrameStep) p.Step(Math.Min(left, EngineLoop.FrameStep));
                p.paused = true;
            });
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < maxCount; i++)
                particles.Add(new Particle
                {
                    position = Vector3.zero, velocity = Vector3.up * speed, remainingLifetime = lifetime, startLifetime = lifetime,
                    startSize = size, startColor = colour, randomSeed = (uint)seeds.Next()
                });
        }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (int i = 0; i < size && i < buffer.Length && i < maxCount; i++) particles.Add(buffer[i]);
        }

        void IFrameTicker.EngineTick() { Step(Time.deltaTime); }

        void Step(float dt)
        {
            if (paused) return;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 1e-5f) { particles.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                particles[i] = p;
            }
            if (!emitting || !emissionOn) return;
            pendingEmission += rate * dt;
            int n = (int)pendingEmission;
            pendingEmission -= n;
            Emit(n);
        }
    }
}
