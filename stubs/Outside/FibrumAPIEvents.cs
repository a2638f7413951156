// Stand-in for the Fibrum store SDK's event sender (Assets.FibrumAPI.Scripts.FibrumAPIEvents): it
// sends nothing; it logs each event with its values and records it for the host to read.
using UnityEngine;

namespace Assets.FibrumAPI.Scripts
{
    public class FibrumAPIEvents : EventRecorder<FibrumAPIEvents.EventType>
    {
        public enum EventType
        {
            LevelStart
        }

        private static FibrumAPIEvents instance;

        /// <summary>
        /// The SDK's object, made on first use (again after the engine was reset).
        /// </summary>
        public static FibrumAPIEvents Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = SdkObject.Create<FibrumAPIEvents>("FibrumAPIEvents");
                }
                return instance;
            }
        }

        public void SendCustomEvent(EventType type, string[] values, string label)
        {
            Record("FibrumAPI", type, values, label);
        }
    }
}
