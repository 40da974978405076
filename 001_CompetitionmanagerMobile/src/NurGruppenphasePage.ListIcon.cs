/*
 * Builds a data template for a centered list icon whose glyph, font and light/dark colors come
 * from resources, looking in the page's resources first and then the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NurGruppenphasePage : ContentPage
    {
        private DataTemplate CreateListIconTemplate()
        {
            // The factory runs once per instantiated item, so each item gets its own icon source
            // and image.
            return new DataTemplate(() =>
            {
                var icon = new FontImageSource();
                icon.SetAppThemeColor(FontImageSource.ColorProperty,
                    (Color)FindPageResource("LightForeground"),
                    (Color)FindPageResource("DarkForeground"));
                icon.FontFamily = (string)FindPageResource("CustomFont");
                icon.Glyph = (string)FindPageResource("IconList");

                return new Image
                {
                    HeightRequest = 30d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = icon
                };
            });
        }

        private object FindPageResource(string key)
        {
            // A page resource shadows an application resource with the same key; the application
            // lookup has no existence check.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
