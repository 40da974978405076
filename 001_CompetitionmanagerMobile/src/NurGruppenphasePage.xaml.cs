/*
 * Lets the user edit the teams and settings of an all-against-all tournament, then builds its
 * schedule. The constructor keeps the tournament, and OnAppearing fills the team list and the
 * settings tab. Each handler changes `tunier`, saves it at once with StoreHelper.TunierSpeichern,
 * and then calls Getarraywithlist and EinstellungenZeigen so the screen matches the model.
 * Turnierplanerstellen checks the team count and names, creates the games, and swaps this modal
 * page for the schedule page.
 */
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using MarcTron.Plugin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    public partial class NurGruppenphasePage : ContentPage
    {
        public NurGruppenphasePage(AlleGegenAlleTunier tunier)
        {
            this.tunier = tunier;
            InitializeComponent();
            this.Title = CompetitionmanagerMobile.Resources.AppResources.TTeamgroup;

            InfosZeigen();
        }

        protected override void OnAppearing()
        {


            base.OnAppearing();
            Getarraywithlist();
            EinstellungenZeigen();
            // After a delete, gelöschteZeile holds the row the next team moved up into.
            // ElementAtOrDefault gives null when the last row was the one removed. Resetting it to
            // 0 makes a later appearance scroll to the first team.
            ListTeamview.ScrollTo(tunier.Teams.ElementAtOrDefault(gelöschteZeile), ScrollToPosition.MakeVisible, false);
            gelöschteZeile = 0;

        }


        void btDelete_Clicked(System.Object sender, System.EventArgs e)
        {
            // Deleting is refused at exactly MindestTeams, so deleting can never leave fewer than
            // three teams.
            if (tunier.Teams.Count <= MindestTeams)
            {
                DisplayAlert(AppResources.Fail, AppResources.AlterMinTeamsAlleGegenAlle, AppResources.OKText);
                return;
            }
            // The sender is the SwipeItemView from CreateTeamTemplate, and its BindingContext is
            // the team of that row.
            Team team = (sender as SwipeItemView).BindingContext as Team;
            Label.Text = team.Teamname;
            gelöschteZeile = tunier.Teams.IndexOf(team);
            UserDialogs.Instance.Toast(CompetitionmanagerMobile.Resources.AppResources.Teamdeleted, TimeSpan.FromSeconds(3.5));

            // The index is taken before removal, because RemoveAt shifts every later team up by
            // one.
            Deleteteam(gelöschteZeile);
            Getarraywithlist();
            EinstellungenZeigen();
        }

        void Deleteteam(int nummer)
        {
            tunier.Teams.RemoveAt(nummer);
            StoreHelper.TunierSpeichern(tunier);
        }
        #region getArrayasList

        public void Getarraywithlist()
        {
            // When there are no teams, ItemsSource is left as it was.
            if (tunier.Teams.Count == 0)
            {
            }
            else
            {


                // The list gets an array copy rather than the live list. Changes to Teams
                // therefore show only after this method runs again.
                Team[] teams = tunier.Teams.ToArray();

                ListTeamview.ItemsSource = teams;



            }
        }
        #endregion

        #region teamTemplate

        DataTemplate CreateTeamTemplate()
        {
            // Each row is a SwipeView. Its content is an Entry bound two-way to the team's
            // Teamname, so typing changes the model directly. Its right swipe item deletes the
            // team.
            return new DataTemplate(() =>
            {
                Button btDelete = new Button
                {
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent,
                    Text = CompetitionmanagerMobile.Resources.AppResources.Delete
                };
                btDelete.SetBinding(Element.AutomationIdProperty, ".");
                btDelete.SetAppThemeColor(Button.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));

                FontImageSource deleteIcon = new FontImageSource
                {
                    Size = 16,
                    FontFamily = (string)FindResource("CustomFont"),
                    Glyph = (string)FindResource("Icondelete")
                };
                deleteIcon.SetAppThemeColor(FontImageSource.ColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                btDelete.ImageSource = deleteIcon;

                SwipeItemView deleteItem = new SwipeItemView
                {
                    WidthRequest = 250,
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.Red,
                    Content = btDelete
                };
                deleteItem.SetBinding(Element.AutomationIdProperty, ".");
                // With SwipeMode.Execute a full swipe fires Invoked, which runs the same delete
                // path with the SwipeItemView as sender.
                deleteItem.Invoked += btDelete_Clicked;

                SwipeItems swipeItems = new SwipeItems
                {
                    Mode = SwipeMode.Execute,
                    SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
                };
                swipeItems.Add(deleteItem);

                Entry teamEntry = new Entry
                {
                    PlaceholderColor = Color.Gray,
                    Keyboard = Keyboard.Text,
                    Placeholder = CompetitionmanagerMobile.Resources.AppResources.TBTeamName_PlaceholderText,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    FontSize = 20
                };
                teamEntry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
                teamEntry.SetAppThemeColor(Entry.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                teamEntry.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("LightSecondaryBackground"), (Color)FindResource("DarkSecondaryBackground"));
                teamEntry.SetBinding(Entry.TextProperty, "Teamname", BindingMode.TwoWay);
                teamEntry.Unfocused += Entry_Unfocused;
                teamEntry.TextChanged += Entry_TextChanged;

                SwipeView swipeView = new SwipeView
                {
                    HeightRequest = 40,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    RightItems = swipeItems,
                    Content = teamEntry
                };

                return new ViewCell { View = swipeView };
            });
        }
        #endregion
        void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Name edits already reached the model through the binding, so leaving the field only
            // has to persist them.
            StoreHelper.TunierSpeichern(tunier);

        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = sender as Entry;
            // The check only warns and does not block the name. Example: with teams "A" and "B",
            // typing "A" into B's field shows the alert. The empty and focus checks keep cleared
            // or programmatic text from alerting.
            if (entry.IsFocused && entry.Text != "" && tunier.Teams.Any(x => x != entry.BindingContext && x.Teamname == entry.Text))
            {
                DisplayAlert(AppResources.Fail, AppResources.AlertDiffrentNames, AppResources.OKText);
            }
        }
        void Closebttapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PopModalAsync();

        }

        // Fewest teams for all against all: the number a new tournament starts with.
        const int MindestTeams = 3;
        /// <summary>
        /// The tournament being edited. PopupWertung and the schedule page are given this same
        /// object.
        /// </summary>
        AlleGegenAlleTunier tunier;
        // The row of the team deleted last (ListTeamview scrolls there when the page shows again).
        int gelöschteZeile;

        // One after the other (PopupInfo closes every open popup), each made only while it is to be shown (its timers start in its constructor).
        void InfosZeigen()
        {
            // When the settings info key is already present, only the swipe info can appear.
            // Otherwise the swipe info waits until the settings popup disappears.
            if (Application.Current.Properties.ContainsKey("InfoTournamentSettings"))
            {
                InfoSwipeTeamsZeigen();
            }
            else
            {
                PopupInfoTournamentSettings infoEinstellungen = new PopupInfoTournamentSettings();
                infoEinstellungen.Disappearing += (sender, e) => InfoSwipeTeamsZeigen();
                infoEinstellungen.Show();
            }
        }

        void InfoSwipeTeamsZeigen()
        {
            if (!Application.Current.Properties.ContainsKey("InfoSwipeTeams"))
            {
                new PopupInfoSwipeTeams().Show();
            }
        }

        void EinstellungenZeigen()
        {
            HinundRückCheck.IsChecked = tunier.HinundRück;
            // SpieleInsgesamt is read from the model each time, so the label follows any change to
            // teams or to the return-leg setting.
            tbSpieleCount.Text = AppResources.SpieleCount + tunier.SpieleInsgesamt;
            BindableLayout.SetItemsSource(lvWertung, tunier.WertungText);
        }

        void TVMain_SelectionChanged(object sender, Xamarin.CommunityToolkit.UI.Views.TabSelectionChangedEventArgs e)
        {
            // Tab 0 shows the team list and tab 1 the settings grid, and only one is visible at a
            // time.
            ListTeamview.IsVisible = TVMain.SelectedIndex == 0;
            GridSetting.IsVisible = TVMain.SelectedIndex == 1;
        }

        void ButtonTeamHinzu_Clicked(object sender, EventArgs e)
        {
            // A new team starts without a name. Turnierplanerstellen rejects blank names, so it
            // must be named before the schedule can be built.
            tunier.Teams.Add(new Team());
            StoreHelper.TunierSpeichern(tunier);
            Getarraywithlist();
            EinstellungenZeigen();
        }

        void HinundRückCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            tunier.HinundRück = e.Value;
            StoreHelper.TunierSpeichern(tunier);
            EinstellungenZeigen();
        }

        async void btWertung_Clicked(object sender, EventArgs e)
        {
            // The settings are redrawn only after the popup's task completes, so they show
            // whatever the popup changed.
            await new PopupWertung(tunier).Show();
            EinstellungenZeigen();
        }

        void btUp_Clicked(object sender, EventArgs e)
        {
            // The Label's AutomationId carries the criterion text that WertungVerschieben looks up
            // in WertungText.
            WertungVerschieben((sender as Label).AutomationId, -1);
        }

        void btDown_Clicked(object sender, EventArgs e)
        {
            WertungVerschieben((sender as Label).AutomationId, 1);
        }

        // The rows of ItemTemplateLoader: a criterion moves by one place; Punkte stays first (the model's Wertung keeps it there).
        void WertungVerschieben(string text, int richtung)
        {
            // The method relies on WertungText and Wertung sharing indexes. It swaps in a copy and
            // then assigns the whole array back. Example: Wertung [0,1,2,3] with the criterion at
            // index 2 moved up gives neu 1 and [0,2,1,3].
            int[] wertung = tunier.Wertung.Clone() as int[];
            int alt = tunier.WertungText.IndexOf(text);
            int neu = alt + richtung;
            // neu must be above 0, so nothing can move into the first place. A text not found
            // gives alt -1 and fails this test, so nothing changes.
            if (neu > 0 && neu < wertung.Length)
            {
                wertung[alt] = wertung[neu];
                // The old value is read from tunier.Wertung, because wertung[alt] was overwritten
                // on the line above.
                wertung[neu] = tunier.Wertung[alt];
                tunier.Wertung = wertung;
                StoreHelper.TunierSpeichern(tunier);
            }
            EinstellungenZeigen();
        }

        async void Turnierplanerstellen_Clicked(object sender, EventArgs e)
        {
            if (tunier.Teams.Count < MindestTeams)
            {
                await DisplayAlert(AppResources.Fail, AppResources.AlterMinTeamsAlleGegenAlle, AppResources.OKText);
                return;
            }
            // Names must be non-blank and distinct. Example: "A", "B", "A" gives a distinct count
            // of 2 against 3 teams, so the schedule is refused.
            if (tunier.Teams.Any(x => string.IsNullOrWhiteSpace(x.Teamname)) || tunier.Teams.Select(x => x.Teamname).Distinct().Count() != tunier.Teams.Count)
            {
                await DisplayAlert(AppResources.Fail, AppResources.AlertDiffrentNames, AppResources.OKText);
                return;
            }
            tunier.CreateGames();
            tunier.ModusFinished = true;
            // The games and the finished flag are saved before the page leaves.
            StoreHelper.TunierSpeichern(tunier);

            // This modal page is closed first, and the schedule page then opens as a new modal
            // NavigationPage with the top bar colours.
            await Navigation.PopModalAsync();
            await Navigation.PushModalAsync(new NavigationPage(new MehrereGruppenTurnierplan(tunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
        }
    }
}
