// Stand-in for the game engine's AudioClip: a sound's sample count and rate, which give its length.
// No samples are kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private int samples;
        private int clipChannels;
        private int clipFrequency;

        private AudioClip()
        {
        }

        /// <summary>The clip's length in seconds: its samples over its frequency.</summary>
        public float length
        {
            get { return clipFrequency > 0 ? samples / (float)clipFrequency : 0f; }
        }

        /// <summary>
        /// Makes a silent clip of lengthSamples samples per channel at frequency samples a second.
        /// As in the engine, a count or frequency below 1 is an error and gives no clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                Debug.LogError("AudioClip.Create: lengthSamples, channels and frequency must be greater than zero.");
                return null;
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.clipChannels = channels;
            clip.clipFrequency = frequency;
            return clip;
        }
    }
}
