/*
 * Holds a team's name and the totals the tournaments compute from games: points, goals, games
 * played, place and reached round. It also holds one wildcard place for each of three kinds, with
 * flags choosing which kind applies. Every setter goes through Setzen, which raises events only on
 * a real change and also notifies the derived text properties that bound views show. The text
 * properties are computed and not stored in JSON. Writing WildcardSt stores the value in whichever
 * kind applies and raises WildcardEvent with a sender that tells which kind it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CompetitionmanagerMobile.Resources;
using Newtonsoft.Json;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Ein Team mit den Summen, die die Turniere aus den Spielen bilden, und den Texten der Tabelle.
    /// </summary>
    public class Team : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Ein Wildcardplatz wurde gewählt; sender: true (Wildcard), false (WildcardDazu), null (WildcardZwischengruppe).
        /// </summary>
        public event EventHandler WildcardEvent;

        /// <summary>
        /// Starts as "" so the name shows empty before it is set.
        /// </summary>
        private string pTeamname = "";
        private double pPunkte;
        private int pErzielteTore;
        private int pBekommeneTore;
        private int pGespielteSpiele;
        private int pPlatzierung;
        private int pRunde;
        private int pWildcard;
        private int pWildcardDazu;
        private int pWildcardZwischengruppe;
        private bool pIsWildcardDazu;
        private bool pIsWildcardZwischengruppe;

        public string Teamname
        {
            get { return pTeamname; }
            set { Setzen(ref pTeamname, value, nameof(Teamname)); }
        }
        public double Punkte
        {
            get { return pPunkte; }
            // PunkteSt is derived from Punkte, so it is notified along with it; the other setters
            // follow the same pattern.
            set { Setzen(ref pPunkte, value, nameof(Punkte), nameof(PunkteSt)); }
        }
        public int ErzielteTore
        {
            get { return pErzielteTore; }
            // Both goal setters notify Torverhältnis, which combines them.
            set { Setzen(ref pErzielteTore, value, nameof(ErzielteTore), nameof(Torverhältnis)); }
        }
        public int BekommeneTore
        {
            get { return pBekommeneTore; }
            set { Setzen(ref pBekommeneTore, value, nameof(BekommeneTore), nameof(Torverhältnis)); }
        }
        public int GespielteSpiele
        {
            get { return pGespielteSpiele; }
            set { Setzen(ref pGespielteSpiele, value, nameof(GespielteSpiele), nameof(GespielteSpieleSt)); }
        }
        public int Platzierung
        {
            get { return pPlatzierung; }
            set { Setzen(ref pPlatzierung, value, nameof(Platzierung), nameof(PlatzierungSt)); }
        }
        /// <summary>
        /// Erreichte Runde: -1 Sieger, 0 Finale, 1 Halbfinale, 2 Viertelfinale, 3 Achtelfinale, 4 Sechzehntelfinale,
        /// 5 Zwischenrunde, 6 Vorrunde; Platz in der Entscheidungsgruppe - 1000.
        /// </summary>
        public int Runde
        {
            get { return pRunde; }
            // KORunde is the text form of Runde.
            set { Setzen(ref pRunde, value, nameof(Runde), nameof(KORunde)); }
        }
        public int Wildcard
        {
            get { return pWildcard; }
            // All five wildcard setters notify WildcardSt, because its value depends on the three
            // places and both flags.
            set { Setzen(ref pWildcard, value, nameof(Wildcard), nameof(WildcardSt)); }
        }
        public int WildcardDazu
        {
            get { return pWildcardDazu; }
            set { Setzen(ref pWildcardDazu, value, nameof(WildcardDazu), nameof(WildcardSt)); }
        }
        public int WildcardZwischengruppe
        {
            get { return pWildcardZwischengruppe; }
            set { Setzen(ref pWildcardZwischengruppe, value, nameof(WildcardZwischengruppe), nameof(WildcardSt)); }
        }
        public bool IsWildcardDazu
        {
            get { return pIsWildcardDazu; }
            set { Setzen(ref pIsWildcardDazu, value, nameof(IsWildcardDazu), nameof(WildcardSt)); }
        }
        public bool IsWildcardZwischengruppe
        {
            get { return pIsWildcardZwischengruppe; }
            set { Setzen(ref pIsWildcardZwischengruppe, value, nameof(IsWildcardZwischengruppe), nameof(WildcardSt)); }
        }

        [JsonIgnore]
        public string PlatzierungSt
        {
            get { return Platzierung.ToString(); }
        }
        [JsonIgnore]
        public string GespielteSpieleSt
        {
            get { return GespielteSpiele.ToString(); }
        }
        [JsonIgnore]
        public string PunkteSt
        {
            get { return Punkte.ToString(); }
        }
        [JsonIgnore]
        public string Torverhältnis
        {
            // Example: 12 goals scored and 7 conceded give "12:7".
            get { return ErzielteTore + ":" + BekommeneTore; }
        }
        [JsonIgnore]
        public string KORunde
        {
            get
            {
                // Any value not listed, such as a decision-group place stored as place - 1000 or
                // an unexpected 7, falls to the decision-group text.
                switch (Runde)
                {
                    case -1:
                        return AppResources.Gewinnerin;
                    case 0:
                        return AppResources.Finale;
                    case 1:
                        return AppResources.R2Finale;
                    case 2:
                        return AppResources.R4Finale;
                    case 3:
                        return AppResources.R8Finale;
                    case 4:
                        return AppResources.R16Finale;
                    case 5:
                        return AppResources.Hauptgruppe;
                    case 6:
                        return AppResources.Vorrunde;
                    default:
                        return AppResources.Entscheidungsgruppe;
                }
            }
        }
        /// <summary>
        /// Der gewählte Wildcardplatz der Art, die gerade gilt (für die Auswahl in der Tabelle).
        /// </summary>
        [JsonIgnore]
        public string WildcardSt
        {
            get
            {
                // IsWildcardDazu is checked before IsWildcardZwischengruppe in both get and set,
                // so if both flags are true the Dazu place applies.
                if (IsWildcardDazu)
                {
                    return WildcardDazu.ToString();
                }
                if (IsWildcardZwischengruppe)
                {
                    return WildcardZwischengruppe.ToString();
                }
                return Wildcard.ToString();
            }
            set
            {
                if (IsWildcardDazu)
                {
                    // Convert.ToInt32 turns null into 0 and throws on non-numeric text.
                    WildcardDazu = Convert.ToInt32(value);
                    // WildcardEvent fires on every write, even when Setzen found the value
                    // unchanged and raised nothing.
                    WildcardEvent?.Invoke(false, EventArgs.Empty);
                }
                else if (IsWildcardZwischengruppe)
                {
                    WildcardZwischengruppe = Convert.ToInt32(value);
                    WildcardEvent?.Invoke(null, EventArgs.Empty);
                }
                else
                {
                    Wildcard = Convert.ToInt32(value);
                    WildcardEvent?.Invoke(true, EventArgs.Empty);
                }
            }
        }

        private void Setzen<T>(ref T feld, T wert, params string[] namen)
        {
            // An equal value returns early, so neither the property nor its derived texts are
            // notified.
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
