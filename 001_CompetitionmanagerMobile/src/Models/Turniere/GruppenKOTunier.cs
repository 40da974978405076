/*
 * Runs a tournament with a group stage followed by a knockout bracket. CreateGames builds each
 * group's round-robin schedule, seeds a first knockout round from group placings and links each
 * later round to the games that feed it. When a result is entered or withdrawn, ReloadGames moves
 * a knockout winner forward, or ranks a finished group with TeamsPlatzieren and fills or clears
 * the knockout slots that depend on it. It returns a group of tied teams when a placing needed for
 * seeding cannot be decided. The knockout rounds live in five lists, from sixteen games down to
 * the final, and the JSON-ignored collection properties rebuild fresh collections from these lists
 * and the groups on each read. Wertung gives the tie-break order shared by group ranking, the
 * overall ranking in AlleTeamsPlatzieren and the ranking of extra qualifiers.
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
    public class GruppenKOTunier : Tunier
    {
        /// <summary>
        /// Starts with two empty groups numbered 1 and 2. SpielerHinzu always adds to whichever
        /// group has the fewest teams.
        /// </summary>
        public ObservableCollection<Gruppe> Gruppen { get; set; } = new ObservableCollection<Gruppe>() { new Gruppe() { GruppenID = 1 }, new Gruppe() { GruppenID = 2 } };
        /// <summary>
        /// When true, CreateGames appends a reversed return leg for each group game, and the flag
        /// is passed on when a team joins a group.
        /// </summary>
        public bool HinundRück;
        /// <summary>
        /// Knockout rounds by size: 16, 8, 4, 2 and 1 games. CreateGames replaces these lists and
        /// links each round to the previous one through SpielVoraus1 and SpielVoraus2.
        /// </summary>
        public List<Spiel> Finale16 = new List<Spiel>() { new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel() };
        public List<Spiel> Finale8 = new List<Spiel>() { new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel() };
        public List<Spiel> Finale4 = new List<Spiel>() { new Spiel(), new Spiel(), new Spiel(), new Spiel() };
        public List<Spiel> Finale2 = new List<Spiel>() { new Spiel(), new Spiel() };
        public List<Spiel> Finale = new List<Spiel>() { new Spiel() };
        /// <summary>
        /// Places per group that qualify directly. CreateGames seeds places 1 up to this value from
        /// every group.
        /// </summary>
        public int TeamsWeiterkommen = 1;
        /// <summary>
        /// Number of extra knockout slots, filled by the best of the teams placed TeamsWeiterkommen
        /// + 1 across all groups. Zero turns that ranking off.
        /// </summary>
        public int TeamsWeiterkommenDazu;
        /// <summary>
        /// Tie-break criteria in the order they are applied. The setter of Wertung forces slot 0 to
        /// 0.
        /// </summary>
        private int[] pWertung = new int[] { WertungsOption.Punkte, WertungsOption.Torverhältnis, WertungsOption.ErzielteTore, WertungsOption.DirekterVergleich };

        /// <summary>
        /// Points credited per win, loss and draw whenever standings are rebuilt from played games.
        /// </summary>
        public double PunkteSieg = 3;
        public double PunkteNiederlage;
        public double PunkteUnentschieden = 1;

        public List<List<Spiel>> Gruppenspiele = new List<List<Spiel>>();
        public List<Spiel> GespeicherteSpiele = new List<Spiel>();

        public GruppenKOTunier()
        {
            // Sets the tournament type label from the localized resources.
            TunierTyp = AppResources.TurniernameGruppenKO;
        }
        /// <summary>
        /// All group games followed by all knockout games in KOSpiele order, built anew on each
        /// read. The setter discards what it is given, so the list cannot be replaced from outside.
        /// </summary>
        [JsonIgnore]
        public override List<Spiel> Spiele
        {
            get
            {
                List<Spiel> s = new List<Spiel>();
                Gruppen.ToList().ForEach(x => x.Spiele.ForEach(a => s.Add(a)));
                KOSpiele.ForEach(x => s.Add(x));
                return s;
            }
            set { }
        }
        /// <summary>
        /// Group games in the order TunierHelper.GruppenphasenSpieleSortieren returns, then the
        /// knockout games from the sixteen-game round up to the final.
        /// </summary>
        [JsonIgnore]
        public List<Spiel> Spielplan
        {
            get
            {
                List<Spiel> help = TunierHelper.GruppenphasenSpieleSortieren(Gruppen.ToList());
                KOSpiele.ForEach(x => help.Add(x));
                return help;
            }
        }
        /// <summary>
        /// Every team of every group, sorted by its current Platzierung; OrderBy is stable, so
        /// equal places keep group order. The collection is new on each read but holds the same
        /// Team objects. Edits to a team therefore reach its group, but adding to or removing from
        /// the returned collection does not. The setter does nothing.
        /// </summary>
        [JsonIgnore]
        public override ObservableCollection<Team> Teams
        {
            get
            {
                List<Team> t = new List<Team>();
                foreach (var x in Gruppen)
                {
                    x.Teams.ToList().ForEach(y => t.Add(y));
                }
                t = t.OrderBy(x => x.Platzierung).ToList();
                return new ObservableCollection<Team>(t);
            }
            set { }
        }
        /// <summary>
        /// Sums the team counts of all groups.
        /// </summary>
        [JsonIgnore]
        public int TeamsGesamt
        {
            get
            {
                int i = 0;
                foreach (Gruppe g in Gruppen)
                {
                    i = i + g.Teams.Count;
                }
                return i;
            }
        }
        /// <summary>
        /// The getter returns the backing array itself, so writing into the returned array changes
        /// the ranking order used everywhere in this class.
        /// </summary>
        public int[] Wertung
        {
            get
            {
                return pWertung;
            }
            set
            {
                // Drops the first 0 from the given criteria, puts 0 in slot 0 and copies the next
                // three values into slots 1 to 3 of the existing array. The given array therefore
                // needs at least three values besides that 0. Example: {2, 0, 3, 1} becomes {0, 2,
                // 3, 1}, and any values beyond the third are ignored.
                List<int> puffer = value.ToList();
                puffer.Remove(0);
                pWertung[0] = 0;
                pWertung[1] = puffer[0];
                pWertung[2] = puffer[1];
                pWertung[3] = puffer[2];
            }
        }
        /// <summary>
        /// Counts games whose Ausgang is not NichtGespielt over all groups and all knockout lists,
        /// and appends the count to the localized label.
        /// </summary>
        [JsonIgnore]
        public string GespielteSpiele
        {
            get
            {
                int i = 0;
                foreach (Gruppe g in Gruppen)
                {
                    i = i + g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();
                }
                i = i + KOSpiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt).Count();
                return AppResources.GespielteSpiele + i.ToString();
            }
        }
        /// <summary>
        /// Counts the complement of GespielteSpiele. Knockout games still waiting for their teams
        /// therefore count as open.
        /// </summary>
        [JsonIgnore]
        public string OffeneSpiele
        {
            get
            {
                int i = 0;
                foreach (Gruppe g in Gruppen)
                {
                    i = i + g.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();
                }
                i = i + KOSpiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count();
                return AppResources.OffeneSpiele + i.ToString();
            }
        }
        /// <summary>
        /// Maps each Wertung entry to its localized name, in the same order. An entry matching none
        /// of the four options adds nothing, so the list can be shorter than Wertung.
        /// </summary>
        [JsonIgnore]
        public List<string> WertungText
        {
            get
            {
                List<string> liste = new List<string>();
                foreach (var x in Wertung)
                {
                    switch (x)
                    {
                        case WertungsOption.Punkte: liste.Add(AppResources.Punkte); break;
                        case WertungsOption.Torverhältnis: liste.Add(AppResources.PunktTorverhältnis); break;
                        case WertungsOption.ErzielteTore: liste.Add(AppResources.ErzieltePunkteTore); break;
                        case WertungsOption.DirekterVergleich: liste.Add(AppResources.DirekterVergleich); break;
                    }
                }
                return liste;
            }
        }
        /// <summary>
        /// Concatenates the knockout lists from the sixteen-game round to the final. The list is
        /// new, but the Spiel objects are the ones stored in the rounds, so setting teams through
        /// it changes the rounds themselves.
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
        /// Adds the team to the group with the fewest teams, taking the earliest such group on a
        /// tie. It then uses that group's first game to force a rerun of the knockout seeding for
        /// the group, so the group must hold at least one game after the helper call.
        /// </summary>
        public override void SpielerHinzu(string Name)
        {
            Gruppe help = Gruppen.OrderBy(x => x.Teams.Count).First();
            TunierHelper.SpielerHinzu(Name, help, HinundRück);
            // Remembers whether the first game had a result, so that state can be restored
            // afterwards.
            bool gespielt = help.Spiele[0].Ausgang != SpielAusgang.NichtGespielt;
            // Withdrawing the game clears every knockout slot this group feeds. Re-entering it
            // re-ranks the group and reseeds those slots, but only if every game of the group has
            // a result.
            help.Spiele[0].SpielUnbeendet();
            ReloadGames(help.Spiele[0], false);
            help.Spiele[0].SpielBeendet();
            ReloadGames(help.Spiele[0], true);
            // Restores the unplayed state when the game had no result before; any reseeding done
            // above stays in place.
            if (!gespielt)
            {
                help.Spiele[0].SpielUnbeendet();
            }

        }
        /// <summary>
        /// Produces an overall ranking of all teams. Teams are placed first by how far they reached
        /// in the knockout rounds, then the Wertung criteria run over stats rebuilt from every
        /// played group and knockout game.
        /// </summary>
        public void AlleTeamsPlatzieren()
        {
            // Teams is read once here, and each iteration works on the shared Team objects. The
            // stats are zeroed because they are rebuilt from scratch below.
            foreach (Team t in Teams)
            {
                t.BekommeneTore = 0;
                t.ErzielteTore = 0;
                t.Punkte = 0;
                t.Platzierung = 1;
                t.GespielteSpiele = 0;
                // Runde encodes the furthest round reached; smaller is better. The final's winner
                // gets -1 and its other participant 0. Teams last seen in the two-, four-, eight-
                // and sixteen-game rounds get 1 to 4, and teams in no knockout game get 6. Checks
                // run from the final downward and stop at the first match.
                if (Finale.Where(x => (x.TeamGast == t && x.Ausgang == SpielAusgang.SiegGast) || (x.TeamHeim == t && x.Ausgang == SpielAusgang.SiegHeim)).Count() > 0)
                {
                    t.Runde = -1;
                    continue;
                }
                if (Finale.Where(x => (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                {
                    t.Runde = 0;
                    continue;
                }
                if (Finale2.Where(x => (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                {
                    t.Runde = 1;
                    continue;
                }
                if (Finale4.Where(x => (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                {
                    t.Runde = 2;
                    continue;
                }
                if (Finale8.Where(x => (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                {
                    t.Runde = 3;
                    continue;
                }
                if (Finale16.Where(x => (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                {
                    t.Runde = 4;
                    continue;
                }
                t.Runde = 6;
            }

            // Gives tied Runde values the same place and skips the places that follow. With Runde
            // values -1, 0, 1, 1, 6, 6, 6 the places become 1, 2, 3, 3, 5, 5, 5. help2 counts the
            // teams so far in the current run, so i - help2 + 1 lands on the place of the run's
            // first team. The first team keeps the place 1 set above.
            int help2 = 1;
            List<Team> ts = Teams.OrderBy(x => x.Runde).ToList();
            for (int i = 1; i < ts.Count; i++)
            {
                if (ts[i].Runde == ts[i - 1].Runde)
                {
                    ts[i].Platzierung = i - help2 + 1;
                    help2++;
                    continue;
                }
                ts[i].Platzierung = i + 1;
                help2 = 1;
            }

            // A throwaway group holding all teams and every knockout and group game, so the
            // per-group stat accumulation and TunierHelper criteria can run over the whole
            // tournament.
            Gruppe g = new Gruppe();
            g.Teams = Teams;
            KOSpiele.ForEach(x =>
            {
                g.Spiele.Add(x);
            });
            foreach (Gruppe gr in Gruppen)
            {
                gr.Spiele.ForEach(x =>
                {
                    g.Spiele.Add(x);
                });
            }

            // Only games with a result count. Each adds goals scored, goals conceded and one game
            // played to both teams, plus PunkteSieg, PunkteNiederlage or PunkteUnentschieden.
            // Example with the defaults 3, 0 and 1: a 2:1 home win gives the home team 3 points
            // and 2 goals scored, and the guest 0 points and 2 goals conceded.
            foreach (Spiel s in g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                s.TeamGast.ErzielteTore = s.TeamGast.ErzielteTore + s.PktGast;
                s.TeamGast.BekommeneTore = s.TeamGast.BekommeneTore + s.PktHeim;
                s.TeamHeim.ErzielteTore = s.TeamHeim.ErzielteTore + s.PktHeim;
                s.TeamHeim.BekommeneTore = s.TeamHeim.BekommeneTore + s.PktGast;
                s.TeamHeim.GespielteSpiele = s.TeamHeim.GespielteSpiele + 1;
                s.TeamGast.GespielteSpiele = s.TeamGast.GespielteSpiele + 1;
                switch (s.Ausgang)
                {
                    case SpielAusgang.SiegHeim:
                        s.TeamHeim.Punkte = s.TeamHeim.Punkte + PunkteSieg;
                        s.TeamGast.Punkte = s.TeamGast.Punkte + PunkteNiederlage;
                        break;
                    case SpielAusgang.Unentschieden:
                        s.TeamHeim.Punkte = s.TeamHeim.Punkte + PunkteUnentschieden;
                        s.TeamGast.Punkte = s.TeamGast.Punkte + PunkteUnentschieden;
                        break;
                    case SpielAusgang.SiegGast:
                        s.TeamGast.Punkte = s.TeamGast.Punkte + PunkteSieg;
                        s.TeamHeim.Punkte = s.TeamHeim.Punkte + PunkteNiederlage;
                        break;
                }
            }
            // Applies the criteria in Wertung order. Each helper gets a new list of the same Team
            // objects, so changes it makes to a team stick, and DirekterVergleich also receives
            // every counted game.
            foreach (var x in Wertung)
            {
                switch (x)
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
        /// <summary>
        /// Ranks one group and then reorders its Teams by Platzierung. ReloadGames relies on that
        /// order when it takes the team at index place - 1.
        /// </summary>
        public void TeamsPlatzieren(Gruppe g)
        {
            // In wildcard mode the standings are still computed normally, then each team's
            // Platzierung is overwritten by its Wildcard value, so that value alone decides the
            // group order.
            if (g.Wildcard)
            {
                g.Wildcard = false; // erst die Spiele der Gruppe zählen, dann entscheidet die gewählte Reihenfolge
                TeamsPlatzieren(g);
                g.Wildcard = true;
                g.Teams.ToList().ForEach(x => x.Platzierung = x.Wildcard);
            }
            else
            {
                // Zeroes the stats and sets every team to place 1, then counts only this group's
                // played games.
                foreach (Team t in g.Teams)
                {
                    t.BekommeneTore = 0;
                    t.ErzielteTore = 0;
                    t.Punkte = 0;
                    t.Platzierung = 1;
                    t.GespielteSpiele = 0;
                }
                foreach (Spiel s in g.Spiele.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
                {
                    s.TeamGast.ErzielteTore = s.TeamGast.ErzielteTore + s.PktGast;
                    s.TeamGast.BekommeneTore = s.TeamGast.BekommeneTore + s.PktHeim;
                    s.TeamHeim.ErzielteTore = s.TeamHeim.ErzielteTore + s.PktHeim;
                    s.TeamHeim.BekommeneTore = s.TeamHeim.BekommeneTore + s.PktGast;
                    s.TeamHeim.GespielteSpiele = s.TeamHeim.GespielteSpiele + 1;
                    s.TeamGast.GespielteSpiele = s.TeamGast.GespielteSpiele + 1;
                    switch (s.Ausgang)
                    {
                        case SpielAusgang.SiegHeim:
                            s.TeamHeim.Punkte = s.TeamHeim.Punkte + PunkteSieg;
                            s.TeamGast.Punkte = s.TeamGast.Punkte + PunkteNiederlage;
                            break;
                        case SpielAusgang.Unentschieden:
                            s.TeamHeim.Punkte = s.TeamHeim.Punkte + PunkteUnentschieden;
                            s.TeamGast.Punkte = s.TeamGast.Punkte + PunkteUnentschieden;
                            break;
                        case SpielAusgang.SiegGast:
                            s.TeamGast.Punkte = s.TeamGast.Punkte + PunkteSieg;
                            s.TeamHeim.Punkte = s.TeamHeim.Punkte + PunkteNiederlage;
                            break;
                    }
                }
                // Criteria run in Wertung order on copies of the team list, with DirekterVergleich
                // limited to this group's games.
                foreach (var x in Wertung)
                {
                    switch (x)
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
            // Replaces the collection instead of sorting in place. OrderBy is stable, so teams
            // with equal Platzierung keep their previous order.
            g.Teams = new ObservableCollection<Team>(g.Teams.OrderBy(x => x.Platzierung));
        }
        /// <summary>
        /// Seeds the extra-qualifier slots from a chosen order. Teams are sorted by WildcardDazu,
        /// and each knockout slot with a PlatzVoraus entry takes the team at position
        /// PlatzVoraus[0], so PlatzVoraus2 = {2, ...} gets the second team. The list must hold at
        /// least as many teams as the highest such rank.
        /// </summary>
        public void TeamsDazuWildcard(List<Team> teamsdazu)
        {
            teamsdazu = teamsdazu.OrderBy(x => x.WildcardDazu).ToList();
            foreach (var x in KOSpiele.Where(x => x.PlatzVoraus1 != null))
            {
                x.TeamHeim = teamsdazu[x.PlatzVoraus1[0] - 1];
            }
            foreach (var x in KOSpiele.Where(x => x.PlatzVoraus2 != null))
            {
                x.TeamGast = teamsdazu[x.PlatzVoraus2[0] - 1];
            }
        }
        /// <summary>
        /// Propagates a result change through the tournament. With GameAdded true it advances a
        /// knockout winner or, for a completed group, seeds the knockout slots. With GameAdded
        /// false it clears every slot that depended on the game and resets those games recursively.
        /// It returns null unless a placing needed for seeding is tied; then it returns the group
        /// whose teams must be ordered.
        /// </summary>
        public Gruppe ReloadGames(Spiel spiel, bool GameAdded)
        {
            if (GameAdded)
            {
                Team Gewinner;
                // Any result other than a guest win, including a draw, makes the home team the
                // winner.
                if (spiel.Ausgang == SpielAusgang.SiegGast)
                {
                    Gewinner = spiel.TeamGast;
                }
                else
                {
                    Gewinner = spiel.TeamHeim;
                }
                // Winners move one round up by text match: the next-round game whose NameHeim
                // contains this game's Bezeichnung gets the winner at home. Otherwise a game whose
                // NameGast contains it gets the winner as guest.
                if (Finale16.Contains(spiel))
                {
                    Finale8.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung)) { x.TeamHeim = Gewinner; }
                        else if (x.NameGast.Contains(spiel.Bezeichnung)) { x.TeamGast = Gewinner; }
                    });
                }
                else if (Finale8.Contains(spiel))
                {
                    Finale4.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung)) {x.TeamHeim = Gewinner; }
                        else if (x.NameGast.Contains(spiel.Bezeichnung)) { x.TeamGast = Gewinner; }
                    });
                }
                else if (Finale4.Contains(spiel))
                {
                    Finale2.ForEach(x =>
                    { 
                        if (x.NameHeim.Contains(spiel.Bezeichnung)) { x.TeamHeim = Gewinner; }
                        else if (x.NameGast.Contains(spiel.Bezeichnung)) { x.TeamGast = Gewinner; }
                    });
                }
                else if (Finale2.Contains(spiel))
                {
                    Finale.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung)) { x.TeamHeim = Gewinner; }
                        else if (x.NameGast.Contains(spiel.Bezeichnung)) { x.TeamGast = Gewinner; }
                    });
                }
                else if (!Finale.Contains(spiel))
                {
                    // A game that is in no knockout list is taken as a group game; the [0] index
                    // throws if no group holds it.
                    Gruppe g = Gruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    // Seeding waits until every game of the group has a result.
                    if (g.Spiele.Where(x => x.Ausgang == SpielAusgang.NichtGespielt).Count() == 0)
                    {
                        TeamsPlatzieren(g);
                        // Checks the places that feed the knockout rounds, plus the next place
                        // when extra qualifiers come from it. Example: TeamsWeiterkommen 2 with
                        // extras checks places 1 to 3. If two teams share place 2, the group is
                        // returned before any slot is filled.
                        int help1 = TeamsWeiterkommen;
                        if (TeamsWeiterkommenDazu > 0)
                        {
                            help1++;
                        }
                        for (int i = 1; i <= help1; i++)
                        {
                            if (g.Teams.Where(x => x.Platzierung == i).Count() != 1)
                            {
                                // Clearing IsWildcardDazu marks this as a tie inside the group,
                                // unlike the cross-group tie below, which sets the flag to true.
                                g.Teams.ToList().ForEach(x => x.IsWildcardDazu = false);
                                return g;
                            }
                        }
                        // Fills the home side of each knockout game whose first source is this
                        // group, and the guest side where it is the second source, from the
                        // ordered Teams list; place 1 is index 0.
                        foreach (Spiel s in KOSpiele.Where(x => x.Gruppevoraus1 == g))
                        {
                            s.TeamHeim = g.Teams[s.PlatzGruppeVoraus1 - 1];
                        }
                        foreach (Spiel s in KOSpiele.Where(x => x.Gruppevoraus2 == g))
                        {
                            s.TeamGast = g.Teams[s.PlatzGruppeVoraus2 - 1];
                        }
                        // Extra qualifiers are ranked only once every group has all its results
                        // and TeamsWeiterkommenDazu is not zero.
                        if (Gruppen.Where(x => x.Spiele.Where(a => a.Ausgang == SpielAusgang.NichtGespielt).Count() == 0).Count() == Gruppen.Count && TeamsWeiterkommenDazu != 0)
                        {
                            // Takes the team at index TeamsWeiterkommen, that is place
                            // TeamsWeiterkommen + 1, from each group, so each group needs more
                            // teams than that. Its Platzierung is reset to 1 so all candidates
                            // start level before the criteria run.
                            List<Team> tsdazu = new List<Team>();
                            foreach (Gruppe gr in Gruppen)
                            {
                                tsdazu.Add(gr.Teams[TeamsWeiterkommen]);
                                gr.Teams[TeamsWeiterkommen].Platzierung = 1;
                            }
                            foreach (var x in Wertung)
                            {
                                switch (x)
                                {
                                    case WertungsOption.Punkte:
                                        TunierHelper.PunkteVergleich(tsdazu);
                                        break;
                                    case WertungsOption.Torverhältnis:
                                        TunierHelper.Torverhältnisvergleich(tsdazu);
                                        break;
                                    case WertungsOption.ErzielteTore:
                                        TunierHelper.ErzielteToreVergleich(tsdazu);
                                        break;
                                    case WertungsOption.DirekterVergleich:
                                        // DirekterVergleich is skipped for this cross-group
                                        // ranking; continue moves to the next criterion.
                                        continue;
                                }
                            }
                            tsdazu = tsdazu.OrderBy(x => x.Platzierung).ToList();
                            // Each of the top TeamsWeiterkommenDazu places must be held by exactly
                            // one team. On a tie all candidates are flagged and returned in a
                            // temporary group with GruppenID -1 and no games.
                            for (int i = 1; i <= TeamsWeiterkommenDazu; i++)
                            {
                                if (tsdazu.Where(x => x.Platzierung == i).Count() != 1)
                                {
                                    tsdazu.ForEach(x => x.IsWildcardDazu = true);
                                    return new Gruppe() { Teams = new ObservableCollection<Team>(tsdazu), GruppenID = -1 };
                                }
                            }
                            // PlatzVoraus[0] is the extra-qualifier rank, so rank 1 takes index 0.
                            foreach (Spiel s in KOSpiele.Where(x => x.PlatzVoraus1 != null))
                            {
                                s.TeamHeim = tsdazu[s.PlatzVoraus1[0] - 1];
                            }
                            foreach (Spiel s in KOSpiele.Where(x => x.PlatzVoraus2 != null))
                            {
                                s.TeamGast = tsdazu[s.PlatzVoraus2[0] - 1];
                            }
                        }
                    }
                }
            }
            else
            {
                // A withdrawn knockout result clears the side of the next-round game that
                // SpielVoraus1 or SpielVoraus2 links to this game. That game is marked unplayed
                // and the call recurses, so clearing runs through every later round up to the
                // final. The return inside the lambda only leaves the current element.
                if (Finale16.Contains(spiel))
                {
                    Finale8.ForEach(x =>
                    {
                        if (x.SpielVoraus1 == spiel)
                        {
                            x.TeamHeim = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                            return;
                        }
                        if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                            return;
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
                            return;
                        }
                        if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                            return;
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
                            return;
                        }
                        if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                            return;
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
                            return;
                        }
                        if (x.SpielVoraus2 == spiel)
                        {
                            x.TeamGast = null;
                            x.SpielUnbeendet();
                            ReloadGames(x, false);
                            return;
                        }
                    });
                }
                else if (!Finale.Contains(spiel))
                {
                    // A withdrawn group result turns off wildcard ordering for the group and
                    // clears every knockout game seeded from it, each recursively.
                    Gruppe g = Gruppen.Where(x => x.Spiele.Contains(spiel)).ToList()[0];
                    g.Wildcard = false;
                    foreach (Spiel s in KOSpiele.Where(x => x.Gruppevoraus1 == g))
                    {
                        s.TeamHeim = null;
                        s.SpielUnbeendet();
                        ReloadGames(s, false);
                    }
                    foreach (Spiel s in KOSpiele.Where(x => x.Gruppevoraus2 == g))
                    {
                        s.TeamGast = null;
                        s.SpielUnbeendet();
                        ReloadGames(s, false);
                    }
                    // Extra-qualifier slots are cleared too, since that ranking draws on every
                    // group, this one included.
                    foreach (Spiel s in KOSpiele.Where(x => x.PlatzVoraus1 != null))
                    {
                        s.TeamHeim = null;
                        s.SpielUnbeendet();
                        ReloadGames(s, false);
                    }
                    foreach (Spiel s in KOSpiele.Where(x => x.PlatzVoraus2 != null))
                    {
                        s.TeamGast = null;
                        s.SpielUnbeendet();
                        ReloadGames(s, false);
                    }
                }
            }
            // Reached by every call that does not stop on a tie.
            return null;
        }
        /// <summary>
        /// Adds return legs to the existing groups. Each game present in a group when this runs
        /// gets a copy with home and guest swapped, labelled {Rückspiel} 1, 2 and so on in
        /// first-leg order, and appended after them. Knockout games are left alone.
        /// </summary>
        public void RückrundeHinzu()
        {
            HinundRück = true;
            foreach (Gruppe g in Gruppen)
            {
                List<Spiel> neugespielt = new List<Spiel>();
                int i = 1;
                // New games are collected first and added after the loop, because adding to
                // g.Spiele while enumerating it would throw.
                foreach (Spiel s in g.Spiele)
                {
                    neugespielt.Add(new Spiel() { TeamHeim = s.TeamGast, Gruppe = s.Gruppe, TeamGast = s.TeamHeim, Bezeichnung = "{Rückspiel} " + i});
                    i++;
                }
                g.Spiele.AddRange(neugespielt);
            }
        }
        /// <summary>
        /// Rebuilds the whole schedule: fresh knockout lists, a round-robin per group, then a
        /// seeded first knockout round and the links from each round to the next. The old Spiel
        /// objects and their results are replaced.
        /// </summary>
        public void CreateGames()
        {
            Finale16 = new List<Spiel>() { new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel() };
            Finale8 = new List<Spiel>() { new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel() };
            Finale4 = new List<Spiel>() { new Spiel(), new Spiel(), new Spiel(), new Spiel() };
            Finale2 = new List<Spiel>() { new Spiel(), new Spiel() };
            Finale = new List<Spiel>() { new Spiel() };
            foreach (Gruppe g in Gruppen)
            {
                g.Wildcard = false;
                // First legs come from TunierHelper.GruppenSpielplan and are labelled {Hinspiel} n
                // by position. With HinundRück, each gets a swapped copy labelled {Rückspiel} n,
                // appended after all first legs.
                var Hinrunde = TunierHelper.GruppenSpielplan(g.Teams.ToList());
                Hinrunde.ForEach(x => x.Bezeichnung = "{Hinspiel} " + (Hinrunde.IndexOf(x)+1).ToString());
                if (HinundRück)
                {
                    int i = 1;
                    List<Spiel> neugespielt = new List<Spiel>();
                    foreach (Spiel s in Hinrunde)
                    {
                        Spiel Rspiel = new Spiel();
                        Rspiel.TeamGast = s.TeamHeim;
                        Rspiel.TeamHeim = s.TeamGast;
                        Rspiel.Bezeichnung = "{Rückspiel} " + i;
                        neugespielt.Add(Rspiel);
                        i++;
                    }
                    neugespielt.ForEach(x => Hinrunde.Add(x));
                    
                }
                g.Spiele = Hinrunde;
                g.Spiele.ForEach(x => x.Gruppe = g.Gruppenname);
            }

            // gruppen and Platz are parallel lists: entry n names a group and the place in it that
            // fills one knockout slot.
            List<Gruppe> gruppen = new List<Gruppe>();
            List<int> Platz = new List<int>();
            bool Reverse = false;

            // Lists place i of every group for each directly qualifying place; every second pass
            // is reversed and then has its neighbours swapped. Example with groups A to D and two
            // places each: pass one gives A1 B1 C1 D1. Pass two reverses to D C B A and swaps
            // pairs to C2 D2 A2 B2.
            for (int i = 1; i < TeamsWeiterkommen + 1; i++)
            {
                List<Gruppe> gruppentemp = new List<Gruppe>();
                List<int> Platztemp = new List<int>();

                for (int k = 0; k < Gruppen.Count; k++)
                {
                    gruppentemp.Add(Gruppen[k]);
                    Platztemp.Add(i);
                }
                if (Reverse)
                {
                    gruppentemp.Reverse();
                    Platztemp.Reverse();
                    // Swaps each neighbouring pair; with an odd count the last entry stays where
                    // it is.
                    for (int k = 0; k < gruppentemp.Count - 1; k = k + 2)
                    {
                        Gruppe temp = gruppentemp[k + 1];
                        gruppentemp[k + 1] = gruppentemp[k];
                        gruppentemp[k] = temp;
                        int temp1 = Platztemp[k + 1];
                        Platztemp[k + 1] = Platztemp[k];
                        Platztemp[k] = temp1;
                    }
                    Reverse = false;
                }
                else
                {
                    Reverse = true;
                }
                foreach (var x in gruppentemp)
                {
                    gruppen.Add(x);
                }
                foreach (var x in Platztemp)
                {
                    Platz.Add(x);
                }
            }
            List<Spiel> ErsteRunde = new List<Spiel>();
            // Each extra-qualifier slot is matched with the front entry while the rank counts
            // down, so the first entry meets the lowest extra rank. PlatzVoraus2 holds the rank
            // and the group place the extras come from. Example: with two extras, A1 meets extra
            // rank 2 and B1 meets extra rank 1.
            for (int i = TeamsWeiterkommenDazu; i > 0; i--)
            {
                Spiel s = new Spiel();
                s.Gruppevoraus1 = gruppen[0];
                s.PlatzGruppeVoraus1 = Platz[0];
                s.PlatzVoraus2 = new int[] { i , TeamsWeiterkommen + 1};
                gruppen.RemoveAt(0);
                Platz.RemoveAt(0);
                ErsteRunde.Add(s);
            }
            // The remaining entries pair from the outside in, first with last. Without extras, A1
            // B1 C1 D1 C2 D2 A2 B2 gives A1-B2, B1-A2, C1-D2 and D1-C2, so no team meets one from
            // its own group.
            while (gruppen.Count > 0)
            {
                Spiel s = new Spiel();
                s.Gruppevoraus1 = gruppen[0];
                s.PlatzGruppeVoraus1 = Platz[0];
                s.Gruppevoraus2 = gruppen.Last();
                s.PlatzGruppeVoraus2 = Platz.Last();

                gruppen.RemoveAt(0);
                gruppen.RemoveAt(gruppen.Count - 1);
                Platz.RemoveAt(0);
                Platz.RemoveAt(Platz.Count - 1);
                ErsteRunde.Add(s);
            }
            // Reorders the first round for the bracket: each pass splits every list in two, and
            // the first game of each final list gives the new order. Example with four games g0 to
            // g3: the first split gives [g0, g3] and [g1, g2], the second gives g0, g3, g1, g2.
            // The winners of g0 and g3 then meet in the next round.
            List<List<Spiel>> spiele = new List<List<Spiel>>() { ErsteRunde };
            int anzahl = ErsteRunde.Count;
            if (anzahl > 1)
            {
                while (anzahl > 1)
                {
                    anzahl = anzahl / 2;
                    // Copies the current lists before spiele is cleared, so they can be split back
                    // into it.
                    List<List<Spiel>> spiele2 = spiele.FindAll(x => true);
                    spiele.Clear();
                    foreach (var xspiele in spiele2)
                    {
                        List<Spiel> spieleneu1 = new List<Spiel>();
                        List<Spiel> spieleneu2 = new List<Spiel>();
                        if (xspiele.Count >= 4)
                        {
                            for (int i = 0; i < xspiele.Count / 2 - 1; i += 2)
                            {
                                spieleneu1.Add(xspiele[i]);
                                spieleneu1.Add(xspiele[xspiele.Count - 1 - i]);
                                spieleneu2.Add(xspiele[i + 1]);
                                spieleneu2.Add(xspiele[xspiele.Count - 2 - i]);
                            }

                        }
                        else
                        {
                            for (int i = 0; i < xspiele.Count / 2; i++)
                            {
                                spieleneu1.Add(xspiele[i]);
                                spieleneu2.Add(xspiele[xspiele.Count - 1 - i]);
                            }
                        }
                        spiele.Add(spieleneu1);
                        spiele.Add(spieleneu2);
                    }
                }
                ErsteRunde.Clear();
                foreach (var x in spiele)
                {
                    ErsteRunde.Add(x[0]);
                }
            }

            // Only a first round of 16, 8, 4, 2 or 1 games replaces a knockout list and is
            // labelled; with any other size the lists keep their fresh games.
            if (ErsteRunde.Count == 16)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R16Finale} " + (ErsteRunde.IndexOf(x)+1).ToString());
                Finale16 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 8)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R8Finale} " + (ErsteRunde.IndexOf(x)+1).ToString());
                Finale8 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 4)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R4Finale} " + (ErsteRunde.IndexOf(x)+1).ToString());
                Finale4 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 2)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{R2Finale} " + (ErsteRunde.IndexOf(x)+1).ToString());
                Finale2 = ErsteRunde;
            }
            else if (ErsteRunde.Count == 1)
            {
                ErsteRunde.ForEach(x => x.Bezeichnung = "{Finale} " + (ErsteRunde.IndexOf(x) + 1).ToString());
                Finale = ErsteRunde;
            }
            // Links each round to the two games of the previous round that feed it, labelling
            // games by position. Each block runs only when the first round is at least that large,
            // so rounds with more games than the first round are neither labelled nor linked.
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

                int help = 0;
                for (int i = 0; i < 2; i++)
                {
                    Finale4[help].Bezeichnung = "{R4Finale} " + (help+1);
                    Finale4[1 + help].Bezeichnung = "{R4Finale} " + (help+2);
                    Finale2[i].SpielVoraus1 = Finale4[help];
                    Finale2[i].SpielVoraus2 = Finale4[1 + help];
                    help = help + 2;
                }
            }
            if (ErsteRunde.Count >= 8)
            {

                int help = 0;
                for (int i = 0; i < 4; i++)
                {
                    Finale8[help].Bezeichnung = "{R8Finale} " + (help+1);
                    Finale8[1 + help].Bezeichnung = "{R8Finale} " + (help+2);
                    Finale4[i].SpielVoraus1 = Finale8[help];
                    Finale4[i].SpielVoraus2 = Finale8[1 + help];
                    help = help + 2;
                }
            }
            if (ErsteRunde.Count >= 16)
            {
                int help = 0;
                for (int i = 0; i < 8; i++)
                {
                    Finale16[help].Bezeichnung = "{R16Finale} " + (help+1);
                    Finale16[1 + help].Bezeichnung = "{R16Finale} " + (help+2);
                    Finale8[i].SpielVoraus1 = Finale16[help];
                    Finale8[i].SpielVoraus2 = Finale16[1 + help];
                    help = help + 2;
                }
            }
            // Drops games whose Bezeichnung equals the empty string. Every game labelled above has
            // a non-empty label, so the labelled rounds keep all their games.
            Finale2.RemoveAll(x => x.Bezeichnung == "");
            Finale4.RemoveAll(x => x.Bezeichnung == "");
            Finale8.RemoveAll(x => x.Bezeichnung == "");
            Finale16.RemoveAll(x => x.Bezeichnung == "");

            // Each knockout game's Gruppe is set to its own label.
            KOSpiele.ForEach(x => x.Gruppe = x.Bezeichnung);
        }
        /// <summary>
        /// Builds view data for the schedule screens on each read. First comes the full Spielplan,
        /// then one grouped view of all games with a header per group or round. Then come one view
        /// per group, one per non-empty knockout round and one for the final, which is always
        /// included.
        /// </summary>
        [JsonIgnore]
        public List<MehrereSpielpläne> Spielpläne
        {
            get 
            {
                List<MehrereSpielpläne> msp = new List<MehrereSpielpläne>();
                foreach (Gruppe g in Gruppen)
                {
                    msp.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = g.Spiele }, g.Gruppenname) { Gruppe = true });
                }
                if (Finale16.Count > 0) msp.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale16.ToList() }, AppResources.R16Finale));
                if (Finale8.Count > 0) msp.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale8.ToList() }, AppResources.R8Finale));
                if (Finale4.Count > 0) msp.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale4.ToList() }, AppResources.R4Finale));
                if (Finale2.Count > 0) msp.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale2.ToList() }, AppResources.R2Finale));
                msp.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Finale.ToList() }, AppResources.Finale));
                List<GroupingHelp> alleSpiele = new List<GroupingHelp>();
                foreach (MehrereSpielpläne m in msp)
                {
                    // Flattens each view back into header and game pairs; the as cast reads the
                    // List<Spiel> each ItemsSource was set to above.
                    foreach (Spiel S in (m.Spielplan.ItemsSource as List<Spiel>))
                    {
                        alleSpiele.Add(new GroupingHelp() {name = m.Header, games = S });
                    }
                }
                // LINQ grouping keeps groups in the order their headers first appear, which
                // follows the order of msp.
                var categorizedItems = from c in alleSpiele
                            group c.games by c.name;
                var collection = new CollectionView() { ItemsSource = categorizedItems, IsGrouped = true };


                List<MehrereSpielpläne> help = new List<MehrereSpielpläne>();
                help.Add(new MehrereSpielpläne(new CollectionView() { ItemsSource = Spielplan }, AppResources.Spielplan) { Gruppe = true, Bezeichnung = false });
                help.Add(new MehrereSpielpläne(collection, AppResources.AlleSpiele));
                msp.Where(x => true).ToList().ForEach(x => help.Add(x));
                return help;
            }    
        
        }
    }
}
