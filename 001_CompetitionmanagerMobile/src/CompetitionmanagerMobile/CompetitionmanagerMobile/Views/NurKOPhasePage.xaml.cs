using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using Plugin.StoreReview;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    public partial class NurKOPhasePage : ContentPage
    {
        public NurKOPhasePage()
        {
            InitializeComponent();

            LVTeams.ItemsSource = App.Datenbank.LadeTeams();
            CrossStoreReview.Current.RequestReview();
            tbSpieleCount.Text = App.Datenbank.LadeAnzahlAufgestellterSpiele() + "/" + Constants.ANZAHL_SPIELE;

            if (Settings.AnzeigeAdmobBanner)
            {
                my_ads_setup();
            }
            else
            {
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
            LVTeams.ItemsSource = App.Datenbank.LadeTeams();
        }

        async void LVTeams_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private async void TBIRename_Clicked(object sender, EventArgs e)
        {
        }

        private async void TBIHome_Clicked(object sender, EventArgs e)
        {
            bool result = await DisplayAlert("", "Zurück zum Hauptmenü?", Language.Ja, Language.Nein);
            if (result)
            {
                await Navigation.PopAsync();
            }
        }

        private async void TBIRandom_Clicked(object sender, EventArgs e)
        {
            App.Datenbank.DeleteAllKOSpiele();
            App.Datenbank.RandomKOSpiele();
            await Navigation.PopAsync();
        }

        private async void btAddPlayer_Clicked(object sender, EventArgs e)
        {
            Tunier tunier = App.Tunier;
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
                    if (!args.Ok || args.Text == null || args.Text == "")
                    {
                        return;
                    }
                    Team team = App.Datenbank.LadeTeams().FirstOrDefault(x => x.Name == args.Text);
                    if (team != null)
                    {
                        App.Datenbank.NeuesSpiel(App.Tunier, team, new Team(-100, "Team 11", "0"), Settings.Aktueller_KO_Modus);
                        LVTeams.ItemsSource = App.Datenbank.LadeTeams();
                    }
                    else
                    {
                        App.Datenbank.NeuesTeam(args.Text);
                    }
                }
            });
            await Navigation.PopAsync();
        }

        private async void btWeiter_Clicked(object sender, EventArgs e)
        {
            if (App.Datenbank.IstKOTunierKomplett())
            {
                Settings.Aktueller_Tunier_Status = 2;
                await Navigation.PushAsync(new MenuePageNurKO(App.Datenbank.LadeAnzahlFehlerhafterKOSpiele()));
            }
        }
    }
}
