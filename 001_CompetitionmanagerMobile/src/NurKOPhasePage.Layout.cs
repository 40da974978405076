/*
 * Builds the page in code: a themed team list whose header holds an add button, then a count label
 * between two lines, a continue button, and an ad view shown per the "Version" resource.
 */
using System;
using CompetitionmanagerMobile.Resources;
using MarcTron.Plugin.Controls;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class NurKOPhasePage : ContentPage
    {
        private ToolbarItem TBIHome;
        private ToolbarItem TBIRandom;
        private ToolbarItem TBIRename;
        /// <summary>
        /// Its items bind to "TeamsSource", so the page's BindingContext must expose that property.
        /// </summary>
        private ListView LVTeams;
        private IconButton btAddPlayer;
        private Label tbSpieleCount;
        private Button btWeiter;
        private MTAdView myAds;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = Color.White;

            TBIHome = new ToolbarItem
            {
                Priority = 1,
                IconImageSource = new FontImageSource
                {
                    FontFamily = (string)Res("CustomFont"),
                    Glyph = (string)Res("IconHome")
                }
            };
            TBIHome.Clicked += TBIHome_Clicked;
            ToolbarItems.Add(TBIHome);

            TBIRandom = new ToolbarItem
            {
                Priority = 0,
                IconImageSource = new FontImageSource
                {
                    FontFamily = (string)Res("CustomFont"),
                    Glyph = (string)Res("IconRandom")
                }
            };
            TBIRandom.Clicked += TBIRandom_Clicked;
            ToolbarItems.Add(TBIRandom);

            TBIRename = new ToolbarItem
            {
                Priority = 0,
                IconImageSource = new FontImageSource
                {
                    FontFamily = (string)Res("CustomFont"),
                    Glyph = (string)Res("IconRename")
                }
            };
            TBIRename.Clicked += TBIRename_Clicked;
            ToolbarItems.Add(TBIRename);

            var mainGrid = new Grid { RowSpacing = 0 };
            mainGrid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            mainGrid.RowDefinitions.Add(new RowDefinition());
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            LVTeams = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None
            };
            Grid.SetColumn(LVTeams, 0);
            Grid.SetRow(LVTeams, 0);
            LVTeams.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            LVTeams.SetBinding(ListView.ItemsSourceProperty, "TeamsSource");

            var teamTemplateLoader = new TeamTemplate { root = this };
            var teamTemplate = new DataTemplate(teamTemplateLoader.LoadDataTemplate);
            teamTemplateLoader.parentValues = new object[] { teamTemplate, LVTeams, mainGrid, this };
            LVTeams.ItemTemplate = teamTemplate;

            var headerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var headerLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                MaxLines = 2,
                Margin = new Thickness(10),
                FontSize = 25,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = AppResources.TeamsListHeader_Text
            };
            headerLabel.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            headerGrid.Children.Add(headerLabel);

            btAddPlayer = new IconButton
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Res("CustomFont"),
                Text = (string)Res("IconAddTeam"),
                FontSize = 25,
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.End
            };
            btAddPlayer.Clicked += btAddPlayer_Clicked;
            btAddPlayer.SetBinding(Element.AutomationIdProperty, "Gruppenname");
            btAddPlayer.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetColumn(btAddPlayer, 1);
            headerGrid.Children.Add(btAddPlayer);

            LVTeams.Header = headerGrid;
            mainGrid.Children.Add(LVTeams);

            var upperLine = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            Grid.SetRow(upperLine, 1);
            upperLine.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            mainGrid.Children.Add(upperLine);

            tbSpieleCount = new Label
            {
                Text = "50 Spiele",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                Margin = new Thickness(10)
            };
            Grid.SetRow(tbSpieleCount, 2);
            tbSpieleCount.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            mainGrid.Children.Add(tbSpieleCount);

            var lowerLine = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            Grid.SetRow(lowerLine, 3);
            lowerLine.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            mainGrid.Children.Add(lowerLine);

            btWeiter = new Button
            {
                Padding = new Thickness(10, 0),
                Text = AppResources.Turnierplanerstellen_Content,
                FontSize = Device.GetNamedSize(NamedSize.Subtitle, typeof(Button)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                BorderWidth = 2,
                CornerRadius = 10,
                Margin = new Thickness(10)
            };
            Grid.SetRow(btWeiter, 4);
            btWeiter.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightButtonForeground"), Res("DarkButtonForeground"));
            btWeiter.SetOnAppTheme<object>(Button.BorderColorProperty, Res("LightButtonBorderColor"), Res("DarkButtonBorderColor"));
            btWeiter.SetOnAppTheme<object>(VisualElement.BackgroundProperty, Res("LightButtonBackground"), Res("DarkButtonBackground"));
            btWeiter.Clicked += btWeiter_Clicked;
            mainGrid.Children.Add(btWeiter);

            myAds = new MTAdView
            {
                IsVisible = (bool)Res("Version"),
                BackgroundColor = Color.White
            };
            Grid.SetRow(myAds, 5);
            mainGrid.Children.Add(myAds);

            Content = mainGrid;
        }
    }
}
