using CompetitionmanagerMobile.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;

namespace CompetitionmanagerMobile
{
    public partial class GruppenKOPage : ContentPage
    {
        public GruppenKOPage()
        {
            InitializeComponent();
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateListIconTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new FontImageSource
                {
                    FontFamily = FindResource("CustomFont") as string,
                    Glyph = FindResource("IconList") as string
                };
                icon.SetOnAppTheme<object>(FontImageSource.ColorProperty,
                    FindResource("LightForeground"),
                    FindResource("DarkForeground"));

                var image = new Image
                {
                    HeightRequest = 30d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = icon
                };
                return image;
            });
        }

    }
}
