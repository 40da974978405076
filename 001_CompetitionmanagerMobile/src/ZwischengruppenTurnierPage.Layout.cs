/*
 * Builds this page's layout. A Gruppeneinstellungen gets delegates that read and write the
 * tournament's scoring. Its Aufbauen then assembles the page from the templates, click handler and
 * settings stack made here.
 */
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The page's layout, built with the group pages' shared parts.
    public partial class ZwischengruppenTurnierPage : ContentPage
    {
        private Gruppeneinstellungen einstellungen;
        private ToolbarItem TBIRandom;
        private Label tbTeamsCount;
        private Label tbTeamsHauptrundeCount;
        private Label tbTeamsKOCount;
        private Picker cbTeamsWeiter;
        private Picker cbZwischengruppen;
        private Picker cbZwischengruppeWeiter;
        private Picker cbZwischengruppeWeiterDazu;
        private Switch switchSpieleHauptrunde;
        private Label switchallegegenalle;
        private Label switchnurandere;
        private CheckBox cbHinRück;
        private Label lbTeamCount;
        private Button btRemoveTeam;
        private Button btAddTeam;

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
                Neuberechnen = Neuberechnen
            };

            TBIRandom = new ToolbarItem
            {
                Priority = 0,
                IconImageSource = new FontImageSource
                {
                    FontFamily = (string)FindResource("CustomFont"),
                    Glyph = (string)FindResource("IconRandom")
                }
            };
            TBIRandom.Clicked += TBIRandom_Clicked;
            ToolbarItems.Add(TBIRandom);

            tbTeamsCount = Gruppeneinstellungen.Anzeige();
            tbTeamsHauptrundeCount = Gruppeneinstellungen.Anzeige();
            tbTeamsKOCount = Gruppeneinstellungen.Anzeige();
            cbTeamsWeiter = new Picker { StyleId = "cbTeamsWeiter" };
            cbTeamsWeiter.SelectedIndexChanged += cbTeamsWeiter_SelectedIndexChanged;
            cbZwischengruppen = new Picker { StyleId = "cbZwischengruppen" };
            cbZwischengruppen.SelectedIndexChanged += cbHauptrunde_SelectedIndexChanged;
            cbZwischengruppeWeiter = new Picker { StyleId = "cbZwischengruppeWeiter" };
            cbZwischengruppeWeiter.SelectedIndexChanged += cbHauptrunde_SelectedIndexChanged;
            cbZwischengruppeWeiterDazu = new Picker { StyleId = "cbZwischengruppeWeiterDazu" };
            cbZwischengruppeWeiterDazu.SelectedIndexChanged += cbHauptrunde_SelectedIndexChanged;
            switchSpieleHauptrunde = new Switch { IsToggled = tunier.AlleGegenAlleHG };
            switchallegegenalle = Gruppeneinstellungen.Anzeige(AppResources.SwitchHauptrundenSpiele_OnContent);
            switchallegegenalle.Opacity = tunier.AlleGegenAlleHG ? 1 : 0;
            switchnurandere = Gruppeneinstellungen.Anzeige(AppResources.SwitchHauptrundenSpiele_OffContent);
            switchnurandere.Opacity = tunier.AlleGegenAlleHG ? 0 : 1;
            cbHinRück = new CheckBox { IsChecked = tunier.HinundRück };
            cbHinRück.CheckedChanged += cbHinRück_CheckedChanged;
            Label lbHinRück = Gruppeneinstellungen.Anzeige(AppResources.HinRückVorrunde_Content);
            TapGestureRecognizer hinRückTap = new TapGestureRecognizer();
            hinRückTap.Tapped += TapGestureRecognizer_Tapped_1;
            lbHinRück.GestureRecognizers.Add(hinRückTap);
            StackLayout settings = new StackLayout
            {
                Children =
                {
                    tbTeamsCount,
                    tbTeamsHauptrundeCount,
                    tbTeamsKOCount,
                    Gruppeneinstellungen.Überschrift(AppResources.TeamsWeiterkommenCB_Header),
                    Gruppeneinstellungen.Zeile(AppResources.WeiterkommenProGruppe, cbTeamsWeiter),
                    Gruppeneinstellungen.Überschrift(AppResources.Hauptgruppe),
                    Gruppeneinstellungen.Zeile(AppResources.AnzahlHauptgruppen_Header, cbZwischengruppen),
                    Gruppeneinstellungen.Zeile(AppResources.WeiterkommenHauptgruppen_Header, cbZwischengruppeWeiter),
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { Gruppeneinstellungen.Anzeige(AppResources.WeiterkommenDazu1), cbZwischengruppeWeiterDazu, Gruppeneinstellungen.Anzeige(AppResources.WeiterkommenDazu2) }
                    },
                    Gruppeneinstellungen.Überschrift(AppResources.SwitchHauptrundenSpiele_Header),
                    Gruppeneinstellungen.Zeile(new Grid { Children = { switchallegegenalle, switchnurandere } }, switchSpieleHauptrunde),
                    Gruppeneinstellungen.Zeile(lbHinRück, cbHinRück)
                }
            };

            lbTeamCount = Gruppeneinstellungen.Anzeige();
            btRemoveTeam = new Button { StyleId = "btRemoveTeam", Text = AppResources.Delete, BackgroundColor = Color.Transparent };
            btAddTeam = new Button { StyleId = "btAddTeam", Text = AppResources.ButtonTeamHinzu_Content, BackgroundColor = Color.Transparent };
            Content = einstellungen.Aufbauen(CreateListIconTemplate(), CreateSettingsIconTemplate(), CreateGroupTemplate(), TeamnameTemplate, CreateCriteriaTemplate(),
                btGruppeHinzu_Clicked, settings, lbTeamCount, btRemoveTeam, btAddTeam);
            switchSpieleHauptrunde.PropertyChanged += Switch_PropertyChanged;
        }
    }
}
