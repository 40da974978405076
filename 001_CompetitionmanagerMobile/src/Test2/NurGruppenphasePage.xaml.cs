using Acr.UserDialogs;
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
        public NurGruppenphasePage()
        {
            InitializeComponent();
            this.Title = CompetitionmanagerMobile.Resources.AppResources.TTeamgroup;

            if (GlobSettings.Instance.tournament.Einstellungenphase.choosenspielmodus == 1)
            {

                SQLiteConnection connection = GlobSettings.Instance.GetSQLiteDB();



                connection.CreateTable<Models.gruppentaburnier>();
                connection.Close();
            }
            else
            {
                SQLiteConnection connection = GlobSettings.Instance.GetSQLiteDB();

                connection.CreateTable<Models.gegeneinandermodus>();
                connection.Close();

            }

        }

        protected override void OnAppearing()
        {


            base.OnAppearing();
            Getarraywithlist();
            ListTeamview.ScrollTo(GlobSettings.Instance.i);
            GlobSettings.Instance.i = 0;

        }


        void btDelete_Clicked(System.Object sender, System.EventArgs e)
        {
            Button btDelete = sender as Button;
            Label.Text = btDelete.Text;
            string nummer = btDelete.AutomationId;

            GlobSettings.Instance.i = Int32.Parse(nummer);
            var toast = Toast.Make(CompetitionmanagerMobile.Resources.AppResources.Teamdeleted, ToastDuration.Long, 18);

            toast.Show();
            Deleteteam(Int32.Parse(nummer));
            Getarraywithlist();
        }

        void Deleteteam(int nummer)
        {
            List<Teams.Terminliste> Deletelist = new List<Teams.Terminliste>();

            while (GlobSettings.Instance.gruppentaburnier.Count > 0)
            {
                if (GlobSettings.Instance.gruppentaburnier.ElementAt(0).Name == Label.Text)
                {
                    Deletelist.Add(GlobSettings.Instance.gruppentaburnier.ElementAt(0));
                    GlobSettings.Instance.gruppentaburnier.RemoveAt(0);
                }
                else
                {
                    break;
                }
            }
            while (GlobSettings.Instance.gruppentaburnier2.Count > 0)
            {
                if (GlobSettings.Instance.gruppentaburnier2.ElementAt(0).Name == Label.Text)
                {

                    Deletelist.Add(GlobSettings.Instance.gruppentaburnier2.ElementAt(0));
                    GlobSettings.Instance.gruppentaburnier2.RemoveAt(0);
                }
                else
                {
                    break;
                }
            }
            GlobSettings.Instance.tournament.Spielplan.Remove(GlobSettings.Instance.tournament.Spielplan.Find(x => x.Name == Label.Text));
            GlobSettings.Instance.tournament.ComputedRanking = GlobSettings.Instance.tournament.ComputeRanking();
            GlobSettings.Instance.Save();

            foreach (var team in Deletelist)
            {
                DeleteEntryteam(team.Name, team.deleteListe);
            }

            Deletetable();
            Createtables();
        }

        public void DeleteEntryteam(string team, string teamdelete)
        {
            SQLiteConnection connection = GlobSettings.Instance.GetSQLiteDB();


            connection.Delete<Models.gruppentaburnier>(team);




            connection.Close();

        }
        void Deletetable()
        {

            try
            {
                SQLiteConnection connection = GlobSettings.Instance.GetSQLiteDB();

                connection.DropTable<Models.gruppentaburnier>();

                connection.Close();

            }
            catch { }





        }
        void Createtables()
        {

            try
            {

                SQLiteConnection connection = GlobSettings.Instance.GetSQLiteDB();



                connection.CreateTable<Models.gruppentaburnier>();
                connection.Close();
            }
            catch { }






        }
        #region getArrayasList

        public void Getarraywithlist()
        {
            if (GlobSettings.Instance.gruppentaburnier.Count == 0)
            {
            }
            else
            {


                string[] teams = GlobSettings.Instance.tournament.Einstellungenphase.Teams.ToArray();

                Teams.Terminliste player = new Teams.Terminliste();
                for (int i = 0; i < teams.Length; ++i)
                {
                    GlobSettings.Instance.player = teams[i];
                }


                string[] stringList = teams;



            }
        }
        #endregion

        #region teamTemplate

        DataTemplate CreateTeamTemplate()
        {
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
            KeyboardUntilitites.HideKeyboardAsync(this);

        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry LekTxt = sender as Entry;
            string test = LekTxt.Text;
            DisplayAlert("Fehler", "test", "");
        }
        void Closebttapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PopModalAsync();

        }
    }
}
