/*
 * Keeps a tournament that ranks teams by points alone. The teams live in a plain list that the
 * Teams property copies into a new collection each time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using CompetitionmanagerMobile.Resources;

namespace CompetitionmanagerMobile
{
    public class PunktzählerTunier : Tunier
    {
        public List<Team> TeamsSource = new List<Team>();
        public PunktzählerTunier():base()
        {
            TeamsSource.Add(new Team());
            TeamsSource.Add(new Team());
            TeamsSource.Add(new Team());
            TunierTyp = AppResources.TurniernameEinfachPunkt;
        }

        public override System.Collections.ObjectModel.ObservableCollection<Team> Teams
        {
            get
            {
                // A new collection is built on each read, so items added to it never reach
                // TeamsSource; assigning Teams is how the list is replaced.
                return new System.Collections.ObjectModel.ObservableCollection<Team>(TeamsSource);
            }
            set
            {
                TeamsSource = value.ToList();
            }
        }

        /// <summary>
        /// Resets every placement to 1, ranks by points and returns the teams sorted by placement.
        /// </summary>
        public new List<Team> Platzieren()
        {                        
            Teams.ToList().ForEach(x => x.Platzierung = 1);
            TunierHelper.PunkteVergleich(Teams.ToList());                
            return Teams.OrderBy(x => x.Platzierung).ToList();
        }
    }
}
