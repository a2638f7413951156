// Stand-in for the game engine's Gyroscope (Input.gyro): its attitude is what the host set
// (EngineHost.GyroAttitude).
namespace UnityEngine
{
    public class Gyroscope
    {
        internal Quaternion hostAttitude = Quaternion.identity;

        public bool enabled { get; set; }

        public Quaternion attitude
        {
            get { return hostAttitude; }
        }
    }
}
