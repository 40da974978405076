/*
 * Logs analytics events to Firebase through an instance taken from
 * DroidUserMessagingClass.activity, so that static field must be set before the first call.
 */
using Firebase.Analytics;
using Xamarin.Essentials;

namespace CompetitionmanagerMobile.Droid
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        public void SendView(string View)
        {
            FirebaseAnalytics instance = FirebaseAnalytics.GetInstance(DroidUserMessagingClass.activity.BaseContext);
            // The view name itself becomes the event name, and no parameters are sent.
            instance.LogEvent(View, null);
        }

        public void SendEvent(string Kategorie, string Event)
        {
            FirebaseAnalytics instance = FirebaseAnalytics.GetInstance(DroidUserMessagingClass.activity.BaseContext);
            instance.LogEvent(Event, null);
        }

        public void SendEvent(string Kategorie, string Event, string Label, int Value)
        {
            FirebaseAnalytics instance = FirebaseAnalytics.GetInstance(DroidUserMessagingClass.activity.BaseContext);
            // Value is appended to the event name, so Event "Start" with Value 3 is logged as
            // "Start_3".
            instance.LogEvent(Event+"_"+Value.ToString(), null);
        }
    }
}
