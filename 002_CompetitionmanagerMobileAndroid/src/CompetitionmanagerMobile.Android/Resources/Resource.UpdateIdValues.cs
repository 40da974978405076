/*
 * Runs the Android runtime's resource ID update once, before Resource is first used.
 */
#pragma warning disable 1591

namespace CompetitionmanagerMobile.Droid {
    
    
    public partial class Resource {
        
        static Resource() {
            Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
