/*
 * Drives the all-against-all settings page, NurGruppenphasePage, through the Phone harness. Local
 * helpers create a tournament as a user does, read it back from storage, name teams, find swipe
 * rows and ranking arrows, and tap arrows inside a popup. Each test uses its own phone, acts on
 * the page and checks both what is shown and the stored AlleGegenAlleTunier. The popup test runs
 * each visit inside a single phone.Run call, tapping through the element tree with Drücken.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    public class NurGruppenphaseTests
    {
        /// <summary>Creates a tournament as the user does (add, name, mode "all against all") and returns its settings page.</summary>
        private static NurGruppenphasePage Neu(Phone phone, string name = "Cup", bool infos = false)
        {
            // Starts the app only when none runs, so one test can call Neu several times, as the
            // info test does three times.
            if (Application.Current == null)
            {
                phone.Start();
            }
            phone.Tap(phone.Find<Button>(x => x.Text == AppResources.AddTournament_Content));
            phone.Answer(AppResources.CDTurnierDazu_PrimaryButtonText, name);
            // Set after naming but before the mode is chosen, so the page opens without the info
            // popups.
            if (!infos)
            {
                phone.Run(() =>
                {
                    Application.Current.Properties["InfoTournamentSettings"] = "notagain";
                    Application.Current.Properties["InfoSwipeTeams"] = "notagain";
                });
            }
            // The first grid with a gesture recognizer is the mode that gets tapped. Assert.IsType
            // both checks that NurGruppenphasePage opened and returns it typed.
            phone.Tap(phone.Find<Grid>(x => x.GestureRecognizers.Count > 0));
            return Assert.IsType<NurGruppenphasePage>(phone.Top);
        }

        private static AlleGegenAlleTunier Gespeichert(Phone phone, string name = "Cup")
        {
            // Runs on the UI thread. Cast throws if any stored tournament has another type, and
            // Single needs the name to be unique.
            return phone.Run(() => StoreHelper.AlleTuniereAuslesen().Cast<AlleGegenAlleTunier>().Single(x => x.Name == name));
        }

        private static List<string> Namen(Phone phone) => Gespeichert(phone).Teams.Select(x => x.Teamname).ToList();

        /// <summary>
        /// Only shown entries count, so index i is the i-th visible team row.
        /// </summary>
        private static Entry Eintrag(Phone phone, int index) => phone.FindAll<Entry>(x => x.IsShown())[index];

        private static void Benennen(Phone phone, params string[] namen)
        {
            // Names are typed into the first rows in order; a new tournament starts with three
            // rows, so three names fill them.
            for (int i = 0; i < namen.Length; i++)
            {
                phone.Type(Eintrag(phone, i), namen[i]);
            }
        }

        private static SwipeItemView Löschen(Phone phone, string team) => phone.FindAll<SwipeItemView>().Single(x => (x.BindingContext as Team)?.Teamname == team);

        private static void Einstellungen(Phone phone)
        {
            TabView tabs = phone.Find<TabView>();
            phone.Run(() => tabs.Select(1));
        }

        private static IconButton Pfeil(Phone phone, string richtung, string kriterium)
        {
            // Last picks the final match when several arrows carry the same style and criterion.
            return phone.FindAll<IconButton>(x => x.StyleId == richtung && x.AutomationId == kriterium).Last();
        }

        /// <summary>
        /// Yields the element and then every logical descendant, depth first; ToList takes the
        /// children before recursing into them.
        /// </summary>
        private static IEnumerable<Element> Baum(Element element) => new[] { element }.Concat(element.LogicalChildren.ToList().SelectMany(Baum));

        /// <summary>Taps the up or down arrow of a ranking row (on the UI thread).</summary>
        private static void Drücken(Element wurzel, string richtung, string kriterium)
        {
            // Single demands exactly one matching arrow. SendTapped fires its recognizer directly,
            // so this works inside phone.Run.
            IconButton pfeil = Baum(wurzel).OfType<IconButton>().Single(x => x.StyleId == richtung && x.AutomationId == kriterium);
            pfeil.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(pfeil);
        }

        [Fact]
        public void TeamsAreNamedAddedAndDeletedAndEveryChangeIsSaved()
        {
            using (var phone = new Phone())
            {
                Neu(phone);
                Assert.Equal(AppResources.TTeamgroup, phone.Top.Title);
                Benennen(phone, "Alpha", "Beta", "Gamma");
                Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Namen(phone));

                // A new team adds a fourth row at index 3.
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.ButtonTeamHinzu_Content));
                phone.Type(Eintrag(phone, 3), "Delta");
                Assert.Equal(new[] { "Alpha", "Beta", "Gamma", "Delta" }, Namen(phone));

                // The swipe item of Beta's row deletes Beta (its sender is the SwipeItemView, not a button).
                phone.Swipe(Löschen(phone, "Beta"));
                Assert.Equal(new[] { "Alpha", "Gamma", "Delta" }, Namen(phone));
                Assert.Equal(new[] { "Alpha", "Gamma", "Delta" }, phone.FindAll<Entry>(x => x.IsShown()).Select(x => x.Text));
                // Deleting shows a toast, not a dialog.
                Assert.Equal(AppResources.Teamdeleted, UserDialogs.Toasts.Last());
                Assert.Null(phone.Dialog);
            }
        }

        [Fact]
        public void NoTeamIsDeletedBelowTheMinimumAndATypedNameThatIsTakenIsAlerted()
        {
            using (var phone = new Phone())
            {
                Neu(phone);
                // Typing names that differ alerts nothing; a taken one does.
                Benennen(phone, "Alpha", "Beta", "Gamma");
                Assert.Null(phone.Dialog);
                // Three teams is the least here, so deleting Beta is refused with
                // AlterMinTeamsAlleGegenAlle and all three stay.
                phone.Swipe(Löschen(phone, "Beta"));
                Assert.Equal(AppResources.AlterMinTeamsAlleGegenAlle, phone.Dialog.Message);
                phone.Answer(AppResources.OKText);
                Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Namen(phone));

                // Typing Alpha into the third row duplicates the first row and brings up
                // AlertDiffrentNames.
                phone.Type(Eintrag(phone, 2), "Alpha");
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
            }
        }

        [Fact]
        public void SettingsSetTheReturnLegAndMoveTheRankingBelowPoints()
        {
            using (var phone = new Phone())
            {
                Neu(phone);
                Einstellungen(phone);
                // The team list is hidden on the settings tab.
                Assert.False(phone.Find<ListView>().IsShown());
                Label spiele = phone.Find<Label>(x => x.Text?.StartsWith(AppResources.SpieleCount) == true);
                // Three teams give 3 games, or 6 with the return leg.
                Assert.Equal(AppResources.SpieleCount + "3", spiele.Text);

                phone.Toggle(phone.Find<CheckBox>());
                Assert.True(Gespeichert(phone).HinundRück);
                Assert.Equal(AppResources.SpieleCount + "6", spiele.Text);

                // Up on ErzieltePunkteTore, the third row, swaps it above PunktTorverhältnis,
                // giving 0, 2, 1, 3.
                phone.Tap(Pfeil(phone, "btUp", AppResources.ErzieltePunkteTore));
                Assert.Equal(new[] { 0, 2, 1, 3 }, Gespeichert(phone).Wertung);
                // Now second, it cannot pass Punkte, and DirekterVergleich is last, so it cannot
                // move down; the order stays.
                phone.Tap(Pfeil(phone, "btUp", AppResources.ErzieltePunkteTore));
                phone.Tap(Pfeil(phone, "btDown", AppResources.DirekterVergleich));
                Assert.Equal(new[] { 0, 2, 1, 3 }, Gespeichert(phone).Wertung);
                // The visible row labels follow WertungText of the saved tournament.
                Assert.Equal(Gespeichert(phone).WertungText, phone.FindAll<Label>(x => x.AutomationId == "0" && x.IsShown()).Select(x => x.Text));
            }
        }

        [Fact]
        public void PopupWertungReordersBelowPointsAndSetsHalfAPointInAGermanCulture()
        {
            using (var phone = new Phone())
            {
                Neu(phone);
                CultureInfo vorher = phone.Run(() => CultureInfo.CurrentCulture);
                // Under de-DE the decimal separator is a comma, so this checks that the half point
                // still comes through as 0.5.
                phone.Run(() => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
                try
                {
                    // PopupWertung.Show polls until it is closed, so the UI loop is never idle while it shows: each visit is one act.
                    Einstellungen(phone);
                    Button wertung = phone.Find<Button>(x => x.Text == AppResources.btEinstellungenWertung_Content);
                    List<string> zeilen = phone.Run(() =>
                    {
                        wertung.SendClicked();
                        PopupWertung popup = Assert.IsType<PopupWertung>(PopupNavigation.Instance.PopupStack.Last());
                        // The second row's up button cannot move Punkte from the first row.
                        Drücken(popup, "btUp", AppResources.PunktTorverhältnis);
                        // The third row's up arrow then moves ErzieltePunkteTore to second, as
                        // zeilen confirms.
                        Drücken(popup, "btUp", AppResources.ErzieltePunkteTore);
                        // Item 1 of the second picker is the half point, saved as
                        // PunkteUnentschieden 0.5 once confirmed.
                        Baum(popup).OfType<Picker>().ElementAt(1).Pick(1);
                        List<string> reihen = Baum(popup).OfType<Label>().Where(x => x.AutomationId == "0").Select(x => x.Text).ToList();
                        // The rows are read before the primary button saves and closes the popup.
                        Baum(popup).OfType<Button>().Single(x => x.Text == AppResources.CDWertungÄndern_PrimaryButtonText).SendClicked();
                        return reihen;
                    });
                    Assert.Equal(new[] { AppResources.Punkte, AppResources.ErzieltePunkteTore, AppResources.PunktTorverhältnis, AppResources.DirekterVergleich }, zeilen);
                    // Waits until the popup is gone before reading storage.
                    phone.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
                    Assert.Equal(0.5, Gespeichert(phone).PunkteUnentschieden);
                    Assert.Equal(new[] { 0, 2, 1, 3 }, Gespeichert(phone).Wertung);
                    Assert.Equal(Gespeichert(phone).WertungText, phone.FindAll<Label>(x => x.AutomationId == "0" && x.IsShown()).Select(x => x.Text));

                    // Opened again it shows 0.5; cancelled, nothing changes.
                    object unentschieden = phone.Run(() =>
                    {
                        wertung.SendClicked();
                        PopupWertung popup = (PopupWertung)PopupNavigation.Instance.PopupStack.Last();
                        Picker picker = Baum(popup).OfType<Picker>().ElementAt(1);
                        // The shown draw value is kept before picking item 2 and moving a row; the
                        // close button then discards both changes.
                        object gezeigt = picker.SelectedItem;
                        picker.Pick(2);
                        Drücken(popup, "btDown", AppResources.ErzieltePunkteTore);
                        Baum(popup).OfType<Button>().Single(x => x.Text == AppResources.CDWertungÄndern_CloseButtonText).SendClicked();
                        return gezeigt;
                    });
                    Assert.Equal("0.5", unentschieden);
                    phone.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
                    // Storage still holds 0.5 and the earlier order.
                    Assert.Equal(0.5, Gespeichert(phone).PunkteUnentschieden);
                    Assert.Equal(new[] { 0, 2, 1, 3 }, Gespeichert(phone).Wertung);
                }
                finally
                {
                    // Restores the culture on the UI thread even if an assertion failed.
                    phone.Run(() => CultureInfo.CurrentCulture = vorher);
                }
            }
        }

        [Fact]
        public void InfoPopupsShowOneAfterTheOtherUntilNotAgainAndCloseGoesBackToTheList()
        {
            using (var phone = new Phone())
            {
                Neu(phone, "Eins", true);
                // The settings info gets not again and the swipe info only OK.
                Assert.IsType<PopupInfoTournamentSettings>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoNotAgain));
                Assert.IsType<PopupInfoSwipeTeams>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoOKText));
                Assert.Null(phone.Popup);

                // The close icon in the toolbar returns to MainPage.
                phone.Tap(phone.Toolbar("IconClose"));
                Assert.IsType<MainPage>(phone.Top);

                Neu(phone, "Zwei", true);
                // The second tournament skips the settings info but shows the swipe info again,
                // which now gets not again.
                Assert.IsType<PopupInfoSwipeTeams>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoNotAgain));
                Assert.Null(phone.Popup);
                phone.Tap(phone.Toolbar("IconClose"));

                Neu(phone, "Drei", true);
                // With both answered with not again, the third tournament shows no popup.
                Assert.Null(phone.Popup);
            }
        }

        [Fact]
        public void StartNeedsDistinctNamesThenCreatesTheGamesAndSaves()
        {
            using (var phone = new Phone())
            {
                Neu(phone);
                Button start = phone.Find<Button>(x => x.Text == AppResources.Turnierplanerstellen_Content);
                // Before any naming, start is refused with AlertDiffrentNames.
                phone.Tap(start);
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer(AppResources.OKText);
                // The repeated Alpha already raises the alert while typing, answered on the next
                // line, and start raises it again.
                Benennen(phone, "Alpha", "Beta", "Alpha");
                phone.Answer(AppResources.OKText);
                phone.Tap(start);
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer(AppResources.OKText);
                // The refusals leave ModusFinished false.
                Assert.False(Gespeichert(phone).ModusFinished);

                Benennen(phone, "Alpha", "Beta", "Gamma");
                phone.Tap(start);
                Assert.IsType<MehrereGruppenTurnierplan>(phone.Top);
                AlleGegenAlleTunier tunier = Gespeichert(phone);
                Assert.True(tunier.ModusFinished);
                // Three distinct teams give 3 first-leg games and no return leg.
                Assert.Equal(3, tunier.Hinrunde.Count);
                Assert.Empty(tunier.Rückrunde);
            }
        }
    }
}
