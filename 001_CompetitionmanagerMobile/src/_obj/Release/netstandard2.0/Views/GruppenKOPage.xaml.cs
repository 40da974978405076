using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class GruppenKOPage : ContentPage
    {
        private DataTemplate CreateSettingsIconTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new FontImageSource
                {
                    FontFamily = (string)FindResource("CustomFont"),
                    Glyph = (string)FindResource("IconSettings")
                };
                icon.SetOnAppTheme(FontImageSource.ColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));

                return new Image
                {
                    HeightRequest = 30d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = icon
                };
            });
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
