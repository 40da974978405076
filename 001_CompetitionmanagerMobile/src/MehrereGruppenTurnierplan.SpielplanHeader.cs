/*
 * Builds the template for the centered, large, theme-colored "Spielplan" header label, taking its
 * light and dark foreground colors from resources looked up first on the page and then on the
 * application.
 */
using CompetitionmanagerMobile.Resources;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        private DataTemplate CreateSpielplanHeaderTemplate()
        {
            // The factory runs for each header instance, so each one gets its own new label.
            return new DataTemplate(() =>
            {
                Label label = new Label
                {
                    FontSize = 25,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                // Both colors are resolved once, when the label is created; a key found nowhere
                // passes null for that theme.
                label.SetOnAppTheme<object>(Label.TextColorProperty, FindStaticResource("LightForeground"), FindStaticResource("DarkForeground"));
                label.Text = AppResources.Spielplan;
                return label;
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key; the result is null if
        /// neither has it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
