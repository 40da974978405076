/*
 * Models a tournament in which teams play inside several groups and the top finishers of each
 * group move on into a decision group. CreateGames builds each group's schedule and a
 * decision-group schedule whose slots are placeholder teams named like "1. GroupName", each linked
 * to a source group and rank. After a result is entered or withdrawn, ReloadGames checks whether
 * the game's group is complete, ranks it with TeamsPlatzieren and writes the advancing teams into
 * the decision slots and games, or resets them again. The ranking methods zero each team's
 * statistics, recount them from played games using the configured points per outcome, and then
 * apply the TunierHelper comparisons in the order held in Wertung. Spiele, Teams, Spielplan and
 * Spielpläne are rebuilt on every read from the groups and the decision group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace CompetitionmanagerMobile
{
    public class EntscheidungsgruppeTunier : Tunier
    {
        /// <summary>
        /// When true, CreateGames appends a mirrored return game for every first-leg game, and
        /// SpielerHinzu passes the flag on to TunierHelper.SpielerHinzu.
        /// </summary>
        public bool HinundRück;
        /// <summary>
        /// Starts with two groups; SpielerHinzu always adds a new team to whichever group currently
        /// has the fewest teams.
        /// </summary>
        public ObservableCollection<Gruppe> Gruppen { get; set; } = new ObservableCollection<Gruppe>() { new Gruppe { GruppenID = 1 }, new Gruppe { GruppenID = 2 } };
        public List<Spiel> GespeicherteSpiele = new List<Spiel>();
        /// <summary>
        /// Alle Spiele.
        /// </summary>
        [JsonIgnore]
        public override List<Spiel> Spiele
        {
            // Builds a new list on each read: all games of each group in group order, followed by
            // the decision-group games.
            get
            {
                List<Spiel> s = new List<Spiel>();
                Gruppen.ToList().ForEach(x => { x.Spiele.ForEach(a => { s.Add(a); }); });
                Entscheidungsgruppe.Spiele.ForEach(x => s.Add(x));
                return s;
            }
            // Assigning has no effect; the games are owned by the groups and the decision group,
            // so the assigned list is dropped.
            set
            {
                value = null;
            }
        }
        /// <summary>
        /// Alle Spiele sortiert nach Spielplan.
        /// </summary>
        [JsonIgnore]
        public List<Spiel> Spielplan
        {
            get
            {
                // The helper orders the group-phase games; decision-group games are appended after
                // them, so they always come last in the plan.
                List<Spiel> help = TunierHelper.GruppenphasenSpieleSortieren(Gruppen.ToList());
                Entscheidungsgruppe.Spiele.ForEach(x => { help.Add(x); });
                return help;
            }
        }
        public List<List<Spiel>> Gruppenspiele = new List<List<Spiel>>();
        /// <summary>
        /// Number of top-ranked teams per group that advance; the decision group gets Gruppen.Count
        /// * TeamsWeiterkommen slots, e.g. 2 groups with 2 advancing give 4 slots.
        /// </summary>
        public int TeamsWeiterkommen = 1;
        /// <summary>
        /// Its Team objects are placeholders separate from the group teams; only their Teamname is
        /// switched between "rank. group" and the real team name, which is why the decision ranking
        /// matches teams by name.
        /// </summary>
        public Gruppe Entscheidungsgruppe = new Gruppe();
        /// <summary>
        /// Default tie-break order: points, goal difference, goals scored, head-to-head; every
        /// ranking method applies the comparisons in this array's order.
        /// </summary>
        private int[] pWertung = new int[] { WertungsOption.Punkte, WertungsOption.Torverhältnis, WertungsOption.ErzielteTore, WertungsOption.DirekterVergleich };
        public double PunkteSieg = 3;
        public double PunkteUnentschieden = 1;
        /// <summary>
        /// Left at 0 unless set, so a loss adds nothing to a team's points.
        /// </summary>
        public double PunkteNiederlage;
        /// <summary>
        /// When false, CreateGames drops decision games between two slots of the same group, and
        /// EntscheidungsGruppePlatzieren counts those teams' group-stage game instead.
        /// </summary>
        public bool AlleGegenAlleEG;
        /// <summary>
        /// Alle Teams.
        /// </summary>
        [JsonIgnore]
        public override ObservableCollection<Team> Teams
        {
            get
            {
                // Collects the teams of every group (not the decision placeholders) and sorts them
                // by Platzierung; the new collection holds the same Team objects, so changes to
                // them show up in the groups.
                List<Team> t = new List<Team>();
                foreach (Gruppe g in Gruppen)
                {
                    g.Teams.ToList().ForEach(x => t.Add(x));
                }
                t = t.OrderBy(x => x.Platzierung).ToList();
                return new ObservableCollection<Team>(t);
            }
            set
            {
                // Assigning has no effect; the list is only derived from the groups.
                value = null;
            }
        }
        [JsonIgnore]
        /// <summary>
        /// Gesamtanzahl an Teams in allen Gruppen.
        /// </summary>
        public int TeamsGesamt
        {
            get
            {
                // Counts group teams only; decision-group placeholders are not included.
                int z = 0;
                foreach (Gruppe g in Gruppen)
                {
                    z += g.Teams.Count;
                }

                return z;
            }
        }
        /// <summary>
        /// Wertung des Turniers.
        /// </summary>
        public int[] Wertung
        {
            get
            {
                return pWertung;
            }
            set
            {
                // Removes the first 0 from the given values, then writes 0 into slot 0 and the
                // next three values into slots 1 to 3. Example: {2, 0, 1, 3} becomes help {2, 1,
                // 3} and pWertung {0, 2, 1, 3}. Fewer than three remaining values throw, extra
                // values are ignored, and the existing array is changed in place, so earlier
                // readers of the getter see the new order.
                List<int> help = value.ToList();
                help.Remove(0);
                pWertung[0] = 0;
                pWertung[1] = help[0];
                pWertung[2] = help[1];
                pWertung[3] = help[2];
            }
        }
        [JsonIgnore]
        /// <summary>
        /// Anzahl aller gespielten Spiele.
        /// </summary>
        public string GespielteSpiele
        {
            get
            {
                int z = 0;
                foreach (Gruppe g in Gruppen)
                {
                    // Counts every game whose Ausgang is anything other than NichtGespielt, in all
                    // groups and then in the decision group, and appends the total to the resource
                    // label.
                    z += g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();
                }
                z += Entscheidungsgruppe.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();
                return Resources.AppResources.GespielteSpiele + z.ToString();
            }
        }
        [JsonIgnore]
        /// <summary>
        /// Anzahl aller noch zu spielenden Spiele.
        /// </summary>
        public string OffeneSpiele
        {
            get
            {
                int z = 0;
                foreach (Gruppe g in Gruppen)
                {
                    // Mirror of GespielteSpiele: only games still marked NichtGespielt are
                    // counted.
                    z += g.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();
                }
                z += Entscheidungsgruppe.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();

                return Resources.AppResources.OffeneSpiele + z.ToString();
            }
        }
        [JsonIgnore]
        /// <summary>
        /// Wertung als Text.
        /// </summary>
        public List<string> WertungText
        {
            get
            {
                List<string> s = new List<string>();
                // Maps each Wertung entry to its label in order; an entry that matches no case
                // adds nothing, so the list can be shorter than Wertung.
                foreach (int i in Wertung)
                {
                    switch (i)
                    {
                        case WertungsOption.Punkte:
                            s.Add(Resources.AppResources.Punkte);
                            break;
                        case WertungsOption.DirekterVergleich:
                            s.Add(Resources.AppResources.DirekterVergleich);
                            break;
                        case WertungsOption.ErzielteTore:
                            s.Add(Resources.AppResources.ErzieltePunkteTore);
                            break;
                        case WertungsOption.Torverhältnis:
                            s.Add(Resources.AppResources.PunktTorverhältnis);
                            break;
                    }
                }
                return s;
            }
        }

        /// <summary>
        /// Neues Entscheidungsgruppenturnier.
        /// </summary>
        public EntscheidungsgruppeTunier()
        {
            TunierTyp = Resources.AppResources.TurniernameEntscheidungsgruppe;
        }

        /// <summary>
        /// Teams importieren.
        /// </summary>
        /// <param name="Name"></param>
        public override void SpielerHinzu(string Name)
        {
            // OrderBy is stable, so among groups with equal team counts the first one in Gruppen
            // is chosen.
            Gruppe addNewTeam = Gruppen.OrderBy(x => x.Teams.Count).First();
            TunierHelper.SpielerHinzu(Name, addNewTeam, HinundRück);
            // Spiele[0] must exist after the helper call, otherwise the indexer throws. The first
            // game is toggled unfinished, then finished, with a ReloadGames after each step: the
            // first call resets this group's decision slots, the second re-checks whether the
            // group is complete. Its original state is restored afterwards if it had not been
            // played.
            bool gespielt = addNewTeam.Spiele[0].Ausgang != SpielAusgang.NichtGespielt;
            addNewTeam.Spiele[0].SpielUnbeendet();
            ReloadGames(addNewTeam.Spiele[0], false);
            addNewTeam.Spiele[0].SpielBeendet();
            ReloadGames(addNewTeam.Spiele[0], true);
            if (!gespielt)
            {
                addNewTeam.Spiele[0].SpielUnbeendet();
            }
        }
        /// <summary>
        /// Alle Teams in Platzierung bringen.
        /// </summary>
        public void AlleTeamsPlatzieren()
        {
            // The decision group is ranked first because its final placements drive the overall
            // order below.
            EntscheidungsGruppePlatzieren();
            foreach (Team t in Teams)
            {
                // Runde is used as a sort key: 6 for teams with no decision game, otherwise
                // decision rank minus 1000, e.g. rank 1 gives -999 and rank 2 gives -998, so every
                // advanced team sorts ahead of the rest. Single throws unless exactly one decision
                // placeholder carries the team's name.
                t.Runde = 6;
                if (Entscheidungsgruppe.Spiele.Where(x => x.TeamHeim == t || x.TeamGast == t).Count() > 0)
                {
                    t.Runde = Entscheidungsgruppe.Teams.Single(x => x.Teamname == t.Teamname).Platzierung - 1000;
                }
            }
            // This wipes the statistics the groups computed for these shared Team objects; group
            // tables are only correct again after TeamsPlatzieren runs for them.
            foreach (Team t in Teams)
            {
                t.BekommeneTore = 0;
                t.ErzielteTore = 0;
                t.Punkte = 0;
                t.GespielteSpiele = 0;
                t.Platzierung = 1;
            }
            // Equal Runde values share a rank. Trace for sorted keys [-999, -998, 6, 6, 6]: ranks
            // 1 (left from the reset), 2, 3, then 3-1+1=3 and 4-2+1=3, so all three non-advanced
            // teams share rank 3.
            int Gleich = 1;
            List<Team> Teams1 = Teams.OrderBy(x => x.Runde).ToList();
            for (int i = 1; i < Teams1.Count; i++)
            {
                if (Teams1[i].Runde == Teams1[i - 1].Runde)
                {
                    Teams1[i].Platzierung = i - Gleich + 1;
                    Gleich++;
                }
                else
                {
                    Teams1[i].Platzierung = i + 1;
                    Gleich = 1;
                }
            }
            Gruppe g = new Gruppe();
            g.Teams = Teams;
            Spiele.ForEach(x => { g.Spiele.Add(x); });
            // Totals now cover all group and decision games together. Each Teams access rebuilds
            // and re-sorts the collection, and Single needs exactly one team with the given name.
            foreach (Spiel s in g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                Teams.Single(x => x.Teamname == s.TeamGast.Teamname).ErzielteTore += s.PktGast;
                Teams.Single(x => x.Teamname == s.TeamGast.Teamname).BekommeneTore += s.PktHeim;
                Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).ErzielteTore += s.PktHeim;
                Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).BekommeneTore += s.PktGast;
                Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).GespielteSpiele++;
                Teams.Single(x => x.Teamname == s.TeamGast.Teamname).GespielteSpiele++;
                switch (s.Ausgang)
                {
                    case SpielAusgang.SiegHeim:
                        Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).Punkte += PunkteSieg;
                        Teams.Single(x => x.Teamname == s.TeamGast.Teamname).Punkte += PunkteNiederlage;
                        break;
                    case SpielAusgang.Unentschieden:
                        Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).Punkte += PunkteUnentschieden;
                        Teams.Single(x => x.Teamname == s.TeamGast.Teamname).Punkte += PunkteUnentschieden;
                        break;
                    case SpielAusgang.SiegGast:
                        Teams.Single(x => x.Teamname == s.TeamGast.Teamname).Punkte += PunkteSieg;
                        Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).Punkte += PunkteNiederlage;
                        break;
                }

            }

            // The comparisons run after the Runde-based placements have been set.
            foreach (int i in Wertung)
            {
                switch (i)
                {
                    case WertungsOption.Punkte:
                        TunierHelper.PunkteVergleich(Teams.ToList());
                        break;
                    case WertungsOption.Torverhältnis:
                        TunierHelper.Torverhältnisvergleich(Teams.ToList());
                        break;
                    case WertungsOption.ErzielteTore:
                        TunierHelper.ErzielteToreVergleich(Teams.ToList());
                        break;
                    case WertungsOption.DirekterVergleich:
                        TunierHelper.DirekterVergleich(Teams.ToList(), Spiele);
                        break;


                }
            }
        }
        /// <summary>
        /// Rückrunde hinzufügen.
        /// </summary>
        public void RückrundeHinzu()
        {
            // One mirrored return game is built per existing game, numbered from 1 within each
            // group; they are collected in a separate list because g.Spiele cannot grow while it
            // is enumerated. The decision group is not changed.
            HinundRück = true;
            foreach(Gruppe g in Gruppen)
            {
                List<Spiel> neu = new List<Spiel>();
                int z = 1;
                foreach (Spiel s in g.Spiele)
                {
                    neu.Add(new Spiel { TeamHeim = s.TeamGast, Gruppe = s.Gruppe, TeamGast = s.TeamHeim, Bezeichnung = "{Rückspiel} " + z.ToString() });
                    z++;
                }
                g.Spiele.AddRange(neu);
            }
        }
        /// <summary>
        /// Entscheidungsgruppe in Platzierung bringen.
        /// </summary>
        public void EntscheidungsGruppePlatzieren()
        {
            // Resets the placeholders' statistics, then recounts them from the played decision
            // games, finding teams by name because the games reference the group Team objects, not
            // the placeholders.
            foreach (Team t in Entscheidungsgruppe.Teams)
            {
                t.BekommeneTore = 0;
                t.ErzielteTore = 0;
                t.Punkte = 0;
                t.Platzierung = 1;
                t.GespielteSpiele = 0;
            }
            foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname).ErzielteTore += s.PktGast;
                Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname).BekommeneTore += s.PktHeim;
                Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).ErzielteTore += s.PktHeim;
                Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).BekommeneTore += s.PktGast;
                Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).GespielteSpiele++;
                Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname).GespielteSpiele++;
                switch (s.Ausgang)
                {
                    case SpielAusgang.SiegHeim:
                        Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).Punkte += PunkteSieg;
                        Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname).Punkte += PunkteNiederlage;
                        break;
                    case SpielAusgang.Unentschieden:
                        Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).Punkte += PunkteUnentschieden;
                        Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname).Punkte += PunkteUnentschieden;
                        break;
                    case SpielAusgang.SiegGast:
                        Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname).Punkte += PunkteSieg;
                        Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname).Punkte += PunkteNiederlage;
                        break;
                }
            }
            // Without all-against-all, the decision group has no game between two teams from the
            // same group, so their group-stage meeting is counted as their mutual result. Example:
            // if winner and runner-up of one group both advance, their group game is added to both
            // of their decision totals.
            if(AlleGegenAlleEG == false)
            {
                foreach (Gruppe g in Gruppen)
                {
                    foreach (Spiel s in g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
                    {
                        if (Entscheidungsgruppe.Teams.Where(x => x.Teamname == s.TeamHeim.Teamname).Count() != 0 && Entscheidungsgruppe.Teams.Where(x => x.Teamname == s.TeamGast.Teamname).Count() != 0)
                        {
                            Team team1 = Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamHeim.Teamname);
                            Team team2 = Entscheidungsgruppe.Teams.Single(x => x.Teamname == s.TeamGast.Teamname);
                            team2.ErzielteTore += s.PktGast;
                            team2.BekommeneTore += s.PktHeim;
                            team1.ErzielteTore += s.PktHeim;
                            team1.BekommeneTore += s.PktGast;
                            team1.GespielteSpiele++;
                            team2.GespielteSpiele++;
                            switch (s.Ausgang)
                            {
                                case SpielAusgang.SiegHeim:
                                    team1.Punkte += PunkteSieg;
                                    team2.Punkte += PunkteNiederlage;
                                    break;
                                case SpielAusgang.Unentschieden:
                                    team1.Punkte += PunkteUnentschieden;
                                    team2.Punkte += PunkteUnentschieden;
                                    break;
                                case SpielAusgang.SiegGast:
                                    team2.Punkte += PunkteSieg;
                                    team1.Punkte += PunkteNiederlage;
                                    break;
                            }
                        }
                    }
                }
            }
            foreach (int i in Wertung)
            {
                switch (i)
                {
                    case WertungsOption.Punkte:
                        TunierHelper.PunkteVergleich(Entscheidungsgruppe.Teams.ToList());
                        break;
                    case WertungsOption.Torverhältnis:
                        TunierHelper.Torverhältnisvergleich(Entscheidungsgruppe.Teams.ToList());
                        break;
                    case WertungsOption.ErzielteTore:
                        TunierHelper.ErzielteToreVergleich(Entscheidungsgruppe.Teams.ToList());
                        break;
                    case WertungsOption.DirekterVergleich:
                        // Head-to-head here looks only at decision-group games.
                        TunierHelper.DirekterVergleich(Entscheidungsgruppe.Teams.ToList(), Entscheidungsgruppe.Spiele);
                        break;
                }
            }
            // A new collection replaces the old one, so anything still holding the old reference
            // keeps the previous order.
            Entscheidungsgruppe.Teams = new ObservableCollection<Team>(Entscheidungsgruppe.Teams.OrderBy(x => x.Platzierung));
        }
        /// <summary>
        /// Teams in Platzierung bringen.
        /// </summary>
        /// <param name="g"></param>
        public void TeamsPlatzieren(Gruppe g)
        {
            // With Wildcard set, a recursive call with the flag cleared recounts the group's
            // statistics; afterwards each team's Platzierung is replaced by its own Wildcard
            // value, so the manual order decides the rank. The flag is then restored.
            if (g.Wildcard)
            {
                g.Wildcard = false; // erst die Spiele der Gruppe zählen, dann entscheidet die gewählte Reihenfolge
                TeamsPlatzieren(g);
                g.Wildcard = true;
                g.Teams.ToList().ForEach(x => x.Platzierung = x.Wildcard);
            }
            else
            {
                foreach (Team t in g.Teams)
                {
                    t.BekommeneTore = 0;
                    t.ErzielteTore = 0;
                    t.Punkte = 0;
                    t.Platzierung = 1;
                    t.GespielteSpiele = 0;
                }
                // Group games reference the group's own Team objects, so statistics are added
                // directly to those objects without a lookup by name.
                foreach (Spiel s in g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
                {
                    s.TeamGast.ErzielteTore += s.PktGast;
                    s.TeamGast.BekommeneTore += s.PktHeim;
                    s.TeamHeim.ErzielteTore += s.PktHeim;
                    s.TeamHeim.BekommeneTore += s.PktGast;
                    s.TeamHeim.GespielteSpiele++;
                    s.TeamGast.GespielteSpiele++;
                    switch (s.Ausgang)
                    {
                        case SpielAusgang.SiegHeim:
                            s.TeamHeim.Punkte += PunkteSieg;
                            s.TeamGast.Punkte += PunkteNiederlage;
                            break;
                        case SpielAusgang.Unentschieden:
                            s.TeamHeim.Punkte += PunkteUnentschieden;
                            s.TeamGast.Punkte += PunkteUnentschieden;
                            break;
                        case SpielAusgang.SiegGast:
                            s.TeamGast.Punkte += PunkteSieg;
                            s.TeamHeim.Punkte += PunkteNiederlage;
                            break;
                    }
                }
                foreach (int i in Wertung)
                {
                    switch (i)
                    {
                        case WertungsOption.Punkte:
                            TunierHelper.PunkteVergleich(g.Teams.ToList());
                            break;
                        case WertungsOption.Torverhältnis:
                            TunierHelper.Torverhältnisvergleich(g.Teams.ToList());
                            break;
                        case WertungsOption.ErzielteTore:
                            TunierHelper.ErzielteToreVergleich(g.Teams.ToList());
                            break;
                        case WertungsOption.DirekterVergleich:
                            TunierHelper.DirekterVergleich(g.Teams.ToList(), g.Spiele);
                            break;
                    }
                }
            }
            // ReloadGames relies on this order: g.Teams[rank - 1] must be the team holding that
            // rank.
            g.Teams = new ObservableCollection<Team>(g.Teams.OrderBy(x => x.Platzierung));

        }
        /// <summary>
        /// FALS ALLE GRUPPEN EIN WILDCARD HABEN.
        /// Fügt Wildcards in Entscheidungsgruppe ein.
        /// </summary>
        /// <param name="teamsdazu"></param>
        public void TeamsDazuWildcard(List<Team> teamsdazu)
        {
            // Teams are sorted by their Wildcard value; the first element of PlatzVoraus1 or
            // PlatzVoraus2 is a 1-based index into that order, e.g. 2 picks the second team, and a
            // value larger than the count throws.
            teamsdazu = teamsdazu.OrderBy(x => x.Wildcard).ToList();
            foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.PlatzVoraus1 != null))
            {
                s.TeamHeim = teamsdazu[s.PlatzVoraus1[0] - 1]; 
            }
            foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.PlatzVoraus2 != null))
            {
                s.TeamGast = teamsdazu[s.PlatzVoraus2[0] - 1];
            }
        }
        /// <summary>
        /// Nach eintragen ds ersten Ergebnisses aufrufen, um die Wildcards einzutragen, falls eingestellt.
        /// Berechnet auch, ob alle Spiele der Gruppe beendet sind und in die Entscheidungsgruppe eingetragen werden müssen.
        /// </summary>
        /// <param name="spiel"></param>
        /// <param name="GameAdded"></param>
        /// <returns></returns>
        public Gruppe ReloadGames(Spiel spiel, bool GameAdded)
        {
            if (GameAdded)
            {
                // Only group games affect the decision group; for a decision game the method does
                // nothing and returns null.
                if (Entscheidungsgruppe.Spiele.Contains(spiel) == false)
                {
                    // The owning group is the first whose schedule contains this game; [0] throws
                    // if no group contains it.
                    Gruppe g = Gruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    // Advancing teams are written only once no game of the group is left unplayed.
                    if (g.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count() == 0)
                    {
                        TeamsPlatzieren(g);
                        int counter = TeamsWeiterkommen;
                        for (int i = 1; i <= counter; i++)
                        {

                            // A tie or gap at rank i stops the transfer: the group is returned so
                            // the caller can let the ranks be resolved, and neither the remaining
                            // ranks nor the decision games are filled.
                            if (g.Teams.Where(x => x.Platzierung == i).Count() != 1)
                            {
                                return g;
                            }
                            else
                            {
                                // The filter matches the placeholder "i. Group" or a slot already
                                // renamed to one of this group's teams, and the (i-1)th match is
                                // taken. Trace with two advancing from group A: for i=1 only "1.
                                // A" matches, and it is renamed to the winner, say W; for i=2 the
                                // matches are [W, "2. A"] and index 1 picks "2. A".
                                int index = Entscheidungsgruppe.Teams.IndexOf(Entscheidungsgruppe.Teams.Where(x => x.Teamname == i.ToString() + ". " + g.Gruppenname || g.Teams.Any(t => t.Teamname == x.Teamname)).ToList()[i - 1]); // die Plätze vor einem Gleichstand sind schon eingetragen

                                Entscheidungsgruppe.Teams[index].Teamname = g.Teams.Where(x => x.Platzierung == i).ToList()[0].Teamname;
                            }
                        }
                        // Decision games get the group's actual Team object at the linked rank, so
                        // from here on they share statistics with the group tables.
                        foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.Gruppevoraus1 == g))
                        {
                            s.TeamHeim = g.Teams[s.PlatzGruppeVoraus1 - 1];
                        }
                        foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.Gruppevoraus2 == g))
                        {
                            s.TeamGast = g.Teams[s.PlatzGruppeVoraus2 - 1];
                        }
                    }
                }
            }
            else
            {
                if (Entscheidungsgruppe.Spiele.Contains(spiel) == false)
                {
                    // Withdrawing a group result clears the group's wildcard order and renames its
                    // advanced slots back to "1. Group", "2. Group" and so on, numbered in the
                    // current order of Entscheidungsgruppe.Teams.
                    Gruppe g = Gruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    g.Wildcard = false;
                    int y = 1;
                    foreach (Team t in Entscheidungsgruppe.Teams)
                    {
                        if (g.Teams.Where(x => x.Teamname == t.Teamname).Count() == 1)
                        {
                            t.Teamname = y.ToString() + ". " + g.Gruppenname;
                            y++;
                        }
                    }
                    // Every decision game fed by this group loses the team on that side and is
                    // marked unfinished, so results entered before the group was reopened no
                    // longer count.
                    foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.Gruppevoraus1 == g))
                    {
                        s.TeamHeim = null;
                        s.SpielUnbeendet();
                        ReloadGames(s, false);
                    }
                    foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.Gruppevoraus2 == g))
                    {
                        s.TeamGast = null;
                        s.SpielUnbeendet();
                        ReloadGames(s, false);
                    }
                }
            }
            // Null means no unresolved tie blocked the transfer, including the cases where nothing
            // was done.
            return null;
        }
        /// <summary>
        /// Erstellt die Spielpläne in den Gruppen und den Entscheidungsgruppenspielplan.
        /// </summary>
        public void CreateGames()
        {
            // Clears the decision schedule first so that rebuilding never mixes old decision games
            // with new ones.
            Entscheidungsgruppe.Spiele = new List<Spiel>();
            foreach (Gruppe g in Gruppen)
            {
                g.Wildcard = false;
                List<Spiel> Hinrunde = TunierHelper.GruppenSpielplan(g.Teams.ToList());
                // First-leg games are labelled "{Hinspiel} n", with n counting from 1 in schedule
                // order.
                Hinrunde.ForEach(x => x.Bezeichnung = "{Hinspiel} " + (Hinrunde.IndexOf(x) + 1).ToString());
                if (HinundRück)
                {
                    int counter = 1;
                    List<Spiel> Rückrunde = new List<Spiel>();
                    foreach (Spiel s in Hinrunde)
                    {
                        // The return game swaps home and guest of the first-leg game and is
                        // appended after all first-leg games.
                        Spiel neu = new Spiel();
                        neu.TeamGast = s.TeamHeim;
                        neu.TeamHeim = s.TeamGast;
                        neu.Bezeichnung = "{Rückspiel} " + counter.ToString();
                        Rückrunde.Add(neu);
                        counter++;
                    }
                    Rückrunde.ForEach(x => Hinrunde.Add(x));
                }
                g.Spiele = Hinrunde;
                // CreateGames sets the group name on every game here, including the return games.
                g.Spiele.ForEach(x => x.Gruppe = g.Gruppenname);
            }


            Entscheidungsgruppe.Teams = new ObservableCollection<Team>();
            Entscheidungsgruppe.GruppenID = -50;
            // One empty placeholder Team per advancing slot; the decision schedule is generated on
            // these placeholders and then turned into links to groups and ranks.
            for (int i = 0; i < Gruppen.Count * TeamsWeiterkommen; i++)
            {
                Entscheidungsgruppe.Teams.Add(new Team());
            }
            Entscheidungsgruppe.Spiele = TunierHelper.GruppenSpielplan(Entscheidungsgruppe.Teams.ToList());
            Entscheidungsgruppe.Spiele.ForEach(x => x.Bezeichnung = "{Entscheidungsspiel} " + (Entscheidungsgruppe.Spiele.IndexOf(x) + 1).ToString());
            int gruppe = 0;
            int platzierung = 1;
            foreach (Team t in Entscheidungsgruppe.Teams)
            {
                // Slots are dealt out in turn across the groups: slot k belongs to group k mod
                // Gruppen.Count with rank k / Gruppen.Count + 1. Example with groups A and B and
                // two advancing: "1. A", "1. B", "2. A", "2. B".
                if (gruppe == Gruppen.Count)
                {
                    platzierung++;
                    gruppe = 0;
                }

                foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.TeamHeim == t))
                {
                    s.Gruppevoraus1 = Gruppen[gruppe];
                    s.PlatzGruppeVoraus1 = platzierung;
                    // The placeholder is removed from the game and replaced by the group and rank
                    // link, so ReloadGames can fill in the real team once that group is complete.
                    s.TeamHeim = null;     
                }
                foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => x.TeamGast == t))
                {
                    s.Gruppevoraus2 = Gruppen[gruppe];
                    s.PlatzGruppeVoraus2 = platzierung;
                    s.TeamGast = null;
                }
                t.Teamname = platzierung.ToString() + ". " + Gruppen[gruppe].Gruppenname;
                gruppe++;
            }
            if (AlleGegenAlleEG == false)
            {
                // Iterates over a copy so that games can be removed from the list during the loop.
                // A game whose two slots come from the same group is dropped.
                foreach (Spiel s in Entscheidungsgruppe.Spiele.Where(x => true).ToList())
                {
                    if (s.Gruppevoraus1 == s.Gruppevoraus2)
                    {
                        Entscheidungsgruppe.Spiele.Remove(s);
                    }
                }
            }
            Entscheidungsgruppe.Spiele.ForEach(x => x.Gruppe = Entscheidungsgruppe.Gruppenname);
        }
        [JsonIgnore]
        public List<MehrereSpielpläne> Spielpläne
        {
            get
            {
                // One view is built per group, plus one for the decision group; their games are
                // then flattened into pairs of header and game.
                List<MehrereSpielpläne> all = new List<MehrereSpielpläne>();
                foreach (Gruppe g in Gruppen)
                {
                    all.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = g.Spiele }, g.Gruppenname) { Gruppe = true });
                }
                all.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = Entscheidungsgruppe.Spiele }, Resources.AppResources.Entscheidungsgruppe));
                List<GroupingHelp> alleSpiele = new List<GroupingHelp>();
                foreach (MehrereSpielpläne n in all)
                {
                    foreach (Spiel s in n.Spielplan.ItemsSource as List<Spiel>)
                    {
                        alleSpiele.Add(new GroupingHelp
                        {
                            name = n.Header,
                            games = s
                        });
                    }
                }
                // GroupBy keeps the headers in the order they first appear, so groups come first
                // and the decision group last; groups that share a name end up under one heading.
                var categorizedItems = alleSpiele.GroupBy(c => c.name, c => c.games);
                CollectionView collection = new CollectionView
                {
                    ItemsSource = categorizedItems,
                    IsGrouped = true
                };
                List<MehrereSpielpläne> help = new List<MehrereSpielpläne>();

                // Final order: the combined Spielplan, then all games grouped by header, then each
                // single group, then the decision group.
                help.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = Spielplan }, Resources.AppResources.Spielplan) { Gruppe = true, Bezeichnung = false });
                help.Add(new MehrereSpielpläne(collection, Resources.AppResources.AlleSpiele));
                all.Where(x => true).ToList().ForEach(x => { help.Add(x); });
                return help;
            }
        }
    }
}
