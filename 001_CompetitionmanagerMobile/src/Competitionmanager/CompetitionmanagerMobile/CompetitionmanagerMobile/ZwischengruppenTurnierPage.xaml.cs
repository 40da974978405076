using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Xamarin.Essentials;
using CompetitionmanagerMobile.Resources;

namespace CompetitionmanagerMobile
{
    public partial class ZwischengruppenTurnierPage : ContentPage
    {
        ZwischengruppenTunier tunier;

        private void btDeleteGroup_Clicked(object sender, EventArgs e)
        {
            GoogleAnalytics.Current.SendEvent("Settings", "DeleteGroup");
            if (tunier.Gruppen.Count > 2)
            {
                UserDialogs.Instance.ShowLoading();
                Gruppe gr = (sender as IconButton).BindingContext as Gruppe;
                foreach (Gruppe g2 in tunier.Gruppen)
                {
                    g2.Selected = false;
                }
                tunier.Gruppen.Remove(gr);
                tunier.Gruppen[0].Selected = true;
                ChangelistViewSoource(tunier.Gruppen[0].Teams);
                foreach (Gruppe g in tunier.Gruppen.OrderBy(x => x.GruppenID))
                {
                    if (tunier.Gruppen.Where(x => x.GruppenID == g.GruppenID - 1).Count() == 0 && g.GruppenID > 1)
                    {
                        g.GruppenID--;
                    }
                }
                cbTeamsWeiter.Items.Clear();
                for (int i = 1; i < 6; i++)
                {
                    if (i * tunier.Gruppen.Count >= 6)
                    {
                        string s = i.ToString();
                        cbTeamsWeiter.Items.Add(i.ToString());
                        if (i == tunier.TeamsWeiterkommen)
                        {
                            cbTeamsWeiter.SelectedItem = s;
                        }
                    }
                }
                if (cbTeamsWeiter.SelectedItem == null)
                {
                    cbTeamsWeiter.SelectedIndex = 0;
                }
                int TeamsWeiterkommen = tunier.ZwischengruppenCount * tunier.ZwischengruppeTeamsWeiterkommen + tunier.ZwischengruppeTeamsWeiterkommenDazu;
                tbTeamsCount.Text = AppResources.TeamsCount + tunier.TeamsGesamt;
                tbTeamsKOCount.Text = AppResources.TeamsKOCount + TeamsWeiterkommen;
                tbTeamsHauptrundeCount.Text = AppResources.TeamsHauptrundeCount + tunier.TeamsWeiterkommen * tunier.Gruppen.Count;
                StoreHelper.TunierSpeichern(tunier);
                UserDialogs.Instance.HideLoading();
            }

        }

        private async void btGruppeHinzu_Clicked(object sender, EventArgs e)
        {
            if (tunier.Gruppen.Count < 16)
            {
                GoogleAnalytics.Current.SendEvent("Settings", "AddGroup");
                UserDialogs.Instance.ShowLoading();
                Gruppe gruppe1 = new Gruppe();
                gruppe1.GruppenID = tunier.Gruppen.Count + 1;
                tunier.Gruppen.Add(gruppe1);
                Reload_Weiterkommen();
                int TeamsWeiterkommen = tunier.ZwischengruppenCount * tunier.ZwischengruppeTeamsWeiterkommen + tunier.ZwischengruppeTeamsWeiterkommenDazu;
                tbTeamsCount.Text = AppResources.TeamsCount + tunier.TeamsGesamt;
                tbTeamsKOCount.Text = AppResources.TeamsKOCount + TeamsWeiterkommen;
                tbTeamsHauptrundeCount.Text = AppResources.TeamsHauptrundeCount + tunier.TeamsWeiterkommen * tunier.Gruppen.Count;
                cbTeamsWeiter.Items.Clear();
                for (int i = 1; i < 6; i++)
                {
                    if (i * tunier.Gruppen.Count >= 6)
                    {
                        string s = i.ToString();
                        cbTeamsWeiter.Items.Add(i.ToString());
                        if (i == tunier.TeamsWeiterkommen)
                        {
                            cbTeamsWeiter.SelectedItem = s;
                        }
                    }
                }
                if (cbTeamsWeiter.SelectedItem == null)
                {
                    cbTeamsWeiter.SelectedIndex = 0;
                }

                foreach (Gruppe g in tunier.Gruppen)
                {
                    g.Selected = false;
                }
                gruppe1.Selected = true;
                ChangelistViewSoource(gruppe1.Teams);
                StoreHelper.TunierSpeichern(tunier);
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertMaxGroups);
            }
        }

        private async void ChangelistViewSoource(ObservableCollection<Team> NewSource)
        {
            for (double d = 1; d > 0; d -= 0.1)
            {
                LVTeams.Opacity = d;
                await Task.Delay(5);
            }
            LVTeams.ItemsSource = NewSource;
            for (double d = 0; d <= 1; d += 0.1)
            {
                LVTeams.Opacity = d;
                await Task.Delay(5);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            foreach (Gruppe g in tunier.Gruppen.Where(x => (object)x != (object)((sender as Label).BindingContext as Gruppe)))
            {
                g.Selected = false;
            }
            ((sender as Label).BindingContext as Gruppe).Selected = true;
            ChangelistViewSoource(((sender as Label).BindingContext as Gruppe).Teams);
        }

        private void Switch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            GoogleAnalytics.Current.SendEvent("Settings", "SwitchedGamesinRound");

            tunier.AlleGegenAlleHG = switchSpieleHauptrunde.IsToggled;
            StoreHelper.TunierSpeichern(tunier);
            if (tunier.AlleGegenAlleHG)
            {
                switchallegegenalle.Opacity = 1;
                switchnurandere.Opacity = 0;
            }
            else
            {
                switchallegegenalle.Opacity = 0;
                switchnurandere.Opacity = 1;
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            cbHinRück.IsChecked = !cbHinRück.IsChecked;
        }

        private void TBIRandom_Clicked(object sender, EventArgs e)
        {
            GoogleAnalytics.Current.SendEvent("OwnAds", "TeamCreatorShowed");
            if (Device.RuntimePlatform == "iOS")
            {
                if (AppResources.Turniere == "Turniere")
                {
                    Browser.OpenAsync("https://apps.apple.com/en-uk/app/random-team-creator/id1612843017");
                }
                else
                {
                    Browser.OpenAsync("https://apps.apple.com/de/app/zufall-team-creator/id1612843017");
                }
            }
            else
            {
                Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.jalveto.TeamCreator");
            }
        }
    }
}
