// Stand-in for the Google Mobile Ads binding: records that the ads SDK was started.
using Android.Content;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static bool Initialized { get; private set; }

        public static void Initialize(Context context) => Initialized = true;
    }
}
