/*
 * Demonstrates swiping by opening the swipe view's right items, then closing them two seconds
 * later, repeating every four seconds until finished is set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupInfoSwipeTournament : PopupInfo
    {
        public PopupInfoSwipeTournament() : base(CompetitionmanagerMobile.Resources.AppResources.UserInfoSwipeTournaments, "InfoSwipeTounrnaments")
        {
            // One-shot timer: the layout and SV are built half a second after construction, then
            // animated once.
            Device.StartTimer(new TimeSpan(0, 0, 0, 0, 500), () => {
                InitializeComponent();

                AnimateSwipeView();

                return false;
            });

            // First fires after the half-second setup, so SV already exists.
            Device.StartTimer(new TimeSpan(0, 0, 4), () => {
                if (!finished)
                {
                    AnimateSwipeView();
                    return true;
                }
                return false;
            });
        }

        public async void AnimateSwipeView()
        {
            SV.Open(OpenSwipeItem.RightItems);
            // async void returns to the timer at once, so callers never wait for this close.
            await System.Threading.Tasks.Task.Delay(2000);
            SV.Close();
        }
    }
}
