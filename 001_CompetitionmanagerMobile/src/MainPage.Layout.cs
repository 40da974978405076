/*
 * Builds the main page's interface in code: InitializeComponent sets navigation options, adds
 * toolbar icons through CreateToolbarItem, then places a tournament list, an empty-list label, an
 * add button and an ad view in a three-row grid. Fonts, glyphs and colors are looked up by key in
 * application resources, and most colors switch between light and dark values.
 */
namespace CompetitionmanagerMobile
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    using Acr.UserDialogs;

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

        private static object Resource(string key)
        {
            // Returns an untyped object, so callers' casts fail if a stored value has another
            // type.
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
            // Items are appended in call order; both style items share one click handler.
            this.ToolbarItems.Add(item);
            return item;
        }

        /// <summary>
        /// The list and label share the star-sized top row; the button and ads take auto-sized rows
        /// below.
        /// </summary>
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
