/*
 * Handles the settings controls of an intermediate-group tournament page. Most handlers write a
 * control's value into tunier, refresh the dependent pickers and count labels, and save through
 * StoreHelper. Neuberechnen refreshes the intermediate-group options through Reload_Weiterkommen,
 * then rebuilds the choice of how many teams advance per group. Group, criterion and selection
 * edits are passed on to einstellungen.
 */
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
            einstellungen.GruppeLöschen((sender as IconButton).BindingContext as Gruppe);
        }

        private void btGruppeHinzu_Clicked(object sender, EventArgs e)
        {
            einstellungen.GruppeHinzu();
        }

        /// <summary>
        /// Nach Änderungen an Gruppen und Teams: wer weiterkommt und die Zahlen.
        /// </summary>
        private void Neuberechnen()
        {
            Reload_Weiterkommen();
            cbTeamsWeiter.Items.Clear();
            // Only per-group counts from 1 to 5 whose total reaches at least 6 teams are offered.
            // For example, with 2 groups the picker offers 3, 4 and 5.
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
            // This runs when the stored count is no longer offered. Setting the index raises
            // SelectedIndexChanged, which stores the first offered count and saves it.
            if (cbTeamsWeiter.SelectedItem == null)
            {
                cbTeamsWeiter.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Bietet neu an, wie viele Hauptrundengruppen es gibt und wie viele daraus (und von den Nächstplatzierten) in die
        /// K.-o.-Runde kommen: nur so, dass die erste K.-o.-Runde aufgeht und keine Hauptrundengruppe zu klein ist. Dann die Zahlen.
        /// </summary>
        private void Reload_Weiterkommen()
        {
            // Main-round teams going on: for example, 3 advancing from each of 4 groups gives 12.
            int teams = tunier.TeamsWeiterkommen * tunier.Gruppen.Count;
            // Offers intermediate-group counts from 1 to half the teams, keeping those for which
            // TeamsWeiter returns options. With 12 teams the candidates are 1 to 6.
            tunier.ZwischengruppenCount = einstellungen.Auswahl(cbZwischengruppen, Enumerable.Range(1, teams / 2).Where(x => Gruppeneinstellungen.TeamsWeiter(x, teams / x).Count > 0).ToList(), tunier.ZwischengruppenCount);
            // Integer division gives the teams per intermediate group. For example, 12 teams in 5
            // groups gives 2.
            int höchstens = teams / tunier.ZwischengruppenCount;
            tunier.ZwischengruppeTeamsWeiterkommen = einstellungen.Auswahl(cbZwischengruppeWeiter, Gruppeneinstellungen.TeamsWeiter(tunier.ZwischengruppenCount, höchstens), tunier.ZwischengruppeTeamsWeiterkommen);
            tunier.ZwischengruppeTeamsWeiterkommenDazu = einstellungen.Auswahl(cbZwischengruppeWeiterDazu, Gruppeneinstellungen.TeamsDazu(tunier.ZwischengruppenCount, tunier.ZwischengruppeTeamsWeiterkommen, höchstens), tunier.ZwischengruppeTeamsWeiterkommenDazu);
            // Knockout teams are the direct qualifiers from every intermediate group plus the
            // extra ones. For example, 2 groups × 2 + 0 = 4.
            int TeamsWeiterkommen = tunier.ZwischengruppenCount * tunier.ZwischengruppeTeamsWeiterkommen + tunier.ZwischengruppeTeamsWeiterkommenDazu;
            tbTeamsCount.Text = AppResources.TeamsCount + tunier.TeamsGesamt;
            tbTeamsKOCount.Text = AppResources.TeamsKOCount + TeamsWeiterkommen;
            tbTeamsHauptrundeCount.Text = AppResources.TeamsHauptrundeCount + tunier.TeamsWeiterkommen * tunier.Gruppen.Count;
            this.lbTeamCount.Text = $"{tunier.TeamsGesamt} Teams";
        }

        private void cbTeamsWeiter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the picker's items in Neuberechnen clears the selection and raises this
            // event with no item, so nothing is parsed or saved then.
            if (cbTeamsWeiter.SelectedItem == null)
            {
                return;
            }
            tunier.TeamsWeiterkommen = Convert.ToInt32(cbTeamsWeiter.SelectedItem);
            Reload_Weiterkommen();
            StoreHelper.TunierSpeichern(tunier);
        }

        private void cbHauptrunde_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While einstellungen.Laden is set, picker changes are neither read into the
            // tournament nor saved.
            if (einstellungen.Laden)
            {
                return;
            }
            // All three pickers are read together, because Reload_Weiterkommen recomputes each
            // choice from the others.
            tunier.ZwischengruppenCount = Convert.ToInt32(cbZwischengruppen.SelectedItem);
            tunier.ZwischengruppeTeamsWeiterkommen = Convert.ToInt32(cbZwischengruppeWeiter.SelectedItem);
            tunier.ZwischengruppeTeamsWeiterkommenDazu = Convert.ToInt32(cbZwischengruppeWeiterDazu.SelectedItem);
            Reload_Weiterkommen();
            StoreHelper.TunierSpeichern(tunier);
        }

        private void cbHinRück_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            tunier.HinundRück = cbHinRück.IsChecked;
            StoreHelper.TunierSpeichern(tunier);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            einstellungen.GruppeWählen((sender as Label).BindingContext as Gruppe);
        }

        private void btUp_Clicked(object sender, EventArgs e)
        {
            // The label's AutomationId names the criterion; -1 moves it up one place and 1 moves
            // it down one place.
            einstellungen.KriteriumVerschieben((sender as Label).AutomationId, -1);
        }

        private void btDown_Clicked(object sender, EventArgs e)
        {
            einstellungen.KriteriumVerschieben((sender as Label).AutomationId, 1);
        }

        private void Switch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            GoogleAnalytics.Current.SendEvent("Settings", "SwitchedGamesinRound");

            tunier.AlleGegenAlleHG = switchSpieleHauptrunde.IsToggled;
            StoreHelper.TunierSpeichern(tunier);
            // Two overlapping labels describe the mode, and only the one that matches the switch
            // is visible.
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
            // The tournament flag is not set here: changing IsChecked makes the checkbox raise
            // CheckedChanged.
            cbHinRück.IsChecked = !cbHinRück.IsChecked;
        }

        private void TBIRandom_Clicked(object sender, EventArgs e)
        {
            GoogleAnalytics.Current.SendEvent("OwnAds", "TeamCreatorShowed");
            if (Device.RuntimePlatform == "iOS")
            {
                // Uses the localized tournaments resource to pick the store listing: any text
                // other than the German word opens the English page.
                if (AppResources.Turniere != "Turniere")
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
