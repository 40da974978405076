using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class PopupInfoSwipeTeams : PopupInfo
    {
        private SwipeView SV;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            SV = new SwipeView
            {
                HeightRequest = 40,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            Grid.SetColumn(SV, Device.Idiom == TargetIdiom.Tablet ? 1 : 0);
            Grid.SetColumnSpan(SV, Device.Idiom == TargetIdiom.Tablet ? 1 : 3);

            // The .xaml binds the delete item's AutomationId to BindingContext.DeleteTeamCommand of an x:Reference CompPage
            // that is declared nowhere: the hint's sample row deletes nothing, so it stays unbound.
            FontImageSource deleteIcon = new FontImageSource { FontFamily = (string)Res("CustomFont"), Glyph = (string)Res("Icondelete"), Size = 16 };
            deleteIcon.SetOnAppTheme<object>(FontImageSource.ColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Button deleteButton = new Button { HorizontalOptions = LayoutOptions.End, BackgroundColor = Color.Transparent, Text = AppResources.Delete, ImageSource = deleteIcon };
            deleteButton.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            SwipeItemView deleteItem = new SwipeItemView { WidthRequest = 250, HorizontalOptions = LayoutOptions.Fill, BackgroundColor = Color.Red, Content = deleteButton };
            SV.RightItems = new SwipeItems { Mode = SwipeMode.Execute, SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close };
            SV.RightItems.Add(deleteItem);

            Entry entry = new Entry
            {
                Keyboard = Keyboard.Text,
                Placeholder = AppResources.TBTeamName_PlaceholderText,
                Text = AppResources.TBTeamName_PlaceholderText,
                FontSize = 20,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                PlaceholderColor = Color.Gray
            };
            entry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
            entry.SetOnAppTheme<object>(Entry.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            entry.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightSecondaryBackground"), Res("DarkSecondaryBackground"));
            SV.Content = entry;
            grid.Children.Add(SV);

            ChildContent = grid;
        }
    }
}
