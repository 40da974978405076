// Stand-in for the Firebase Analytics binding: logs each event in memory (the device shows them).
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        /// <summary>Every event logged, in order.</summary>
        public static List<string> Events { get; } = new List<string>();

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public void LogEvent(string name, Bundle parameters) => Events.Add(name);
    }
}
