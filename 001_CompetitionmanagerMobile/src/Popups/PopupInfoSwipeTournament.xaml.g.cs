using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class PopupInfoSwipeTournament : PopupInfo
    {
        private SwipeView SV;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            StackLayout stack = new StackLayout();

            Xamarin.Forms.Shapes.Rectangle upperLine = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            upperLine.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            stack.Children.Add(upperLine);

            SV = new SwipeView { BackgroundColor = Color.Transparent };
            SV.RightItems.Add(CreateSwipeItem(AppResources.Delete, "Icondelete"));
            SV.RightItems.Add(CreateSwipeItem(AppResources.Duplizieren, "IconCopy"));

            Grid grid = new Grid { HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(5) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label nameLabel = new Label { FontAttributes = FontAttributes.Bold, Padding = new Thickness(0), HorizontalOptions = LayoutOptions.Fill, FontSize = 16, Text = AppResources.TournamentName_PlaceholderText };
            nameLabel.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            grid.Children.Add(nameLabel);
            Label typeLabel = new Label { Padding = new Thickness(0), HorizontalOptions = LayoutOptions.Fill, FontSize = 12, Text = AppResources.AlleGegenAlleModus_Text };
            Grid.SetRow(typeLabel, 1);
            typeLabel.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            grid.Children.Add(typeLabel);
            SV.Content = grid;
            stack.Children.Add(SV);

            Xamarin.Forms.Shapes.Rectangle lowerLine = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            lowerLine.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            stack.Children.Add(lowerLine);

            ChildContent = stack;
        }

        private static SwipeItem CreateSwipeItem(string text, string glyphKey)
        {
            object Res(string key) => Application.Current.Resources[key];

            FontImageSource icon = new FontImageSource { FontFamily = (string)Res("CustomFont"), Glyph = (string)Res(glyphKey) };
            icon.SetOnAppTheme<object>(FontImageSource.ColorProperty, Res("LightForeground"), Res("DarkForeground"));
            SwipeItem item = new SwipeItem { Text = text, IconImageSource = icon };
            item.SetOnAppTheme<object>(SwipeItem.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            return item;
        }
    }
}
