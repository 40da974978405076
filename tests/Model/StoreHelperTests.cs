/*
 * Round-trips every tournament type through StoreHelper by saving, reloading, copying and removing
 * it. Objects shared in memory, such as teams, groups and the earlier games that feed later ones,
 * must come back as the same instances rather than separate copies. Each test instance points
 * XDG_DATA_HOME at a fresh temp folder in its constructor, where the saved files land under
 * "Tuniere". Dispose restores the previous value and deletes the folder, so one test's files never
 * reach another.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CompetitionmanagerMobile;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Model
{
    public class StoreHelperTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put the variable back; it may be null, and setting null removes the
        /// variable again.
        /// </summary>
        private readonly string altesXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each instance gets its own folder.
        /// </summary>
        private readonly string ordner = Path.Combine(Path.GetTempPath(), "cm-store-" + Guid.NewGuid().ToString("N"));

        public StoreHelperTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", ordner);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", altesXdg);
            Directory.Delete(ordner, true);
        }

        /// <summary>
        /// Single fails on a missing or repeated name. The cast fails if the stored tournament has
        /// another type, so a type lost in loading fails here.
        /// </summary>
        private static T Laden<T>(string name) where T : Tunier
        {
            return (T)StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Single(x => x.Name == name);
        }

        private static ObservableCollection<Gruppe> ZweiGruppen()
        {
            return new ObservableCollection<Gruppe>()
            {
                new Gruppe() { GruppenID = 1, Teams = Teams("A1", "A2", "A3") },
                new Gruppe() { GruppenID = 2, Teams = Teams("B1", "B2", "B3") },
            };
        }

        [Fact]
        public void SpeichernLadenKopierenLoeschen_JedeTurnierart_GemeinsameObjekteBleibenGemeinsam()
        {
            KOTunier ko = new KOTunier() { Name = "KO", Teams = Teams(5) };
            // Five teams in a knockout give 4 games. Finale4[0] is finished 3:1, and ReloadGames
            // passes its winner on before saving.
            TunierHelper.KOSpielplan(ko);
            Beenden(ko.Finale4[0], 3, 1);
            ko.ReloadGames(ko.Finale4[0], true);
            AlleGegenAlleTunier aga = new AlleGegenAlleTunier() { Name = "AgA", Teams = Teams(4), HinundRück = true };
            aga.Wertung = new[] { 0, 3, 2, 1 };
            aga.CreateGames();
            GruppenKOTunier gko = new GruppenKOTunier() { Name = "GKO", Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2 };
            gko.CreateGames();
            EntscheidungsgruppeTunier eg = new EntscheidungsgruppeTunier() { Name = "EG", Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2 };
            eg.CreateGames();
            ZwischengruppenTunier zw = new ZwischengruppenTunier() { Name = "ZG", Gruppen = ZweiGruppen(), TeamsWeiterkommen = 2, ZwischengruppeTeamsWeiterkommen = 2 };
            zw.CreateGames();
            PunktzählerTunier pz = new PunktzählerTunier() { Name = "PZ", Teams = Teams("X", "Y") };
            pz.TeamsSource[1].Punkte = 7;
            foreach (Tunier t in new Tunier[] { ko, aga, gko, eg, zw, pz })
            {
                StoreHelper.TunierSpeichern(t);
            }
            Assert.True(File.Exists(Path.Combine(ordner, "Tuniere", "KO.json")));

            KOTunier ko2 = Laden<KOTunier>("KO");
            Assert.Equal(4, ko2.Spiele.Count);
            Assert.Equal(SpielAusgang.SiegHeim, ko2.Finale4[0].Ausgang);
            // Same checks reference identity, so the later game must point to the loaded
            // Finale4[0] itself. Its away slot must hold the very team that won 3:1 at home.
            Assert.Same(ko2.Finale4[0], ko2.Finale2[1].SpielVoraus2);
            Assert.Same(ko2.Finale4[0].TeamHeim, ko2.Finale2[1].TeamGast);
            Assert.Contains(ko2.Finale2[0].TeamHeim, ko2.Teams);
            Assert.Equal("{Gewinnerin} {R2Finale}\u00A01", ko2.Finale[0].NameHeim);

            AlleGegenAlleTunier aga2 = Laden<AlleGegenAlleTunier>("AgA");
            Assert.Equal(new[] { 0, 3, 2, 1 }, aga2.Wertung);
            Assert.Equal(4, aga2.Teams.Count);
            // Four teams with HinundRück give 6 pairings in each leg, 12 games in all.
            Assert.Equal(12, aga2.Spiele.Count);
            Assert.All(aga2.Spiele, x => Assert.Contains(x.TeamHeim, aga2.Teams));
            // The return leg swaps home and away of the same pairing and must share its Team
            // instances.
            Assert.Same(aga2.Hinrunde[0].TeamHeim, aga2.Rückrunde[0].TeamGast);

            GruppenKOTunier gko2 = Laden<GruppenKOTunier>("GKO");
            Assert.Equal(2, gko2.Gruppen.Count);
            Assert.Equal(3, gko2.Gruppen[0].Teams.Count);
            Assert.Same(gko2.Gruppen[0], gko2.Finale2[0].Gruppevoraus1);
            Assert.Same(gko2.Finale2[1], gko2.Finale[0].SpielVoraus2);
            Assert.All(gko2.Gruppen[1].Spiele, x => Assert.Contains(x.TeamGast, gko2.Gruppen[1].Teams));

            EntscheidungsgruppeTunier eg2 = Laden<EntscheidungsgruppeTunier>("EG");
            Assert.Equal("{Entscheidungsgruppe}", eg2.Entscheidungsgruppe.Gruppenname);
            Assert.All(eg2.Entscheidungsgruppe.Spiele, x => Assert.Contains(x.Gruppevoraus1, eg2.Gruppen));

            ZwischengruppenTunier zw2 = Laden<ZwischengruppenTunier>("ZG");
            Assert.True(zw2.Zwischengruppen[0].zwischengruppe);
            Assert.Same(zw2.Zwischengruppen[0], zw2.Finale[0].Gruppevoraus1);
            Assert.All(zw2.Zwischengruppen[0].Spiele, x => Assert.Contains(x.Gruppevoraus2, zw2.Gruppen));

            PunktzählerTunier pz2 = Laden<PunktzählerTunier>("PZ");
            Assert.Equal(new[] { "X", "Y" }, pz2.TeamsSource.Select(x => x.Teamname));
            Assert.Equal(7, pz2.Teams[1].Punkte);

            // Copying twice yields "KO 2" and then "KO 3", so 6 saved tournaments become 8.
            StoreHelper.TunierKopieren(ko2);
            StoreHelper.TunierKopieren(ko2);
            KOTunier kopie = Laden<KOTunier>("KO 3");
            Assert.Same(kopie.Finale4[0], kopie.Finale2[1].SpielVoraus2);
            Assert.Equal(8, StoreHelper.AlleTuniereAuslesen().Count);

            StoreHelper.RemoveTunier(kopie);
            StoreHelper.RemoveTunier(ko2);
            // Removing "KO 3" and "KO" leaves six, listed in name order.
            Assert.Equal(new[] { "AgA", "EG", "GKO", "KO 2", "PZ", "ZG" }, StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Select(x => x.Name));
        }
    }
}
