/*
 * Supplies the list tab's icon: a DataTemplate whose factory builds an Image that shows the
 * IconList glyph in the light or dark foreground colour.
 */
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class ZwischengruppenTurnierPage : ContentPage
    {
        private DataTemplate CreateListIconTemplate()
        {
            // The lambda runs each time the template makes content. So the resources are looked up
            // then, and each use gets its own icon and Image.
            return new DataTemplate(() =>
            {
                var icon = new FontImageSource
                {
                    FontFamily = (string)FindResource("CustomFont"),
                    Glyph = (string)FindResource("IconList")
                };
                icon.SetAppThemeColor(FontImageSource.ColorProperty,
                    (Color)FindResource("LightForeground"),
                    (Color)FindResource("DarkForeground"));

                return new Image
                {
                    Source = icon,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
            });
        }

    }
}
