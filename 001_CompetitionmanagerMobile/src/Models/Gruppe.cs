/*
 * Holds a group's teams and games and raises change notifications for its ID, name and selection
 * state. Gruppenname is computed from GruppenID and zwischengruppe and is not written to JSON, so
 * it is rebuilt after loading. Changing GruppenID notifies Gruppenname as well, so bound labels
 * refresh.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Eine Gruppe mit ihren Teams und Spielen.
    /// </summary>
    public class Gruppe : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int pGruppenID;
        private bool pSelected;

        public ObservableCollection<Team> Teams { get; set; } = new ObservableCollection<Team>();
        public List<Spiel> Spiele { get; set; } = new List<Spiel>();
        /// <summary>
        /// Die Platzierung kommt aus den gewählten Wildcards der Teams.
        /// </summary>
        public bool Wildcard { get; set; }
        public bool zwischengruppe { get; set; }

        public int GruppenID
        {
            get { return pGruppenID; }
            set
            {
                // No event is raised when the value is unchanged.
                if (pGruppenID == value)
                {
                    return;
                }
                pGruppenID = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GruppenID)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Gruppenname)));
            }
        }

        /// <summary>
        /// Name als {Key}-Text: die Entscheidungsgruppe (GruppenID -50), sonst Gruppe bzw. Hauptgruppe mit Buchstabe (1 = A).
        /// </summary>
        [JsonIgnore]
        public string Gruppenname
        {
            get
            {
                if (GruppenID == -50)
                {
                    return "{Entscheidungsgruppe}";
                }
                // Example: GruppenID 1 gives "A" and 3 gives "C", so a main group with ID 2 is
                // named "{Hauptgruppe} B".
                string buchstabe = ((char)('A' + GruppenID - 1)).ToString();
                if (zwischengruppe)
                {
                    return "{Hauptgruppe} " + buchstabe;
                }
                return "{Group} " + buchstabe;
            }
        }

        /// <summary>
        /// Selection is not saved, so every loaded group starts unselected.
        /// </summary>
        [JsonIgnore]
        public bool Selected
        {
            get { return pSelected; }
            set
            {
                if (pSelected == value)
                {
                    return;
                }
                pSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }
    }
}
