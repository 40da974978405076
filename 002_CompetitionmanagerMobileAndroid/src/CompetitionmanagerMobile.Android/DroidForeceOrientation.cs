/*
 * Sets the requested orientation of the activity that Xamarin.Forms holds as its context; each
 * call replaces the previous request, so a lock holds until another method here runs.
 */
using Android.Content.PM;
using Xamarin.Forms;

namespace CompetitionmanagerMobile.Droid
{
    public class DroidForeceOrientation : IForeceOrientation
    {
        public void ForceLandscape()
        {
            // The cast throws if Forms.Context is not an Activity.
            Android.App.Activity activity = (Android.App.Activity)Xamarin.Forms.Forms.Context;
            activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            Android.App.Activity activity = (Android.App.Activity)Xamarin.Forms.Forms.Context;
            activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
        }

        public void SetOrientionFree()
        {
            Android.App.Activity activity = (Android.App.Activity)Xamarin.Forms.Forms.Context;
            // FullSensor allows all four rotations, which releases an earlier landscape or
            // portrait lock.
            activity.RequestedOrientation = ScreenOrientation.FullSensor;
        }
    }
}
