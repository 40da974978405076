/*
 * Builds the group-plus-knockout tournament's settings page on the shared Gruppeneinstellungen,
 * adding the team counts, pickers for advancing and extra teams and the return-leg option; both
 * pickers share one change handler.
 */
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The page's layout, built with the group pages' shared parts.
    public partial class GruppenKOPage : ContentPage
    {
        private GruppenKOTunier tunier;
        private Gruppeneinstellungen einstellungen;
        private Label tbTeamsCount;
        private Label tbTeamsKOCount;
        private Picker cbTeamsWeiter;
        private Picker cbTeamsWeiterDazu;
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
            tbTeamsKOCount = Gruppeneinstellungen.Anzeige();
            cbTeamsWeiter = new Picker { StyleId = "cbTeamsWeiter" };
            cbTeamsWeiter.SelectedIndexChanged += cbTeamsWeiter_SelectedIndexChanged;
            cbTeamsWeiterDazu = new Picker { StyleId = "cbTeamsWeiterDazu" };
            cbTeamsWeiterDazu.SelectedIndexChanged += cbTeamsWeiter_SelectedIndexChanged;
            cbHinRück = new CheckBox { IsChecked = tunier.HinundRück };
            cbHinRück.CheckedChanged += cbHinRück_CheckedChanged;
            StackLayout settings = new StackLayout
            {
                Children =
                {
                    tbTeamsCount,
                    tbTeamsKOCount,
                    Gruppeneinstellungen.Überschrift(AppResources.TeamsWeiterkommenCB_Header),
                    Gruppeneinstellungen.Zeile(AppResources.WeiterkommenProGruppe, cbTeamsWeiter),
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { Gruppeneinstellungen.Anzeige(AppResources.WeiterkommenDazu1), cbTeamsWeiterDazu, Gruppeneinstellungen.Anzeige(AppResources.WeiterkommenDazu2) }
                    },
                    Gruppeneinstellungen.Zeile(AppResources.HinRückVorrunde_Content, cbHinRück)
                }
            };

            TeamTemplate teamLoader = new TeamTemplate { root = this };
            DataTemplate teamTemplate = new DataTemplate(teamLoader.LoadDataTemplate);
            Content = einstellungen.Aufbauen(CreateListIconTemplate(), CreateSettingsIconTemplate(), CreateGroupTemplate(), teamTemplate, CreateCriteriaTemplate(),
                btGruppeHinzu_Clicked, settings, einstellungen.HinzuKnopf());
            teamLoader.parentValues = new object[] { teamTemplate, einstellungen.LVTeams, Content, this };
        }

        private sealed partial class TeamTemplate
        {
            internal object[] parentValues;
            internal GruppenKOPage root;
        }
    }
}
