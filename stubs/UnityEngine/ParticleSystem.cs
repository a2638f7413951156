// Stand-in for the game engine's ParticleSystem: nothing is drawn, but the particles are counted.
// Emit adds particles that live startLifetime seconds of scaled time; Play and Stop switch
// isPlaying (a playing system goes on until stopped, as a looping one does in the engine).
// There is no emission over time: particles come only from Emit.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component, IEngineTick
    {
        private bool playing;
        private bool emission = true;
        private float lifetime = 5f;
        // Seconds left to each live particle.
        private List<float> particles = new List<float>();

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool enableEmission
        {
            get { return emission; }
            set { emission = value; }
        }

        /// <summary>The lifetime, in seconds, that each new particle gets.</summary>
        public float startLifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        /// <summary>The number of particles alive now.</summary>
        public int particleCount
        {
            get { return particles.Count; }
        }

        public void Play()
        {
            playing = true;
        }

        /// <summary>Stops the system; the particles already out live out their lifetime.</summary>
        public void Stop()
        {
            playing = false;
        }

        /// <summary>Emits count particles at once, whether or not the system is playing.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                particles.Add(lifetime);
            }
        }

        void IEngineTick.EngineTick(float deltaTime)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                particles[i] -= deltaTime;
                if (particles[i] <= 0f)
                {
                    particles.RemoveAt(i);
                }
            }
        }

        internal override void EngineOnAdded()
        {
            // A copy made by Instantiate starts with no particles of its own, as in the engine.
            particles = new List<float>();
        }
    }
}
