/*
 * Code-behind for the settings page of a tournament with group stage and knockout rounds, holding
 * the tournament in `tunier` and forwarding most control events to `einstellungen`. Row handlers
 * take the group, team or criterion from the tapped control's BindingContext or AutomationId.
 * Changes to the advance pickers recompute the options and team counts, then save the tournament
 * through StoreHelper. Saving is skipped while `einstellungen.Laden` is set.
 */
using System;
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
        public GruppenKOPage(GruppenKOTunier tunier)
        {
            this.tunier = tunier;
            InitializeComponent();
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's, and returns null when
        /// neither has the key.
        /// </summary>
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
            // The factory runs once per displayed item, so each row gets its own icon source,
            // coloured by light or dark theme.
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

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            einstellungen.GruppeWählen((sender as Label).BindingContext as Gruppe);
        }

        private void btDeleteGroup_Clicked(object sender, EventArgs e)
        {
            einstellungen.GruppeLöschen((sender as IconButton).BindingContext as Gruppe);
        }

        private void btGruppeHinzu_Clicked(object sender, EventArgs e)
        {
            einstellungen.GruppeHinzu();
        }

        private void btDelete_Clicked(object sender, EventArgs e)
        {
            einstellungen.TeamLöschen((sender as Element).BindingContext as Team);
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            einstellungen.NameGeändert(sender as Entry);
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            einstellungen.NameVerlassen(sender as Entry);
        }

        private void btUp_Clicked(object sender, EventArgs e)
        {
            // The AutomationId names the criterion; -1 moves it up and 1 moves it down.
            einstellungen.KriteriumVerschieben((sender as Label).AutomationId, -1);
        }

        private void btDown_Clicked(object sender, EventArgs e)
        {
            einstellungen.KriteriumVerschieben((sender as Label).AutomationId, 1);
        }

        /// <summary>
        /// Wie viele je Gruppe weiterkommen und wie viele der Nächstplatzierten dazu: nur so, dass die erste K.-o.-Runde aufgeht.
        /// </summary>
        private void Reload_Weiterkommen()
        {
            int gruppen = tunier.Gruppen.Count;
            // 32 / gruppen is integer division, so 3 groups give 10. `TeamsWeiterkommen` is stored
            // before the next line because the options for extra teams depend on it.
            tunier.TeamsWeiterkommen = einstellungen.Auswahl(cbTeamsWeiter, Gruppeneinstellungen.TeamsWeiter(gruppen, 32 / gruppen), tunier.TeamsWeiterkommen);
            tunier.TeamsWeiterkommenDazu = einstellungen.Auswahl(cbTeamsWeiterDazu, Gruppeneinstellungen.TeamsDazu(gruppen, tunier.TeamsWeiterkommen, 32 / gruppen), tunier.TeamsWeiterkommenDazu);
            tbTeamsCount.Text = AppResources.TeamsCount + tunier.TeamsGesamt;
            // With 4 groups, 2 advancing from each group and 1 extra team, the label shows 4 * 2 +
            // 1 = 9.
            tbTeamsKOCount.Text = AppResources.TeamsKOCount + (gruppen * tunier.TeamsWeiterkommen + tunier.TeamsWeiterkommenDazu);
        }

        private void cbTeamsWeiter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // `einstellungen.Laden` is set while settings are loading; the early return keeps
            // picker changes made during loading from overwriting or saving the tournament.
            if (einstellungen.Laden)
            {
                return;
            }
            tunier.TeamsWeiterkommen = Convert.ToInt32(cbTeamsWeiter.SelectedItem);
            // Both pickers are read because the extra-teams picker may still hold a value that the
            // new per-group choice no longer allows; `Reload_Weiterkommen` then rebuilds its
            // options.
            tunier.TeamsWeiterkommenDazu = Convert.ToInt32(cbTeamsWeiterDazu.SelectedItem);
            Reload_Weiterkommen();
            StoreHelper.TunierSpeichern(tunier);
        }

        private void cbHinRück_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // This handler has no `Laden` check, so every change saves at once.
            tunier.HinundRück = cbHinRück.IsChecked;
            StoreHelper.TunierSpeichern(tunier);
        }
    }
}
