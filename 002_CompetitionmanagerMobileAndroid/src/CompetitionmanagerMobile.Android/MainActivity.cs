/*
 * Starts the Android app. On create it initializes Xamarin.Forms and registers the Android
 * implementations of the orientation, analytics and consent interfaces with DependencyService
 * before the Forms App is built, so lookups such as GoogleAnalytics.Current find them. It then
 * starts the consent request and loads the App. The consent flow calls MobileAds.Initialize on
 * each of its paths.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Google.UserMesssagingPlatform;

namespace CompetitionmanagerMobile.Droid
{
    /// <summary>
    /// Listing these changes tells Android not to recreate the activity on rotation or resizing, so
    /// OnCreate and the consent request do not run again when the orientation is forced.
    /// </summary>
    [Activity(Label = "Competition Manager", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Forms.Init(this, savedInstanceState);
            DependencyService.Register<IForeceOrientation, DroidForeceOrientation>();
            DependencyService.Register<IFirebaseAnalyticsService, FirebaseAnalyticsService>();
            DependencyService.Register<UserMessagingClass, DroidUserMessagingClass>();
            DroidUserMessagingClass.activity = this;

            StartRequest();
            LoadApplication(new App());
        }

        /// <summary>
        /// Asks for the user's consent where it is required, then starts the ads.
        /// </summary>
        public void StartRequest()
        {
            ConsentRequestParameters parameters = new ConsentRequestParameters.Builder().SetTagForUnderAgeOfConsent(false).Build();
            IConsentInformation information = UserMessagingPlatform.GetConsentInformation(this);
            information.RequestConsentInfoUpdate(this, parameters, () =>
            {
                // Without an available form or a required status, ads start at once; otherwise
                // they start after the form is dismissed or fails to load.
                if (information.IsConsentFormAvailable && information.ConsentStatus == ConsentInformation.ConsentStatusRequired)
                {
                    UserMessagingPlatform.LoadConsentForm(this, form => form.Show(this, error => MobileAds.Initialize(this)), error => MobileAds.Initialize(this));
                }
                else
                {
                    MobileAds.Initialize(this);
                }
            }, error => MobileAds.Initialize(this));
        }
    }
}
