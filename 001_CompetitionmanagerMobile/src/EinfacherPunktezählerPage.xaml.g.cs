using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class EinfacherPunktezählerPage : ContentPage
    {
        private Grid grid;
        private FontImageSource btAdd;
        private StackLayout slScoreSheets;
        private ListView CheckList;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            SetValue(SafeAreaEffect.SafeAreaProperty, new SafeArea(true));
            this.SetOnAppTheme<object>(BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength((double)Res("HeaderHeight")) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            BoxView boxView = new BoxView();
            boxView.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightSecondaryBackground"), Res("DarkSecondaryBackground"));
            grid.Children.Add(boxView);

            btAdd = new FontImageSource { FontFamily = (string)Res("CustomFont"), Glyph = (string)Res("IconAddTeam"), Size = 16 };
            btAdd.SetOnAppTheme<object>(FontImageSource.ColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Button addButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                ImageSource = btAdd,
                BackgroundColor = Device.RuntimePlatform == Device.iOS ? Color.Transparent : Color.LightGray
            };
            Grid.SetRow(addButton, 0);
            addButton.Clicked += btnAdd_Clicked;
            grid.Children.Add(addButton);

            slScoreSheets = new StackLayout { VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill };
            Grid.SetRow(slScoreSheets, 0);
            Grid.SetColumn(slScoreSheets, 0);
            grid.Children.Add(slScoreSheets);

            CheckList = new ListView(ListViewCachingStrategy.RecycleElement) { SeparatorVisibility = SeparatorVisibility.None, IsPullToRefreshEnabled = true };
            CheckList.ItemTapped += CheckList_ItemTapped;
            CheckList.SetBinding(ListView.ItemsSourceProperty, "Scoresheets");
            Grid.SetRow(CheckList, 1);
            var teamTemplateLoader = new TeamTemplate { root = this };
            var teamTemplate = new DataTemplate(teamTemplateLoader.LoadDataTemplate);
            teamTemplateLoader.parentValues = new object[] { teamTemplate, CheckList, grid, this };
            CheckList.ItemTemplate = teamTemplate;
            grid.Children.Add(CheckList);

            Content = grid;
        }

        private sealed class TeamTemplate
        {
            internal EinfacherPunktezählerPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                object Res(string key) => Application.Current.Resources[key];

                // The .xaml's visual states (row Selected / Normal, entry Disabled) are not built here.
                Grid rowGrid = new Grid { Padding = new Thickness(10) };

                SwipeView swipeView = new SwipeView { IsClippedToBounds = true, BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0) };
                swipeView.RightItems = new SwipeItems { Mode = SwipeMode.Execute, SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close };

                SwipeItemView deleteItem = new SwipeItemView { WidthRequest = 100, HorizontalOptions = LayoutOptions.Fill };
                deleteItem.Invoked += root.btDelete_Clicked;
                deleteItem.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
                deleteItem.SetBinding(Element.AutomationIdProperty, ".");

                Button deleteButton = new Button { HorizontalOptions = LayoutOptions.End, BackgroundColor = Color.Transparent, Text = AppResources.Delete };
                deleteButton.SetBinding(Element.AutomationIdProperty, ".");
                deleteButton.Clicked += root.btDelete_Clicked;
                deleteButton.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
                FontImageSource deleteIcon = new FontImageSource { FontFamily = (string)Res("CustomFont"), Glyph = (string)Res("Icondelete"), Size = 16 };
                deleteIcon.SetOnAppTheme<object>(FontImageSource.ColorProperty, Res("LightForeground"), Res("DarkForeground"));
                deleteButton.ImageSource = deleteIcon;
                deleteItem.Content = deleteButton;
                swipeView.RightItems.Add(deleteItem);

                Grid teamGrid = new Grid();
                teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                teamGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                Entry entry = new Entry
                {
                    PlaceholderColor = Color.Gray,
                    IsTextPredictionEnabled = false,
                    IsSpellCheckEnabled = false,
                    TabIndex = -1,
                    Keyboard = Keyboard.Text,
                    Placeholder = AppResources.TBTeamName_PlaceholderText,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    FontSize = 20
                };
                entry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
                entry.SetOnAppTheme<object>(Entry.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
                entry.Unfocused += root.Entry_Unfocused;
                entry.TextChanged += root.Entry_TextChanged;
                entry.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightSecondaryBackground"), Res("DarkSecondaryBackground"));
                entry.SetBinding(Entry.TextProperty, "Teamname", BindingMode.TwoWay);
                teamGrid.Children.Add(entry);

                Label punkte = new Label { Margin = new Thickness(10, 0), VerticalOptions = LayoutOptions.Center, FontSize = 20, HorizontalOptions = LayoutOptions.Center };
                punkte.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
                Grid.SetColumn(punkte, 1);
                punkte.SetBinding(Label.TextProperty, "PunkteSt");
                teamGrid.Children.Add(punkte);

                swipeView.Content = teamGrid;
                rowGrid.Children.Add(swipeView);
                return rowGrid;
            }
        }
    }
}
