// Stand-in for the Syranex analytics SDK's event sender (Assets.SyranexAPI.Scripts.SyranexAPIEvents):
// it sends nothing; it logs each event with its values and records it for the host to read.
using UnityEngine;

namespace Assets.SyranexAPI.Scripts
{
    public class SyranexAPIEvents : EventRecorder<SyranexAPIEvents.EventType>
    {
        public enum EventType
        {
            LevelFinish
        }

        private static SyranexAPIEvents instance;

        /// <summary>
        /// The SDK's object, made on first use (again after the engine was reset).
        /// </summary>
        public static SyranexAPIEvents Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = SdkObject.Create<SyranexAPIEvents>("SyranexAPI");
                }
                return instance;
            }
        }

        public void SendCustomEvent(EventType type, string[] values, string label)
        {
            Record("SyranexAPI", type, values, label);
        }
    }
}
