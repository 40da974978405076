/*
 * Shows the teams of a simple points tournament in the order Platzieren returns and edits them in
 * place. Adding, deleting, changing points and renaming each end in Speichern, which re-reads
 * Scoresheets so the list shows a freshly ranked list, then stores the tournament. Name edits pass
 * through one shared Namensprüfung instance, which sees both the text changes and the leaving of
 * every row's entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Der einfache Punktezähler: Teams mit ihren Punkten, nach Punkten geordnet.
    /// </summary>
    public partial class EinfacherPunktezählerPage : ContentPage
    {
        private readonly PunktzählerTunier tunier;
        private readonly Namensprüfung namen = new Namensprüfung();

        public EinfacherPunktezählerPage(PunktzählerTunier tunier)
        {
            this.tunier = tunier;
            InitializeComponent();
            BindingContext = this;
        }

        /// <summary>
        /// Die Teams des Turniers in der Reihenfolge von Platzieren (die Liste bindet daran).
        /// </summary>
        public List<Team> Scoresheets
        {
            // Computed on every read, so raising PropertyChanged for it is what re-sorts the list
            // after points change.
            get { return tunier.Platzieren(); }
        }

        private void btnAdd_Clicked(object sender, EventArgs e)
        {
            // New teams start with an empty name for the user to fill in through the row's entry.
            tunier.SpielerHinzu("");
            Speichern();
        }

        private void btDelete_Clicked(object sender, EventArgs e)
        {
            // The row's swipe item or delete button carries its Team as BindingContext.
            tunier.TeamsSource.Remove((sender as Element).BindingContext as Team);
            Speichern();
        }

        private async void CheckList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Team team = e.Item as Team;
            string art = await UserDialogs.Instance.ActionSheetAsync(team.Teamname, AppResources.Cancel, null, null, AppResources.Pktplus_PlaceholderText, AppResources.Pktminus_PlaceholderText);
            // Cancelling or dismissing the sheet yields neither choice and ends here.
            if (art != AppResources.Pktplus_PlaceholderText && art != AppResources.Pktminus_PlaceholderText)
            {
                return;
            }
            PromptResult result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                Title = team.Teamname,
                Placeholder = art,
                InputType = InputType.Number,
                OkText = AppResources.OKText,
                CancelText = AppResources.Cancel
            });
            if (!result.Ok || !double.TryParse(result.Text, out double punkte))
            {
                return;
            }
            // Minus subtracts the entry: a team with 10 points, minus chosen and 3 entered, ends
            // at 7.
            team.Punkte += art == AppResources.Pktplus_PlaceholderText ? punkte : -punkte;
            Speichern();
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            namen.Geändert(sender, e);
        }

        private async void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            bool doppelt = namen.Verlassen(sender, tunier.TeamsSource);
            // The tournament is stored before the alert is awaited, so the state after the check
            // is saved even while the alert stays open.
            Speichern();
            if (doppelt)
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
            }
        }

        private void Speichern()
        {
            OnPropertyChanged(nameof(Scoresheets));
            StoreHelper.TunierSpeichern(tunier);
        }
    }
}
