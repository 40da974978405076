/*
 * Checks how TeamsPlatzieren ranks a single-leg round robin and how the Wertung array orders the
 * tie-breakers. Each test builds the games with CreateGames, enters scores into Hinrunde through
 * Hilfe.Ergebnis, ranks, and compares the table string. That string lists each place with its team
 * and repeats a place for a tie.
 */
using System.Linq;
using CompetitionmanagerMobile;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Model
{
    public class WertungTests
    {
        private static AlleGegenAlleTunier Tunier(params string[] teams)
        {
            AlleGegenAlleTunier t = new AlleGegenAlleTunier() { Teams = Teams(teams) };
            t.CreateGames();
            return t;
        }

        [Fact]
        public void Gleichstand_NachTorverhaeltnis_DannDirekterVergleich_InReihenfolgeDerWertung()
        {
            // A und B: 4 Punkte; B hat das bessere Torverhältnis, A hat B geschlagen.
            AlleGegenAlleTunier t = Tunier("A", "B", "C", "D");
            Ergebnis(t.Hinrunde, "A", 1, "B", 0);
            Ergebnis(t.Hinrunde, "A", 0, "C", 1);
            Ergebnis(t.Hinrunde, "A", 0, "D", 0);
            Ergebnis(t.Hinrunde, "B", 3, "C", 0);
            Ergebnis(t.Hinrunde, "B", 0, "D", 0);
            Ergebnis(t.Hinrunde, "C", 2, "D", 0);

            // In the default order, B's goals of 3:1 (+2) beat A's 1:1 (0), so B is second
            // although A won their game.
            t.TeamsPlatzieren();
            Assert.Equal("1C 2B 3A 4D", Tabelle(t.Teams));

            t.Wertung = new[] { WertungsOption.Punkte, WertungsOption.DirekterVergleich, WertungsOption.Torverhältnis, WertungsOption.ErzielteTore };
            // Direct comparison now comes before goal difference, so A's 1:0 win over B puts A
            // second.
            t.TeamsPlatzieren();
            Assert.Equal("1C 2A 3B 4D", Tabelle(t.Teams));
            Assert.Equal(new[] { "C", "A", "B", "D" }, t.Teams.Select(x => x.Teamname));
        }

        [Fact]
        public void Gleichstand_NachErzieltenToren_UndZuletztDirekterVergleich()
        {
            // Alle unentschieden: gleiche Punkte und Tordifferenz, verschieden viele Tore.
            AlleGegenAlleTunier t = Tunier("A", "B", "C");
            Ergebnis(t.Hinrunde, "A", 2, "B", 2);
            Ergebnis(t.Hinrunde, "B", 1, "C", 1);
            Ergebnis(t.Hinrunde, "A", 0, "C", 0);
            // All draws leave every difference at 0, so goals scored split them: B 3, A 2, C 1.
            t.TeamsPlatzieren();
            Assert.Equal("1B 2A 3C", Tabelle(t.Teams));

            // A und B gleich in Punkten, Toren und Tordifferenz: der direkte Vergleich entscheidet (A schlug B), als Letztes.
            t = Tunier("A", "B", "C", "D");
            Ergebnis(t.Hinrunde, "A", 1, "B", 0);
            Ergebnis(t.Hinrunde, "A", 0, "C", 1);
            Ergebnis(t.Hinrunde, "A", 0, "D", 0);
            Ergebnis(t.Hinrunde, "B", 1, "C", 0);
            Ergebnis(t.Hinrunde, "B", 0, "D", 0);
            Ergebnis(t.Hinrunde, "C", 2, "D", 0);
            // A and B both score 1, concede 1 and have equal points, so only A's 1:0 win over B
            // separates them.
            t.TeamsPlatzieren();
            Assert.Equal("1C 2A 3B 4D", Tabelle(t.Teams));

            t.Wertung = new[] { WertungsOption.Punkte, WertungsOption.Torverhältnis, WertungsOption.ErzielteTore, WertungsOption.Punkte };
            // This order has no direct comparison, so A and B share place 2 and D is listed
            // fourth, skipping place 3.
            t.TeamsPlatzieren();
            Assert.Equal("1C 2A 2B 4D", Tabelle(t.Teams));
        }
    }
}
