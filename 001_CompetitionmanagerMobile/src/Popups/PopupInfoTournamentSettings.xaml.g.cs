using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class PopupInfoTournamentSettings : PopupInfo
    {
        private TabView TVMain;
        private ListView LVTeams;
        private IconButton btAddPlayer;
        private ScrollView GridSetting;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            StackLayout stack = new StackLayout();

            TVMain = new TabView { TabStripHeight = 60, HorizontalOptions = LayoutOptions.Fill };
            TVMain.SelectionChanged += TabView_SelectionChanged;
            TVMain.TabItems.Add(CreateTab("0", new CornerRadius(0, 0, 0, 20), "LightBackground", "DarkBackground", "IconList"));
            TVMain.TabItems.Add(CreateTab("1", new CornerRadius(0, 0, 20, 0), "LightSecondaryBackground", "DarkSecondaryBackground", "IconSettings"));
            stack.Children.Add(TVMain);

            LVTeams = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HeightRequest = 50,
                Margin = new Thickness(0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = new DataTemplate(() => new ViewCell())
            };
            LVTeams.SetBinding(ListView.ItemsSourceProperty, "TeamsSource");
            Grid header = new Grid { VerticalOptions = LayoutOptions.Start, BackgroundColor = Color.Transparent };
            header.ColumnDefinitions.Add(new ColumnDefinition());
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Label headerLabel = new Label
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
            header.Children.Add(headerLabel);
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
            btAddPlayer.SetBinding(Element.AutomationIdProperty, "Gruppenname");
            btAddPlayer.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetColumn(btAddPlayer, 1);
            header.Children.Add(btAddPlayer);
            LVTeams.Header = header;
            stack.Children.Add(LVTeams);

            GridSetting = new ScrollView { HeightRequest = 50, IsVisible = Device.Idiom == TargetIdiom.Tablet };
            StackLayout settings = new StackLayout();
            Label settingsLabel = new Label { Text = AppResources.ABBSettings_Label, HorizontalTextAlignment = TextAlignment.Start, FontSize = 25, Margin = new Thickness(10) };
            settingsLabel.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            settings.Children.Add(settingsLabel);
            GridSetting.Content = settings;
            stack.Children.Add(GridSetting);

            Xamarin.Forms.Shapes.Rectangle line = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            line.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            stack.Children.Add(line);

            ChildContent = stack;
        }

        private static TabViewItem CreateTab(string automationId, CornerRadius cornerRadius, string lightKey, string darkKey, string glyphKey)
        {
            object Res(string key) => Application.Current.Resources[key];

            TabViewItem tab = new TabViewItem { AutomationId = automationId };
            tab.SetValue(CornerRadiusEffect.CornerRadiusProperty, cornerRadius);
            tab.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res(lightKey), Res(darkKey));
            tab.ControlTemplate = new ControlTemplate(() =>
            {
                FontImageSource icon = new FontImageSource { FontFamily = (string)Res("CustomFont"), Glyph = (string)Res(glyphKey) };
                icon.SetOnAppTheme<object>(FontImageSource.ColorProperty, Res("LightForeground"), Res("DarkForeground"));
                return new Image { HeightRequest = 30, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Source = icon };
            });
            return tab;
        }
    }
}
