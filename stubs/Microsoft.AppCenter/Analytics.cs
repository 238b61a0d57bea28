// Stand-in for the Microsoft.AppCenter.Analytics package: the service type handed to
// AppCenter.Start, and TrackEvent, which records each event in a public list.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class TrackedEvent
    {
        public string Name { get; set; }
        public IDictionary<string, string> Properties { get; set; }
    }

    public static class Analytics
    {
        static readonly List<TrackedEvent> events = new List<TrackedEvent>();

        /// <summary>A copy of the events tracked so far, oldest first.</summary>
        public static List<TrackedEvent> Events { get { lock (events) return new List<TrackedEvent>(events); } }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (events) events.Add(new TrackedEvent { Name = name, Properties = properties });
        }
    }
}
