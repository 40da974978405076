/*
 * Shows six tournament modes as tappable rows, each with a theme-dependent icon and a label.
 * Tapping a row creates a new tournament of that mode, gives it the name passed to the constructor
 * and saves it. It then replaces the current modal with a navigation page built for that
 * tournament type, coloured from the app's top-bar resources.
 */
using System;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Wahl des Turniermodus für ein neues Turnier.
    /// </summary>
    public partial class ModusPage : ContentPage
    {
        private readonly string TunierName;

        public ModusPage(string Name)
        {
            // The name must be stored before InitializeComponent runs, because that method uses it
            // as the page title.
            TunierName = Name;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            Title = TunierName;
            NavigationPage.SetHasBackButton(this, true);
            this.SetOnAppTheme<object>(BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));

            StackLayout stack = new StackLayout { Padding = new Thickness(10) };
            stack.Children.Add(CreateModus(AppResources.AlleGegenAlleModus_Text, AppResources.ISNurGruppenphase, AppResources.ISNurGruppenphase_light, () => new AlleGegenAlleTunier()));
            stack.Children.Add(CreateModus(AppResources.NurKOModus_Text, AppResources.ISNurKO, AppResources.ISNurKO_light, () => new KOTunier()));
            stack.Children.Add(CreateModus(AppResources.GruppenKOModus_Text, AppResources.ISGruppenphaseKO, AppResources.ISGruppenphaseKO_light, () => new GruppenKOTunier()));
            stack.Children.Add(CreateModus(AppResources.EntscheidungsgruppenModus_Text, AppResources.ISGruppenphaseZwischengruppe, AppResources.ISGruppenphaseZwischengruppe_light, () => new EntscheidungsgruppeTunier()));
            stack.Children.Add(CreateModus(AppResources.ZwischengruppenModus_Text, AppResources.ISGruppenphaseZwischengruppeKO, AppResources.ISGruppenphaseZwischengruppeKO_light, () => new ZwischengruppenTunier()));
            stack.Children.Add(CreateModus(AppResources.EinfacherPunktzählerModus_Text, AppResources.ISPunktezaehler, AppResources.ISPunktezaehler_light, () => new PunktzählerTunier()));
            Content = new ScrollView { Content = stack };
        }

        private View CreateModus(string text, string image, string imageDark, Func<Tunier> createTunier)
        {
            object Res(string key) => Application.Current.Resources[key];

            Grid grid = new Grid { Margin = new Thickness(5) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Image icon = new Image { HeightRequest = 60, WidthRequest = 60, Aspect = Aspect.AspectFit };
            icon.SetOnAppTheme<ImageSource>(Image.SourceProperty, image, imageDark);
            grid.Children.Add(icon);

            Label label = new Label { Text = text, FontSize = 18, VerticalOptions = LayoutOptions.Center };
            label.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetColumn(label, 1);
            grid.Children.Add(label);

            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The factory runs on each tap, so every tap saves and opens a new tournament object.
            tap.Tapped += (sender, e) => Modus_Tapped(createTunier());
            grid.GestureRecognizers.Add(tap);
            return grid;
        }

        private async void Modus_Tapped(Tunier tunier)
        {
            tunier.Name = TunierName;
            // The tournament is saved with its name already set, before any page for it is
            // created.
            StoreHelper.TunierSpeichern(tunier);

            Page page;
            if (tunier is AlleGegenAlleTunier)
            {
                page = new NurGruppenphasePage(tunier as AlleGegenAlleTunier);
            }
            else if (tunier is KOTunier)
            {
                page = new NurKOPhasePage(tunier as KOTunier);
            }
            else if (tunier is GruppenKOTunier)
            {
                page = new GruppenKOPage(tunier as GruppenKOTunier);
            }
            else if (tunier is EntscheidungsgruppeTunier)
            {
                page = new EntscheidungsgruppePage(tunier as EntscheidungsgruppeTunier);
            }
            else if (tunier is ZwischengruppenTunier)
            {
                page = new ZwischengruppenTurnierPage(tunier as ZwischengruppenTunier);
            }
            else
            {
                page = new EinfacherPunktezählerPage(tunier as PunktzählerTunier);
            }

            // The modal holding this page is popped first, so the new navigation page replaces it
            // and does not stack on top of it.
            await Navigation.PopModalAsync();
            await Navigation.PushModalAsync(new NavigationPage(page) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
        }
    }
}
