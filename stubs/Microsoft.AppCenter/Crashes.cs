// Stand-in for the Microsoft.AppCenter.Crashes package: TrackError records each error in a public
// list (Crashes.Errors) and writes it to Console.Error, so a failure the app swallows stays visible.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class TrackedError
    {
        public Exception Exception { get; set; }
        public IDictionary<string, string> Properties { get; set; }
        public DateTime Time { get; set; }
    }

    public static class Crashes
    {
        static readonly List<TrackedError> errors = new List<TrackedError>();

        /// <summary>A copy of the errors tracked so far, oldest first.</summary>
        public static List<TrackedError> Errors { get { lock (errors) return new List<TrackedError>(errors); } }

        public static void ClearErrors() { lock (errors) errors.Clear(); }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (exception == null) return;
            lock (errors)
                errors.Add(new TrackedError { Exception = exception, Properties = properties, Time = DateTime.Now });
            Console.Error.WriteLine("[Crashes.TrackError] " + exception);
        }
    }
}
