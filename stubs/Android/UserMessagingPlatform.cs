// Stand-in for Google's User Messaging Platform (consent): the consent form is recorded as shown and taken as answered.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Xamarin.Google.UserMesssagingPlatform
{
    public static class ConsentInformation
    {
        public const int ConsentStatusUnknown = 0;
        public const int ConsentStatusNotRequired = 1;
        public const int ConsentStatusRequired = 2;
        public const int ConsentStatusObtained = 3;
    }

    public interface IConsentInformation
    {
        int ConsentStatus { get; }
        bool IsConsentFormAvailable { get; }
        void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters, Action onSuccess, Action<string> onFailure);
        void Reset();
    }

    public interface IConsentForm
    {
        void Show(Activity activity, Action<string> onDismissed);
    }

    public sealed class ConsentRequestParameters
    {
        public bool TagForUnderAgeOfConsent { get; private set; }

        public sealed class Builder
        {
            readonly ConsentRequestParameters parameters = new ConsentRequestParameters();

            public Builder SetTagForUnderAgeOfConsent(bool value)
            {
                parameters.TagForUnderAgeOfConsent = value;
                return this;
            }

            public ConsentRequestParameters Build() => parameters;
        }
    }

    public static class UserMessagingPlatform
    {
        static readonly Information information = new Information();

        /// <summary>What was asked of the consent service, in order (the device shows it).</summary>
        public static List<string> Log { get; } = new List<string>();

        public static IConsentInformation GetConsentInformation(Context context) => information;

        public static void LoadConsentForm(Context context, Action<IConsentForm> onLoaded, Action<string> onFailure) => onLoaded(new Form());

        sealed class Information : IConsentInformation
        {
            public int ConsentStatus { get; set; } = ConsentInformation.ConsentStatusUnknown;

            /// <summary>
            /// Always true here; the real SDK reports whether a form is configured.
            /// </summary>
            public bool IsConsentFormAvailable => true;

            public void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters, Action onSuccess, Action<string> onFailure)
            {
                Log.Add("consent information requested");
                // Unlike the SDK, no server is asked and onSuccess runs at once; an unknown status
                // becomes required.
                if (ConsentStatus == ConsentInformation.ConsentStatusUnknown)
                {
                    ConsentStatus = ConsentInformation.ConsentStatusRequired;
                }
                onSuccess();
            }

            public void Reset()
            {
                Log.Add("consent reset");
                ConsentStatus = ConsentInformation.ConsentStatusUnknown;
            }
        }

        sealed class Form : IConsentForm
        {
            public void Show(Activity activity, Action<string> onDismissed)
            {
                // The real form waits for the user; here consent is set obtained and the form
                // dismissed at once.
                Log.Add("consent form shown");
                information.ConsentStatus = ConsentInformation.ConsentStatusObtained;
                onDismissed(null);
            }
        }
    }
}
