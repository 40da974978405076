/*
 * Models a round-robin tournament in which every team meets every other, optionally with a
 * mirrored return round. The game list is rebuilt from the teams through CreateGames, and adding a
 * team copies existing scores onto the regenerated games. TeamsPlatzieren recomputes each team's
 * totals from finished games, then applies the ranking criteria in the order held in Wertung. The
 * remaining read-only properties turn the same Hinrunde and Rückrunde lists into views, labels and
 * counters for the UI, and are excluded from JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CompetitionmanagerMobile.Resources;


namespace CompetitionmanagerMobile
{
    public class AlleGegenAlleTunier : Tunier
    {
        [JsonIgnore]
        public override List<Spiel> Spiele
        {
            get
            {
                List<Spiel> s = new List<Spiel>();
                s = Hinrunde.Where(x => true).ToList();
                Rückrunde.ForEach(x => s.Add(x));
                return s;
            }
            set
            {
                value = null; 
            }
        }

        [JsonIgnore]
        public List<MehrereSpielpläne> Spielplan
        {
            get
            {
                List<MehrereSpielpläne> spielPlan = new List<MehrereSpielpläne>();
                if (Rückrunde.Count != 0)                
                {
                    List<MehrereSpielpläne> eingabe = new List<MehrereSpielpläne>();
                    eingabe.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = Hinrunde }, AppResources.Hinrunde));
                    eingabe.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = Rückrunde }, AppResources.Rückrunde));
                    spielPlan = eingabe;
                }
                else
                {
                    List<MehrereSpielpläne> eingabe = new List<MehrereSpielpläne>();
                    eingabe.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = Hinrunde }, AppResources.Hinrunde));
                    spielPlan = eingabe;
                }               
                
                List<GroupingHelp> alleSpiele = new List<GroupingHelp>();
                foreach (MehrereSpielpläne x in spielPlan)
                {
                    // The cast works because ItemsSource was set to the round's List<Spiel> a few
                    // lines above.
                    foreach (Spiel s in (x.Spielplan.ItemsSource as List<Spiel>))
                    {
                        alleSpiele.Add(new GroupingHelp { name = x.Header, games = s});
                    }
                }
               
                // Produces one group per round header, so a single-round tournament gives one
                // group and a two-round tournament gives two.
                var categorizedItems = alleSpiele.GroupBy(c => c.name, c => c.games);                

                CollectionView collection = new CollectionView { ItemsSource = categorizedItems };                
                collection.IsGrouped = true;


                List<MehrereSpielpläne> help = new List<MehrereSpielpläne>();
                help.Add(new MehrereSpielpläne(new CollectionView { ItemsSource = Spiele }, AppResources.Spielplan));
                help.Add(new MehrereSpielpläne(collection, AppResources.AlleSpiele));
                spielPlan.Where(x => true).ToList().ForEach(x => help.Add(x));
                return help;
            }
        }
        /// <summary>
        /// The setter writes into the existing array: slot 0 is forced to 0, the first 0 is dropped
        /// from the input, and the next three remaining values fill slots 1 to 3. Example:
        /// {2,0,1,3} gives {0,2,1,3}; {1,2,3,4} has no 0 and gives {0,1,2,3}. Fewer than three
        /// values left after the removal makes the indexing throw.
        /// </summary>
        public int[] Wertung
        {
            get
            {
                return pWertung;
            }
            set
            {
                List<int> puffer = value.ToList();
                puffer.Remove(0);
                pWertung[0] = 0;
                pWertung[1] = puffer[0];
                pWertung[2] = puffer[1];
                pWertung[3] = puffer[2];
            }
        }
        [JsonIgnore]
        public List<string> WertungText
        {
            get
            {
                List<string> r = new List<string>();
                foreach (int x in Wertung)
                {
                    switch (x)
                    {
                        case WertungsOption.Punkte:
                            r.Add(AppResources.Punkte);
                            break;
                        case WertungsOption.Torverhältnis:
                            r.Add(AppResources.PunktTorverhältnis);
                            break;
                        case WertungsOption.ErzielteTore:
                            r.Add(AppResources.ErzieltePunkteTore);
                            break;
                        case WertungsOption.DirekterVergleich:
                            r.Add(AppResources.DirekterVergleich);
                            break;

                        default:
                            break;
                    }
                }
                return r;
            }
        }


        [JsonIgnore]
        public string GespielteSpiele
        {
            get
            {
                // Counts games whose Bearbeitbar flag is false, which is treated as played here,
                // and appends that count to the localized label.
                return AppResources.GespielteSpiele + Spiele.Where(x => x.Bearbeitbar == false).Count();
            }
        }
        public object AltesTunier;
        public AlleGegenAlleTunier() : base()
        {
            TunierTyp = AppResources.TurniernameAlleGegenAlle;
        }

        public List<Spiel> GespeicherteSpiele = new List<Spiel>();
       

        /// <summary>
        /// A new tournament starts with three empty teams.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<Team> Teams { get; set; } = new System.Collections.ObjectModel.ObservableCollection<Team>() { new Team(), new Team(), new Team() };
        
        public List<Spiel> Hinrunde = new List<Spiel>();
        public bool HinundRück;

        public List<Spiel> Rückrunde = new List<Spiel>();

        /// <summary>
        /// Default ranking order: points, then goal ratio, then goals scored, then head-to-head.
        /// </summary>
        private int[] pWertung = new int[] { WertungsOption.Punkte, WertungsOption.Torverhältnis, WertungsOption.ErzielteTore, WertungsOption.DirekterVergleich };
        public double PunkteSieg = 3;
        public double PunkteUnentschieden = 1;
        /// <summary>
        /// Left at 0 unless set, so a loss adds nothing by default.
        /// </summary>
        public double PunkteNiederlage;
        /// <summary>
        /// Adds a team, regenerates the whole schedule and then restores scores from the previous
        /// games by matching team names. Only the first matching old game is used. A restored game
        /// that had been played is marked finished again.
        /// </summary>
        public override void SpielerHinzu(string Name)
        {
            Teams.Add(new Team() { Teamname = Name});
            
            // The snapshot keeps references to the old Spiel objects before the rounds are cleared
            // and rebuilt.
            List<Spiel> backupSpiele = Spiele.Where(x => true).ToList();
            Hinrunde.Clear();
            Rückrunde.Clear();
            CreateGames();
            
            foreach(Spiel t in Spiele)
            {
                if(HinundRück)
                {
                    List<Spiel> help = backupSpiele.Where(x => x.NameHeim == t.NameHeim && x.NameGast == t.NameGast).ToList();
                    if(help.Count != 0)
                    {
                        t.PktHeim = help[0].PktHeim;
                        t.PktGast = help[0].PktGast;                            
                        if(help[0].Ausgang != SpielAusgang.NichtGespielt)
                        {
                            t.SpielBeendet();
                        }
                    }
                }
                else
                {                    
                    List<Spiel> help = backupSpiele.Where(x => x.NameHeim == t.NameHeim && x.NameGast == t.NameGast).ToList();
                    if (help.Count != 0)
                    {
                        t.PktHeim = help[0].PktHeim;
                        t.PktGast = help[0].PktGast;                        
                        if (help[0].Ausgang != SpielAusgang.NichtGespielt)
                        {
                            t.SpielBeendet();
                        }
                    }
                    else
                    {
                        // With a single round, a pairing may come back with home and away swapped,
                        // so the reversed match is tried and its scores swapped too. Example: old
                        // A 2–1 B, new game B vs A gives PktHeim 1, PktGast 2.
                        help = backupSpiele.Where(x => x.NameHeim == t.NameGast && x.NameGast == t.NameHeim).ToList();
                        if (help.Count != 0)
                        {
                            t.PktHeim = help[0].PktGast;
                            t.PktGast = help[0].PktHeim;                            
                            if (help[0].Ausgang != SpielAusgang.NichtGespielt)
                            {
                                t.SpielBeendet();
                            }
                        }                        
                    }
                }
                
            }
        }
        /// <summary>
        /// Appends one mirrored game for every first-round game, numbered from 1 in first-round
        /// order. It adds to Rückrunde without clearing it first.
        /// </summary>
        public void RückrundeHinzu()
        {
            HinundRück = true;
            int x = 1;
            foreach(Spiel s in Hinrunde)
            {
                Spiel g = new Spiel();
                g.TeamHeim = s.TeamGast;
                g.TeamGast = s.TeamHeim;
                g.Gruppe = AppResources.Rückspiel + " " + x.ToString();
                g.Bezeichnung = "{Rückspiel} " + x.ToString();
                Rückrunde.Add(g);
                x++;
            }
        }
        public void CreateGames()
        {
            // Replaces the first round with a freshly generated list, so games from before lose
            // their scores unless the caller restores them, as SpielerHinzu does.
            Hinrunde = TunierHelper.GruppenSpielplan(Teams.ToList());
            // IndexOf + 1 gives 1-based numbers: the third game becomes "{Hinspiel} 3".
            Hinrunde.ForEach(x => x.Bezeichnung = "{Hinspiel} " + (Hinrunde.IndexOf(x) + 1).ToString());
            Rückrunde.Clear();
            if (HinundRück)
            {
                int games = 1;
                foreach (Spiel x in Hinrunde)
                {
                    var spiel = new Spiel();
                    spiel.TeamGast = x.TeamHeim;
                    spiel.TeamHeim = x.TeamGast;
                    spiel.Bezeichnung = "{Rückspiel} " + games.ToString();
                    Rückrunde.Add(spiel);
                    games++;
                }
            }
            
            // Runs after both rounds exist, so every game's group label is set from its
            // Bezeichnung.
            Spiele.ForEach(x => x.Gruppe = x.Bezeichnung);
        }
        /// <summary>
        /// Recomputes goals, points and games played from scratch, then ranks the teams. The reset
        /// is needed because the loop below only adds to the totals.
        /// </summary>
        public void TeamsPlatzieren()
        {
            foreach(Team t in Teams)
            {
                t.BekommeneTore = 0;
                t.ErzielteTore = 0;
                t.Punkte = 0;
                t.Platzierung = 1;
                t.GespielteSpiele = 0;
            }
            foreach(Spiel x in Spiele.Where(x =>x.Ausgang != SpielAusgang.NichtGespielt))
            {
                x.TeamGast.ErzielteTore += x.PktGast;
                x.TeamGast.BekommeneTore += x.PktHeim;
                x.TeamHeim.ErzielteTore += x.PktHeim;
                x.TeamHeim.BekommeneTore += x.PktGast;
                x.TeamHeim.GespielteSpiele++;
                x.TeamGast.GespielteSpiele++;
                switch(x.Ausgang)
                {
                    case SpielAusgang.SiegHeim:
                        // Example with the defaults: a home win gives the home team 3 and the away
                        // team 0.
                        x.TeamHeim.Punkte += PunkteSieg;
                        x.TeamGast.Punkte += PunkteNiederlage;
                        break;
                    case SpielAusgang.Unentschieden:
                        x.TeamHeim.Punkte += PunkteUnentschieden;
                        x.TeamGast.Punkte += PunkteUnentschieden;
                        break;
                    case SpielAusgang.SiegGast:
                        x.TeamGast.Punkte += PunkteSieg;
                        x.TeamHeim.Punkte += PunkteNiederlage;
                        break;
                }
            }
            
            // The criteria run in the order stored in Wertung. The helpers get list copies that
            // hold the same Team objects, so their changes to those teams remain.
            foreach(int l in Wertung)
            {
                switch(l)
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
                    default:
                        break;
                }
            }
            // Replaces the collection with a new one sorted by Platzierung instead of reordering
            // the old one in place.
            Teams = new System.Collections.ObjectModel.ObservableCollection<Team>(Teams.ToList().OrderBy(x => x.Platzierung));            
        }
        
       

        [JsonIgnore]
        public string OffeneSpiele
        {
            get
            {
                return AppResources.OffeneSpiele + Spiele.Where(x => x.Bearbeitbar == true).Count();
            }
        }
        [JsonIgnore]
        public bool AlleSpieleGespielt
        {
            get
            {
                // Also true when there are no games at all.
                if(Spiele.Where(x => x.Bearbeitbar == true).Count() == 0)
                {
                    return true;
                }
                return false;
            }
        }

        [JsonIgnore]
        public int SpieleInsgesamt
        {
            get
            {
                int i = 0;
                // Adds 1 to n−1, giving n(n−1)/2 pairings: 4 teams give 1+2+3 = 6, or 12 with a
                // return round. With 0 or 1 team the result is 0.
                for(int x = 1; x < Teams.Count; x++)
                {
                    i += x;
                }
                if(HinundRück)
                {
                    i *= 2;
                }
                return i;
            }            
        }
    }
}
