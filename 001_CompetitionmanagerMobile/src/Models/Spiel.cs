/*
 * Holds a game's teams, scores and outcome, plus links naming where an undecided side's team comes
 * from: a preceding game, a place in a group, or the n-best team on a place. NameHeim and NameGast
 * turn whichever source is set into display text. SpielBeendet locks a result decided from the
 * scores, and SpielUnbeendet reopens it. Setzen raises change events only on a real change, and
 * setting a team also notifies the matching name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Ein Spiel zweier Teams, oder der Platz eines Spiels, dessen Teams noch aus früheren Spielen oder Gruppen kommen.
    /// </summary>
    public class Spiel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private Team pTeamHeim;
        private Team pTeamGast;
        private int pPktHeim;
        private int pPktGast;
        /// <summary>
        /// A new game starts unplayed and editable.
        /// </summary>
        private int pAusgang = SpielAusgang.NichtGespielt;
        private bool pBearbeitbar = true;

        public Team TeamHeim
        {
            get { return pTeamHeim; }
            // NameHeim depends on the team, so it is notified too; the same holds for NameGast
            // below.
            set { Setzen(ref pTeamHeim, value, nameof(TeamHeim), nameof(NameHeim)); }
        }
        public Team TeamGast
        {
            get { return pTeamGast; }
            set { Setzen(ref pTeamGast, value, nameof(TeamGast), nameof(NameGast)); }
        }
        public int PktHeim
        {
            get { return pPktHeim; }
            set { Setzen(ref pPktHeim, value, nameof(PktHeim)); }
        }
        public int PktGast
        {
            get { return pPktGast; }
            set { Setzen(ref pPktGast, value, nameof(PktGast)); }
        }
        public int Ausgang
        {
            get { return pAusgang; }
            set { Setzen(ref pAusgang, value, nameof(Ausgang)); }
        }
        public bool Bearbeitbar
        {
            get { return pBearbeitbar; }
            set { Setzen(ref pBearbeitbar, value, nameof(Bearbeitbar)); }
        }

        /// <summary>
        /// Defaults to "" because Name calls Replace on a preceding game's Bezeichnung.
        /// </summary>
        public string Bezeichnung { get; set; } = "";
        public string Gruppe { get; set; }
        public int Runde { get; set; }

        /// <summary>
        /// Die Gewinnerin dieses Spiels kommt auf den Heim- bzw. Gastplatz.
        /// </summary>
        public Spiel SpielVoraus1 { get; set; }
        public Spiel SpielVoraus2 { get; set; }
        /// <summary>
        /// Das Team auf Platz PlatzGruppeVoraus dieser Gruppe kommt auf den Heim- bzw. Gastplatz.
        /// </summary>
        public Gruppe Gruppevoraus1 { get; set; }
        public Gruppe Gruppevoraus2 { get; set; }
        public int PlatzGruppeVoraus1 { get; set; }
        public int PlatzGruppeVoraus2 { get; set; }
        /// <summary>
        /// { n, Platz }: das n-beste Team unter denen auf diesem Platz ihrer Gruppe.
        /// </summary>
        public int[] PlatzVoraus1 { get; set; }
        public int[] PlatzVoraus2 { get; set; }

        /// <summary>
        /// Not saved, so it is false after loading.
        /// </summary>
        [JsonIgnore]
        public bool ADBanner { get; set; }
        [JsonIgnore]
        public bool ADBannerGroup { get; set; }

        [JsonIgnore]
        public string NameHeim
        {
            get { return Name(TeamHeim, SpielVoraus1, Gruppevoraus1, PlatzGruppeVoraus1, PlatzVoraus1); }
        }
        [JsonIgnore]
        public string NameGast
        {
            get { return Name(TeamGast, SpielVoraus2, Gruppevoraus2, PlatzGruppeVoraus2, PlatzVoraus2); }
        }

        public void SpielBeendet()
        {
            // Example: 2:1 gives SiegHeim, 1:1 or 0:0 gives Unentschieden, and 0:3 gives SiegGast.
            if (PktHeim > PktGast)
            {
                Ausgang = SpielAusgang.SiegHeim;
            }
            else if (PktHeim == PktGast)
            {
                Ausgang = SpielAusgang.Unentschieden;
            }
            else
            {
                Ausgang = SpielAusgang.SiegGast;
            }
            // Sets the lock, which SpielUnbeendet clears again.
            Bearbeitbar = false;
        }

        public void SpielUnbeendet()
        {
            Ausgang = SpielAusgang.NichtGespielt;
            Bearbeitbar = true;
        }

        private static string Name(Team team, Spiel spielVoraus, Gruppe gruppeVoraus, int platzGruppeVoraus, int[] platzVoraus)
        {
            // The first source that is set wins, in this order: team, preceding game, group, then
            // best-of-place.
            if (team != null)
            {
                return team.Teamname;
            }
            if (spielVoraus != null)
            {
                // ReloadGames sucht die Gewinnerin mit NameHeim.Contains(Bezeichnung), und "{R16Finale} 1" steckt in "{R16Finale} 10":
                // bis das Spiel beendet ist, steht das Leerzeichen seiner Bezeichnung als geschütztes Leerzeichen (U+00A0) da.
                if (spielVoraus.Ausgang != SpielAusgang.NichtGespielt)
                {
                    return "{Gewinnerin} " + spielVoraus.Bezeichnung;
                }
                return "{Gewinnerin} " + spielVoraus.Bezeichnung.Replace(' ', '\u00A0');
            }
            if (gruppeVoraus != null)
            {
                // Example: place 1 of group 1 shows "1. {Group} A".
                return platzGruppeVoraus + ". " + gruppeVoraus.Gruppenname;
            }
            if (platzVoraus != null)
            {
                // Example: { 2, 3 } shows "2. {Bester} 3. {Platz}".
                return platzVoraus[0] + ". {Bester} " + platzVoraus[1] + ". {Platz}";
            }
            // With no source set, the side shows empty.
            return "";
        }

        private void Setzen<T>(ref T feld, T wert, params string[] namen)
        {
            // Teams are compared with the default comparer, by reference unless Team overrides
            // Equals, so a different team object with the same name still counts as a change.
            if (EqualityComparer<T>.Default.Equals(feld, wert))
            {
                return;
            }
            feld = wert;
            foreach (string name in namen)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
