using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Ein Spielplan (eine Liste von Spielen) mit seiner Überschrift.
    /// </summary>
    public class MehrereSpielpläne
    {
        public CollectionView Spielplan { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// Die Gruppe jedes Spiels zeigen.
        /// </summary>
        public bool Gruppe { get; set; }
        /// <summary>
        /// Die Bezeichnung jedes Spiels zeigen.
        /// </summary>
        public bool Bezeichnung { get; set; } = true;

        /// <summary>
        /// Gruppe starts false and Bezeichnung true. Callers change them through object
        /// initialisers.
        /// </summary>
        public MehrereSpielpläne(CollectionView Spielplan, string Header)
        {
            this.Spielplan = Spielplan;
            this.Header = Header;
        }
    }

    /// <summary>
    /// Ein Spiel mit dem Namen seines Spielplans, zum Gruppieren aller Spiele.
    /// </summary>
    public class GroupingHelp
    {
        /// <summary>
        /// name is the key that Spielpläne groups by. games holds a single Spiel despite the
        /// plural.
        /// </summary>
        public string name { get; set; }
        public Spiel games { get; set; }
    }
}
