// Stand-in helper for the analytics and store SDKs' event senders (no library of its own): it sends
// nothing; it logs each event with its values and records it for the host to read.
using System.Collections.Generic;
using UnityEngine;

public class EventRecorder<TEventType> : MonoBehaviour
{
    /// <summary>
    /// One event as it was sent: its type, its values and its label.
    /// </summary>
    public class SentEvent
    {
        public TEventType Type;
        public string[] Values;
        public string Label;
    }

    private readonly List<SentEvent> events = new List<SentEvent>();

    /// <summary>
    /// The events sent so far, oldest first.
    /// </summary>
    public IReadOnlyList<SentEvent> Events => events;

    protected void Record(string sdk, TEventType type, string[] values, string label)
    {
        string[] copy = values == null ? new string[0] : (string[])values.Clone();
        events.Add(new SentEvent { Type = type, Values = copy, Label = label });
        Debug.Log(sdk + " event " + type + ": " + string.Join(", ", copy)
            + (string.IsNullOrEmpty(label) ? "" : " (" + label + ")"));
    }
}
