// Stand-in for the Fibrum store SDK's event sender (Assets.FibrumAPI.Scripts.FibrumAPIEvents): it
// sends nothing; it logs each event with its values and records it for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FibrumAPI.Scripts
{
    public class FibrumAPIEvents : MonoBehaviour
    {
        public enum EventType
        {
            LevelStart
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

        private static FibrumAPIEvents instance;
        private readonly List<SentEvent> events = new List<SentEvent>();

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

        /// <summary>
        /// The events sent so far, oldest first.
        /// </summary>
        public IReadOnlyList<SentEvent> Events => events;

        public void SendCustomEvent(EventType type, string[] values, string label)
        {
            string[] copy = values == null ? new string[0] : (string[])values.Clone();
            events.Add(new SentEvent { Type = type, Values = copy, Label = label });
            Debug.Log("FibrumAPI event " + type + ": " + string.Join(", ", copy)
                + (string.IsNullOrEmpty(label) ? "" : " (" + label + ")"));
        }
    }
}
