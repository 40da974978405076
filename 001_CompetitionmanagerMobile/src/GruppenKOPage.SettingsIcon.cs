/*
 * Builds a data template whose views are 30-unit, centred images of a settings glyph from a custom
 * font, coloured to match the light or dark app theme.
 */
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class GruppenKOPage : ContentPage
    {
        private DataTemplate CreateSettingsIconTemplate()
        {
            // The factory runs each time the template creates content, so every image gets its own
            // icon source.
            return new DataTemplate(() =>
            {
                var icon = new FontImageSource
                {
                    FontFamily = (string)FindResource("CustomFont"),
                    Glyph = (string)FindResource("IconSettings")
                };
                // The first resource applies under the light theme and the second under the dark
                // one.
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

    }
}
