/*
 * Builds schedules and breaks ties for the tournament types. GruppenSpielplan makes round-robin
 * games with the circle method, and GruppenphasenSpieleSortieren interleaves those games across
 * groups round by round. SpielerHinzu adds a team to a group, rebuilds its plan and carries over
 * the scores of earlier pairings. The tie-breakers work on Platzierung values that are already
 * set, and each one only separates teams that share a place, so when they are called in sequence
 * each later one affects only teams that are still tied. KOSpielplan builds a knockout bracket
 * with byes and stores its rounds in the tournament's final lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Spielpläne und Vergleiche, die alle Turnierarten nutzen.
    /// </summary>
    public static class TunierHelper
    {
        /// <summary>
        /// Jeder gegen jeden, jede Paarung einmal, nach dem Kreisverfahren Runde für Runde (bei ungerader Anzahl hat je ein Team frei).
        /// </summary>
        public static List<Spiel> GruppenSpielplan(List<Team> Teams)
        {
            // Works on a copy, because the rotation below reorders the list and the caller's list
            // must stay as it is.
            List<Team> kreis = Teams.ToList();
            if (kreis.Count % 2 == 1)
            {
                // null is a placeholder; whoever is paired with it has the bye that round.
                kreis.Add(null);
            }
            int anzahl = kreis.Count;
            List<Spiel> spiele = new List<Spiel>();
            // There are n-1 rounds of n/2 pairings, so every pair meets once. Example: 4 teams
            // give 3 rounds of 2 games = 6 games; 5 teams (6 slots) give 5 rounds of 2 real games
            // = 10.
            for (int runde = 0; runde < anzahl - 1; runde++)
            {
                for (int i = 0; i < anzahl / 2; i++)
                {
                    Team heim = kreis[i];
                    Team gast = kreis[anzahl - 1 - i];
                    if (heim == null || gast == null)
                    {
                        continue;
                    }
                    // Index 0 never moves, so that team would always play at home. In odd rounds
                    // the first pairing is swapped to alternate home and away.
                    if (i == 0 && runde % 2 == 1)
                    {
                        heim = kreis[anzahl - 1];
                        gast = kreis[0];
                    }
                    spiele.Add(new Spiel() { TeamHeim = heim, TeamGast = gast });
                }
                // Rotates every slot except index 0 one step: [A,B,C,D] becomes [A,D,B,C].
                Team letzter = kreis[anzahl - 1];
                kreis.RemoveAt(anzahl - 1);
                kreis.Insert(1, letzter);
            }
            return spiele;
        }

        /// <summary>
        /// Die Spiele aller Gruppen in Spielreihenfolge: Runde für Runde erst die Spiele der ersten Gruppe, dann die der nächsten.
        /// </summary>
        public static List<Spiel> GruppenphasenSpieleSortieren(List<Gruppe> Gruppen)
        {
            List<Spiel> spiele = new List<Spiel>();
            bool weiter = true;
            // Stops after the first round in which no group has games left. Example: A has 4 teams
            // (6 games, 2 per round) and B has 3 teams (3 games, 1 per round). The order is
            // A1,A2,B1, A3,A4,B2, A5,A6,B3; round 3 is empty and ends the loop.
            for (int runde = 0; weiter; runde++)
            {
                weiter = false;
                foreach (Gruppe g in Gruppen)
                {
                    // Count / 2 equals the games per round that GruppenSpielplan produces, because
                    // the bye plays none (5 teams give 2). Math.Max keeps the slice at least one
                    // game wide.
                    int proRunde = Math.Max(1, g.Teams.Count / 2);
                    List<Spiel> teil = g.Spiele.Skip(runde * proRunde).Take(proRunde).ToList();
                    if (teil.Count > 0)
                    {
                        weiter = true;
                    }
                    spiele.AddRange(teil);
                }
            }
            return spiele;
        }

        public static void PunkteVergleich(List<Team> Teams)
        {
            Verfeinern(Teams, x => x.Punkte);
        }

        public static void Torverhältnisvergleich(List<Team> Teams)
        {
            Verfeinern(Teams, x => x.ErzielteTore - x.BekommeneTore);
        }

        public static void ErzielteToreVergleich(List<Team> Teams)
        {
            Verfeinern(Teams, x => x.ErzielteTore);
        }

        /// <summary>
        /// Teams mit gleicher Platzierung: Tabelle nur aus ihren Spielen gegeneinander (Sieg 3, Unentschieden 1), dann deren Tordifferenz.
        /// Teams werden über den Teamnamen gefunden, da die Entscheidungsgruppe eigene Team-Objekte mit den Namen führt.
        /// </summary>
        public static void DirekterVergleich(List<Team> Teams, List<Spiel> Spiele)
        {
            // ToList fixes the tied groups before Verfeinern changes Platzierung, which is the
            // grouping key; otherwise the deferred GroupBy would regroup while places are being
            // changed.
            foreach (List<Team> gleich in Teams.GroupBy(x => x.Platzierung).Where(x => x.Count() > 1).Select(x => x.ToList()).ToList())
            {
                Dictionary<string, double> punkte = new Dictionary<string, double>();
                Dictionary<string, double> tore = new Dictionary<string, double>();
                gleich.ForEach(x =>
                {
                    punkte[x.Teamname] = 0;
                    tore[x.Teamname] = 0;
                });
                // Counts only finished games in which both teams belong to this tied set; the
                // dictionaries hold only those teams' names.
                foreach (Spiel s in Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt && punkte.ContainsKey(x.TeamHeim.Teamname) && punkte.ContainsKey(x.TeamGast.Teamname)))
                {
                    // tore sums goal difference, not goals scored.
                    tore[s.TeamHeim.Teamname] += s.PktHeim - s.PktGast;
                    tore[s.TeamGast.Teamname] += s.PktGast - s.PktHeim;
                    switch (s.Ausgang)
                    {
                        case SpielAusgang.SiegHeim:
                            punkte[s.TeamHeim.Teamname] += 3;
                            break;
                        case SpielAusgang.Unentschieden:
                            punkte[s.TeamHeim.Teamname] += 1;
                            punkte[s.TeamGast.Teamname] += 1;
                            break;
                        case SpielAusgang.SiegGast:
                            punkte[s.TeamGast.Teamname] += 3;
                            break;
                    }
                }
                // Points decide first; goal difference then splits only the teams still level on
                // points. Example: three teams on place 2 with 4, 4 and 1 points become 2, 2, 4,
                // and goal difference then decides only between the two on 2.
                Verfeinern(gleich, x => punkte[x.Teamname]);
                Verfeinern(gleich, x => tore[x.Teamname]);
            }
        }

        /// <summary>
        /// Nur Teams mit gleicher Platzierung p werden nach dem Wert getrennt: p, dann p + Anzahl der Besseren (1, 1, 3, ...).
        /// </summary>
        private static void Verfeinern(List<Team> Teams, Func<Team, double> wert)
        {
            // Materialized for the same reason as in DirekterVergleich: the loop body changes the
            // grouping key.
            foreach (List<Team> gleich in Teams.GroupBy(x => x.Platzierung).Where(x => x.Count() > 1).Select(x => x.ToList()).ToList())
            {
                // Example: three teams on place 2 with values 7, 4 and 7 get 2+0, 2+2 and 2+0,
                // that is 2, 4 and 2. Only strictly greater values push a team down, so equal
                // values keep sharing a place.
                List<int> plätze = gleich.Select(t => t.Platzierung + gleich.Count(x => wert(x) > wert(t))).ToList();
                for (int i = 0; i < gleich.Count; i++)
                {
                    gleich[i].Platzierung = plätze[i];
                }
            }
        }

        /// <summary>
        /// Nimmt ein Team in die Gruppe auf und erstellt ihre Spiele neu; Ergebnisse schon bestehender Paarungen bleiben.
        /// </summary>
        public static void SpielerHinzu(string Name, Gruppe g, bool HinundRück)
        {
            g.Teams.Add(new Team() { Teamname = Name });
            // The old games are kept only so their scores can be copied to the matching games of
            // the new plan.
            List<Spiel> backupSpiele = g.Spiele.ToList();

            List<Spiel> spiele = GruppenSpielplan(g.Teams.ToList());
            spiele.ForEach(x => x.Bezeichnung = "{Hinspiel} " + (spiele.IndexOf(x) + 1).ToString());
            if (HinundRück)
            {
                int i = 1;
                // Iterates over a copy because return legs are appended to spiele. Each return leg
                // swaps home and away and is numbered from 1.
                foreach (Spiel s in spiele.ToList())
                {
                    spiele.Add(new Spiel() { TeamHeim = s.TeamGast, TeamGast = s.TeamHeim, Bezeichnung = "{Rückspiel} " + i });
                    i++;
                }
            }
            spiele.ForEach(x => x.Gruppe = g.Gruppenname);
            g.Spiele = spiele;

            foreach (Spiel t in spiele)
            {
                bool gedreht = false;
                // Old and new games are matched by display names, not by object. In single-leg
                // mode the rebuilt rotation may have swapped home and away, so the swapped pairing
                // is also tried and its scores are taken crosswise. With return legs both
                // orientations exist, so that lookup would take the other leg and is skipped.
                Spiel alt = backupSpiele.FirstOrDefault(x => x.NameHeim == t.NameHeim && x.NameGast == t.NameGast);
                if (alt == null && !HinundRück)
                {
                    alt = backupSpiele.FirstOrDefault(x => x.NameHeim == t.NameGast && x.NameGast == t.NameHeim);
                    gedreht = true;
                }
                if (alt == null)
                {
                    continue;
                }
                t.PktHeim = gedreht ? alt.PktGast : alt.PktHeim;
                t.PktGast = gedreht ? alt.PktHeim : alt.PktGast;
                if (alt.Ausgang != SpielAusgang.NichtGespielt)
                {
                    // SpielBeendet derives the outcome again from the copied scores and locks the
                    // game; an unplayed old game stays open.
                    t.SpielBeendet();
                }
            }
        }

        /// <summary>
        /// Baut den KO-Baum für die Teams in ihrer Reihenfolge. Bei Teams.Count unter einer Zweierpotenz haben Teams in der
        /// ersten Runde frei (über die Paarungen verteilt) und stehen gleich im Spiel der nächsten Runde; jede Liste hält nur echte Spiele.
        /// </summary>
        public static void KOSpielplan(KOTunier tunier)
        {
            // größe is the smallest power of two that is at least the team count, and at least 2.
            // Example: 6 teams give 8, so 4 first-round pairings (paare) and bits = 2.
            int größe = 2;
            while (größe < tunier.Teams.Count)
            {
                größe *= 2;
            }
            int paare = größe / 2;
            int bits = 0;
            while ((1 << bits) < paare)
            {
                bits++;
            }
            // Paarungen mit Freilos in Bitumkehr-Reihenfolge (0, 4, 2, 6, 1, ...), damit sie sich über den Baum verteilen.
            List<int> freilosPaare = Enumerable.Range(0, paare).Select(x => Bitumkehr(x, bits)).Take(größe - tunier.Teams.Count).ToList();

            List<List<Spiel>> runden = new List<List<Spiel>>();
            List<object> teilnehmer = new List<object>();
            List<Spiel> runde = new List<Spiel>();
            int nächstes = 0;
            // Teams are used in list order. Continuing the example: bye for team 0, game team 1 vs
            // team 2, bye for team 3, game team 4 vs team 5.
            for (int k = 0; k < paare; k++)
            {
                if (freilosPaare.Contains(k))
                {
                    teilnehmer.Add(tunier.Teams[nächstes]);
                    nächstes++;
                }
                else
                {
                    Spiel s = new Spiel() { TeamHeim = tunier.Teams[nächstes], TeamGast = tunier.Teams[nächstes + 1] };
                    nächstes += 2;
                    runde.Add(s);
                    teilnehmer.Add(s);
                }
            }
            runden.Add(runde);
            // Each later round pairs neighbouring entries. An entry that is a team fills TeamHeim
            // or TeamGast directly, and one that is a game becomes SpielVoraus; the other field is
            // left null by "as". The count is always a power of two, so k + 1 is always in range.
            while (teilnehmer.Count > 1)
            {
                List<object> weiter = new List<object>();
                runde = new List<Spiel>();
                for (int k = 0; k < teilnehmer.Count; k += 2)
                {
                    Spiel s = new Spiel();
                    s.TeamHeim = teilnehmer[k] as Team;
                    s.SpielVoraus1 = teilnehmer[k] as Spiel;
                    s.TeamGast = teilnehmer[k + 1] as Team;
                    s.SpielVoraus2 = teilnehmer[k + 1] as Spiel;
                    runde.Add(s);
                    weiter.Add(s);
                }
                runden.Add(runde);
                teilnehmer = weiter;
            }

            // After reversing, index 0 is the final, 1 the semifinals, and so on. listen and namen
            // cover five rounds, which is up to 32 teams; lists for rounds that do not exist stay
            // empty.
            runden.Reverse();
            List<List<Spiel>> listen = new List<List<Spiel>>() { new List<Spiel>(), new List<Spiel>(), new List<Spiel>(), new List<Spiel>(), new List<Spiel>() };
            string[] namen = new string[] { "{Finale}", "{R2Finale} ", "{R4Finale} ", "{R8Finale} ", "{R16Finale} " };
            for (int i = 0; i < runden.Count; i++)
            {
                listen[i] = runden[i];
                for (int k = 0; k < runden[i].Count; k++)
                {
                    // The final gets its label alone; other rounds are numbered from 1 after a
                    // name that already ends in a space, such as "{R2Finale} 1".
                    runden[i][k].Bezeichnung = i == 0 ? namen[0] : namen[i] + (k + 1);
                    runden[i][k].Gruppe = runden[i][k].Bezeichnung;
                }
            }
            tunier.Finale = listen[0];
            tunier.Finale2 = listen[1];
            tunier.Finale4 = listen[2];
            tunier.Finale8 = listen[3];
            tunier.Finale16 = listen[4];
        }

        private static int Bitumkehr(int zahl, int bits)
        {
            int umgekehrt = 0;
            for (int i = 0; i < bits; i++)
            {
                // Reverses the lowest bits of zahl: with 2 bits, 1 (01) becomes 2 (10); with 3
                // bits, 1 becomes 4.
                umgekehrt = (umgekehrt << 1) | ((zahl >> i) & 1);
            }
            return umgekehrt;
        }
    }
}
