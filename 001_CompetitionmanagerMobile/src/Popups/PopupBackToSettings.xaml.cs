/*
 * Shows the back-to-settings info popup and makes its settings button blink while the popup is
 * open. The XAML is built half a second after construction. From the two-second mark, a repeating
 * timer switches the button between a full and a dimmed look, and it stops once the popup leaves
 * the stack.
 */
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupBackToSettings : PopupInfo
    {
        public PopupBackToSettings() : base(AppResources.UserInfoBacktoSettings, "InfoBackToSettings")
        {
            // workaround to fast button responding
            Device.StartTimer(new TimeSpan(0, 0, 0, 0, 500), () => {
                // The timer returns false, so this runs only once. It runs at 0.5 s, before the
                // first AnimateButton tick at 2 s, so TBISettings exists by then.
                InitializeComponent();
                return false;
            });

            Device.StartTimer(new TimeSpan(0, 0, 2), AnimateButton);
        }

        private bool AnimateButton()
        {
            // Returning false here ends the repeating timer after the popup is closed.
            if (!PopupNavigation.Instance.PopupStack.Contains(this))
                return false;

            if (Device.RuntimePlatform == "iOS")
                TBISettings.Opacity = 1;
            else
                TBISettings.BackgroundColor = Color.Transparent;

            // One second after each two-second tick the button is dimmed again, so it spends one
            // second full and one second dimmed.
            Device.StartTimer(new TimeSpan(0, 0, 1), () => {

                if (Device.RuntimePlatform == "iOS")
                    TBISettings.Opacity = 0.5;
                else
                    TBISettings.BackgroundColor = Color.FromRgba(0.5, 0.5, 0.5, 0.5);
                return false;
            });

            return true; // True = Repeat again, False = Stop the timer
        }

    }
}
