/*
 * Builds the page's whole view tree in code. It adds a close toolbar item and a two-tab TabView
 * above the team list and the settings scroll view, which share grid row 1; the settings start
 * hidden, so only the list shows at first. Below them come a divider line and the create-schedule
 * button.
 */
using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The page's layout with its templates (the tabs as in PopupInfoTournamentSettings, which shows this page).
    public partial class NurGruppenphasePage : ContentPage
    {
        private ToolbarItem TBIClose;
        private TabView TVMain;
        private ListView ListTeamview;
        private Button ButtonTeamHinzu;
        private ScrollView GridSetting;
        private CheckBox HinundRückCheck;
        private Label tbSpieleCount;
        private StackLayout lvWertung;
        private Button btWertung;
        private Button btTurnierplanerstellen;
        // The name of the team being deleted (btDelete_Clicked, Deleteteam); never shown.
        private Label Label;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            TBIClose = new ToolbarItem
            {
                Priority = 1,
                IconImageSource = new FontImageSource
                {
                    FontFamily = (string)Res("CustomFont"),
                    Glyph = (string)Res("IconClose")
                }
            };
            TBIClose.Clicked += Closebttapped;
            ToolbarItems.Add(TBIClose);

            Grid mainGrid = new Grid { RowSpacing = 0 };
            mainGrid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition());
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TVMain = new TabView { TabStripHeight = 60, HorizontalOptions = LayoutOptions.Fill };
            TVMain.SelectionChanged += TVMain_SelectionChanged;
            TabViewItem listTab = new TabViewItem { AutomationId = "0", ControlTemplate = new ControlTemplate(CreateListIconTemplate().CreateContent) };
            listTab.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(0, 0, 0, 20));
            listTab.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            TVMain.TabItems.Add(listTab);
            TabViewItem settingsTab = new TabViewItem { AutomationId = "1", ControlTemplate = new ControlTemplate(CreateSettingsIconTemplate().CreateContent) };
            settingsTab.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(0, 0, 20, 0));
            settingsTab.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightSecondaryBackground"), Res("DarkSecondaryBackground"));
            TVMain.TabItems.Add(settingsTab);
            mainGrid.Children.Add(TVMain);

            ListTeamview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = CreateTeamTemplate()
            };
            Grid.SetRow(ListTeamview, 1);
            Grid header = new Grid { VerticalOptions = LayoutOptions.Start, BackgroundColor = Color.Transparent };
            header.ColumnDefinitions.Add(new ColumnDefinition());
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Label headerLabel = new Label { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10), FontSize = 25, Text = AppResources.TeamsListHeader_Text };
            headerLabel.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            header.Children.Add(headerLabel);
            ButtonTeamHinzu = new Button { Text = AppResources.ButtonTeamHinzu_Content, BackgroundColor = Color.Transparent, Margin = new Thickness(10), HorizontalOptions = LayoutOptions.End };
            ButtonTeamHinzu.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            ButtonTeamHinzu.Clicked += ButtonTeamHinzu_Clicked;
            Grid.SetColumn(ButtonTeamHinzu, 1);
            header.Children.Add(ButtonTeamHinzu);
            ListTeamview.Header = header;
            mainGrid.Children.Add(ListTeamview);

            GridSetting = new ScrollView { IsVisible = false };
            Grid.SetRow(GridSetting, 1);
            StackLayout settings = new StackLayout();
            settings.Children.Add(SettingsLabel(AppResources.ABBSettings_Label, 25));
            StackLayout hinundRück = new StackLayout { Orientation = StackOrientation.Horizontal };
            HinundRückCheck = new CheckBox { Margin = new Thickness(10, 0, 0, 0) };
            HinundRückCheck.SetOnAppTheme<object>(CheckBox.ColorProperty, Res("LightForeground"), Res("DarkForeground"));
            HinundRückCheck.CheckedChanged += HinundRückCheck_CheckedChanged;
            hinundRück.Children.Add(HinundRückCheck);
            hinundRück.Children.Add(SettingsLabel(AppResources.HinundRückCheck_Content, 20));
            settings.Children.Add(hinundRück);
            tbSpieleCount = SettingsLabel("", 20);
            settings.Children.Add(tbSpieleCount);
            settings.Children.Add(SettingsLabel(AppResources.WertungFestlegen_Text, 25));
            lvWertung = new StackLayout { Margin = new Thickness(10), BackgroundColor = Color.Transparent };
            ItemTemplateLoader wertungLoader = new ItemTemplateLoader { root = this };
            DataTemplate wertungTemplate = new DataTemplate(wertungLoader.LoadDataTemplate);
            wertungLoader.parentValues = new object[] { wertungTemplate, lvWertung, settings, GridSetting, mainGrid, this };
            BindableLayout.SetItemTemplate(lvWertung, wertungTemplate);
            settings.Children.Add(lvWertung);
            btWertung = new Button { Text = AppResources.btEinstellungenWertung_Content, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(10) };
            btWertung.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            btWertung.Clicked += btWertung_Clicked;
            settings.Children.Add(btWertung);
            GridSetting.Content = settings;
            mainGrid.Children.Add(GridSetting);

            Xamarin.Forms.Shapes.Rectangle line = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            Grid.SetRow(line, 2);
            line.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            mainGrid.Children.Add(line);

            btTurnierplanerstellen = new Button
            {
                Padding = new Thickness(10, 0),
                Text = AppResources.Turnierplanerstellen_Content,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 2,
                CornerRadius = 10,
                Margin = new Thickness(10)
            };
            Grid.SetRow(btTurnierplanerstellen, 3);
            btTurnierplanerstellen.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightButtonForeground"), Res("DarkButtonForeground"));
            btTurnierplanerstellen.SetOnAppTheme<object>(Button.BorderColorProperty, Res("LightButtonBorderColor"), Res("DarkButtonBorderColor"));
            btTurnierplanerstellen.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightButtonBackground"), Res("DarkButtonBackground"));
            btTurnierplanerstellen.Clicked += Turnierplanerstellen_Clicked;
            mainGrid.Children.Add(btTurnierplanerstellen);

            Label = new Label { IsVisible = false };
            mainGrid.Children.Add(Label);

            Content = mainGrid;
        }

        private static Label SettingsLabel(string text, double fontSize)
        {
            Label label = new Label { Text = text, FontSize = fontSize, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10) };
            label.SetOnAppTheme<object>(Label.TextColorProperty, Application.Current.Resources["LightForeground"], Application.Current.Resources["DarkForeground"]);
            return label;
        }

        private sealed partial class ItemTemplateLoader
        {
            internal NurGruppenphasePage root;
            /// <summary>
            /// InitializeComponent fills this with the Wertung template, its stack, the settings
            /// stack, the settings scroll view, the main grid and the page, in that order.
            /// </summary>
            internal object[] parentValues;
        }
    }
}
