// Stand-in for the Syranex analytics SDK's event sender (Assets.SyranexAPI.Scripts.SyranexAPIEvents):
// it sends nothing; it logs each event with its values and records it for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SyranexAPI.Scripts
{
    public class SyranexAPIEvents : MonoBehaviour
    {
        public enum EventType
        {
            LevelFinish
        }

        /// <summary>
        /// One event as it was sent: its type, its values and its label.
        /// </summary>
        public class SentEvent
        {
            public EventType Type;
            public string[] Values;
            public string Label;
        }

        private static SyranexAPIEvents instance;
        private readonly List<SentEvent> events = new List<SentEvent>();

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

        /// <summary>
        /// The events sent so far, oldest first.
        /// </summary>
        public IReadOnlyList<SentEvent> Events => events;

        public void SendCustomEvent(EventType type, string[] values, string label)
        {
            string[] copy = values == null ? new string[0] : (string[])values.Clone();
            events.Add(new SentEvent { Type = type, Values = copy, Label = label });
            Debug.Log("SyranexAPI event " + type + ": " + string.Join(", ", copy)
                + (string.IsNullOrEmpty(label) ? "" : " (" + label + ")"));
        }
    }
}
