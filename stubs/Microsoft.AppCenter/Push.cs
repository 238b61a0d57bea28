// Stand-in for the Microsoft.AppCenter.Push package, as a plain push delivery: the app (or the
// platform head) subscribes to Push.PushNotificationReceived; Push.Deliver, called by a test or the
// start, raises it with a notification (title, message, custom data).
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Push
{
    public class PushNotificationReceivedEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public IDictionary<string, string> CustomData { get; set; }
    }

    public static class Push
    {
        public static event EventHandler<PushNotificationReceivedEventArgs> PushNotificationReceived;

        /// <summary>Delivers a notification to the subscribers; false when nobody listens.</summary>
        public static bool Deliver(string title, string message, IDictionary<string, string> customData = null)
        {
            var handler = PushNotificationReceived;
            if (handler == null) return false;
            handler(null, new PushNotificationReceivedEventArgs
            {
                Title = title,
                Message = message,
                CustomData = customData ?? new Dictionary<string, string>()
            });
            return true;
        }
    }
}
