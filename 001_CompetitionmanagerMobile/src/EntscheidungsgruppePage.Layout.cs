/*
 * Builds the decision-group tournament's settings page on the shared Gruppeneinstellungen, wiring
 * its scoring and points accessors to this tournament and adding the team counts, the advancement
 * picker and the round options.
 */
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The page's layout, built with the group pages' shared parts.
    public partial class EntscheidungsgruppePage : ContentPage
    {
        private EntscheidungsgruppeTunier tunier;
        private Gruppeneinstellungen einstellungen;
        private Label tbTeamsCount;
        private Label tbTeamsEGCount;
        private Picker cbTeamsWeiter;
        private Switch switchSpieleEntscheidungsgruppe;
        private Label lbSpieleEntscheidungsgruppe;
        private CheckBox cbHinRück;

        private void InitializeComponent()
        {
            einstellungen = new Gruppeneinstellungen(this, tunier, tunier.Gruppen)
            {
                Wertung = () => tunier.Wertung,
                WertungSetzen = x => tunier.Wertung = x,
                WertungText = () => tunier.WertungText,
                Punkte = () => new[] { tunier.PunkteSieg, tunier.PunkteUnentschieden, tunier.PunkteNiederlage },
                PunkteSetzen = x =>
                {
                    tunier.PunkteSieg = x[0];
                    tunier.PunkteUnentschieden = x[1];
                    tunier.PunkteNiederlage = x[2];
                },
                CreateGames = tunier.CreateGames,
                Neuberechnen = Reload_Weiterkommen
            };

            tbTeamsCount = Gruppeneinstellungen.Anzeige();
            tbTeamsEGCount = Gruppeneinstellungen.Anzeige();
            cbTeamsWeiter = new Picker { StyleId = "cbTeamsWeiter" };
            cbTeamsWeiter.SelectedIndexChanged += cbTeamsWeiter_SelectedIndexChanged;
            switchSpieleEntscheidungsgruppe = new Switch { IsToggled = tunier.AlleGegenAlleEG };
            switchSpieleEntscheidungsgruppe.Toggled += switchSpieleEntscheidungsgruppe_Toggled;
            lbSpieleEntscheidungsgruppe = Gruppeneinstellungen.Anzeige(tunier.AlleGegenAlleEG ? AppResources.SwitchSpieleEnscheidungsgruppe_OnContent : AppResources.SwitchSpieleEnscheidungsgruppe_OffContent);
            cbHinRück = new CheckBox { IsChecked = tunier.HinundRück };
            cbHinRück.CheckedChanged += cbHinRück_CheckedChanged;
            StackLayout settings = new StackLayout
            {
                Children =
                {
                    tbTeamsCount,
                    Gruppeneinstellungen.Überschrift(AppResources.Entscheidungsgruppe),
                    Gruppeneinstellungen.Zeile(AppResources.WeiterkommenProGruppe, cbTeamsWeiter),
                    tbTeamsEGCount,
                    Gruppeneinstellungen.Überschrift(AppResources.SwitchSpieleEnscheidungsgruppe_Header),
                    Gruppeneinstellungen.Zeile(lbSpieleEntscheidungsgruppe, switchSpieleEntscheidungsgruppe),
                    Gruppeneinstellungen.Zeile(AppResources.HinRückVorrunde_Content, cbHinRück)
                }
            };

            TeamTemplate teamLoader = new TeamTemplate { root = this };
            DataTemplate teamTemplate = new DataTemplate(teamLoader.LoadDataTemplate);
            Content = einstellungen.Aufbauen(CreateListIconTemplate(), CreateSettingsIconTemplate(), new DataTemplate(LoadGroupTemplate), teamTemplate, new DataTemplate(LoadCriteriaTemplate),
                btGruppeHinzu_Clicked, settings, einstellungen.HinzuKnopf());
            teamLoader.parentValues = new object[] { teamTemplate, einstellungen.LVTeams, Content, this };
        }

        private sealed partial class TeamTemplate
        {
            /// <summary>
            /// Filled only after Aufbauen, since Content and the team list exist only then.
            /// </summary>
            internal object[] parentValues;
            internal EntscheidungsgruppePage root;
        }
    }
}
