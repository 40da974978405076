/*
 * Builds the multi-group schedule page in code: toolbar items, a timer bar in row 0 that starts
 * hidden, a tab view in row 1, and two list views sharing row 2, of which only the flat schedule
 * starts visible. The tab items' control templates and the lists' item and header templates get
 * their content from loader objects whose LoadDataTemplate calls back into this page through root.
 * Colors, the font family and the glyphs all come from the application's resource dictionary by
 * key, through GetResource.
 */
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CompetitionmanagerMobile
{
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        private ToolbarItem TBIHome;
        private ToolbarItem TBISettings;
        private ToolbarItem TBITable;
        private ToolbarItem TBITimer;
        private ToolbarItem TBIPRINT;
        private Grid grid;
        private MediaElement METimeout;
        private Grid GridTimer;
        private Picker PickerMinutes;
        private Picker PickerSeconds;
        private Xamarin.Forms.Shapes.Rectangle recTimer;
        private IconButton imgPlay;
        private IconButton imgPause;
        private IconButton btReset;
        private TabView TVTunierplan;
        private ListView LVSpielplan;
        private ListView LVGroups;

        /// <summary>
        /// The timer bar and the tab strip size to their content and the list row takes the
        /// remaining space; the media element has no row set, so it sits in row 0 at zero size.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = Color.White;

            TBIHome = CreateToolbarItem("IconHome", 1, TBIHome_Clicked);
            TBISettings = CreateToolbarItem("IconSettings", 0, TBISettings_Clicked);
            TBITable = CreateToolbarItem("IconTable", 0, TBITable_Clicked);
            TBITimer = CreateToolbarItem("IconTimer", 0, TBITimer_Clicked);
            TBIPRINT = CreateToolbarItem("IconPrint", 0, TBIPrint_Clicked);

            grid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            grid.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("DarkBackground"));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            METimeout = new MediaElement
            {
                AutoPlay = false,
                IsLooping = true,
                Source = MediaSource.FromUri(new Uri("ms-appx:///timeout.mp3")),
                ShowsPlaybackControls = true,
                WidthRequest = 0,
                HeightRequest = 0,
                IsVisible = true
            };
            grid.Children.Add(METimeout);

            GridTimer = new Grid
            {
                BackgroundColor = GetResource<Color>("TopbarBackground"),
                IsVisible = false
            };
            Grid.SetRow(GridTimer, 0);

            var timerControls = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            timerControls.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            timerControls.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            timerControls.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var timeSelection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(timeSelection, 1);

            PickerMinutes = CreateTimePicker(TextAlignment.End, 49, PickerMinutes_SelectedIndexChanged);
            timeSelection.Children.Add(PickerMinutes);
            timeSelection.Children.Add(new Label
            {
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                TextColor = GetResource<Color>("TopbarForeground"),
                Text = ":"
            });
            PickerSeconds = CreateTimePicker(TextAlignment.Start, 59, PickerSeconds_SelectedIndexChanged);
            timeSelection.Children.Add(PickerSeconds);
            timerControls.Children.Add(timeSelection);

            recTimer = new Xamarin.Forms.Shapes.Rectangle
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                StrokeThickness = 0
            };
            Grid.SetColumn(recTimer, 1);
            timerControls.Children.Add(recTimer);

            imgPlay = CreateIconButton("IconPlay", true, 0, imgPlay_PointerPressed);
            timerControls.Children.Add(imgPlay);
            imgPause = CreateIconButton("IconPause", false, 0, imgPause_PointerPressed);
            timerControls.Children.Add(imgPause);
            btReset = CreateIconButton("IconReset", true, 2, imgReset_PointerPressed);
            timerControls.Children.Add(btReset);

            GridTimer.Children.Add(timerControls);
            GridTimer.Children.Add(new Xamarin.Forms.Shapes.Rectangle
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill,
                StrokeThickness = 1,
                Margin = new Thickness(0),
                Stroke = GetResource<Color>("TopbarForeground")
            });
            grid.Children.Add(GridTimer);

            TVTunierplan = new TabView();
            TVTunierplan.SelectionChanged += TVTunierplan_SelectionChanged;
            Grid.SetRow(TVTunierplan, 1);

            var spielplanTab = new TabViewItem { AutomationId = "0" };
            CornerRadiusEffect.SetCornerRadius(spielplanTab, new CornerRadius(0, 0, 0, 20));
            spielplanTab.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("DarkBackground"));
            var spielplanTabTemplate = new ControlTemplate();
            var spielplanTabLoader = new SpielplanTabTemplate { root = this };
            spielplanTabLoader.parentValues = new object[] { spielplanTabTemplate, spielplanTab, TVTunierplan, grid, this };
            ((IDataTemplate)spielplanTabTemplate).LoadTemplate = spielplanTabLoader.LoadDataTemplate;
            spielplanTab.ControlTemplate = spielplanTabTemplate;
            spielplanTab.Content = new Grid();
            TVTunierplan.TabItems.Add(spielplanTab);

            var gruppenTab = new TabViewItem
            {
                AutomationId = "1",
                VerticalOptions = LayoutOptions.Start
            };
            CornerRadiusEffect.SetCornerRadius(gruppenTab, new CornerRadius(0, 0, 20, 0));
            gruppenTab.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetResource<Color>("LightSecondaryBackground"), GetResource<Color>("DarkSecondaryBackground"));
            var gruppenTabTemplate = new ControlTemplate();
            var gruppenTabLoader = new GruppenTabTemplate { root = this };
            gruppenTabLoader.parentValues = new object[] { gruppenTabTemplate, gruppenTab, TVTunierplan, grid, this };
            ((IDataTemplate)gruppenTabTemplate).LoadTemplate = gruppenTabLoader.LoadDataTemplate;
            gruppenTab.ControlTemplate = gruppenTabTemplate;
            gruppenTab.Content = new Grid();
            TVTunierplan.TabItems.Add(gruppenTab);

            grid.Children.Add(TVTunierplan);

            LVSpielplan = new ListView
            {
                Footer = "",
                IsGroupingEnabled = false,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                Margin = new Thickness(0)
            };
            Grid.SetRow(LVSpielplan, 2);
            LVSpielplan.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("DarkBackground"));
            LVSpielplan.SetAppThemeColor(ListView.SeparatorColorProperty, GetResource<Color>("LightForeground"), GetResource<Color>("DarkForeground"));
            var spielItemTemplate = new DataTemplate();
            var spielItemLoader = new SpielItemTemplate { root = this };
            spielItemLoader.parentValues = new object[] { spielItemTemplate, LVSpielplan, grid, this };
            ((IDataTemplate)spielItemTemplate).LoadTemplate = spielItemLoader.LoadDataTemplate;
            LVSpielplan.ItemTemplate = spielItemTemplate;
            grid.Children.Add(LVSpielplan);

            LVGroups = new ListView
            {
                Footer = "",
                SelectionMode = ListViewSelectionMode.None,
                IsVisible = false,
                IsGroupingEnabled = true,
                HasUnevenRows = true,
                Margin = new Thickness(0, 15, 0, 0)
            };
            Grid.SetRow(LVGroups, 2);
            LVGroups.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("DarkBackground"));
            LVGroups.SetAppThemeColor(ListView.SeparatorColorProperty, GetResource<Color>("LightForeground"), GetResource<Color>("DarkForeground"));
            var gruppenItemTemplate = new DataTemplate();
            var gruppenItemLoader = new GruppenItemTemplate { root = this };
            gruppenItemLoader.parentValues = new object[] { gruppenItemTemplate, LVGroups, grid, this };
            ((IDataTemplate)gruppenItemTemplate).LoadTemplate = gruppenItemLoader.LoadDataTemplate;
            LVGroups.ItemTemplate = gruppenItemTemplate;
            var gruppenHeaderTemplate = new DataTemplate();
            var gruppenHeaderLoader = new GruppenHeaderTemplate { root = this };
            gruppenHeaderLoader.parentValues = new object[] { gruppenHeaderTemplate, LVGroups, grid, this };
            ((IDataTemplate)gruppenHeaderTemplate).LoadTemplate = gruppenHeaderLoader.LoadDataTemplate;
            LVGroups.GroupHeaderTemplate = gruppenHeaderTemplate;
            grid.Children.Add(LVGroups);

            Content = grid;
        }

        /// <summary>
        /// The cast needs the stored value to already be a T, such as a Color for the background
        /// keys or a string for the glyph keys.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private ToolbarItem CreateToolbarItem(string glyphKey, int priority, EventHandler clicked)
        {
            var item = new ToolbarItem();
            item.Clicked += clicked;
            item.Priority = priority;
            item.IconImageSource = new FontImageSource
            {
                FontFamily = GetResource<string>("CustomFont"),
                Glyph = GetResource<string>(glyphKey)
            };
            ToolbarItems.Add(item);
            return item;
        }

        private Picker CreateTimePicker(TextAlignment alignment, int selectedIndex, EventHandler selectedIndexChanged)
        {
            var picker = new Picker
            {
                AutomationId = "TimePicker",
                HorizontalTextAlignment = alignment,
                SelectedIndex = selectedIndex
            };
            picker.SelectedIndexChanged += selectedIndexChanged;
            picker.FontSize = 20;
            picker.BackgroundColor = Color.Transparent;
            picker.TextColor = GetResource<Color>("TopbarForeground");
            // Items run from "59" down to "00", so index i shows 59 − i: the minutes picker's 49
            // shows "10" and the seconds picker's 59 shows "00". The index is set again because
            // the list was still empty when the initializer set it.
            for (int value = 59; value >= 0; value--)
            {
                picker.Items.Add(value.ToString("00", CultureInfo.InvariantCulture));
            }
            picker.SelectedIndex = selectedIndex;
            return picker;
        }

        /// <summary>
        /// Play and pause both go into column 0 with only play visible, so a single button shows
        /// there at first.
        /// </summary>
        private IconButton CreateIconButton(string glyphKey, bool isVisible, int column, EventHandler clicked)
        {
            var button = new IconButton { BackgroundColor = Color.Transparent };
            button.Clicked += clicked;
            button.IsVisible = isVisible;
            button.FontFamily = GetResource<string>("CustomFont");
            button.TextColor = GetResource<Color>("TopbarForeground");
            button.FontSize = 25;
            button.Text = GetResource<string>(glyphKey);
            button.Margin = new Thickness(10);
            Grid.SetColumn(button, column);
            return button;
        }
    }
}
