/*
 * Resolves the platform's IForeceOrientation implementation through the Xamarin.Forms
 * DependencyService on first access, then caches it for later reads.
 */
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Global forceOrientation Class
    /// </summary>
    public static class ForeceOrientation
    {
        private static IForeceOrientation _instance;
        /// <summary>
        /// ForeceOrientation Instance
        /// </summary>
        public static IForeceOrientation Instance
        {
            get
            {
                // A null lookup result is not cached, so the lookup runs again on the next access.
                if (_instance == null)
                {
                    _instance = DependencyService.Get<IForeceOrientation>();
                }
                return _instance;
            }
        }
    }
}
