using System.Collections.ObjectModel;
using System.Linq;
using CompetitionmanagerMobile;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Model
{
    public class GruppenphasenTests
    {
        private static ObservableCollection<Gruppe> ZweiGruppen()
        {
            return new ObservableCollection<Gruppe>()
            {
                new Gruppe() { GruppenID = 1, Teams = Teams("A1", "A2", "A3") },
                new Gruppe() { GruppenID = 2, Teams = Teams("B1", "B2", "B3") },
            };
        }

        // Platz 1 gewinnt alles, Platz 2 schlägt Platz 3; ReloadGames nach jedem Spiel wie die Seite.
        private static void GruppeSpielen(Gruppe g, System.Func<Spiel, object> reload)
        {
            string x = g.Teams[0].Teamname.Substring(0, 1);
            reload(Ergebnis(g.Spiele, x + "1", 2, x + "2", 0));
            reload(Ergebnis(g.Spiele, x + "1", 3, x + "3", 0));
            reload(Ergebnis(g.Spiele, x + "2", 1, x + "3", 0));
        }

        // A1 gewinnt, A2 und A3 spielen 0:0: Gleichstand um Platz 2; die Wahl in der Tabelle setzt A3 vor A2, wie die Seite es tut.
        private static void GleichstandWählen(Gruppe a, System.Func<Spiel, Gruppe> reload, System.Action<Gruppe> platzieren)
        {
            reload(Ergebnis(a.Spiele, "A1", 1, "A2", 0));
            reload(Ergebnis(a.Spiele, "A1", 1, "A3", 0));
            Spiel letztes = Ergebnis(a.Spiele, "A2", 0, "A3", 0);
            Assert.Same(a, reload(letztes));
            a.Teams.ToList().ForEach(x => x.WildcardSt = x.Teamname == "A1" ? "1" : x.Teamname == "A3" ? "2" : "3");
            a.Wildcard = true;
            platzieren(a);
            reload(letztes);
        }

        [Fact]
        public void GruppenKO_KomplettGespielteGruppe_SchicktIhreErstenInDieKORunde()
        {
            GruppenKOTunier t = new GruppenKOTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2 };
            t.CreateGames();
            Assert.Equal(new[] { "{R2Finale} 1", "{R2Finale} 2", "{Finale}" }, t.KOSpiele.Select(x => x.Bezeichnung));
            Assert.Equal("1. {Group} A", t.Finale2[0].NameHeim);
            Assert.Equal("2. {Group} B", t.Finale2[0].NameGast);

            Gruppe a = t.Gruppen[0];
            Ergebnis(a.Spiele, "A1", 2, "A2", 0);
            Assert.Null(t.ReloadGames(a.Spiele.First(x => x.Ausgang != SpielAusgang.NichtGespielt), true));
            Assert.Null(t.Finale2[0].TeamHeim);

            GruppeSpielen(a, s => t.ReloadGames(s, true));
            Assert.Equal("A1", t.Finale2[0].NameHeim);
            Assert.Equal("A2", t.Finale2[1].NameGast);
            Assert.Null(t.Finale2[1].TeamHeim);

            GruppeSpielen(t.Gruppen[1], s => t.ReloadGames(s, true));
            Assert.Equal("A1 B2 B1 A2", string.Join(" ", t.Finale2.SelectMany(x => new[] { x.NameHeim, x.NameGast })));
        }

        [Fact]
        public void GruppenKO_GleichstandDerBestenZweiten_WildcardwahlBestimmtDasTeamDazu()
        {
            GruppenKOTunier t = new GruppenKOTunier() { TeamsWeiterkommenDazu = 1 };
            t.Gruppen = new ObservableCollection<Gruppe>()
            {
                new Gruppe() { GruppenID = 1, Teams = Teams("A1", "A2", "A3") },
                new Gruppe() { GruppenID = 2, Teams = Teams("B1", "B2", "B3") },
                new Gruppe() { GruppenID = 3, Teams = Teams("C1", "C2", "C3") },
            };
            t.CreateGames();
            Assert.Equal("1. {Bester} 2. {Platz}", t.Finale2[0].NameGast);
            Gruppe wildcards = null;
            foreach (Gruppe g in t.Gruppen)
            {
                string x = g.Teams[0].Teamname.Substring(0, 1);
                t.ReloadGames(Ergebnis(g.Spiele, x + "1", 1, x + "2", 0), true);
                t.ReloadGames(Ergebnis(g.Spiele, x + "1", 1, x + "3", 0), true);
                wildcards = t.ReloadGames(Ergebnis(g.Spiele, x + "2", 1, x + "3", 0), true);
            }
            Assert.Equal(-1, wildcards.GruppenID);

            // Die Tabelle setzt die Wahl über WildcardSt; TeamsDazuWildcard ordnet nach WildcardDazu.
            string[] wahl = { "2", "1", "3" };
            for (int i = 0; i < 3; i++)
            {
                wildcards.Teams[i].WildcardSt = wahl[i];
            }
            t.TeamsDazuWildcard(wildcards.Teams.ToList());
            Assert.Equal("B2", t.Finale2[0].NameGast);
        }

        [Fact]
        public void GruppenKO_GewaehlteReihenfolge_GiltNurFuerIhrenSpielplan_GruppentabelleZaehltNurIhreSpiele()
        {
            GruppenKOTunier t = new GruppenKOTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2 };
            t.CreateGames();
            GleichstandWählen(t.Gruppen[0], s => t.ReloadGames(s, true), t.TeamsPlatzieren);
            GruppeSpielen(t.Gruppen[1], s => t.ReloadGames(s, true));
            Assert.Equal("A3", t.Finale2[1].NameGast);

            // Die ganze Tabelle zählt das Halbfinale mit, die Tabelle der Gruppe nur ihre Spiele, mit den Punkten von jetzt.
            Beenden(t.Finale2[0], 2, 0);
            t.ReloadGames(t.Finale2[0], true);
            t.AlleTeamsPlatzieren();
            t.PunkteSieg = 2;
            t.TeamsPlatzieren(t.Gruppen[0]);
            Team a1 = t.Gruppen[0].Teams[0];
            Assert.Equal("A1 2 2:0 4", string.Join(" ", a1.Teamname, a1.GespielteSpiele, a1.Torverhältnis, a1.Punkte));
            Assert.Equal("1A1 2A3 3A2", Tabelle(t.Gruppen[0].Teams));

            // Neu erstellt und ohne Gleichstand gespielt: A2 wird Zweiter.
            t.CreateGames();
            GruppeSpielen(t.Gruppen[0], s => t.ReloadGames(s, true));
            Assert.Equal("A2", t.Finale2[1].NameGast);
        }

        [Fact]
        public void EntscheidungsgruppeUndZwischengruppen_NeuerSpielplan_VergisstDieGewaehlteReihenfolge()
        {
            EntscheidungsgruppeTunier e = new EntscheidungsgruppeTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2 };
            e.CreateGames();
            GleichstandWählen(e.Gruppen[0], s => e.ReloadGames(s, true), e.TeamsPlatzieren);
            Assert.Equal("A3", e.Entscheidungsgruppe.Teams[2].Teamname);
            e.PunkteSieg = 2;
            e.TeamsPlatzieren(e.Gruppen[0]);
            Assert.Equal(4, e.Gruppen[0].Teams[0].Punkte);
            e.CreateGames();
            GruppeSpielen(e.Gruppen[0], s => e.ReloadGames(s, true));
            Assert.Equal("A2", e.Entscheidungsgruppe.Teams[2].Teamname);

            ZwischengruppenTunier z = new ZwischengruppenTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2, ZwischengruppeTeamsWeiterkommen = 2 };
            z.CreateGames();
            GleichstandWählen(z.Gruppen[0], s => z.ReloadGames(s, true), z.TeamsPlatzieren);
            z.PunkteSieg = 2;
            z.TeamsPlatzieren(z.Gruppen[0]);
            Assert.Equal(4, z.Gruppen[0].Teams[0].Punkte);
            z.CreateGames();
            GruppeSpielen(z.Gruppen[0], s => z.ReloadGames(s, true));
            Assert.Equal(new[] { "A1", "A2" }, z.Zwischengruppen.Single().Teams.Select(x => x.Teamname).Where(x => x.StartsWith("A")).OrderBy(x => x));
        }

        [Fact]
        public void Entscheidungsgruppe_KomplettGespielteGruppe_TraegtIhreErstenEin()
        {
            EntscheidungsgruppeTunier t = new EntscheidungsgruppeTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2 };
            t.CreateGames();
            Assert.Equal("{Entscheidungsgruppe}", t.Entscheidungsgruppe.Gruppenname);
            Assert.Equal(new[] { "1. {Group} A", "1. {Group} B", "2. {Group} A", "2. {Group} B" }, t.Entscheidungsgruppe.Teams.Select(x => x.Teamname));
            Assert.Equal(4, t.Entscheidungsgruppe.Spiele.Count);

            GruppeSpielen(t.Gruppen[0], s => t.ReloadGames(s, true));
            Assert.Equal(new[] { "A1", "1. {Group} B", "A2", "2. {Group} B" }, t.Entscheidungsgruppe.Teams.Select(x => x.Teamname));
            Assert.All(t.Entscheidungsgruppe.Spiele, x => Assert.Equal(x.Gruppevoraus1 == t.Gruppen[0], x.TeamHeim != null));
            Assert.All(t.Entscheidungsgruppe.Spiele, x => Assert.Equal(x.Gruppevoraus2 == t.Gruppen[0], x.TeamGast != null));

            GruppeSpielen(t.Gruppen[1], s => t.ReloadGames(s, true));
            t.Entscheidungsgruppe.Spiele.ForEach(x => Beenden(x, x.NameHeim.EndsWith("1") ? 1 : 0, x.NameGast.EndsWith("1") ? 1 : 0));
            t.AlleTeamsPlatzieren();
            Assert.Equal(-999, t.Teams.Single(x => x.Teamname == "A1").Runde);
            Assert.Equal(6, t.Teams.Single(x => x.Teamname == "A3").Runde);

            // Ein zurückgenommenes Gruppenspiel nimmt die Teams der Gruppe wieder heraus.
            Spiel s1 = t.Gruppen[0].Spiele[0];
            s1.SpielUnbeendet();
            t.ReloadGames(s1, false);
            Assert.Equal(new[] { "1. {Group} A", "B1", "2. {Group} A", "B2" }, t.Entscheidungsgruppe.Teams.Select(x => x.Teamname));
            Assert.All(t.Entscheidungsgruppe.Spiele.Where(x => x.Gruppevoraus1 == t.Gruppen[0]), x => Assert.Null(x.TeamHeim));
        }

        [Fact]
        public void Zwischengruppen_GesamtwertungZaehltAuchDieZwischengruppenspiele()
        {
            ZwischengruppenTunier t = new ZwischengruppenTunier() { Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2, ZwischengruppeTeamsWeiterkommen = 2 };
            t.CreateGames();
            Gruppe zg = t.Zwischengruppen.Single();
            Assert.Equal("{Hauptgruppe} A", zg.Gruppenname);
            Assert.Equal(4, zg.Spiele.Count);

            GruppeSpielen(t.Gruppen[0], s => t.ReloadGames(s, true));
            GruppeSpielen(t.Gruppen[1], s => t.ReloadGames(s, true));
            Assert.Equal(new[] { "A1", "A2", "B1", "B2" }, zg.Teams.Select(x => x.Teamname).OrderBy(x => x));
            t.ReloadGames(Ergebnis(zg.Spiele, "A1", 2, "B1", 0), true);
            t.ReloadGames(Ergebnis(zg.Spiele, "A1", 1, "B2", 0), true);
            t.ReloadGames(Ergebnis(zg.Spiele, "B1", 1, "A2", 0), true);
            t.ReloadGames(Ergebnis(zg.Spiele, "A2", 0, "B2", 0), true);
            Assert.Equal("A1", t.Finale[0].NameHeim);
            Assert.Equal("B1", t.Finale[0].NameGast);

            t.AlleTeamsPlatzieren();
            Team a1 = t.Teams.Single(x => x.Teamname == "A1");
            Assert.Equal(4, a1.GespielteSpiele);
            Assert.Equal(12, a1.Punkte);
            Assert.Equal("8:0", a1.Torverhältnis);
            Assert.Equal(2, t.Teams.Single(x => x.Teamname == "A3").GespielteSpiele);
        }
    }
}
