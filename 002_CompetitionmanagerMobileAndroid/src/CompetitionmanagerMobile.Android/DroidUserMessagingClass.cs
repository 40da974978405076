/*
 * Reads and resets the Google user-messaging consent state for the activity kept in the static
 * field, and forwards consent requests to that activity.
 */
using Android.Gms.Ads;
using Xamarin.Google.UserMesssagingPlatform;

namespace CompetitionmanagerMobile.Droid
{
    public class DroidUserMessagingClass: UserMessagingClass
    {
        /// <summary>
        /// This must be assigned before any method here or in FirebaseAnalyticsService is called,
        /// because both read it.
        /// </summary>
        public static Droid.MainActivity activity;

        public DroidUserMessagingClass()
        {

        }

        public void StartRequest()
        {
            activity.StartRequest();
        }

        public void ResetRequest()
        {
            IConsentInformation Information = UserMessagingPlatform.GetConsentInformation(activity);
            Information.Reset();            
        }

        public bool Required()
        {
            IConsentInformation Information = UserMessagingPlatform.GetConsentInformation(activity);
            // Any status other than not-required yields true, including an unknown status.
            return Information.ConsentStatus != ConsentInformation.ConsentStatusNotRequired;
        }
    }
}
