using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Merkt sich den Namen, den ein Team vor dem Tippen hatte; hat beim Verlassen ein anderes Team den neuen Namen, kommt der alte zurück.
    /// </summary>
    public class Namensprüfung
    {
        private string alterName;

        public void Geändert(object sender, TextChangedEventArgs e)
        {
            if ((sender as Entry).IsFocused && alterName == null)
            {
                alterName = e.OldTextValue;
            }
        }

        /// <summary>
        /// True, wenn der Name doppelt war und zurückgesetzt wurde.
        /// </summary>
        public bool Verlassen(object sender, IEnumerable<Team> teams)
        {
            Team team = (sender as Entry).BindingContext as Team;
            string name = alterName;
            alterName = null;
            bool doppelt = name != null && teams.Count(x => x.Teamname == team.Teamname) > 1;
            if (doppelt)
            {
                team.Teamname = name;
            }
            return doppelt;
        }
    }
}
