using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Gemeinsame Basis aller Turnierarten.
    /// </summary>
    public abstract class Tunier
    {
        public string Name { get; set; }
        /// <summary>
        /// Von der Turnierart im Konstruktor gesetzt (in der Sprache beim Laden), daher nicht gespeichert.
        /// </summary>
        [JsonIgnore]
        public string TunierTyp { get; set; }
        public bool ModusFinished { get; set; }

        public virtual ObservableCollection<Team> Teams { get; set; }
        public virtual List<Spiel> Spiele { get; set; } = new List<Spiel>();

        public virtual void SpielerHinzu(string Name)
        {
            ObservableCollection<Team> teams = Teams;
            teams.Add(new Team() { Teamname = Name });
            Teams = teams;
        }

        /// <summary>
        /// Die Teams nach ihrer Platzierung.
        /// </summary>
        public List<Team> Platzieren()
        {
            return Teams.OrderBy(x => x.Platzierung).ToList();
        }
    }
}
