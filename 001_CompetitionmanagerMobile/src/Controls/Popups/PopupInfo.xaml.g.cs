using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class PopupInfo : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Grid grid;
        private Grid ChildElements;
        private Label lbMessage;
        private Button PrimaryButton;
        private Button CloseButton;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            CloseWhenBackgroundIsClicked = true;
            Padding = new Thickness(0);
            this.SetOnAppTheme<object>(BackgroundColorProperty, Res("LightPopupBackgroundColor"), Res("DarkPopupBackgroundColor"));

            grid = new Grid { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Center, Padding = new Thickness(10) };
            grid.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(20));
            grid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            ChildElements = new Grid();
            Grid.SetColumnSpan(ChildElements, 2);
            grid.Children.Add(ChildElements);

            lbMessage = new Label { HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(10), FontSize = 16 };
            Grid.SetRow(lbMessage, 1);
            Grid.SetColumnSpan(lbMessage, 2);
            lbMessage.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            grid.Children.Add(lbMessage);

            PrimaryButton = new Button { Text = AppResources.UserInfoOKText, BackgroundColor = Color.Transparent };
            PrimaryButton.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetRow(PrimaryButton, 2);
            Grid.SetColumn(PrimaryButton, 0);
            PrimaryButton.Clicked += PrimaryButton_Clicked;
            grid.Children.Add(PrimaryButton);

            CloseButton = new Button { Text = AppResources.UserInfoNotAgain, BackgroundColor = Color.Transparent };
            CloseButton.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetRow(CloseButton, 2);
            Grid.SetColumn(CloseButton, 1);
            CloseButton.Clicked += CloseButton_Clicked;
            grid.Children.Add(CloseButton);

            Content = grid;
        }
    }
}
