using CompetitionmanagerMobile.HandlerHolder;
using CompetitionmanagerMobile.Resources;
using CompetitionmanagerMobile.UtilClasses;
using CompetitionmanagerMobile.ViewModels;

using MarcTron.Plugin;

using Plugin.StoreReview;

using System.ComponentModel;
using System.Timers;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;

namespace CompetitionmanagerMobile
{
    [DesignTimeVisible(false)]
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        public MehrereGruppenTurnierplan() : this(false)
        {
        }

        public MehrereGruppenTurnierplan(bool repaint)
        {
            InitializeComponent();
        }

        private DataTemplate CreateGruppiertHeaderTemplate()
        {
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
                label.SetAppThemeColor(Label.TextColorProperty,
                    (Color)FindStaticResource("LightForeground"),
                    (Color)FindStaticResource("DarkForeground"));
                return label;
            });
        }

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
            return Color.Default;
        }
    }
}
