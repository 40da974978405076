using System.Collections.Generic;
using System.Linq;
using CompetitionmanagerMobile;
using CompetitionmanagerMobile.Resources;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Model
{
    public class KOTests
    {
        private static KOTunier Tunier(int anzahl)
        {
            KOTunier t = new KOTunier() { Teams = Teams(anzahl) };
            TunierHelper.KOSpielplan(t);
            return t;
        }

        [Theory]
        [InlineData(2, new[] { 0, 0, 0, 0, 1 })]
        [InlineData(5, new[] { 0, 0, 1, 2, 1 })]
        [InlineData(9, new[] { 0, 1, 4, 2, 1 })]
        [InlineData(17, new[] { 1, 8, 4, 2, 1 })]
        [InlineData(32, new[] { 16, 8, 4, 2, 1 })]
        public void Baum_FreiloseInDerNaechstenRunde_SiegerinnenZiehenWeiter(int anzahl, int[] spieleJeRunde)
        {
            KOTunier t = Tunier(anzahl);

            Assert.Equal(spieleJeRunde, new[] { t.Finale16.Count, t.Finale8.Count, t.Finale4.Count, t.Finale2.Count, t.Finale.Count });
            Assert.Equal(t.SpieleCount, t.Spiele.Count);
            // Spielpläne zeigt genau die Runden, die Spiele haben.
            Assert.Equal(spieleJeRunde.Count(x => x > 0), t.Spielpläne.Count - 2);
            Assert.All(t.Spielpläne.Skip(2), x => Assert.NotEmpty((List<Spiel>)x.Spielplan.ItemsSource));
            // Jedes Team steht genau einmal direkt in einem Spiel; alle anderen Plätze warten auf eine Siegerin.
            List<Team> direkt = t.Spiele.SelectMany(x => new[] { x.TeamHeim, x.TeamGast }).Where(x => x != null).ToList();
            Assert.Equal(t.Teams.OrderBy(x => x.Teamname), direkt.OrderBy(x => x.Teamname));
            Assert.All(t.Spiele, x => Assert.Equal(x.Bezeichnung, x.Gruppe));
            Assert.Equal("{Finale}", t.Finale[0].Bezeichnung);

            foreach (Spiel s in t.Spiele)
            {
                Assert.NotNull(s.TeamHeim);
                Assert.NotNull(s.TeamGast);
                Beenden(s, 1, 0);
                t.ReloadGames(s, true);
            }
            t.TeamsPlatzieren();
            Assert.Equal("T1", t.Teams[0].Teamname);
            Assert.Equal(-1, t.Teams[0].Runde);
            Assert.Equal(AppResources.Gewinnerin, t.Teams[0].KORunde);
            Assert.Equal(AppResources.Finale, t.Teams[1].KORunde);
        }

        [Fact]
        public void FuenfTeams_ZurueckgenommenesErgebnis_LeertSpaetereRunden()
        {
            KOTunier t = Tunier(5);
            Spiel erstes = t.Finale4[0];
            Assert.Equal("{Gewinnerin} {R4Finale}\u00A01", t.Finale2[1].NameGast);
            Assert.Equal("{Gewinnerin} {R2Finale}\u00A02", t.Finale[0].NameGast);
            foreach (Spiel s in t.Spiele)
            {
                Beenden(s, 0, 1);
                t.ReloadGames(s, true);
            }
            Assert.Equal("T5", t.Finale2[1].NameGast);
            Assert.Equal("T5", t.Finale[0].NameGast);

            erstes.SpielUnbeendet();
            t.ReloadGames(erstes, false);

            Assert.Null(t.Finale2[1].TeamGast);
            Assert.Null(t.Finale[0].TeamGast);
            Assert.Equal("T2", t.Finale[0].NameHeim);
            Assert.True(t.Finale2[1].Bearbeitbar);
            Assert.Equal(SpielAusgang.NichtGespielt, t.Finale[0].Ausgang);
            Assert.Equal(SpielAusgang.SiegGast, t.Finale2[0].Ausgang);
            Assert.Equal("{Gewinnerin} {R4Finale}\u00A01", t.Finale2[1].NameGast);
        }

        [Fact]
        public void ZweiunddreissigTeams_Spiel1LandetNichtBeiSpiel10()
        {
            KOTunier t = Tunier(32);
            Assert.Equal("{R16Finale} 10", t.Finale16[9].Bezeichnung);

            Beenden(t.Finale16[0], 2, 0);
            t.ReloadGames(t.Finale16[0], true);

            Assert.Same(t.Finale16[0].TeamHeim, t.Finale8[0].TeamHeim);
            Assert.Equal(1, t.Finale8.SelectMany(x => new[] { x.TeamHeim, x.TeamGast }).Count(x => x != null));

            Beenden(t.Finale16[9], 0, 2);
            t.ReloadGames(t.Finale16[9], true);
            Assert.Same(t.Finale16[9].TeamGast, t.Finale8[4].TeamGast);
            Assert.Equal(2, t.Finale8.SelectMany(x => new[] { x.TeamHeim, x.TeamGast }).Count(x => x != null));
        }
    }
}
