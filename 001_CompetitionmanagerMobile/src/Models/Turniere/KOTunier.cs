/*
 * Models a single-elimination tournament as five fixed round lists (16, 8, 4, 2 and 1 games), from
 * the earliest round down to the final. Adding a team rebuilds the bracket through
 * TunierHelper.KOSpielplan. ReloadGames moves a winner into the next round when a result is
 * entered, or clears later rounds when one is withdrawn. Spielpläne builds display views whose
 * rounds depend on the team count. TeamsPlatzieren ranks teams by the round they reached and
 * totals their goals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CompetitionmanagerMobile.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public class KOTunier:Tunier
    {
        /// <summary>
        /// A new tournament starts with three empty Team entries, so Teams.Count is already 3 and
        /// Spielpläne includes the Finale2 view from the start.
        /// </summary>
        public override ObservableCollection<Team> Teams { get; set; } = new ObservableCollection<Team>()
        {
            new Team(),
            new Team(),
            new Team()
        };
        /// <summary>
        /// Each round list is created with its full number of Spiel objects. Rounds not needed for
        /// the current team count still exist and still appear in Spiele and in the played and open
        /// counts.
        /// </summary>
        public List<Spiel> Finale16 = new List<Spiel>(){ new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel()};
        public List<Spiel> Finale8 = new List<Spiel>(){ new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel(), new Spiel()};
        public List<Spiel> Finale4 = new List<Spiel>(){ new Spiel(), new Spiel(), new Spiel(), new Spiel()};
        public List<Spiel> Finale2 = new List<Spiel>(){ new Spiel(), new Spiel()};
        public List<Spiel> Finale = new List<Spiel>(){ new Spiel()};
        public KOTunier()
        {
            TunierTyp = AppResources.TurniernameNurKO;
        }

        public List<Spiel> GespeicherteSpiele = new List<Spiel>();


        /// <summary>
        /// The list is rebuilt on every read, from Finale16 through to Finale. The setter stores
        /// nothing, so the games always come from the five round lists.
        /// </summary>
        public override List<Spiel> Spiele 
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
            set { value = null; }
        }

        [JsonIgnore]
        public List<MehrereSpielpläne> Spielpläne
        {
            get
            {
                List<MehrereSpielpläne> helpS = new List<MehrereSpielpläne>();
                // Team-count thresholds pick the rounds to show: 17 or more shows Finale16, 9 or
                // more shows Finale8, 5 or more shows Finale4, and 3 or more shows Finale2. Finale
                // is always shown. For example, 10 teams give Finale8, Finale4, Finale2 and
                // Finale.
                if (Teams.Count >= 17)
                {
                    helpS.Add(new MehrereSpielpläne( new CollectionView()
                    {
                        ItemsSource = Finale16.Select(x => x).ToList(),
                        IsGrouped = false,
                    },
                    AppResources.R16Finale));
                }
                if (Teams.Count >= 9)
                {
                    helpS.Add(new MehrereSpielpläne( new CollectionView()
                    {
                        ItemsSource = Finale8.Select(x => x).ToList(),
                        IsGrouped = false,
                    },
                    AppResources.R8Finale));
                }
                if (Teams.Count >= 5)
                {
                    helpS.Add(new MehrereSpielpläne( new CollectionView()
                    {
                        ItemsSource = Finale4.Select(x => x).ToList(),
                        IsGrouped = false,
                    },
                    AppResources.R4Finale));
                }
                if (Teams.Count >= 3)
                {
                    helpS.Add(new MehrereSpielpläne( new CollectionView()
                    {
                        ItemsSource = Finale2.Select(x => x).ToList(),
                        IsGrouped = false,
                    },
                    AppResources.R2Finale));
                }
                helpS.Add(new MehrereSpielpläne( new CollectionView()
                {
                    ItemsSource = Finale.Select(x => x).ToList(),
                    IsGrouped = false,
                },
                AppResources.Finale));
                // Every game shown is paired with the header of its round, then grouped by header.
                // This gives one grouped view with a section per round, in the order of helpS.
                var alleSpiele = new List<GroupingHelp>();
                foreach (var spielplan in helpS)
                {
                    // The cast works because each ItemsSource above was set to a List<Spiel>
                    // through ToList.
                    foreach (var spiel in (List<Spiel>)spielplan.Spielplan.ItemsSource)
                    {
                        alleSpiele.Add(new GroupingHelp(){name = spielplan.Header, games = spiel});
                    }
                }
                var categorizedItems = from c in alleSpiele
                    group c.games by c.name;
                var collection = new CollectionView()
                {
                    ItemsSource = categorizedItems,
                    IsGrouped = true,
                };
                
                
                
                
                
                // The result is a flat view of Spiele first, which holds all five lists whatever
                // the team count. Next comes the grouped AlleSpiele view, then one view per shown
                // round from earliest to final.
                List<MehrereSpielpläne> spielpläne = new List<MehrereSpielpläne>();
                spielpläne.Add(new MehrereSpielpläne(new CollectionView()
                {
                    ItemsSource = Spiele,
                    IsGrouped = false,
                },AppResources.Spielplan));
                spielpläne.Add(new MehrereSpielpläne(collection, AppResources.AlleSpiele));
                helpS.Where(x=> true).Select(x => x).ToList().ForEach(x => spielpläne.Add(x));
                return spielpläne;
            }
        }

        /// <summary>
        /// Each knockout game removes exactly one team, so n teams need n − 1 games to leave one
        /// winner. For example, 10 teams need 9 games.
        /// </summary>
        [JsonIgnore]
        public int SpieleCount => Teams.Count - 1;


        /// <summary>
        /// Counts games in all five lists whose Ausgang is not NichtGespielt, including lists not
        /// in use for the current team count.
        /// </summary>
        [JsonIgnore]
        public string GespielteSpiele => AppResources.GespielteSpiele + (Finale.Count(x => x.Ausgang != SpielAusgang.NichtGespielt) + Finale2.Count(x => x.Ausgang != SpielAusgang.NichtGespielt) +
                                         Finale4.Count(x => x.Ausgang != SpielAusgang.NichtGespielt) +
                                         Finale8.Count(x => x.Ausgang != SpielAusgang.NichtGespielt) + Finale16.Count(x => x.Ausgang != SpielAusgang.NichtGespielt)).ToString();
        /// <summary>
        /// Counts every game still NichtGespielt across all five lists. The unused preallocated
        /// games in the larger rounds are included in this total.
        /// </summary>
        [JsonIgnore]
        public string OffeneSpiele => AppResources.OffeneSpiele + (Finale.Count(x => x.Ausgang == SpielAusgang.NichtGespielt) + Finale2.Count(x => x.Ausgang == SpielAusgang.NichtGespielt) +
                                      Finale4.Count(x => x.Ausgang == SpielAusgang.NichtGespielt) +
                                      Finale8.Count(x => x.Ausgang == SpielAusgang.NichtGespielt) + Finale16.Count(x => x.Ausgang == SpielAusgang.NichtGespielt)).ToString();

        /// <summary>
        /// The team is added before KOSpielplan runs, so the bracket is rebuilt with the new
        /// Teams.Count.
        /// </summary>
        public override void SpielerHinzu(string Name)
        {
            Teams.Add(new Team(){Teamname = Name});
            TunierHelper.KOSpielplan(this);
        }

        /// <summary>
        /// With GameAdded true, the winner of spiel is written into the next round. With GameAdded
        /// false, the teams that spiel fed into later games are removed. The forward path finds
        /// target games by matching names, while the backward path follows the SpielVoraus1 and
        /// SpielVoraus2 references.
        /// </summary>
        public void ReloadGames(Spiel  spiel, bool GameAdded)
        {
            if (GameAdded)
            {
                Team Gewinner;
                // Only SiegGast makes the guest team the winner. Any other Ausgang value puts the
                // home team forward.
                if (spiel.Ausgang == SpielAusgang.SiegGast)
                    Gewinner = spiel.TeamGast;
                else
                    Gewinner = spiel.TeamHeim;
                // A game sits in one round list, so only the block for the following round acts on
                // it. For example, a Finale16 result only touches Finale8.
                if (Finale16.Contains(spiel))
                {
                    Finale8.ForEach(x =>
                    {
                        // A next-round game takes the winner in its home slot if NameHeim contains
                        // this game's Bezeichnung. Only if that fails is NameGast checked, so at
                        // most one slot per target game is filled.
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                            x.TeamHeim = Gewinner;
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                            x.TeamGast = Gewinner;
                    });
                }
                if (Finale8.Contains(spiel))
                {
                    Finale4.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                            x.TeamHeim = Gewinner;
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                            x.TeamGast = Gewinner;
                    });

                }
                if (Finale4.Contains(spiel))
                {
                    Finale2.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                            x.TeamHeim = Gewinner;
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                            x.TeamGast = Gewinner;
                    });
                }
                if (Finale2.Contains(spiel))
                {
                    Finale.ForEach(x =>
                    {
                        if (x.NameHeim.Contains(spiel.Bezeichnung))
                            x.TeamHeim = Gewinner;
                        else if (x.NameGast.Contains(spiel.Bezeichnung))
                            x.TeamGast = Gewinner;
                    });
                }
            }
            else
            {
                // A withdrawn result empties the matching slot in each dependent game of the next
                // round and marks that game unfinished.
                if (Finale16.Contains(spiel))
                {
                    Finale8.ForEach(x =>
                    {
                        if (x.SpielVoraus1 == spiel)
                        {
                            x.TeamHeim = null;
                            x.SpielUnbeendet();
                            // The recursion carries the reset forward round by round until the
                            // final. A Finale game is in none of the four source lists checked
                            // here, so the recursion stops there.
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
                if (Finale8.Contains(spiel))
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
                if (Finale4.Contains(spiel))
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
                if (Finale2.Contains(spiel))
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
            }

        }

        /// <summary>
        /// Resets each team's statistics, sets Runde to the furthest round reached, adds up goals
        /// from finished games, and then turns Runde into placements.
        /// </summary>
        public void TeamsPlatzieren()
        {
            foreach (Team t in Teams)
            {
                t.BekommeneTore = 0;
                t.ErzielteTore = 0;
                t.Punkte= 0;
                t.Platzierung = 1;
                t.GespielteSpiele = 0;
                // A lower Runde means the team went further. The final winner gets −1, the final
                // loser 0, and semi-final teams 1, down to 4 for the round of Finale16. A team
                // found in no game keeps its previous Runde.
                if (Finale.Where(x =>
                        (x.TeamGast == t && x.Ausgang == SpielAusgang.SiegGast) ||
                        (x.TeamHeim == t && x.Ausgang == SpielAusgang.SiegHeim)).Count() > 0)
                    t.Runde = -1;
                else if (Finale.Where(x =>
                        (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                    t.Runde = 0;
                else if (Finale2.Where(x =>
                        (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                    t.Runde = 1;
                else if (Finale4.Where(x =>
                        (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                    t.Runde = 2;
                else if (Finale8.Where(x =>
                        (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                    t.Runde = 3;
                else if (Finale16.Where(x =>
                        (x.TeamGast == t || x.TeamHeim == t)).Count() > 0)
                    t.Runde = 4;
            }

            // Only finished games count toward goals and games played. Punkte stays at the 0 set
            // above, because no points are added anywhere in this method.
            foreach (Spiel spiel in Finale.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                spiel.TeamHeim.GespielteSpiele++;
                spiel.TeamGast.GespielteSpiele++;
            }

            foreach (Spiel spiel in Finale2.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                spiel.TeamHeim.GespielteSpiele++;
                spiel.TeamGast.GespielteSpiele++;
            }

            foreach (Spiel spiel in Finale4.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                spiel.TeamHeim.GespielteSpiele++;
                spiel.TeamGast.GespielteSpiele++;
            }

            foreach (Spiel spiel in Finale8.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                spiel.TeamHeim.GespielteSpiele++;
                spiel.TeamGast.GespielteSpiele++;
            }

            foreach (Spiel spiel in Finale16.Where(x => x.Ausgang != SpielAusgang.NichtGespielt))
            {
                spiel.TeamGast.ErzielteTore += spiel.PktGast;
                spiel.TeamGast.BekommeneTore += spiel.PktHeim;
                spiel.TeamHeim.ErzielteTore += spiel.PktHeim;
                spiel.TeamHeim.BekommeneTore += spiel.PktGast;
                spiel.TeamHeim.GespielteSpiele++;
                spiel.TeamGast.GespielteSpiele++;
            }

            // After sorting by ascending Runde, the tournament winner comes first.
            Teams = new ObservableCollection<Team>(Teams.OrderBy(x => x.Runde));
            var helpPlatzierung = 1;
            Teams[0].Platzierung = 1;

            // Teams with the same Runde share the placement of the first team in their group.
            // helpPlatzierung counts how far the loop is into that group. For example, Runde
            // values [−1,0,1,1,2,2,2,2] give placements 1,2,3,3,5,5,5,5: at i=6, with
            // helpPlatzierung equal to 2, the result is 6−2+1=5.
            for (int i = 1; i < Teams.Count; i++)
            {
                if (Teams[i].Runde == Teams[i - 1].Runde)
                {
                    Teams[i].Platzierung = i - helpPlatzierung + 1;
                    helpPlatzierung++;
                }
                else
                {
                    Teams[i].Platzierung = i + 1;
                    helpPlatzierung = 1;
                }
            }
            
            // The helpers get new lists that hold the same Team objects. Any changes they make to
            // a team's fields are therefore seen by the sort that follows.
            TunierHelper.Torverhältnisvergleich(Teams.Select(x => x).ToList());
            TunierHelper.ErzielteToreVergleich(Teams.Select(x => x).ToList());
            // Teams is replaced by a new ObservableCollection in sorted order, here and at the
            // earlier sort, rather than being reordered in place.
            Teams = new ObservableCollection<Team>(Teams.OrderBy(x => x.Platzierung));

        }
    }
}
