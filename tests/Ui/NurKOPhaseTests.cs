/*
 * UI tests for the knockout-tournament page, driven through Phone as a user would. Each test saves
 * tournaments with StoreHelper before Phone.Start, opens the one named Cup from the start list
 * with Öffnen, then acts on the page. Results are checked both on screen, through Phone's finders,
 * and in storage, through Gespeichert, so a change that reaches only the view or only the file
 * fails. Each test owns its Phone in a using block, so every test starts from an empty data
 * folder.
 */
using System;
using System.Linq;
using CompetitionmanagerMobile.Resources;
using CompetitionmanagerMobile.Tests.Model;
using Plugin.StoreReview;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    public class NurKOPhaseTests
    {
        /// <summary>Saves KO tournaments (the first named "Cup") and opens "Cup" from the list, as the user does.</summary>
        private static void Öffnen(Phone phone, string[] teams, params string[] andere)
        {
            // Cup gets its teams from Hilfe.Teams. It is saved before phone.Start so the start
            // list already shows it.
            StoreHelper.TunierSpeichern(new KOTunier { Name = "Cup", Teams = Hilfe.Teams(teams) });
            // Extra tournaments get only a name; the rename test uses one of them to cause a name
            // clash.
            andere.ToList().ForEach(x => StoreHelper.TunierSpeichern(new KOTunier { Name = x }));
            phone.Start();
            ListView liste = phone.Find<ListView>();
            // Single by name fails the test if the list holds no Cup or more than one.
            phone.Tap(liste, liste.ItemsSource.Cast<Tunier>().Single(x => x.Name == "Cup"));
            Assert.IsType<NurKOPhasePage>(phone.Top);
        }

        /// <summary>
        /// Reads back from storage, not from the page. Single throws once Cup is renamed, which is
        /// why the rename test reads the store directly.
        /// </summary>
        private static KOTunier Gespeichert() => StoreHelper.AlleTuniereAuslesen().Cast<KOTunier>().Single(x => x.Name == "Cup");

        /// <summary>
        /// Team names in stored order; the asserts compare order as well as content.
        /// </summary>
        private static string[] Namen(KOTunier t) => t.Teams.Select(x => x.Teamname).ToArray();

        [Fact]
        public void TeamsAreAddedRenamedAndDeletedWithDistinctNamesAndSaved()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, new[] { "A", "B" });
                // The first IconButton on the page acts here as the add-team button.
                phone.Tap(phone.Find<IconButton>());
                phone.Answer("Hinzufügen", "C");
                Assert.Equal(new[] { "A", "B", "C" }, Namen(Gespeichert()));
                // The games count follows the team count: 2 for three teams here, and 1 for two
                // teams after the delete below, one fewer than the teams.
                Assert.Contains(AppResources.SpieleCount + "2", phone.Texte());

                phone.Tap(phone.Find<IconButton>());
                phone.Answer("Hinzufügen", "A");
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");
                // The duplicate A was refused, so storage still holds three teams.
                Assert.Equal(3, Gespeichert().Teams.Count);

                // A name another team has goes back to the old one.
                phone.Type(phone.Find<Entry>(x => x.Text == "B"), "A");
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal(new[] { "A", "B", "C" }, Namen(Gespeichert()));
                // An unused name is saved in place, so the order A, D, C is kept.
                phone.Type(phone.Find<Entry>(x => x.Text == "B"), "D");
                Assert.Equal(new[] { "A", "D", "C" }, Namen(Gespeichert()));

                // Swiping A deletes it; storage and the shown entries must both drop it and keep
                // the same order.
                phone.Swipe(phone.Find<SwipeItemView>(x => (x.BindingContext as Team).Teamname == "A"));
                Assert.Equal(new[] { "D", "C" }, Namen(Gespeichert()));
                Assert.Equal(new[] { "D", "C" }, phone.FindAll<Entry>().Select(x => x.Text));
                Assert.Contains(AppResources.SpieleCount + "1", phone.Texte());
            }
        }

        [Fact]
        public void RandomDrawShufflesTheSavedOrder()
        {
            using (var phone = new Phone())
            {
                string[] teams = { "A", "B", "C", "D", "E", "F" };
                Öffnen(phone, teams);
                // Taps at most three times and stops once the stored order differs. A shuffle of
                // six teams can give back the original order (1 in 720), so a single tap could
                // fail by chance.
                for (int i = 0; i < 3 && Namen(Gespeichert()).SequenceEqual(teams); i++)
                {
                    phone.Tap(phone.Toolbar("IconRandom"));
                }
                string[] gemischt = Namen(Gespeichert());
                Assert.NotEqual(teams, gemischt);
                // Same teams, only reordered. Since the input is already sorted, sorting the
                // shuffle must give it back.
                Assert.Equal(teams, gemischt.OrderBy(x => x));
                Assert.Equal(gemischt, phone.FindAll<Entry>().Select(x => x.Text));
                Assert.IsType<NurKOPhasePage>(phone.Top);
            }
        }

        [Fact]
        public void RenameKeepsTheNameUniqueAndMovesTheFile()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, new[] { "A", "B" }, "Liga");
                phone.Tap(phone.Toolbar("IconRename"));
                Assert.Equal(AppResources.tbRenameInfo_Text, phone.Dialog.Message);
                // Renaming to the existing Liga is refused with AlertNoName, and both names stay.
                phone.Answer(AppResources.CDRename_PrimaryButtonText, "Liga");
                Assert.Equal(AppResources.AlertNoName, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal(new[] { "Cup", "Liga" }, StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Select(x => x.Name));

                phone.Tap(phone.Toolbar("IconRename"));
                // The spaces and the slash are dropped, giving Pokal. Cup then disappears from the
                // list, so the tournament is moved, not copied.
                phone.Answer(AppResources.CDRename_PrimaryButtonText, " Pokal/ ");
                Assert.Equal(new[] { "Liga", "Pokal" }, StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Select(x => x.Name));
                // Gespeichert would look for Cup, so Last() picks Pokal by the order just checked;
                // its teams survive the rename.
                Assert.Equal(new[] { "A", "B" }, Namen(StoreHelper.AlleTuniereAuslesen().Cast<KOTunier>().Last()));
            }
        }

        [Fact]
        public void HomeAfterItsConfirmGoesBackToTheList()
        {
            using (var phone = new Phone())
            {
                Öffnen(phone, new[] { "A", "B" });
                phone.Tap(phone.Toolbar("IconHome"));
                // Cancel on the home confirm keeps the page; only OK returns to MainPage.
                phone.Answer(AppResources.Cancel);
                Assert.IsType<NurKOPhasePage>(phone.Top);
                phone.Tap(phone.Toolbar("IconHome"));
                phone.Answer(AppResources.OKText);
                Assert.IsType<MainPage>(phone.Top);
            }
        }

        [Fact]
        public void StartNeedsTwoDistinctTeamsThenMakesTheBracketAndSaves()
        {
            using (var phone = new Phone())
            {
                // Read before opening: opening this page requests one store review, checked right
                // after.
                int anfragen = StoreReviewImplementation.Requests;
                Öffnen(phone, new[] { "A", "A" });
                Assert.Equal(anfragen + 1, StoreReviewImplementation.Requests);
                // Kept in a variable and tapped again later, since the page stays the same
                // throughout.
                Button weiter = phone.Find<Button>(x => x.Text == AppResources.Turnierplanerstellen_Content);
                phone.Tap(weiter);
                // With A and A, the duplicate-name check fires first.
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");
                // After one team is deleted, the minimum of two teams is reported, and the
                // tournament is not marked finished.
                phone.Swipe(phone.FindAll<SwipeItemView>().First());
                phone.Tap(weiter);
                Assert.Equal(AppResources.AlertMindestensZweiTeams, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.False(Gespeichert().ModusFinished);

                phone.Tap(phone.Find<IconButton>());
                phone.Answer("Hinzufügen", "B");
                phone.Tap(weiter);
                // With two distinct teams, starting opens the plan page, which lists at least one
                // Spiel.
                Assert.IsType<MehrereGruppenTurnierplan>(phone.Top);
                Assert.Contains(phone.FindAll<ListView>(), x => x.ShownItems.Any(i => i.Item is Spiel));
                KOTunier t = Gespeichert();
                Assert.True(t.ModusFinished);
                // Two teams make a single final: the first team plays at home and the second as
                // guest.
                Assert.Equal("A", t.Finale.Single().TeamHeim.Teamname);
                Assert.Equal("B", t.Finale.Single().TeamGast.Teamname);
            }
        }
    }
}
