// Stand-in for the Plugin.Messaging package: CrossMessaging.Current.PhoneDialer "dials" by recording
// each call's number in the public list CrossMessaging.PhoneCalls (no phone here).
using System;
using System.Collections.Generic;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        static readonly List<string> phoneCalls = new List<string>();

        public static MessagingImplementation Current { get; } = new MessagingImplementation();

        /// <summary>A copy of the numbers dialled so far, oldest first.</summary>
        public static List<string> PhoneCalls { get { lock (phoneCalls) return new List<string>(phoneCalls); } }

        internal static void Record(string number) { lock (phoneCalls) phoneCalls.Add(number); }
    }

    public class MessagingImplementation
    {
        public PhoneCallTask PhoneDialer { get; } = new PhoneCallTask();
    }

    public class PhoneCallTask
    {
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number, string name = null)
        {
            if (string.IsNullOrWhiteSpace(number)) throw new ArgumentNullException(nameof(number));
            CrossMessaging.Record(number);
        }
    }
}
