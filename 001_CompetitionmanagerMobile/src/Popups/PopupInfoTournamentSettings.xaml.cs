/*
 * Shows tournament-settings help in a popup whose two tabs switch between a teams list and a
 * settings grid. The view is built after a 500 ms delay, and a second timer then flips tabs every
 * three seconds while finished is false, calling the selection handler itself to update visibility
 * and tab colours.
 */
namespace CompetitionmanagerMobile
{
    using CompetitionmanagerMobile.Resources;
    using System;
    using System.Linq;
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.DataGrid;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupInfoTournamentSettings : PopupInfo
    {
        


        public PopupInfoTournamentSettings() : base(AppResources.UserInfoTournamentSettings, "InfoTournamentSettings")
        {
            // Returning false makes this timer fire once, so the XAML controls only exist after
            // 500 ms.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                InitializeComponent();
                return false;
            });
            // Returning true repeats this tick every three seconds; the first tick comes after
            // InitializeComponent has run.
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {

                if (!finished)
                {
                    if (TVMain.SelectedIndex == 0)
                    {
                        TVMain.SelectedIndex = 1;
                        // The handler reads only TVMain, so null sender and arguments are fine
                        // here.
                        TabView_SelectionChanged(null, null);
                    }
                    else
                    {
                        TVMain.SelectedIndex = 0;
                        TabView_SelectionChanged(null, null);
                    }


                    return true;
                }
                return false;
            });
            
        }

        void TabView_SelectionChanged(System.Object sender, Xamarin.CommunityToolkit.UI.Views.TabSelectionChangedEventArgs e)
        {
            if (TVMain.SelectedIndex == 0)
            {
                LVTeams.IsVisible = true;
                GridSetting.IsVisible = false;
            }
            if (TVMain.SelectedIndex == 1)
            {
                LVTeams.IsVisible = false;
                GridSetting.IsVisible = true;
            }
            if (Application.Current.UserAppTheme == OSAppTheme.Dark)
            {
                TVMain.TabItems[TVMain.SelectedIndex].BackgroundColor = (Color)Application.Current.Resources["DarkBackground"];
                // The other tab is found by an AutomationId that differs from the selected index
                // text. For example, with index 1, the tab whose id is "0" gets the secondary
                // colour.
                TVMain.TabItems.SingleOrDefault(x => x.AutomationId != TVMain.SelectedIndex.ToString()).BackgroundColor = (Color)Application.Current.Resources["DarkSecondaryBackground"];
            }
            else
            {
                TVMain.TabItems[TVMain.SelectedIndex].BackgroundColor = (Color)Application.Current.Resources["LightBackground"];
                TVMain.TabItems.SingleOrDefault(x => x.AutomationId != TVMain.SelectedIndex.ToString()).BackgroundColor = (Color)Application.Current.Resources["LightSecondaryBackground"];
            }
        }

      
    }
}
