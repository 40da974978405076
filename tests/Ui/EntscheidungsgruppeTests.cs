/*
 * Drives the decision-group settings page through the Phone harness and the Gruppenseite helpers.
 * Each test opens a new tournament "T" in this mode and taps, types, swipes and picks on the page.
 * It then reloads the stored tournament to confirm each change was saved. The tests cover editing
 * groups and teams, the decision-group settings, the ranking rows and starting the plan.
 */
using System.Linq;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    /// <summary>
    /// Die EntscheidungsgruppePage mit ihren eigenen Vorlagen; die gemeinsamen Regeln prüft GruppenKOTests.
    /// </summary>
    public class EntscheidungsgruppeTests
    {
        [Fact]
        public void GruppenUndTeams_UeberDieVorlagenDerSeite()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.EntscheidungsgruppenModus_Text))
            {
                Assert.IsType<EntscheidungsgruppePage>(phone.Top);
                // A new page has groups A and B, so this adds group C. B is then chosen and
                // filled, and the swipe deletes B2.
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.GruppeHinzu));
                Gruppenseite.Wählen(phone, "B");
                Gruppenseite.Teams(phone, "B1", "B2", "B3");
                phone.Swipe(phone.Find<SwipeItemView>(x => (x.BindingContext as Team)?.Teamname == "B2"));
                Assert.Equal(new[] { "B1", "B3" }, Gruppenseite.Namen(phone));

                // Closing A leaves two groups renumbered A and B, so the former B, holding B1 and
                // B3, is now the first group.
                phone.Tap(Gruppenseite.Icon(phone, "IconClose", x => x.AutomationId == "{Group} A"));
                EntscheidungsgruppeTunier t = Gruppenseite.Gespeichert<EntscheidungsgruppeTunier>();
                Assert.Equal(new[] { "{Group} A", "{Group} B" }, t.Gruppen.Select(x => x.Gruppenname));
                Assert.Equal(new[] { "B1", "B3" }, t.Gruppen[0].Teams.Select(x => x.Teamname));
            }
        }

        [Fact]
        public void Entscheidungsgruppe_WieVieleJeGruppeUndWerGegenWen()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.EntscheidungsgruppenModus_Text))
            {
                Gruppenseite.Einstellungen(phone);
                Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiter"));
                Gruppenseite.Pick(phone, "cbTeamsWeiter", "3");
                // Three teams from each of two groups give 6 teams in the decision group.
                Assert.Equal(AppResources.TeamsinEntscheidungsgruppe + ": 6", Gruppenseite.Zahl(phone, AppResources.TeamsinEntscheidungsgruppe + ":"));
                Assert.Contains(phone.FindAll<Label>(), x => x.Text == AppResources.SwitchSpieleEnscheidungsgruppe_OffContent);
                // The switch changes its label from the off text to the on text and is saved as
                // AlleGegenAlleEG; the checkbox then sets HinundRück.
                phone.Toggle(phone.Find<Switch>());
                Assert.Contains(phone.FindAll<Label>(), x => x.Text == AppResources.SwitchSpieleEnscheidungsgruppe_OnContent);
                phone.Toggle(phone.Find<CheckBox>());

                EntscheidungsgruppeTunier t = Gruppenseite.Gespeichert<EntscheidungsgruppeTunier>();
                Assert.Equal(3, t.TeamsWeiterkommen);
                Assert.True(t.AlleGegenAlleEG);
                Assert.True(t.HinundRück);
            }
        }

        [Fact]
        public void Wertung_DieKriterienzeilenSindDieDerWertung()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.EntscheidungsgruppenModus_Text))
            {
                Gruppenseite.Einstellungen(phone);
                // Punkte is the first row, so its up arrow is hidden.
                Assert.False(phone.Find<IconButton>(x => x.StyleId == "btUp" && x.AutomationId == AppResources.Punkte).IsVisible);
                phone.Tap(phone.Find<IconButton>(x => x.StyleId == "btDown" && x.AutomationId == AppResources.PunktTorverhältnis));
                // Moving PunktTorverhältnis down swaps rows two and three. The saved order becomes
                // 0, 2, 1, 3, with ErzieltePunkteTore as the second row's label.
                Assert.Equal(new[] { 0, 2, 1, 3 }, Gruppenseite.Gespeichert<EntscheidungsgruppeTunier>().Wertung);
                Assert.Equal(AppResources.ErzieltePunkteTore, phone.FindAll<Label>(x => x.AutomationId == "0" && x.BindingContext is string)[1].Text);
            }
        }

        [Fact]
        public void Start_ErstelltGruppenspieleUndEntscheidungsgruppe()
        {
            // try and finally close the phone even when an assertion fails, as using does in the
            // other tests.
            Phone phone = Gruppenseite.Öffnen(AppResources.EntscheidungsgruppenModus_Text);
            try
            {
                Gruppenseite.Teams(phone, "A1", "A2", "A3");
                Gruppenseite.Wählen(phone, "B");
                Gruppenseite.Teams(phone, "B1", "B2", "B3");
                Gruppenseite.Einstellungen(phone);
                Gruppenseite.Pick(phone, "cbTeamsWeiter", "2");
                Gruppenseite.Starten(phone);
                EntscheidungsgruppeTunier t = Gruppenseite.Gespeichert<EntscheidungsgruppeTunier>();
                Assert.True(t.ModusFinished);
                // Three teams per group give 3 games each.
                Assert.Equal(new[] { 3, 3 }, t.Gruppen.Select(x => x.Spiele.Count));
                // The slots are named by place and group, with first places before second places.
                Assert.Equal(new[] { "1. {Group} A", "1. {Group} B", "2. {Group} A", "2. {Group} B" }, t.Entscheidungsgruppe.Teams.Select(x => x.Teamname));
                // Four slots get 4 games here, fewer than the 6 a full round robin of four needs.
                Assert.Equal(4, t.Entscheidungsgruppe.Spiele.Count);
            }
            finally
            {
                Gruppenseite.Schließen(phone);
            }
        }
    }
}
