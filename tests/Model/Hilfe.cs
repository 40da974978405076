using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CompetitionmanagerMobile;

namespace CompetitionmanagerMobile.Tests.Model
{
    /// <summary>
    /// Kleine Bausteine, um Turniere über die Aufrufe des Modells aufzubauen und zu spielen.
    /// </summary>
    internal static class Hilfe
    {
        public static ObservableCollection<Team> Teams(params string[] namen)
        {
            return new ObservableCollection<Team>(namen.Select(x => new Team() { Teamname = x }));
        }

        public static ObservableCollection<Team> Teams(int anzahl, string vorsilbe = "T")
        {
            return Teams(Enumerable.Range(1, anzahl).Select(x => vorsilbe + x).ToArray());
        }

        /// <summary>
        /// Trägt das Ergebnis ein (die Paarung in beliebiger Richtung) und beendet das Spiel.
        /// </summary>
        public static Spiel Ergebnis(IEnumerable<Spiel> spiele, string heim, int pktHeim, string gast, int pktGast)
        {
            Spiel s = spiele.Single(x => (x.NameHeim == heim && x.NameGast == gast) || (x.NameHeim == gast && x.NameGast == heim));
            s.PktHeim = s.NameHeim == heim ? pktHeim : pktGast;
            s.PktGast = s.NameHeim == heim ? pktGast : pktHeim;
            s.SpielBeendet();
            return s;
        }

        public static void Beenden(Spiel s, int pktHeim, int pktGast)
        {
            s.PktHeim = pktHeim;
            s.PktGast = pktGast;
            s.SpielBeendet();
        }

        public static string Tabelle(IEnumerable<Team> teams)
        {
            return string.Join(" ", teams.OrderBy(x => x.Platzierung).ThenBy(x => x.Teamname).Select(x => x.Platzierung + x.Teamname));
        }
    }
}
