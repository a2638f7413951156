// Stand-in for the game engine's AudioSource: plays a clip silently. It keeps its play position,
// which advances with real time times its pitch (the engine's sound does not follow Time.timeScale),
// and stops by itself once it is past the end of its clip. With no clip it plays until stopped.
namespace UnityEngine
{
    public class AudioSource : Behaviour, IEngineTick
    {
        private AudioClip sourceClip;
        private float sourcePitch = 1f;
        private float position;
        private bool playing;

        public AudioClip clip
        {
            get { return sourceClip; }
            set { sourceClip = value; }
        }

        public float pitch
        {
            get { return sourcePitch; }
            set { sourcePitch = value; }
        }

        /// <summary>The play position in seconds, kept within the clip.</summary>
        public float time
        {
            get { return position; }
            set
            {
                position = value < 0f ? 0f : value;
                if (sourceClip != null && position > sourceClip.length)
                {
                    position = sourceClip.length;
                }
            }
        }

        /// <summary>True from Play until Stop or the end of the clip, while the source is enabled and active.</summary>
        public bool isPlaying
        {
            get { return playing && IsActiveAndEnabled(); }
        }

        /// <summary>
        /// Plays from the current position (from the start once the clip has ended or been
        /// stopped). As in the engine, a disabled or inactive source does not play.
        /// </summary>
        public void Play()
        {
            if (!IsActiveAndEnabled())
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (sourceClip != null && position >= sourceClip.length)
            {
                position = 0f;
            }
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        void IEngineTick.EngineTick(float deltaTime)
        {
            if (!playing)
            {
                return;
            }
            // deltaTime is scaled time; the sound runs in real time.
            float realDelta = Time.timeScale > 0f ? deltaTime / Time.timeScale : 0f;
            position += realDelta * sourcePitch;
            if (position < 0f)
            {
                position = 0f;
            }
            if (sourceClip != null && position >= sourceClip.length)
            {
                Stop();
            }
        }

        private bool IsActiveAndEnabled()
        {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }
}
