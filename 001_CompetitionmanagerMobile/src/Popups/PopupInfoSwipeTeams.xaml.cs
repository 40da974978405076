/*
 * Plays a repeating swipe demonstration in an info popup: a one-shot half-second timer builds the
 * view and runs the first animation, then a four-second timer reruns it until finished is true.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    public partial class PopupInfoSwipeTeams : PopupInfo
    {
        public PopupInfoSwipeTeams() : base(CompetitionmanagerMobile.Resources.AppResources.UserInfoSwipeTeams, "InfoSwipeTeams")
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                InitializeComponent();
                AnimateSwipeView();
                return false;
            });
            // Its first tick comes after InitializeComponent has run; returning true keeps it
            // repeating.
            Device.StartTimer(TimeSpan.FromSeconds(4), () =>
            {
                if (finished is false)
                {
                    AnimateSwipeView();
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Not awaited by callers; each run opens, waits two seconds and closes, within the
        /// four-second interval.
        /// </summary>
        public async void AnimateSwipeView()
        {
            SV.Open(OpenSwipeItem.RightItems);
            await Task.Delay(2000);
            SV.Close();
        }
    }
}
