namespace CompetitionmanagerMobile
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    using Acr.UserDialogs;

    using CompetitionmanagerMobile.AppLogic.Clients;
    using CompetitionmanagerMobile.AppLogic.Communicator;
    using CompetitionmanagerMobile.AppLogic.Database;
    using CompetitionmanagerMobile.AppObjects.Main.Converter;
    using CompetitionmanagerMobile.AppObjects.Styles;
    using CompetitionmanagerMobile.Pages.DataProtection;
    using CompetitionmanagerMobile.Pages.Main;
    using CompetitionmanagerMobile.Pages.Main.CreateNewTournament;
    using CompetitionmanagerMobile.Pages.Main.TestPage;
    using CompetitionmanagerMobile.PlatformSpecific;
    using CompetitionmanagerMobile.Resources;

    using MarcTron.Plugin.Controls;

    using Rg.Plugins.Popup.Extensions;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        private ToolbarItem TBIDatenschutz;

        private ToolbarItem TBIMore;

        private ToolbarItem TBILanguage;

        private ToolbarItem TBIStyle;

        private ToolbarItem TBIStyleLight;

        private ListView LVTuniere;

        private Label tbKeineTuniere;

        private Button btAddTurnier;

        private MTAdView myAds;

        public MainPage()
        {
            this.InitializeComponent();
            NavigationPage.SetIconColor(this, (Color)Application.Current.Resources["TopbarForeground"]);
            NavigationPage.SetHasNavigationBar(this, true);
            NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);

            this.BackgroundColor = Color.White;
            this.Title = (string)Application.Current.Resources["TournamentsTitle"];
        }

        public void TBIStyle_Clicked(object sender, EventArgs e)
        {
            AppStyles.SetNewAppStyle(sender == this.TBIStyleLight);
        }

        public void btAddTurnier_Clicked(object sender, EventArgs e)
        {
            Debug.WriteLine("Test:Poly:Exercise1");

            Navigation.PushPopupAsync(new CreateNewTournament_Popup());
        }

        public void TBIDatenschutz_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PushModalAsync(new Datenschutzerklärung_Page());
        }

        public void TBIMore_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<ISpecificHandler>().OpenWebpage("https://docs.example/Help");
        }

        public void LVTuniere_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            TournamentClientEntry e1 = (TournamentClientEntry)e.SelectedItem;
            if (!Initial.CheckIfNetworkIsAvailable())
            {
                UserDialogs.Instance.AlertAsync(AppResources.NetworkNotFoundMsg);
            }
            else
            {
                UserDialogs.Instance.Loading(AppResources.Tournament_Loading_Download);
                Communicator.GetTournamentOutOfDb(Convert.ToInt32(e1.TurnierIDServer, CultureInfo.CurrentCulture));
                Navigation.PushModalAsync(new TournView(e1.TurnierIDServer), true);
            }
        }

        /// <summary>
        /// Loads the language.
        /// </summary>
        private void LoadLanguage()
        {
            string localTableLanguage = string.Empty;
            try
            {
                this.Title = (string)Application.Current.Resources["TournamentsTitle"];

                localTableLanguage = LocalDatabase.Instance().Language();

                if (localTableLanguage == string.Empty)
                {
                    LocalDatabase.Instance().SaveLanguage(this.Language);
                }
                else
                {
                    LanguageManager.SetLocal(localTableLanguage);
                }

                Navigation.PushModalAsync(new MainPage());
            }
            catch (Exception e)
            {
                Debug.WriteLine("SaveLanguage: " + e);
            }
        }

        private static object Resource(string key)
        {
            return Application.Current.Resources[key];
        }

        private ToolbarItem CreateToolbarItem(string iconKey, EventHandler clicked)
        {
            ToolbarItem item = new ToolbarItem
            {
                Priority = 1,
                IconImageSource = new FontImageSource
                {
                    FontFamily = (string)Resource("CustomFont"),
                    Glyph = (string)Resource(iconKey),
                },
            };
            item.Clicked += clicked;
            this.ToolbarItems.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            NavigationPage.SetIconColor(this, (Color)Resource("TopbarForeground"));
            NavigationPage.SetHasNavigationBar(this, true);
            NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            this.BackgroundColor = Color.White;
            this.Title = AppResources.Turniere;

            this.TBIDatenschutz = this.CreateToolbarItem("IconData", this.TBIDatenschutz_Clicked);
            this.TBIMore = this.CreateToolbarItem("IconMore", this.TBIMore_Clicked);
            this.TBILanguage = this.CreateToolbarItem("IconLanguage", this.TBILanguage_Clicked);
            this.TBIStyle = this.CreateToolbarItem("IconDark", this.TBIStyle_Clicked);
            this.TBIStyleLight = this.CreateToolbarItem("IconLight", this.TBIStyle_Clicked);

            Grid grid = new Grid { RowSpacing = 0 };
            grid.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resource("LightBackground"), (Color)Resource("DarkBackground"));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            this.LVTuniere = new ListView
            {
                Footer = string.Empty,
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                SelectionMode = ListViewSelectionMode.Single,
                HasUnevenRows = true,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(10),
                ItemTemplate = new DataTemplate(this.CreateTournamentCell),
            };
            this.LVTuniere.SetAppThemeColor(ListView.SeparatorColorProperty, (Color)Resource("LightForeground"), (Color)Resource("DarkForeground"));
            this.LVTuniere.ItemSelected += this.LVTuniere_ItemSelected;
            Grid.SetRow(this.LVTuniere, 0);
            grid.Children.Add(this.LVTuniere);

            this.tbKeineTuniere = new Label
            {
                Text = AppResources.NoExistingTournamentsText,
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10),
            };
            this.tbKeineTuniere.SetAppThemeColor(Label.TextColorProperty, (Color)Resource("LightForeground"), (Color)Resource("DarkForeground"));
            Grid.SetRow(this.tbKeineTuniere, 0);
            grid.Children.Add(this.tbKeineTuniere);

            this.btAddTurnier = new Button
            {
                Padding = new Thickness(10, 0),
                Text = AppResources.AddTournament_Content,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                BorderWidth = 2,
                CornerRadius = 10,
                Margin = new Thickness(10),
            };
            this.btAddTurnier.SetAppThemeColor(Button.TextColorProperty, (Color)Resource("LightButtonForeground"), (Color)Resource("DarkButtonForeground"));
            this.btAddTurnier.SetAppThemeColor(Button.BorderColorProperty, (Color)Resource("LightButtonBorderColor"), (Color)Resource("DarkButtonBorderColor"));
            this.btAddTurnier.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resource("LightButtonBackground"), (Color)Resource("DarkButtonBackground"));
            this.btAddTurnier.Clicked += this.btAddTurnier_Clicked;
            Grid.SetRow(this.btAddTurnier, 1);
            grid.Children.Add(this.btAddTurnier);

            this.myAds = new MTAdView
            {
                IsVisible = (bool)Resource("Version"),
                BackgroundColor = Color.White,
            };
            Grid.SetRow(this.myAds, 2);
            grid.Children.Add(this.myAds);

            this.Content = grid;
        }
    }
}
