/*
 * UI tests for the point-counter page. Each test saves one PunktzählerTunier with the given names
 * and points, starts the app and opens it from the start list. It then compares the rows on
 * screen, built by Zeilen as name plus points, with the teams read back by Gespeichert. Rows are
 * listed by points, highest first, so a change of points can also move rows.
 */
using System.Collections.Generic;
using System.Linq;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    public class PunktezaehlerTests
    {
        /// <summary>Saves a point counter with these teams and points and opens it from the list, as the user does.</summary>
        private static void Öffnen(Phone phone, params (string Name, double Punkte)[] teams)
        {
            // Each tuple becomes a Team. Saving before Start makes the tournament appear in the
            // list.
            StoreHelper.TunierSpeichern(new PunktzählerTunier { Name = "Zähler", TeamsSource = teams.Select(x => new Team { Teamname = x.Name, Punkte = x.Punkte }).ToList() });
            phone.Start();
            Wählen(phone);
        }

        private static void Wählen(Phone phone)
        {
            ListView liste = phone.Find<ListView>();
            // The list must hold exactly this one tournament, which also lets Wählen reopen it
            // after a restart.
            phone.Tap(liste, liste.ItemsSource.Cast<object>().Single());
            Assert.IsType<EinfacherPunktezählerPage>(phone.Top);
        }

        private static List<Team> Gespeichert() => StoreHelper.AlleTuniereAuslesen().Cast<PunktzählerTunier>().Single().TeamsSource;

        /// <summary>
        /// Depth-first, with each element before its logical children; used to search the view of
        /// one row.
        /// </summary>
        private static IEnumerable<Element> Baum(Element e) => new[] { e }.Concat(e.LogicalChildren.SelectMany(Baum));

        /// <summary>The rows as shown: the name entry and the points label.</summary>
        private static string[] Zeilen(Phone phone)
        {
            // Runs on the UI thread. Each row must contain exactly one Entry and one Label, giving
            // strings such as B 5, or " 0" for an unnamed team.
            return phone.Run(() => phone.Find<ListView>().ShownItems.Select(x => Baum(x.Element).ToList())
                .Select(x => x.OfType<Entry>().Single().Text + " " + x.OfType<Label>().Single().Text).ToArray());
        }

        /// <summary>
        /// Returns the bound Team of the shown row with this name, which is the item the list tap
        /// needs.
        /// </summary>
        private static Team Team(Phone phone, string name) => (Team)phone.Find<ListView>().ShownItems.Single(x => ((Team)x.Item).Teamname == name).Item;

        [Fact]
        public void TeamsAreListedWithTheirPointsInRankingOrder()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, ("A", 1), ("B", 5), ("C", 3));
                // Saved as A 1, B 5, C 3, and shown with the highest points first.
                Assert.Equal(new[] { "B 5", "C 3", "A 1" }, Zeilen(phone));
            }
        }

        [Fact]
        public void TeamsAreAddedDeletedAndRenamedWithDistinctNamesAndSaved()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, ("A", 2), ("B", 1));
                // The add button is the Button without text. The new team has an empty name and 0
                // points.
                phone.Tap(phone.Find<Button>(x => x.Text == null));
                Assert.Equal(new[] { "A 2", "B 1", " 0" }, Zeilen(phone));
                Assert.Equal(3, Gespeichert().Count);

                // A duplicate name is refused, and the stored name stays empty until a distinct
                // one is typed.
                phone.Type(phone.Find<Entry>(x => x.Text == ""), "A");
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal(new[] { "A", "B", "" }, Gespeichert().Select(x => x.Teamname));
                phone.Type(phone.Find<Entry>(x => x.Text == ""), "C");
                Assert.Equal(new[] { "A", "B", "C" }, Gespeichert().Select(x => x.Teamname));

                // Two ways to delete: swiping A, and C's Delete button. Only B remains, both on
                // screen and in storage.
                phone.Swipe(phone.Find<SwipeItemView>(x => ((Team)x.BindingContext).Teamname == "A"));
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.Delete && ((Team)x.BindingContext).Teamname == "C"));
                Assert.Equal(new[] { "B 1" }, Zeilen(phone));
                Assert.Equal(new[] { "B" }, Gespeichert().Select(x => x.Teamname));
            }
        }

        [Fact]
        public void TappingATeamAddsOrSubtractsPointsAndTheRankingFollows()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, ("A", 3), ("B", 2));
                // Tapping a team first asks for plus or minus, then shows a number prompt. B goes
                // from 2 + 4 = 6 and moves above A 3; later 6 − 5 = 1 drops it below A.
                phone.Tap(phone.Find<ListView>(), Team(phone, "B"));
                phone.Answer(AppResources.Pktplus_PlaceholderText);
                Assert.Equal(AppResources.Pktplus_PlaceholderText, phone.Dialog.Placeholder);
                phone.Answer(AppResources.OKText, "4");
                Assert.Equal(new[] { "B 6", "A 3" }, Zeilen(phone));

                phone.Tap(phone.Find<ListView>(), Team(phone, "B"));
                phone.Answer(AppResources.Pktminus_PlaceholderText);
                phone.Answer(AppResources.OKText, "5");
                Assert.Equal(new[] { "A 3", "B 1" }, Zeilen(phone));
                Assert.Equal(new[] { 3d, 1d }, Gespeichert().Select(x => x.Punkte));

                // Cancelled or no number: nothing changes.
                phone.Tap(phone.Find<ListView>(), Team(phone, "A"));
                // Cancel, or a value that is not a number, closes the dialogs and changes no
                // points.
                phone.Answer(AppResources.Cancel);
                phone.Tap(phone.Find<ListView>(), Team(phone, "A"));
                phone.Answer(AppResources.Pktplus_PlaceholderText);
                phone.Answer(AppResources.OKText, "x");
                Assert.Null(phone.Dialog);
                Assert.Equal(new[] { "A 3", "B 1" }, Zeilen(phone));
            }
        }

        [Fact]
        public void BackButtonReturnsToTheListWithEverythingSaved()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, ("A", 0), ("B", 0));
                phone.Tap(phone.Find<ListView>(), Team(phone, "B"));
                phone.Answer(AppResources.Pktplus_PlaceholderText);
                phone.Answer(AppResources.OKText, "2");
                // Back returns to the list. Stop then sends sleep, and storage already holds B
                // with 2; after Start and reopening, the rows show the same points.
                phone.Back();
                Assert.IsType<MainPage>(phone.Top);
                phone.Stop();
                Assert.Equal(2d, Gespeichert().Single(x => x.Teamname == "B").Punkte);
                phone.Start();
                Wählen(phone);
                Assert.Equal(new[] { "B 2", "A 0" }, Zeilen(phone));
            }
        }
    }
}
