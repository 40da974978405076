/*
 * Models a tournament that runs main groups, then intermediate groups, then a knockout bracket of
 * up to 16 first-round games, and keeps standings and the schedule in step as results change.
 * CreateGames builds the whole plan up front. Intermediate games and first-round knockout games
 * only record which group and place feeds each slot, and name-only teams such as "2. <group name>"
 * fill the intermediate groups. ReloadGames runs after each result is entered or removed. It fills
 * downstream slots with real teams once a group is fully played, or clears them recursively.
 * TeamsPlatzieren and AlleTeamsPlatzieren compute standings using the Wertung order. The display
 * properties rebuild their lists on every read.
 */
using CompetitionmanagerMobile.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Main groups (Gruppen) feed the intermediate groups (Zwischengruppen), and those feed the
    /// knockout lists Finale16 to Finale. Each Team object is shared between these stages, so
    /// standings written in one place show up everywhere.
    /// </summary>
    public class ZwischengruppenTunier : Tunier
    {
        /// <summary>
        /// Starts with two empty main groups with IDs 1 and 2. Teams are added to them through
        /// SpielerHinzu.
        /// </summary>
        public ObservableCollection<Gruppe> Gruppen { get; set; } = new ObservableCollection<Gruppe>() { new Gruppe() { GruppenID = 1 }, new Gruppe() { GruppenID = 2 } };
        /// <summary>
        /// Each knockout round starts filled with blank games. CreateGames rebuilds these lists,
        /// links the games of each round to their predecessors, and drops the blanks that no round
        /// uses.
        /// </summary>
        public List<Spiel> Finale16 = new List<Spiel>() {
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel()};
        public List<Spiel> Finale8 = new List<Spiel>() {
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel()};
        public List<Spiel> Finale4 = new List<Spiel>() {
            new Spiel(),new Spiel(),new Spiel(),new Spiel()};
        public List<Spiel> Finale2 = new List<Spiel>() {
            new Spiel(),new Spiel()};
        public List<Spiel> Finale = new List<Spiel>() {new Spiel() };

        public List<List<Spiel>> Gruppenspiele = new List<List<Spiel>>();
        public List<Gruppe> Zwischengruppen = new List<Gruppe>();
        /// <summary>
        /// Number of intermediate groups that CreateGames creates. Each is numbered from 1 and
        /// flagged with zwischengruppe.
        /// </summary>
        public int ZwischengruppenCount = 1;
        /// <summary>
        /// Number of places per main group that move on. CreateGames makes one name-only team per
        /// place and group. ReloadGames requires these places to be free of ties before it moves
        /// teams on.
        /// </summary>
        public int TeamsWeiterkommen = 3;
        public bool HinundRück;
        public bool AlleGegenAlleHG;
        /// <summary>
        /// Places per intermediate group that go straight into the first knockout round.
        /// </summary>
        public int ZwischengruppeTeamsWeiterkommen;
        /// <summary>
        /// Number of extra knockout slots. They go to the best teams among those finishing one
        /// place below ZwischengruppeTeamsWeiterkommen in each intermediate group. Zero turns the
        /// extra slots off.
        /// </summary>
        public int ZwischengruppeTeamsWeiterkommenDazu;
        /// <summary>
        /// Order of the ranking criteria. The comparisons are applied in this order, and the
        /// Wertung setter keeps Punkte at index 0.
        /// </summary>
        private int[] pWertung = new int[] { WertungsOption.Punkte, WertungsOption.Torverhältnis, WertungsOption.ErzielteTore, WertungsOption.DirekterVergleich };
        /// <summary>
        /// Points added per game for a win, a draw and a loss. The loss value is left at the double
        /// default of 0.
        /// </summary>
        public double PunkteSieg = 3;
        public double PunkteUnentschieden = 1;
        public double PunkteNiederlage;

        public ZwischengruppenTunier()
        {
            TunierTyp = AppResources.TurniernameZwischengruppe;
        }

        /// <summary>
        /// Schedule in display order: main-group games, then intermediate-group games (each block
        /// sorted by TunierHelper), then knockout games from the largest round down to the final.
        /// </summary>
        [JsonIgnore]
        public List<Spiel> Spielplan
        {
            get
            {
                List<Spiel> help =  TunierHelper.GruppenphasenSpieleSortieren(Gruppen.ToList()); ;
                TunierHelper.GruppenphasenSpieleSortieren(Zwischengruppen).ForEach(x => help.Add(x));
                KOSpiele.ForEach(x => help.Add(x));
                return help;
            }
        }


        /// <summary>
        /// All games without sorting: main groups, intermediate groups, then knockout rounds. It is
        /// built fresh on each read, so adding to the returned list changes nothing stored.
        /// </summary>
        [JsonIgnore]
        public override List<Spiel> Spiele
        {
            get
            {

                List<Spiel> s = new List<Spiel>();
                Gruppen.ToList().ForEach(x => { x.Spiele.ForEach(a => { s.Add(a); }); });
                Zwischengruppen.ForEach(x => { x.Spiele.ForEach(a => { s.Add(a); }); });
                KOSpiele.ForEach(x => s.Add(x));
                return s;
            }
            // Assigning to value only changes the parameter, so any assignment is discarded and
            // the getter keeps computing from the groups.
            set
            {
                value = null;
            }
        }

        /// <summary>
        /// Only the teams of the main groups, ordered by their current Platzierung. The name-only
        /// teams held by intermediate groups are not included. The setter discards the assigned
        /// value just like the one of Spiele.
        /// </summary>
        [JsonIgnore]
        public override ObservableCollection<Team> Teams
        {
            get
            {
                List<Team> t = new List<Team>();
                foreach (Gruppe gru in Gruppen)
                {
                    gru.Teams.ToList().ForEach(x => t.Add(x));
                }
                t = t.OrderBy(x => x.Platzierung).ToList();
                return new ObservableCollection<Team>(t);
            }
            set
            {
                value = null;
            }
        }

        /// <summary>
        /// Total team count across the main groups only.
        /// </summary>
        [JsonIgnore]
        public int TeamsGesamt
        {
            get
            {
                int help = 0;
                foreach (Gruppe gru in Gruppen)
                {
                    help += gru.Teams.Count;
                }
                return help;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself. The setter writes into that same array
        /// instead of replacing it.
        /// </summary>
        public int[] Wertung
        {
            get
            {
                return pWertung;
            }
            set
            {
                // Punkte is always forced to the first position, and the rest is filled in the
                // order given. Example: {Torverhältnis, Punkte, DirekterVergleich, ErzielteTore}
                // becomes {Punkte, Torverhältnis, DirekterVergleich, ErzielteTore}. Remove drops
                // only the first Punkte entry. If fewer than three entries remain after that, the
                // help[2] indexer throws.
                List<int> help = value.ToList();
                help.Remove(WertungsOption.Punkte);
                pWertung[0] = WertungsOption.Punkte;
                pWertung[1] = help[0];
                pWertung[2] = help[1];
                pWertung[3] = help[2];
            }
        }

        /// <summary>
        /// Counts every game with any outcome other than NichtGespielt across all three stages, and
        /// appends the count to a localized label. OffeneSpiele below counts the complement the
        /// same way.
        /// </summary>
        [JsonIgnore]
        public string GespielteSpiele
        {
            get
            {
                int count = 0;
                foreach (Gruppe gru in Gruppen)
                {
                    count += gru.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();

                }
                foreach (Gruppe gru in Zwischengruppen)
                {
                    count += gru.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();
                }
                count += KOSpiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();
                return AppResources.GespielteSpiele + count.ToString();
            }
        }
        [JsonIgnore]
        public string OffeneSpiele
        {
            get
            {
                int count = 0;
                foreach (Gruppe gru in Gruppen)
                {
                    count += gru.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();

                }
                foreach (Gruppe gru in Zwischengruppen)
                {
                    count += gru.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();
                }
                count += KOSpiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();
                return AppResources.OffeneSpiele + count.ToString();
            }
        }

        /// <summary>
        /// Maps each criterion of Wertung to its localized label in the same order. Values not
        /// listed in the switch produce no entry.
        /// </summary>
        [JsonIgnore]
        public List<string> WertungText
        {
            get
            {
                List<string> help = new List<string>();
                foreach (int a in Wertung)
                {
                    switch (a)
                    {
                        case WertungsOption.Punkte:
                            help.Add(AppResources.Punkte);
                            break;
                        case WertungsOption.Torverhältnis:
                            help.Add(AppResources.PunktTorverhältnis);
                            break;
                        case WertungsOption.ErzielteTore:
                            help.Add(AppResources.ErzieltePunkteTore);
                            break;
                        case WertungsOption.DirekterVergleich:
                            help.Add(AppResources.DirekterVergleich);
                            break;
                    }
                }
                return help;
            }
        }
        public List<Spiel> GespeicherteSpiele = new List<Spiel>();

        /// <summary>
        /// Knockout games from the largest round down to the final. The list is new on every read,
        /// but the Spiel objects in it are the stored ones, so changing a game through it changes
        /// the bracket.
        /// </summary>
        [JsonIgnore]
        public List<Spiel> KOSpiele
        {
            get
            {
                List<Spiel> Help = new List<Spiel>();
                Finale16.ForEach(x => Help.Add(x));
                Finale8.ForEach(x => Help.Add(x));
                Finale4.ForEach(x => Help.Add(x));
                Finale2.ForEach(x => Help.Add(x));
                Finale.ForEach(x => Help.Add(x));
                return Help;

            }
        }

        /// <summary>
        /// Adds the new team to the main group with the fewest teams. When groups tie, OrderBy
        /// keeps list order, so the earliest of them is picked.
        /// </summary>
        public override void SpielerHinzu(string Name)
        {

            // First needs the group to hold at least one game after TunierHelper.SpielerHinzu,
            // because Spiele[0] is read next.
            Gruppe Group = Gruppen.OrderBy(x => x.Teams.Count).First();
            TunierHelper.SpielerHinzu(Name, Group, HinundRück);
            // The group's first game is used as a trigger. ReloadGames with false clears the
            // intermediate slots this group fed. ReloadGames with true then places the group again
            // if no game in it is unplayed. The game's earlier played state is restored at the
            // end.
            bool gespielt = Group.Spiele[0].Ausgang != SpielAusgang.NichtGespielt;
            Group.Spiele[0].SpielUnbeendet();
            // Spiele neuerstellung
            ReloadGames(Group.Spiele[0], false);
            Group.Spiele[0].SpielBeendet();
            ReloadGames(Group.Spiele[0], true);
            if (!gespielt)
            {
                Group.Spiele[0].SpielUnbeendet();
            }

        }

        /// <summary>
        /// Builds an overall ranking of the main-group teams. A team is ranked first by how far it
        /// got, then by stats totalled over every played game of the tournament.
        /// </summary>
        public void AlleTeamsPlatzieren()
        {
            foreach (Team t in Teams)
            {
                t.BekommeneTore = 0;
                t.ErzielteTore = 0;
                t.Punkte = 0;
                t.Platzierung = 1;
                t.GespielteSpiele = 0;
                // The && operators bind tighter than ||, so this matches a final that the team won
                // as guest or as host. Runde then runs from -1 (champion) to 6 (eliminated in a
                // main group).
                if (Finale.Where(x => x.TeamGast == t && x.Ausgang == SpielAusgang.SiegGast || x.TeamHeim == t && x.Ausgang == SpielAusgang.SiegHeim).Count() > 0) // gewinner  des Finalspiels
                {
                    t.Runde = -1;
                }
                else if (Finale.Where(x => x.TeamGast == t || x.TeamHeim == t).Count() > 0) // Teilnehmer des Finalspiels
                {
                    t.Runde = 0;
                }
                else if (Finale2.Where(x => x.TeamGast == t || x.TeamHeim == t).Count() > 0) // teilnehmer der Platzierungsspiele
                {
                    t.Runde = 1;
                }
                else if (Finale4.Where(x => x.TeamGast == t || x.TeamHeim == t).Count() > 0) // teilnehmer der Platzierungsspiele
                {
                    t.Runde = 2;
                }
                else if (Finale8.Where(x => x.TeamGast == t || x.TeamHeim == t).Count() > 0) // teilnehmer der Platzierungsspiele
                {
                    t.Runde = 3;
                }
                else if (Finale16.Where(x => x.TeamGast == t || x.TeamHeim == t).Count() > 0) // teilnehmer der Platzierungsspiele
                {
                    t.Runde = 4;
                }
                else if (Zwischengruppen.Where(x => x.Teams.Where(xx => xx.Teamname == t.Teamname).Count() == 1).Count() == 1) // in zwischenrunde aufgestiegen
                {
                    t.Runde = 5;
                }
                else
                {
                    t.Runde = 6;
                }
            }
            
            // Teams in the same round share the place of the first of them. Example: rounds
            // [-1,0,1,1,2] give places 1,2,3,3,5. At i=3 the round matches the previous one, so
            // the place is 3-1+1=3 and rank becomes 2. Index 0 keeps the 1 set in the reset above.
            int rank = 1;
            List<Team> TeamList = Teams.OrderBy(x => x.Runde).ToList();
            for (int i=1;i<TeamList.Count;i++)
            {
                if(TeamList[i].Runde == TeamList[i-1].Runde)
                {
                    TeamList[i].Platzierung = i-rank+1;
                    rank++;
                }
                else
                {
                    TeamList[i].Platzierung = i + 1;
                    rank = 1;
                }
            }
            // A temporary group gathers every team and every game of all stages. The comparisons
            // below then run over full tournament stats, starting from the round-based places.
            Gruppe Help = new Gruppe();
            Help.Teams = Teams;
            KOSpiele.ForEach(x => Help.Spiele.Add(x));
            foreach (Gruppe gru in Gruppen.Concat(Zwischengruppen))
            {
                gru.Spiele.ForEach(x => Help.Spiele.Add(x));
            }
            // Goals, games played and points are added to the shared Team objects. Games still
            // marked NichtGespielt are skipped.
            foreach (Spiel spiel in Help.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                spiel.TeamHeim.GespielteSpiele++;
                spiel.TeamGast.GespielteSpiele++;
                switch (spiel.Ausgang)
                {
                    case SpielAusgang.SiegHeim:
                        spiel.TeamHeim.Punkte += PunkteSieg;
                        spiel.TeamGast.Punkte += PunkteNiederlage;
                        break;
                    case SpielAusgang.Unentschieden:
                        spiel.TeamHeim.Punkte += PunkteUnentschieden;
                        spiel.TeamGast.Punkte += PunkteUnentschieden;
                        break;
                    case SpielAusgang.SiegGast:
                        spiel.TeamGast.Punkte += PunkteSieg;
                        spiel.TeamHeim.Punkte += PunkteNiederlage;
                        break;
                }
            }
            // The comparisons run in Wertung order. DirekterVergleich also receives every game of
            // the tournament.
            foreach (int w in Wertung)
            {
                switch (w)
                {
                    case WertungsOption.Punkte:
                        TunierHelper.PunkteVergleich(Help.Teams.ToList());
                        break;
                    case WertungsOption.Torverhältnis:
                        TunierHelper.Torverhältnisvergleich(Help.Teams.ToList());
                        break;
                    case WertungsOption.ErzielteTore:
                        TunierHelper.ErzielteToreVergleich(Help.Teams.ToList());
                        break;
                    case WertungsOption.DirekterVergleich:
                        TunierHelper.DirekterVergleich(Help.Teams.ToList(), Help.Spiele);
                        break;

                }
            }
        }

        /// <summary>
        /// Adds a return game for every game of each main group, with host and guest swapped and
        /// labels numbered from 1 within each group. Intermediate and knockout games are not
        /// touched. Calling it again mirrors every game already present, return games included.
        /// </summary>
        public void RückrundeHinzu()
        {
            HinundRück = true;
            foreach (var x in Gruppen)
            {
                List<Spiel> Rückrunde = new List<Spiel>();
                int i = 1;
                foreach (var spiel in x.Spiele)
                {
                    Rückrunde.Add(new Spiel()
                    {
                        TeamHeim = spiel.TeamGast,
                        Gruppe = spiel.Gruppe,
                        TeamGast = spiel.TeamHeim,
                        Bezeichnung = "{Rückspiel} " + i,
                    });
                    i++;

                }
                x.Spiele.AddRange(Rückrunde);

            }
        }

        /// <summary>
        /// Computes the standings of one group and ends by replacing g.Teams with a new collection
        /// sorted by Platzierung. Equal places keep their previous order.
        /// </summary>
        public void TeamsPlatzieren(Gruppe g)
        {
            // With Wildcard set, the stats are still computed through the normal branch, but the
            // final places come from the manually set per-team values. Intermediate groups read
            // WildcardZwischengruppe, main groups read Wildcard.
            if (g.Wildcard == true)
            {
                g.Wildcard = false; // erst die Spiele der Gruppe zählen, dann entscheidet die gewählte Reihenfolge
                TeamsPlatzieren(g);
                g.Wildcard = true;
                if (g.zwischengruppe == true)
                {
                    g.Teams.ToList().ForEach(x => x.Platzierung = x.WildcardZwischengruppe);
                }
                else
                {
                    g.Teams.ToList().ForEach(x => x.Platzierung = x.Wildcard);
                }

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
                foreach (Spiel spiel in g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
                {
                    spiel.TeamGast.ErzielteTore += spiel.PktGast;
                    spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                    spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                    spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                    spiel.TeamHeim.GespielteSpiele++;
                    spiel.TeamGast.GespielteSpiele++;
                    switch (spiel.Ausgang)
                    {
                        case SpielAusgang.SiegHeim:
                            spiel.TeamHeim.Punkte += PunkteSieg;
                            spiel.TeamGast.Punkte += PunkteNiederlage;
                            break;
                        case SpielAusgang.Unentschieden:
                            spiel.TeamHeim.Punkte += PunkteUnentschieden;
                            spiel.TeamGast.Punkte += PunkteUnentschieden;
                            break;
                        case SpielAusgang.SiegGast:
                            spiel.TeamGast.Punkte += PunkteSieg;
                            spiel.TeamHeim.Punkte += PunkteNiederlage;
                            break;
                    }
                }
                // CreateGames deletes intermediate games between teams from the same main group
                // unless AlleGegenAlleHG is set. Their main-round result is added here instead.
                // Example: if "1. A" and "2. A" both land in one intermediate group, their group-A
                // game counts toward that group's table.
                if (g.zwischengruppe == true && AlleGegenAlleHG == false)
                {

                    foreach (Gruppe help in Gruppen)
                    {
                        foreach (Spiel spiel in help.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
                        {
                            if (g.Teams.Contains(spiel.TeamHeim) && g.Teams.Contains(spiel.TeamGast))
                            {
                                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                                spiel.TeamHeim.GespielteSpiele++;
                                spiel.TeamGast.GespielteSpiele++;
                                switch (spiel.Ausgang)
                                {
                                    case SpielAusgang.SiegHeim:
                                        spiel.TeamHeim.Punkte += PunkteSieg;
                                        spiel.TeamGast.Punkte += PunkteNiederlage;
                                        break;
                                    case SpielAusgang.Unentschieden:
                                        spiel.TeamHeim.Punkte += PunkteUnentschieden;
                                        spiel.TeamGast.Punkte += PunkteUnentschieden;
                                        break;
                                    case SpielAusgang.SiegGast:
                                        spiel.TeamGast.Punkte += PunkteSieg;
                                        spiel.TeamHeim.Punkte += PunkteNiederlage;
                                        break;
                                }
                            }
                        }
                    }

                }
                // Each comparison gets a fresh list of the group's teams. DirekterVergleich is
                // given only g.Spiele.
                foreach (int w in Wertung)
                {
                    switch (w)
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
            // Assigning a new collection means any code still holding the old g.Teams keeps the
            // unsorted one.
            g.Teams = new ObservableCollection<Team>(g.Teams.OrderBy(x => x.Platzierung));
        }

        /// <summary>
        /// Fills the extra knockout slots from teams ordered by their manual WildcardDazu value.
        /// ReloadGames uses the same assignment once the ranking is unambiguous.
        /// </summary>
        public void TeamsDazuWildcard(List<Team> teamsdazu)
        {
            teamsdazu = teamsdazu.OrderBy(x => x.WildcardDazu).ToList();
            // PlatzVoraus[0] is the 1-based rank among the extra teams. Example: {2, x} takes the
            // second team of the sorted list. The list must hold at least that many teams.
            foreach (Spiel spiel in KOSpiele.Where(x => x.PlatzVoraus1 != null))
            {
                spiel.TeamHeim = teamsdazu[spiel.PlatzVoraus1[0] - 1];
            }
            foreach (Spiel spiel in KOSpiele.Where(x => x.PlatzVoraus2 != null))
            {
                spiel.TeamGast = teamsdazu[spiel.PlatzVoraus2[0] - 1];
            }
        }

        /// <summary>
        /// Moves the effects of one game's change through the stages. With GameAdded true, it fills
        /// the next slots with real teams once a group is fully played or a knockout game has a
        /// winner. With false, it clears every slot that depended on the game and recurses into
        /// those games. It returns a group only when a tie blocks progress: the main or
        /// intermediate group itself, or a group with ID -1 holding the tied wildcard candidates.
        /// In every other case it returns null.
        /// </summary>
        public Gruppe ReloadGames(Spiel spiel, bool GameAdded)
        {
            // Waren spiele das letzte spiel in einer Gruppe
            if (GameAdded)
            {
                // Every outcome other than SiegGast, a draw included, counts as a win for the
                // host.
                Team Gewinner;
                if (spiel.Ausgang == SpielAusgang.SiegGast)
                {
                    Gewinner = spiel.TeamGast;
                }
                else
                {
                    Gewinner = spiel.TeamHeim;
                }


                // In each knockout round the winner moves into every next-round game whose
                // NameHeim or NameGast text contains this game's Bezeichnung. A result in the
                // final changes nothing here.
                if (Finale16.Contains(spiel))
                {
                    Finale8.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                        {
                            x.TeamHeim = Gewinner;
                        }
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                        {
                            x.TeamGast = Gewinner;
                        }
                    });
                }
                else if (Finale8.Contains(spiel))
                {
                    Finale4.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                        {
                            x.TeamHeim = Gewinner;
                        }
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                        {
                            x.TeamGast = Gewinner;
                        }
                    });
                }
                else if (Finale4.Contains(spiel))
                {
                    Finale2.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                        {
                            x.TeamHeim = Gewinner;
                        }
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                        {
                            x.TeamGast = Gewinner;
                        }
                    });
                }
                else if (Finale2.Contains(spiel))
                {
                    Finale.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                        {
                            x.TeamHeim = Gewinner;
                        }
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                        {
                            x.TeamGast = Gewinner;
                        }
                    });
                }
                else if (Finale.Contains(spiel) == false && Zwischengruppen.Where(x => x.Spiele.Contains(spiel)).Count() == 1)
                {
                    // Teams vergleich , sofern alle teams eine zwischengruppe gespielt haben

                    Gruppe g = Zwischengruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    // Standings are computed only after every game of the intermediate group has
                    // an outcome. Before that nothing moves on.
                    if (g.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count() == 0)
                    {
                        TeamsPlatzieren(g);
                        // One extra place must also be free of ties when wildcard slots exist,
                        // because the team in that place competes for them.
                        int Weiterkommen = ZwischengruppeTeamsWeiterkommen;
                        if (ZwischengruppeTeamsWeiterkommenDazu > 0)
                        {
                            Weiterkommen++;
                        }
                        for (int i = 1; i <= Weiterkommen; i++)
                        {

                            if (g.Teams.Where(x => x.Platzierung == i).Count() != 1) // Wildcard bekommt 1 Platz , wenn es gleichstände für weiterkommende platze gibt
                            {
                                g.Teams.ToList().ForEach(x => x.IsWildcardDazu = false);
                                g.Teams.ToList().ForEach(x => x.IsWildcardZwischengruppe = true);
                                return g;
                            }
                        }

                        // g.Teams is sorted by TeamsPlatzieren, so PlatzGruppeVoraus 1 maps to
                        // index 0, the group winner.
                        foreach (Spiel xx in KOSpiele.Where(x => x.Gruppevoraus1 == g))
                        {
                            xx.TeamHeim = g.Teams[xx.PlatzGruppeVoraus1 - 1];
                        }
                        foreach (Spiel xx in KOSpiele.Where(x => x.Gruppevoraus2 == g))
                        {
                            xx.TeamGast = g.Teams[xx.PlatzGruppeVoraus2 - 1];
                        }

                        // The wildcard ranking waits until every intermediate group is fully
                        // played, because it compares one team from each of them.
                        if (Zwischengruppen.Where(x => x.Spiele.Where(a => a.Ausgang == SpielAusgang.NichtGespielt).Count() == 0).Count() == Zwischengruppen.Count && ZwischengruppeTeamsWeiterkommenDazu != 0)
                        {
                            // wildcardspiel
                            List<Team> teamsdazu = new List<Team>();
                            // Index ZwischengruppeTeamsWeiterkommen is the first place that does
                            // not qualify directly. Example: with 2 direct places, each group's
                            // third team is taken. Every intermediate group needs at least that
                            // many teams plus one.
                            foreach (Gruppe help in Zwischengruppen)
                            {
                                teamsdazu.Add(help.Teams[ZwischengruppeTeamsWeiterkommen]);
                            }
                            // Resetting every place to 1 lets the comparisons below rank the
                            // candidates from a common start.
                            teamsdazu.ForEach(x => x.Platzierung = 1);

                            foreach (int w in Wertung)
                            {
                                switch (w)
                                {
                                    case WertungsOption.Punkte:
                                        TunierHelper.PunkteVergleich(teamsdazu);
                                        break;
                                    case WertungsOption.Torverhältnis:
                                        TunierHelper.Torverhältnisvergleich(teamsdazu);
                                        break;
                                    case WertungsOption.ErzielteTore:
                                        TunierHelper.ErzielteToreVergleich(teamsdazu);
                                        break;
                                    case WertungsOption.DirekterVergleich:
                                        // continue skips to the next criterion, because the
                                        // candidates come from different groups and direct
                                        // comparison is not applied to them.
                                        continue;

                                }

                            }
                            teamsdazu = teamsdazu.OrderBy(x => x.Platzierung).ToList();
                            // A tie on any place that earns a wildcard slot stops the assignment.
                            // The candidates are handed back in a group with ID -1, flagged with
                            // IsWildcardDazu, and TeamsDazuWildcard can finish the job from a
                            // manual order.
                            for (int i = 1; i <= ZwischengruppeTeamsWeiterkommenDazu; i++)
                            {
                                if (teamsdazu.Where(x => x.Platzierung == i).Count() != 1)
                                {
                                    Gruppe wildcardgruppe = new Gruppe() { Teams = new ObservableCollection<Team>(teamsdazu), GruppenID = -1 };
                                    wildcardgruppe.Teams.ToList().ForEach(x => x.IsWildcardDazu = true);
                                    wildcardgruppe.Teams.ToList().ForEach(x => x.IsWildcardZwischengruppe = false);
                                    return wildcardgruppe;
                                }
                            }

                            // Same slot filling as TeamsDazuWildcard, but from the computed order.
                            foreach (Spiel spiel3 in KOSpiele.Where(x => x.PlatzVoraus1 != null))
                            {
                                spiel3.TeamHeim = teamsdazu[spiel3.PlatzVoraus1[0] - 1];
                            }
                            foreach (Spiel spiel3 in KOSpiele.Where(x => x.PlatzVoraus2 != null))
                            {
                                spiel3.TeamGast = teamsdazu[spiel3.PlatzVoraus2[0] - 1];
                            }

                        }
                    }
                }
                else if (Finale.Contains(spiel) == false) // Waren spiele in der Hauptrunde
                {
                    // Teams vergleich , sofern alle teams der Gruppe gespielt haben


                    Gruppe g = Gruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    // A main group feeds the intermediate groups only when none of its games is
                    // still NichtGespielt.
                    if (g.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count() == 0)
                    {
                        TeamsPlatzieren(g);

                        // A tie on any qualifying place returns the group with both wildcard flags
                        // cleared, and nothing moves on.
                        int Weiterkommen = TeamsWeiterkommen;
                        for (int i = 1; i <= Weiterkommen; i++)
                        {

                            if (g.Teams.Where(x => x.Platzierung == i).Count() != 1) // Wildcard bekommt 1 Platz , wenn es gleichstände für weiterkommende platze gibt
                            {
                                g.Teams.ToList().ForEach(x => x.IsWildcardDazu = false);
                                g.Teams.ToList().ForEach(x => x.IsWildcardZwischengruppe = false);
                                return g;
                            }
                        }


                        // Each intermediate game that draws on this group gets the real team for
                        // its slot. The intermediate group's team list swaps the matching
                        // name-only team for the real one.
                        foreach (Gruppe help in Zwischengruppen)
                        {
                            foreach (Spiel gamezw in help.Spiele)
                            {
                                if (gamezw.Gruppevoraus1 == g)
                                {
                                    gamezw.TeamHeim = g.Teams[gamezw.PlatzGruppeVoraus1 - 1];
                                    // The Contains check keeps a team that is already in the group
                                    // from being added twice.
                                    if (help.Teams.Contains(g.Teams[gamezw.PlatzGruppeVoraus1 - 1]) == false)
                                    {
                                        // The name-only team is found by its exact "place. group
                                        // name" text. Single throws unless exactly one such team
                                        // exists.
                                        help.Teams.Remove(help.Teams.Single(x => x.Teamname == gamezw.PlatzGruppeVoraus1.ToString() + ". " + gamezw.Gruppevoraus1.Gruppenname));
                                        help.Teams.Add(g.Teams[gamezw.PlatzGruppeVoraus1 - 1]);
                                    }
                                }
                                if (gamezw.Gruppevoraus2 == g)
                                {
                                    gamezw.TeamGast = g.Teams[gamezw.PlatzGruppeVoraus2 - 1];
                                    if (help.Teams.Contains(g.Teams[gamezw.PlatzGruppeVoraus2 - 1]) == false)
                                    {
                                        help.Teams.Remove(help.Teams.Single(x => x.Teamname == gamezw.PlatzGruppeVoraus2.ToString() + ". " + gamezw.Gruppevoraus2.Gruppenname));
                                        help.Teams.Add(g.Teams[gamezw.PlatzGruppeVoraus2 - 1]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else // Spiel wurde entfernt
            {
                // Clearing runs down the bracket. Each next-round game that used this game's
                // winner loses that slot and is marked unfinished, and the recursion repeats this
                // through the later rounds up to the final.
                if (Finale16.Contains(spiel)) // Spiel ist ein Finalspiel
                {
                    Finale8.ForEach(x =>
                    {
                        if (x.SpielVoraus1 == spiel)
                        {
                            x.TeamHeim = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                        else if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                    });
                }
                else if (Finale8.Contains(spiel))
                {
                    Finale4.ForEach(x =>
                    {
                        if (x.SpielVoraus1 == spiel)
                        {
                            x.TeamHeim = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                        else if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                    });
                }
                else if (Finale4.Contains(spiel))
                {
                    Finale2.ForEach(x =>
                    {
                        if (x.SpielVoraus1 == spiel)
                        {
                            x.TeamHeim = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                        else if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                    });
                }
                else if (Finale2.Contains(spiel))
                {
                    Finale.ForEach(x =>
                    {
                        if (x.SpielVoraus1 == spiel)
                        {
                            x.TeamHeim = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                        else if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                        }
                    });
                }
                else if (Finale.Contains(spiel) == false && Zwischengruppen.Where(x => x.Spiele.Contains(spiel)).Count() == 1) // Spiel ist Zwischengruppenspiel
                {
                    // Changing an intermediate result drops its manual tie order. It also clears
                    // every knockout slot this group fed.
                    Gruppe g = Zwischengruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    g.Wildcard = false;
                    foreach (Spiel spiel1 in KOSpiele.Where(x => x.Gruppevoraus1 == g))
                    {
                        spiel1.TeamHeim = new Team();
                        spiel1.TeamHeim = null;
                        spiel1.SpielUnbeendet();
                        ReloadGames(spiel1, false);
                    }
                    foreach (Spiel spiel1 in KOSpiele.Where(x => x.Gruppevoraus2 == g))
                    {
                        spiel1.TeamGast = new Team();
                        spiel1.TeamGast = null;
                        spiel1.SpielUnbeendet();
                        ReloadGames(spiel1, false);
                    }
                    // All wildcard slots are cleared as well, because the wildcard ranking
                    // compares candidates from every intermediate group.
                    foreach (Spiel spiel1 in KOSpiele.Where(x => x.PlatzVoraus1 != null))
                    {
                        spiel1.TeamHeim = new Team();
                        spiel1.TeamHeim = null;
                        spiel1.SpielUnbeendet();
                        ReloadGames(spiel1, false);
                    }
                    foreach (Spiel spiel1 in KOSpiele.Where(x => x.PlatzVoraus2 != null))
                    {
                        spiel1.TeamGast = new Team();
                        spiel1.TeamGast = null;
                        spiel1.SpielUnbeendet();
                        ReloadGames(spiel1, false);
                    }
                }
                else if (Finale.Contains(spiel) == false) // Spiel ist Hauptrundenspiel
                {
                    // A main-group change drops its manual tie order and undoes what it fed into
                    // each intermediate group. The affected intermediate games are cleared, and
                    // the recursion then clears their knockout slots.
                    Gruppe g = Gruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    g.Wildcard = false;
                    foreach (Gruppe gru in Zwischengruppen)
                    {
                        foreach (Spiel spiel1 in gru.Spiele.Where(x => x.Gruppevoraus1 == g))
                        {
                            spiel1.TeamHeim = new Team();
                            spiel1.TeamHeim = null;
                            spiel1.SpielUnbeendet();
                            ReloadGames(spiel1, false);
                            // The name-only team is put back so that a later completion of the
                            // group can find it again with Single.
                            if (gru.Teams.ToList().Exists(x => x.Teamname == spiel1.PlatzGruppeVoraus1.ToString() + ". " + spiel1.Gruppevoraus1.Gruppenname) == false)
                            {

                                Team help = new Team();
                                help.Teamname = spiel1.PlatzGruppeVoraus1.ToString() + ". " + spiel1.Gruppevoraus1.Gruppenname;
                                gru.Teams.Add(help);
                            }
                        }
                        foreach (Spiel spiel1 in gru.Spiele.Where(x => x.Gruppevoraus2 == g))
                        {
                            spiel1.TeamGast = new Team();
                            spiel1.TeamGast = null;
                            spiel1.SpielUnbeendet();
                            ReloadGames(spiel1, false);
                            if (gru.Teams.ToList().Exists(x => x.Teamname == spiel1.PlatzGruppeVoraus2.ToString() + ". " + spiel1.Gruppevoraus2.Gruppenname) == false)
                            {

                                Team help = new Team();
                                help.Teamname = spiel1.PlatzGruppeVoraus2.ToString() + ". " + spiel1.Gruppevoraus2.Gruppenname;
                                gru.Teams.Add(help);
                            }
                        }

                        // Real teams of this main group leave the intermediate group. ToList takes
                        // a copy first, so removing while looping is allowed.
                        foreach (Team t in gru.Teams.ToList().Where(x => g.Teams.Contains(x)))
                        {
                            gru.Teams.Remove(t);
                        }
                    }
                }
            }

            // Null means no tie needs manual ordering.
            return null;
        }

        /// <summary>
        /// Builds the whole plan. Order matters: main-group schedules first, then the intermediate
        /// groups with name-only teams, then their games, then the first knockout round and the
        /// links between rounds. Any existing results and assignments are replaced.
        /// </summary>
        public void CreateGames()
        {
            // Fresh blank games for every round. The first round replaces one of these lists
            // later, and the blanks in the remaining lists become the later rounds.
            Finale16 = new List<Spiel>() {
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel()};
            Finale8 = new List<Spiel>() {
            new Spiel(),new Spiel(),new Spiel(),new Spiel(),
            new Spiel(),new Spiel(),new Spiel(),new Spiel()};
            Finale4 = new List<Spiel>() {
            new Spiel(),new Spiel(),new Spiel(),new Spiel()};
            Finale2 = new List<Spiel>() {
            new Spiel(),new Spiel()};
            Finale = new List<Spiel>() { new Spiel() };


            foreach (Gruppe gr in Gruppen)
            {
                gr.Wildcard = false;
                List<Spiel> Hinrunde = TunierHelper.GruppenSpielplan(gr.Teams.ToList());
                // IndexOf gives a 1-based number per game, so the labels read "{Hinspiel} 1",
                // "{Hinspiel} 2", and so on.
                Hinrunde.ForEach(x => x.Bezeichnung = "{Hinspiel} " + (Hinrunde.IndexOf(x) + 1));
                if (HinundRück)
                {
                    int i = 1;
                    List<Spiel> Rückrunde = new List<Spiel>();
                    foreach (Spiel spiel in Hinrunde)
                    {
                        Rückrunde.Add(new Spiel()
                        {
                            TeamGast = spiel.TeamHeim,
                            TeamHeim = spiel.TeamGast,
                            Bezeichnung = "{Rückspiel} " + i,
                        });
                        i++;

                    }
                    Rückrunde.ForEach(x => Hinrunde.Add(x));
                }
                gr.Spiele = Hinrunde;
                gr.Spiele.ForEach(x => x.Gruppe = gr.Gruppenname);
            }

            // Intermediate groups are recreated, so earlier intermediate teams and games are
            // dropped.
            Zwischengruppen.Clear();
            for (int i = 1; i <= ZwischengruppenCount; i++) // Anzahl der Zwischengruppen erstellen
            {
                Gruppe group = new Gruppe();
                group.GruppenID = i;
                group.zwischengruppe = true;
                Zwischengruppen.Add(group);
            }


            int j = 0;
            Zwischengruppen.ForEach(x => x.Teams.Clear());

            // Name-only teams ordered by place and then by group. Example: groups A and B with 3
            // places give "1. A", "1. B", "2. A", "2. B", "3. A", "3. B". The three-character
            // prefix that is stripped later assumes single-digit places.
            List<Team> HelpListTeams = new List<Team>();
            for (int i = 1; i <= TeamsWeiterkommen; i++)
            {
                for (int a = 0; a < Gruppen.Count; a++)
                {
                    if (j == ZwischengruppenCount)
                    {
                        j = 0;
                    }
                    Team Help = new Team();
                    Help.Teamname = i + ". " + Gruppen[a].Gruppenname;
                    j++;
                    HelpListTeams.Add(Help);
                }
            }
            // Teams are dealt in a serpentine. Going right, the front of the list fills groups
            // start, start+1, and so on, wrapping around. Going left, the back of the list fills
            // start, start-1, and so on. Directions alternate after each pass.
            bool right = true;
            int start = -1;
            while (HelpListTeams.Count > 0)
            {
                if (right == true)
                {
                    // The start moves one group at a time until none of the target groups already
                    // holds a team from the same main group. Only groups still smaller than the
                    // number of main groups are checked, and the last remaining team is never
                    // checked.
                    while (true)
                    {
                        start++;
                        if (start == ZwischengruppenCount)
                        {
                            start = 0;
                        }
                        bool success = true;
                        for (int i = 0; i < ZwischengruppenCount; i++)
                        {
                            if (HelpListTeams.Count > i + 1)
                            {
                                if (i + start < ZwischengruppenCount)
                                {
                                    // Remove(0, 3) strips the "n. " prefix, so names are compared
                                    // by main group only.
                                    if (Zwischengruppen[start + i].Teams.Count < Gruppen.Count && Zwischengruppen[start + i].Teams.Count != 0 && Zwischengruppen[start + i].Teams.ToList().Exists(x => x.Teamname.Remove(0, 3) == HelpListTeams[i].Teamname.Remove(0, 3)))
                                    {
                                        success = false;
                                    }
                                }
                                else
                                {
                                    if (Zwischengruppen[start + i - ZwischengruppenCount].Teams.Count < Gruppen.Count && Zwischengruppen[start + i - ZwischengruppenCount].Teams.ToList().Exists(x => x.Teamname.Remove(0, 3) == HelpListTeams[i].Teamname.Remove(0, 3)))
                                    {
                                        success = false;
                                    }
                                }
                            }
                        }
                        if (success == true)
                        {
                            break;
                        }
                    }
                    for (int i = 0; i < ZwischengruppenCount; i++)
                    {
                        if (HelpListTeams.Count > 0)
                        {
                            if (i + start < ZwischengruppenCount)
                            {
                                Zwischengruppen[i + start].Teams.Add(HelpListTeams.First());
                                HelpListTeams.Remove(HelpListTeams.First());
                            }
                            else
                            {
                                Zwischengruppen[i + start - ZwischengruppenCount].Teams.Add(HelpListTeams.First());
                                HelpListTeams.Remove(HelpListTeams.First());
                            }

                        }
                        else
                        {
                            break;
                        }
                    }
                    right = false;
                }
                else
                {
                    // Example with groups A and B, two places and two intermediate groups. The
                    // right pass puts "1. A" into group 0 and "1. B" into group 1. Going left,
                    // start 1 fails because "2. B" would join "1. B". Start 0 succeeds, so "2. B"
                    // goes to group 0 and "2. A" wraps into group 1.
                    while (true)
                    {
                        start--;
                        if (start == -1)
                        {
                            start = ZwischengruppenCount - 1;
                        }
                        bool success = true;
                        for (int i = 0; i < ZwischengruppenCount; i++)
                        {
                            if (HelpListTeams.Count > i + 1)
                            {
                                if (start - i >= 0)
                                {
                                    if (Zwischengruppen[start - i].Teams.Count < Gruppen.Count && Zwischengruppen[start - i].Teams.ToList().Exists(x => x.Teamname.Remove(0, 3) == HelpListTeams[HelpListTeams.Count - 1 - i].Teamname.Remove(0, 3)))
                                    {
                                        success = false;
                                    }
                                }
                                else
                                {
                                    if (Zwischengruppen[start - i + ZwischengruppenCount].Teams.Count < Gruppen.Count && Zwischengruppen[start - i + ZwischengruppenCount].Teams.ToList().Exists(x => x.Teamname.Remove(0, 3) == HelpListTeams[HelpListTeams.Count - 1 - i].Teamname.Remove(0, 3)))
                                    {
                                        success = false;
                                    }

                                }
                            }

                        }
                        if (success == true)
                        {
                            break;
                        }
                    }
                    for (int i = 0; i < ZwischengruppenCount; i++)
                    {
                        if (HelpListTeams.Count > 0)
                        {
                            if (start - i >= 0)
                            {
                                Zwischengruppen[start - i].Teams.Add(HelpListTeams.Last());
                                HelpListTeams.Remove(HelpListTeams.Last());
                            }
                            else
                            {
                                Zwischengruppen[start - i + ZwischengruppenCount].Teams.Add(HelpListTeams.Last());
                                HelpListTeams.Remove(HelpListTeams.Last());
                            }

                        }
                        else
                        {
                            break;
                        }

                    }
                    right = true;
                }
            }
            // Each intermediate schedule is built from the name-only teams. Games then keep only
            // the source group and place, and both team slots are set to null until ReloadGames
            // fills them.
            foreach (Gruppe gr in Zwischengruppen)
            {
                gr.Spiele = TunierHelper.GruppenSpielplan(gr.Teams.ToList());
                gr.Spiele.ForEach(x => x.Gruppe = gr.Gruppenname);
                int i = 1;
                // The loop runs over a copy, so games can be removed from gr.Spiele inside it.
                foreach (Spiel spiel in gr.Spiele.Where(x => true).ToList())
                {
                    // Games between teams from the same main group are kept only with
                    // AlleGegenAlleHG. Otherwise their main-round result is counted in
                    // TeamsPlatzieren.
                    if (AlleGegenAlleHG || spiel.TeamHeim.Teamname.Remove(0, 3) != spiel.TeamGast.Teamname.Remove(0, 3))
                    {
                        spiel.Bezeichnung = "{Hauptrundenspiel} " + i;
                        i++;
                        // Remove(1) keeps the first character, the one-digit place. Single needs
                        // main-group names to be unique.
                        spiel.PlatzGruppeVoraus1 = Convert.ToInt32(spiel.TeamHeim.Teamname.Remove(1));
                        spiel.Gruppevoraus1 = Gruppen.Single(x => x.Gruppenname == spiel.TeamHeim.Teamname.Remove(0, 3));
                        spiel.TeamHeim = null;
                        spiel.PlatzGruppeVoraus2 = Convert.ToInt32(spiel.TeamGast.Teamname.Remove(1));
                        spiel.Gruppevoraus2 = Gruppen.Single(x => x.Gruppenname == spiel.TeamGast.Teamname.Remove(0, 3));
                        spiel.TeamGast = null;
                    }
                    else
                    {
                        gr.Spiele.Remove(spiel);
                        // Spiel löschen , da schon in Hinrunde
                    }
                }
            }

            // gr1 and gr2 list the first-round entries as pairs (intermediate group, place). For
            // every second place the group order is reversed and then swapped in adjacent pairs.
            // Example with Z1 to Z4 and two places: Z1, Z2, Z3, Z4 for place 1, then Z3, Z4, Z1,
            // Z2 for place 2.
            List<Gruppe> gr1 = new List<Gruppe>();
            List<int> gr2 = new List<int>();
            bool Reverse = false;
            for (int i = 1; i < ZwischengruppeTeamsWeiterkommen + 1; i++)
            {
                List<Gruppe> gr1Help = new List<Gruppe>();
                List<int> gr2Help = new List<int>();
                for (int x = 0; x < Zwischengruppen.Count; x++)
                {
                    gr1Help.Add(Zwischengruppen[x]);
                    gr2Help.Add(i);
                }
                if (Reverse)
                {
                    gr1Help.Reverse();
                    gr2Help.Reverse();
                    for (int x = 0; x < gr1Help.Count - 1; x += 2) // umsortierung der gruppen
                    {
                        Gruppe help = gr1Help[x + 1];
                        gr1Help[x + 1] = gr1Help[x];
                        gr1Help[x] = help;
                        int help2 = gr2Help[x + 1];
                        gr2Help[x + 1] = gr2Help[x];
                        gr2Help[x] = help2;
                    }
                    Reverse = false;

                }
                else
                {
                    Reverse = true;
                }
                foreach (Gruppe help in gr1Help)
                {
                    gr1.Add(help);
                }
                foreach (int help in gr2Help)
                {
                    gr2.Add(help);
                }
            }
            // Wildcard games are built first. The front entry hosts wildcard rank i, counting
            // down. Example: with 2 extra slots, the first entry meets rank 2 and the next meets
            // rank 1. The second element of PlatzVoraus2 records the intermediate place the
            // candidates come from.
            List<Spiel> ErsteRunde = new List<Spiel>();
            for (int i = ZwischengruppeTeamsWeiterkommenDazu; i > 0; i--)
            {
                Spiel spiel = new Spiel();
                spiel.Gruppevoraus1 = gr1[0];
                spiel.PlatzGruppeVoraus1 = gr2[0];
                spiel.PlatzVoraus2 = new int[] { i, ZwischengruppeTeamsWeiterkommen + 1 };
                gr1.RemoveAt(0);
                gr2.RemoveAt(0);
                ErsteRunde.Add(spiel);
            }
            // The remaining entries pair front with back. In the Z1 to Z4 example this gives Z1/1
            // vs Z2/2, Z2/1 vs Z1/2, Z3/1 vs Z4/2 and Z4/1 vs Z3/2. The remaining count must be
            // even, or the second RemoveAt runs on an empty list.
            while (gr1.Count > 0)
            {
                Spiel spiel = new Spiel();
                spiel.Gruppevoraus1 = gr1[0];
                spiel.PlatzGruppeVoraus1 = gr2[0];
                spiel.Gruppevoraus2 = gr1.Last();
                spiel.PlatzGruppeVoraus2 = gr2.Last();
                gr1.RemoveAt(0);
                gr1.RemoveAt(gr1.Count - 1);
                gr2.RemoveAt(0);
                gr2.RemoveAt(gr2.Count - 1);
                ErsteRunde.Add(spiel);
            }
            // Games are reordered so that each adjacent pair in the result meets in the next
            // round. Each pass splits every list into two. Example with 4 games g0 to g3: first
            // [g0,g3] and [g1,g2], then single lists, giving g0, g3, g1, g2.
            List<List<Spiel>> Tunierbaum = new List<List<Spiel>>() { ErsteRunde };
            int help3 = ErsteRunde.Count;
            if (help3 > 1)
            {
                while (help3 > 1)
                {
                    help3 = help3 / 2;
                    List<List<Spiel>> help4 = Tunierbaum.FindAll(x => true);
                    Tunierbaum.Clear();
                    foreach (List<Spiel> x in help4)
                    {
                        List<Spiel> Hinrunde = new List<Spiel>();
                        List<Spiel> Rückrunde = new List<Spiel>();
                        // Lists of 4 or more are split by taking pairs from both ends. Lists of 2
                        // are split into their halves.
                        if (x.Count >= 4)
                        {
                            for (int i = 0; i < (x.Count / 2) - 1; i += 2)
                            {
                                Hinrunde.Add(x[i]);
                                Hinrunde.Add(x[x.Count - 1 - i]);
                                Rückrunde.Add(x[i + 1]);
                                Rückrunde.Add(x[x.Count - 2 - i]);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < x.Count / 2; i++)
                            {
                                Hinrunde.Add(x[i]);
                                Rückrunde.Add(x[x.Count - 1 - i]);
                            }
                        }
                        Tunierbaum.Add(Hinrunde);
                        Tunierbaum.Add(Rückrunde);
                    }
                }
                ErsteRunde.Clear();
                foreach (List<Spiel> x in Tunierbaum)
                {
                    ErsteRunde.Add(x[0]);
                }
            }

            // The first round is stored only when its size is 16, 8, 4, 2 or 1. Any other count
            // leaves it in none of the round lists.
            if (ErsteRunde.Count == 16)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R16Finale} " + (ErsteRunde.IndexOf(x) + 1));
                Finale16 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 8)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R8Finale} " + (ErsteRunde.IndexOf(x) + 1));
                Finale8 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 4)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R4Finale} " + (ErsteRunde.IndexOf(x) + 1));
                Finale4 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 2)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R2Finale} " + (ErsteRunde.IndexOf(x) + 1));
                Finale2 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 1)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{Finale} " + (ErsteRunde.IndexOf(x) + 1));
                Finale = ErsteRunde;
            }



            // Each later round is labeled and linked to two adjacent games of the round before.
            // Example: Finale2[1] takes Finale4[2] and Finale4[3]. Removal in ReloadGames follows
            // these SpielVoraus links.
            Finale[0].Bezeichnung = "{Finale}";
            if (ErsteRunde.Count >= 2)
            {
                Finale2[0].Bezeichnung = "{R2Finale} " + 1;
                Finale2[1].Bezeichnung = "{R2Finale} " + 2;
                Finale[0].SpielVoraus1 = Finale2[0];
                Finale[0].SpielVoraus2 = Finale2[1];
            }
            if (ErsteRunde.Count >= 4)
            {
                int j1 = 0;
                for (int i = 0; i < 2; i++)
                {
                    Finale4[j1].Bezeichnung = "{R4Finale} " + (j1 + 1);
                    Finale4[1 + j1].Bezeichnung = "{R4Finale} " + (j1 + 2);
                    Finale2[i].SpielVoraus1 = Finale4[j1];
                    Finale2[i].SpielVoraus2 = Finale4[1 + j1];
                    j1 = j1 + 2;
                }
            }
            if (ErsteRunde.Count >= 8)
            {
                int j1 = 0;
                for (int i = 0; i < 4; i++)
                {
                    Finale8[j1].Bezeichnung = "{R8Finale} " + (j1 + 1);
                    Finale8[1 + j1].Bezeichnung = "{R8Finale} " + (j1 + 2);
                    Finale4[i].SpielVoraus1 = Finale8[j1];
                    Finale4[i].SpielVoraus2 = Finale8[1 + j1];
                    j1 = j1 + 2;
                }
            }
            if (ErsteRunde.Count >= 16)
            {
                int j1 = 0;
                for (int i = 0; i < 8; i++)
                {
                    Finale16[j1].Bezeichnung = "{R16Finale} " + (j1 + 1);
                    Finale16[1 + j1].Bezeichnung = "{R16Finale} " + (j1 + 2);
                    Finale8[i].SpielVoraus1 = Finale16[j1];
                    Finale8[i].SpielVoraus2 = Finale16[1 + j1];
                    j1 = j1 + 2;
                }
            }

            // Rounds above the first round's size were never labeled by the linking steps, and
            // RemoveAll drops the games whose Bezeichnung is empty.
            Finale2.RemoveAll(x => x.Bezeichnung == "");
            Finale4.RemoveAll(x => x.Bezeichnung == "");
            Finale8.RemoveAll(x => x.Bezeichnung == "");
            Finale16.RemoveAll(x => x.Bezeichnung == "");

            // Spiel.Runde counts from 1 for the final up to 5 for the round of 16, a different
            // scale from Team.Runde in AlleTeamsPlatzieren.
            Finale16.ForEach(x => x.Runde = 5);
            Finale8.ForEach(x => x.Runde = 4);
            Finale4.ForEach(x => x.Runde = 3);
            Finale2.ForEach(x => x.Runde = 2);
            Finale.ForEach(x => x.Runde = 1);

            // Knockout games use their own label as group name for display.
            KOSpiele.ForEach(x => x.Gruppe = x.Bezeichnung);
        }

        /// <summary>
        /// Display lists for the schedule pages. Each main group, each intermediate group and each
        /// non-empty knockout round gets one list; the final always gets one. The combined schedule
        /// and a view grouped by header are put in front of them.
        /// </summary>
        [JsonIgnore]
        public List<MehrereSpielpläne> Spielpläne
        {
            get
            {
                List<MehrereSpielpläne> Help = new List<MehrereSpielpläne>();
                foreach (Gruppe gru in Gruppen)
                {
                    Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = gru.Spiele }, gru.Gruppenname)
                    {
                        Gruppe = true,
                    });
                }
                foreach (Gruppe gru in Zwischengruppen)
                {
                    Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = gru.Spiele }, gru.Gruppenname)
                    {
                        Gruppe = true,
                    });
                }
                if (Finale16.Count > 0)
                {
                    Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale16.ToList() }, AppResources.R16Finale));
                }
                if (Finale8.Count > 0)
                {
                    Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale8.ToList() }, AppResources.R8Finale));
                }
                if (Finale4.Count > 0)
                {
                    Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale4.ToList() }, AppResources.R4Finale));
                }
                if (Finale2.Count > 0)
                {
                    Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale2.ToList() }, AppResources.R2Finale));
                }

                // The final is listed even when empty, unlike the other rounds.
                Help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale.ToList() }, AppResources.Finale));

                //Alle Spiele MehrereSpielpläne erzeugen

                List<GroupingHelp> alleSpiele = new List<GroupingHelp>();
                // The as cast needs every ItemsSource to be a List<Spiel>. The group game lists
                // set by CreateGames and the knockout ToList copies satisfy that.
                foreach (MehrereSpielpläne mehrerspielpläne in Help)
                {
                    foreach (Spiel sp in mehrerspielpläne.Spielplan.ItemsSource as List<Spiel>)
                    {
                        alleSpiele.Add(new GroupingHelp
                        {
                            name = mehrerspielpläne.Header,
                            games = sp,
                        });

                    }
                }

                // Games are grouped by the header of the list they came from. LINQ keeps the
                // headers in order of first appearance.
                var categorizedItems = from c in alleSpiele
                                       group c.games by c.name;
                CollectionView collection = new CollectionView() { ItemsSource = categorizedItems, IsGrouped = true };

                List<MehrereSpielpläne> help2 = new List<MehrereSpielpläne>();
                help2.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Spielplan }, AppResources.Spielplan)
                {
                    Gruppe = true,
                    Bezeichnung = false,
                });

                help2.Add(new MehrereSpielpläne(collection, AppResources.AlleSpiele));

                // Where(x => true).ToList() copies the lists so they can be appended after the two
                // combined views.
                Help.Where(x => true).ToList().ForEach(x => help2.Add(x));

                return help2;

            }
        }
    }

}
