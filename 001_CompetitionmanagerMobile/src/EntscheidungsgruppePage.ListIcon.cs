/*
 * Supplies a data template whose items are centered, 30-high images of a font glyph, coloured by
 * app theme; every resource comes from the page dictionary, falling back to the application's.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Acr.UserDialogs;

namespace CompetitionmanagerMobile
{
    public partial class EntscheidungsgruppePage : ContentPage
    {
        DataTemplate CreateListIconTemplate()
        {
            // Runs once per created item, so each image gets its own FontImageSource.
            return new DataTemplate(() =>
            {
                var iconSource = new FontImageSource
                {
                    FontFamily = (string)FindPageResource("CustomFont"),
                    Glyph = (string)FindPageResource("IconList")
                };
                iconSource.SetOnAppTheme<object>(FontImageSource.ColorProperty, FindPageResource("LightForeground"), FindPageResource("DarkForeground"));
                return new Image
                {
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = iconSource
                };
            });
        }

        object FindPageResource(string key)
        {
            // Page resources take precedence over application ones with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Missing keys yield null, which the string casts above pass through.
            return null;
        }
    }
}
