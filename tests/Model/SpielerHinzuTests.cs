using System.Collections.ObjectModel;
using System.Linq;
using CompetitionmanagerMobile;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Model
{
    public class SpielerHinzuTests
    {
        private static ObservableCollection<Gruppe> ZweiGruppen()
        {
            return new ObservableCollection<Gruppe>()
            {
                new Gruppe() { GruppenID = 1, Teams = Teams("A1", "A2", "A3") },
                new Gruppe() { GruppenID = 2, Teams = Teams("B1", "B2") },
            };
        }

        // Das neue Team kommt in die kleinste Gruppe, deren Spiele neu entstehen; ihr erstes Spiel bleibt so offen oder gespielt, wie es war.
        private static void TeamDazu(Tunier t, Gruppe b)
        {
            Ergebnis(b.Spiele, "B1", 2, "B2", 1);
            t.SpielerHinzu("B3");
            Assert.Equal(3, b.Spiele.Count);
            Assert.All(b.Spiele.Where(x => x.NameHeim == "B3" || x.NameGast == "B3"), x => Assert.Equal(SpielAusgang.NichtGespielt, x.Ausgang));
            Assert.All(b.Spiele.Where(x => x.NameHeim == "B3" || x.NameGast == "B3"), x => Assert.True(x.Bearbeitbar));
            Assert.Equal(SpielAusgang.SiegHeim, b.Spiele.Single(x => x.NameHeim == "B1" && x.NameGast == "B2").Ausgang);

            t.SpielerHinzu("A4");
            Assert.All(t.Spiele.Where(x => x.NameHeim.StartsWith("A") && x.NameGast.StartsWith("A")), x => Assert.Equal(SpielAusgang.NichtGespielt, x.Ausgang));
        }

        [Fact]
        public void SpielerHinzu_LaesstUngespielteSpieleOffen_InAllenGruppenarten()
        {
            GruppenKOTunier gko = new GruppenKOTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 1 };
            gko.CreateGames();
            TeamDazu(gko, gko.Gruppen[1]);

            EntscheidungsgruppeTunier eg = new EntscheidungsgruppeTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 1 };
            eg.CreateGames();
            TeamDazu(eg, eg.Gruppen[1]);

            ZwischengruppenTunier zg = new ZwischengruppenTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2, ZwischengruppeTeamsWeiterkommen = 2 };
            zg.CreateGames();
            TeamDazu(zg, zg.Gruppen[1]);
        }
    }
}
