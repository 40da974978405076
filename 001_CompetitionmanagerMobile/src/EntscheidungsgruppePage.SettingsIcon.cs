/*
 * Builds a data template whose items are centred settings icons, 30 units high, drawn from a font
 * glyph and coloured by the light or dark app theme. Each resource is read from the page's own
 * dictionary first, then from the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntscheidungsgruppePage : ContentPage
    {
        private DataTemplate CreateSettingsIconTemplate()
        {
            // The factory runs once per created view, so each item gets its own Image and
            // FontImageSource.
            return new DataTemplate(() =>
            {
                var iconSource = new FontImageSource();
                iconSource.SetOnAppTheme<object>(
                    FontImageSource.ColorProperty,
                    LookupResource("LightForeground"),
                    LookupResource("DarkForeground"));
                // If the key is missing, the cast gives null; a non-string resource throws
                // InvalidCastException.
                iconSource.FontFamily = (string)LookupResource("CustomFont");
                iconSource.Glyph = (string)LookupResource("IconSettings");

                var icon = new Image
                {
                    HeightRequest = 30d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.Source = iconSource;
                return icon;
            });
        }

        private object LookupResource(string key)
        {
            // Page resources take precedence over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Neither dictionary has the key.
            return null;
        }
    }
}
