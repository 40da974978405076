using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using MarcTron.Plugin;
using Plugin.StoreReview;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    public partial class NurKOPhasePage : ContentPage
    {
        /// <summary>
        /// Shared so that successive shuffles draw from one sequence instead of reseeding on every
        /// tap.
        /// </summary>
        private static readonly Random zufall = new Random();
        private readonly KOTunier tunier;
        private readonly Namensprüfung namen = new Namensprüfung();

        public NurKOPhasePage(KOTunier tunier)
        {
            this.tunier = tunier;
            InitializeComponent();

            LVTeams.ItemsSource = tunier.Teams;
            // Called every time this page is built, not only on first use.
            CrossStoreReview.Current.RequestReview();
            tbSpieleCount.Text = AppResources.SpieleCount + tunier.SpieleCount;

            // Throws if the "Version" resource is missing or not a bool; true shows the ad banner.
            if ((bool)Application.Current.Resources["Version"])
            {
                my_ads_setup();
            }
            else
            {
                // All four settings are cleared so the banner also takes no layout space.
                myAds.IsVisible = false;
                myAds.HeightRequest = 0;
                myAds.WidthRequest = 0;
                myAds.IsRefreshing = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavigationPage.SetHasBackButton(this, false);
            // Re-bound on every return because the shuffle replaces tunier.Teams with a new
            // collection, and the list would otherwise keep showing the old one.
            LVTeams.ItemsSource = tunier.Teams;
        }

        async void LVTeams_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private async void TBIRename_Clicked(object sender, EventArgs e)
        {
            PromptResult result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                Message = AppResources.tbRenameInfo_Text,
                Text = tunier.Name,
                MaxLength = 50,
                InputType = InputType.Name,
                OkText = AppResources.CDRename_PrimaryButtonText,
                CancelText = AppResources.Cancel,
                Placeholder = AppResources.TournamentName_PlaceholderText,
                OnTextChanged = args => args.Value = Regex.Replace(args.Value, @"[^a-zßA-Z0-9-.,äüö\s]", "")
            });
            if (!result.Ok)
            {
                return;
            }
            string name = result.Text.Trim();
            // The current tournament is in the list too, so keeping its own name is rejected like
            // any other duplicate.
            if (name == "" || StoreHelper.AlleTuniereAuslesen().Any(x => (x as Tunier).Name == name))
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertNoName);
                return;
            }
            // Removal happens while the tournament still has its old name; renaming first would
            // hand RemoveTunier the new one.
            StoreHelper.RemoveTunier(tunier);
            tunier.Name = name;
            StoreHelper.TunierSpeichern(tunier);
        }

        private async void TBIHome_Clicked(object sender, EventArgs e)
        {
            bool result = await DisplayAlert("", "Zurück zum Hauptmenü?", AppResources.OKText, AppResources.Cancel);
            if (result)
            {
                await Navigation.PopModalAsync();
            }
        }

        private async void TBIRandom_Clicked(object sender, EventArgs e)
        {
            // Each team gets one random key and the list is sorted by it; equal keys keep their
            // previous order.
            tunier.Teams = new ObservableCollection<Team>(tunier.Teams.OrderBy(x => zufall.Next()));
            Speichern();
            await Navigation.PopAsync();
        }

        private async void btAddPlayer_Clicked(object sender, EventArgs e)
        {
            if (tunier == null)
            {
                return;
            }
            UserDialogs.Instance.Prompt(new Acr.UserDialogs.PromptConfig
            {
                Text = "",
                Message = "Name des Teams",
                Title = "Team hinzufügen",
                IsCancellable = true,
                OkText = "Hinzufügen",
                Placeholder = "",
                CancelText = "Abbruch",
                InputType = Acr.UserDialogs.InputType.Default,
                OnAction = args =>
                {
                    // Rejects cancel, null and empty input; whitespace-only names still pass.
                    if (!args.Ok || args.Text == null || args.Text == "")
                    {
                        return;
                    }
                    // Exact, case-sensitive match, so "Team" and "team" both get added.
                    Team team = tunier.Teams.FirstOrDefault(x => x.Teamname == args.Text);
                    if (team != null)
                    {
                        UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
                        LVTeams.ItemsSource = tunier.Teams;
                    }
                    else
                    {
                        tunier.SpielerHinzu(args.Text);
                    }
                    // Runs in both branches, so the list and game count refresh even when nothing
                    // was added.
                    Speichern();
                }
            });
            await Navigation.PopAsync();
        }

        private async void btWeiter_Clicked(object sender, EventArgs e)
        {
            if (IstKOTunierKomplett())
            {
                // The schedule is built before the finished flag and the save, so the stored
                // tournament always contains it.
                TunierHelper.KOSpielplan(tunier);
                tunier.ModusFinished = true;
                StoreHelper.TunierSpeichern(tunier);
                await Navigation.PushAsync(new MehrereGruppenTurnierplan(tunier));
            }
            else if (tunier.Teams.Count < 2)
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertMindestensZweiTeams);
            }
            else
            {
                // Reached only with two or more teams whose names are not all distinct.
                await UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
            }
        }

        private bool IstKOTunierKomplett()
        {
            // Two or more teams, all with different names (case-sensitive).
            return tunier.Teams.Count >= 2 && tunier.Teams.Select(x => x.Teamname).Distinct().Count() == tunier.Teams.Count;
        }

        private void my_ads_setup()
        {
            myAds.AdsId = CrossMTAdmob.Current.AdsId;
        }

        private void btDelete_Clicked(object sender, EventArgs e)
        {
            tunier.Teams.Remove((sender as Element).BindingContext as Team);
            Speichern();
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            namen.Geändert(sender, e);
        }

        private async void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            bool doppelt = namen.Verlassen(sender, tunier.Teams);
            // Saves even when a duplicate was found; the alert only informs.
            Speichern();
            if (doppelt)
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
            }
        }

        private void Speichern()
        {
            // Re-binding also picks up a replaced Teams collection.
            LVTeams.ItemsSource = tunier.Teams;
            tbSpieleCount.Text = AppResources.SpieleCount + tunier.SpieleCount;
            StoreHelper.TunierSpeichern(tunier);
        }
    }
}
