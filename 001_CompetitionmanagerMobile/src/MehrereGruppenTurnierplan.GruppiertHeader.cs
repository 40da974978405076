/*
 * Builds the header template for the grouped view: a centred label showing the localized grouped
 * text, with a text colour that follows the app theme. The constructors only load the page's
 * markup.
 */
using CompetitionmanagerMobile.Resources;

using MarcTron.Plugin;

using Plugin.StoreReview;

using System.ComponentModel;
using System.Timers;

using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    [DesignTimeVisible(false)]
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        /// <summary>
        /// Delegates to the bool constructor with false.
        /// </summary>
        public MehrereGruppenTurnierplan() : this(false)
        {
        }

        public MehrereGruppenTurnierplan(bool repaint)
        {
            InitializeComponent();
        }

        private DataTemplate CreateGruppiertHeaderTemplate()
        {
            // The factory runs once for each header created, so each header gets its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = 25,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    Text = AppResources.Gruppiert
                };
                // The first colour applies in light mode and the second in dark mode, and the
                // label switches when the theme changes.
                label.SetAppThemeColor(Label.TextColorProperty,
                    (Color)FindStaticResource("LightForeground"),
                    (Color)FindStaticResource("DarkForeground"));
                return label;
            });
        }

    }
}
