using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Analytics of the platform (Firebase on Android).
    /// </summary>
    public interface IFirebaseAnalyticsService
    {
        void SendView(string View);
        void SendEvent(string Kategorie, string Event);
        void SendEvent(string Kategorie, string Event, string Label, int Value);
    }

    /// <summary>
    /// The shared code's front to the platform's analytics.
    /// </summary>
    public static class GoogleAnalytics
    {
        public static IFirebaseAnalyticsService Current => DependencyService.Get<IFirebaseAnalyticsService>();
    }

    /// <summary>
    /// The platform's consent request (User Messaging Platform).
    /// </summary>
    public interface UserMessagingClass
    {
        void StartRequest();
        void ResetRequest();
        bool Required();
    }

    /// <summary>
    /// Forces the screen orientation on the platform.
    /// </summary>
    public interface IForeceOrientation
    {
        void ForceLandscape();
        void ForcePortrait();
        void SetOrientionFree();
    }
}
