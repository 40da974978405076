/*
 * Checks the round-robin builder and group helpers in TunierHelper. A group's fixture list must
 * hold each pairing once, in rounds where no team plays twice. The lists of two groups must
 * interleave round by round into a new list. Adding a team must rebuild a group's fixtures while
 * keeping a result already entered. One test also checks that XAMLStringConverter turns a null
 * value into an empty string, and teams and scores come from the statically imported Hilfe
 * helpers.
 */
using System.Collections.Generic;
using System.Linq;
using CompetitionmanagerMobile;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Model
{
    public class SpielplanTests
    {
        [Fact]
        public void Texte_OhneWertBleibenLeer()
        {
            // A binding hands the converter null before the property is set.
            Assert.Equal("", new XAMLStringConverter().Convert(null, typeof(string), null, null));
        }

        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        public void JederGegenJeden_JedePaarungEinmal_RundeFuerRunde(int anzahl)
        {
            List<Team> teams = Teams(anzahl).ToList();
            List<Spiel> spiele = TunierHelper.GruppenSpielplan(teams);

            // n teams meet in n(n-1)/2 games: 4 teams give 6 and 5 teams give 10.
            Assert.Equal(anzahl * (anzahl - 1) / 2, spiele.Count);
            Assert.All(spiele, x => Assert.True(teams.Contains(x.TeamHeim) && teams.Contains(x.TeamGast) && x.TeamHeim != x.TeamGast));
            // Each game becomes its two names sorted and joined, so A–B and B–A both give "A-B".
            // The distinct count equals the game count only if no pairing repeats in either
            // direction.
            Assert.Equal(spiele.Count, spiele.Select(x => string.Join("-", new[] { x.NameHeim, x.NameGast }.OrderBy(n => n))).Distinct().Count());
            // Jede Runde (anzahl / 2 Spiele) hat jedes Team höchstens einmal.
            for (int r = 0; r < spiele.Count; r += anzahl / 2)
            {
                // anzahl / 2 is integer division, so 5 teams give rounds of 2 games and their 10
                // games split into 5 rounds. One team sits out each round, which the check allows
                // because it only forbids repeats.
                List<Team> runde = spiele.Skip(r).Take(anzahl / 2).SelectMany(x => new[] { x.TeamHeim, x.TeamGast }).ToList();
                Assert.Equal(runde.Count, runde.Distinct().Count());
            }
        }

        [Fact]
        public void Gruppenphase_SpieleRundeFuerRundeVerzahnt()
        {
            Gruppe a = new Gruppe() { GruppenID = 1, Teams = Teams(4, "A") };
            Gruppe b = new Gruppe() { GruppenID = 2, Teams = Teams(4, "B") };
            a.Spiele = TunierHelper.GruppenSpielplan(a.Teams.ToList());
            b.Spiele = TunierHelper.GruppenSpielplan(b.Teams.ToList());

            List<Spiel> plan = TunierHelper.GruppenphasenSpieleSortieren(new List<Gruppe>() { a, b });

            Assert.NotSame(a.Spiele, plan);
            // With 4 teams a round is 2 games, so the first 6 entries must be round 1 of A, round
            // 1 of B, then round 2 of A.
            Assert.Equal(a.Spiele.Take(2).Concat(b.Spiele.Take(2)).Concat(a.Spiele.Skip(2).Take(2)), plan.Take(6));
            Assert.Equal(12, plan.Distinct().Count());
        }

        [Fact]
        public void SpielerHinzu_GruppeNeuErstellt_ErgebnisseBleiben()
        {
            Gruppe g = new Gruppe() { GruppenID = 2, Teams = Teams("A", "B", "C") };
            g.Spiele = TunierHelper.GruppenSpielplan(g.Teams.ToList());
            // A beats C 2:1 before the group is rebuilt.
            Ergebnis(g.Spiele, "A", 2, "C", 1);

            TunierHelper.SpielerHinzu("D", g, false);

            Assert.Equal(4, g.Teams.Count);
            // Four teams now meet in 6 games, all named group B after GruppenID 2 and numbered 1
            // to 6 afresh.
            Assert.Equal(6, g.Spiele.Count);
            Assert.All(g.Spiele, x => Assert.Equal("{Group} B", x.Gruppe));
            Assert.Equal(Enumerable.Range(1, 6).Select(x => "{Hinspiel} " + x), g.Spiele.Select(x => x.Bezeichnung));
            Spiel ac = g.Spiele.Single(x => x.Ausgang != SpielAusgang.NichtGespielt);
            // The rebuilt fixture may put C at home, so the expected score string is flipped in
            // that case.
            Assert.Equal(ac.NameHeim == "A" ? "2:1" : "1:2", ac.PktHeim + ":" + ac.PktGast);
            Assert.Contains("C", new[] { ac.NameHeim, ac.NameGast });

            TunierHelper.SpielerHinzu("E", g, true);
            // With true, five teams give 10 pairings played twice: 20 games, 10 of them return
            // legs.
            Assert.Equal(20, g.Spiele.Count);
            Assert.Equal(10, g.Spiele.Count(x => x.Bezeichnung.StartsWith("{Rückspiel}")));
        }
    }
}
