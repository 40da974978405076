/*
 * Holds Gruppenseite, which drives the settings pages shared by the group tournaments, and
 * GruppenKOTests, which checks those shared rules on the group-plus-knockout page. Öffnen starts
 * the Phone harness, marks both info popups as seen unless told otherwise, adds tournament "T" and
 * opens the chosen mode. The other helpers find controls by text, StyleId, AutomationId or icon
 * glyph and act on them. After each action the tests reload the stored tournament through
 * Gespeichert, so each check also proves the change was saved. A group must be chosen and its list
 * shown before Teams adds to it, which Wählen and Warten ensure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    /// <summary>
    /// Was die Einstellungsseiten der Gruppenturniere gemeinsam haben (Gruppeneinstellungen), wird hier an der GruppenKOPage geprüft.
    /// </summary>
    internal static class Gruppenseite
    {
        /// <summary>Startet das Telefon und legt über "Turnier hinzufügen" und die Moduswahl das Turnier "T" an (Hinweise aus).</summary>
        public static Phone Öffnen(string modus, bool hinweise = false)
        {
            Phone phone = new Phone().Start();
            // Writing "notagain" under both info keys before the page opens keeps the two info
            // popups away; the hints test passes true to see them.
            if (!hinweise)
            {
                phone.Run(() =>
                {
                    Application.Current.Properties["InfoTournamentSettings"] = "notagain";
                    Application.Current.Properties["InfoSwipeTeams"] = "notagain";
                });
            }
            phone.Tap(phone.Find<Button>(x => x.Text == AppResources.AddTournament_Content));
            // Confirms the name prompt with its primary button and the name "T".
            phone.Answer(AppResources.CDTurnierDazu_PrimaryButtonText, "T");
            // The tap goes to the mode label's parent view rather than to the label itself.
            phone.Tap(phone.Find<Label>(x => x.Text == modus).Parent as View);
            return phone;
        }

        public static T Gespeichert<T>() where T : Tunier
        {
            // Each test saves only one tournament, so Single expects exactly one of type T.
            // Reading storage each time shows what was saved rather than the page's objects.
            return StoreHelper.AlleTuniereAuslesen().OfType<T>().Single();
        }

        public static Label Gruppe(Phone phone, string buchstabe)
        {
            // Group names are placeholders converted to display text. Requiring a gesture
            // recognizer picks the tappable name label among labels with the same text.
            return phone.Find<Label>(x => x.Text == XAMLStringConverter.Convert("{Group} " + buchstabe) && x.GestureRecognizers.Count > 0);
        }

        /// <summary>Wählt die Gruppe durch Tippen auf ihren Namen und wartet, bis die Liste ihre Teams zeigt.</summary>
        public static void Wählen(Phone phone, string buchstabe)
        {
            phone.Tap(Gruppe(phone, buchstabe));
            Warten(phone);
        }

        /// <summary>Die Liste blendet zu den Teams der gewählten Gruppe über: warten, bis sie sie zeigt.</summary>
        public static void Warten(Phone phone)
        {
            ListView liste = phone.Find<ListView>();
            // The chosen group is found through the label whose binding context is a Gruppe with
            // Selected set.
            Gruppe gewählt = phone.FindAll<Label>(x => x.BindingContext is Gruppe g && g.Selected).First().BindingContext as Gruppe;
            // Until polls until the list shows that group's own Teams collection, compared by
            // reference, so typing never lands in the previous group's rows.
            phone.Until(() => liste.ItemsSource == gewählt.Teams);
        }

        public static IconButton Icon(Phone phone, string key, Func<IconButton, bool> match = null)
        {
            // The icon glyph is read from the application resources on the UI thread. Icon buttons
            // are then matched by that text and the optional filter.
            string glyph = phone.Run(() => (string)Application.Current.Resources[key]);
            return phone.Find<IconButton>(x => x.Text == glyph && (match == null || match(x)));
        }

        /// <summary>Fügt der gewählten Gruppe Teams mit diesen Namen hinzu.</summary>
        public static void Teams(Phone phone, params string[] namen)
        {
            Warten(phone);
            foreach (string name in namen)
            {
                // Uses the btAddTeam button when the page shows one and the IconAddTeam icon
                // otherwise. It then types into the last entry, where the new team appears.
                Button btAddTeam = phone.FindAll<Button>(x => x.StyleId == "btAddTeam").FirstOrDefault();
                if (btAddTeam != null)
                {
                    phone.Tap(btAddTeam);
                }
                else
                {
                    phone.Tap(Icon(phone, "IconAddTeam"));
                }
                phone.Type(phone.FindAll<Entry>().Last(), name);
            }
        }

        public static List<string> Namen(Phone phone)
        {
            // These are the names as shown in the entries, which may differ from what was saved.
            return phone.FindAll<Entry>().Select(x => x.Text).ToList();
        }

        /// <summary>Der Text, der so beginnt (die Zahlen der Einstellungen).</summary>
        public static string Zahl(Phone phone, string anfang)
        {
            // The null check with == true skips labels without text, and the whole text, prefix
            // plus number, is returned.
            return phone.Find<Label>(x => x.Text?.StartsWith(anfang) == true).Text;
        }

        public static void Einstellungen(Phone phone)
        {
            TabView tabs = phone.Find<TabView>();
            // Tab index 1 is the settings tab.
            phone.Run(() => tabs.Select(1));
        }

        public static void Pick(Phone phone, string styleId, string wert)
        {
            Picker picker = phone.Find<Picker>(x => x.StyleId == styleId);
            // The item is chosen by its index in the picker's list of texts.
            phone.Pick(picker, picker.Items.IndexOf(wert));
        }

        public static List<string> Auswahl(Phone phone, string styleId)
        {
            return phone.Find<Picker>(x => x.StyleId == styleId).Items.ToList();
        }

        /// <summary>
        /// Start: der Spielplan öffnet sich an Stelle der Einstellungen.
        /// </summary>
        public static void Starten(Phone phone)
        {
            phone.Tap(phone.Find<Button>(x => x.Text == AppResources.Turnierplanerstellen_Content));
            // Besides tapping start, asserts that the plan page is now on top.
            Assert.IsType<MehrereGruppenTurnierplan>(phone.Top);
        }

        public static void Schließen(Phone phone)
        {
            phone.Dispose();
        }
    }

    public class GruppenKOTests
    {
        [Fact]
        public void Gruppen_HinzuWaehlenLoeschen_MitNeuerNummerierung()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text))
            {
                Assert.IsType<GruppenKOPage>(phone.Top);
                Assert.Equal("T", phone.Top.Title);
                // A new page has groups A and B with A chosen. Adding a group creates C (ID 3) and
                // selects it, so its list shows only C1 and its marker rectangle is visible.
                Gruppenseite.Teams(phone, "A1");
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.GruppeHinzu));
                Gruppenseite.Teams(phone, "C1");
                Assert.Equal(new[] { "C1" }, Gruppenseite.Namen(phone));
                Assert.True(phone.Find<Xamarin.Forms.Shapes.Rectangle>(x => (x.BindingContext as Gruppe)?.GruppenID == 3).IsVisible);

                Gruppenseite.Wählen(phone, "A");
                Assert.Equal(new[] { "A1" }, Gruppenseite.Namen(phone));
                // Choosing A hides C's marker again.
                Assert.False(phone.Find<Xamarin.Forms.Shapes.Rectangle>(x => (x.BindingContext as Gruppe)?.GruppenID == 3).IsVisible);

                // Closing B renumbers C as B, keeping team C1.
                phone.Tap(Gruppenseite.Icon(phone, "IconClose", x => x.AutomationId == "{Group} B"));
                Assert.Equal(new[] { "{Group} A", "{Group} B" }, Gruppenseite.Gespeichert<GruppenKOTunier>().Gruppen.Select(x => x.Gruppenname));
                Assert.Equal("C1", Gruppenseite.Gespeichert<GruppenKOTunier>().Gruppen[1].Teams.Single().Teamname);
                // A second close leaves the count at two, so the page keeps at least two groups.
                phone.Tap(Gruppenseite.Icon(phone, "IconClose", x => x.AutomationId == "{Group} B"));
                Assert.Equal(2, Gruppenseite.Gespeichert<GruppenKOTunier>().Gruppen.Count);

                // From 2 groups, 14 taps reach 16 without a dialog. The next tap shows
                // AlertMaxGroups, and the count stays 16.
                for (int i = 2; i < 16; i++)
                {
                    phone.Tap(phone.Find<Button>(x => x.Text == AppResources.GruppeHinzu));
                }
                Assert.Null(phone.Dialog);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.GruppeHinzu));
                Assert.Equal(AppResources.AlertMaxGroups, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal(16, Gruppenseite.Gespeichert<GruppenKOTunier>().Gruppen.Count);
            }
        }

        [Fact]
        public void Teams_BenennenLoeschenZaehlen()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text))
            {
                Gruppenseite.Teams(phone, "A1", "A2", "A3");
                // The label text is TeamsCount followed by the number, here 3.
                Assert.Equal(AppResources.TeamsCount + 3, Gruppenseite.Zahl(phone, AppResources.TeamsCount));

                Gruppenseite.Wählen(phone, "B");
                // A2 already exists in group A, so typing it in B is refused with
                // AlertDiffrentNames. The entry is cleared and saved as an empty name, so names
                // must differ across groups.
                Gruppenseite.Teams(phone, "A2");
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal(new[] { "" }, Gruppenseite.Namen(phone));
                Assert.Equal("", Gruppenseite.Gespeichert<GruppenKOTunier>().Gruppen[1].Teams.Single().Teamname);

                Gruppenseite.Wählen(phone, "A");
                phone.Swipe(phone.Find<SwipeItemView>(x => (x.BindingContext as Team)?.Teamname == "A2"));
                Assert.Equal(new[] { "A1", "A3" }, Gruppenseite.Namen(phone));
                // Deleting A3 would leave one team in A, which is refused with
                // AlternotDeleteinGroupTeam.
                phone.Swipe(phone.Find<SwipeItemView>(x => (x.BindingContext as Team)?.Teamname == "A3"));
                Assert.Equal(AppResources.AlternotDeleteinGroupTeam, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal(new[] { "A1", "A3" }, Gruppenseite.Gespeichert<GruppenKOTunier>().Gruppen[0].Teams.Select(x => x.Teamname));
                // The count stays 3: A1 and A3 in A plus the empty entry in B.
                Assert.Equal(AppResources.TeamsCount + 3, Gruppenseite.Zahl(phone, AppResources.TeamsCount));
            }
        }

        [Fact]
        public void Weiterkommen_NurMitZweierpotenzInDerKORunde()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text))
            {
                Gruppenseite.Einstellungen(phone);
                // With two groups the picker offers 1, 2, 4, 8 and 16 per group. The KO count of 2
                // is one team from each group with no extra teams.
                Assert.Equal(new[] { "1", "2", "4", "8", "16" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiter"));
                Assert.Equal(new[] { "0" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiterDazu"));
                Assert.Equal(AppResources.TeamsKOCount + 2, Gruppenseite.Zahl(phone, AppResources.TeamsKOCount));

                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.GruppeHinzu));
                // With three groups each choice is topped up by extra teams to a power of two. One
                // per group gives 3 + 1 = 4, two give 6 + 2 = 8, and five give 15 + 1 = 16.
                Assert.Equal(new[] { "1", "2", "5" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiter"));
                Assert.Equal(new[] { "1" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiterDazu"));
                Assert.Equal(AppResources.TeamsKOCount + 4, Gruppenseite.Zahl(phone, AppResources.TeamsKOCount));

                Gruppenseite.Pick(phone, "cbTeamsWeiter", "5");
                Assert.Equal(new[] { "1" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiterDazu"));
                Gruppenseite.Pick(phone, "cbTeamsWeiter", "2");
                Assert.Equal(new[] { "2" }, Gruppenseite.Auswahl(phone, "cbTeamsWeiterDazu"));
                Assert.Equal(AppResources.TeamsKOCount + 8, Gruppenseite.Zahl(phone, AppResources.TeamsKOCount));
                // The checkbox is saved as HinundRück.
                phone.Toggle(phone.Find<CheckBox>());

                GruppenKOTunier t = Gruppenseite.Gespeichert<GruppenKOTunier>();
                Assert.Equal(new[] { 2, 2 }, new[] { t.TeamsWeiterkommen, t.TeamsWeiterkommenDazu });
                Assert.True(t.HinundRück);

                // Back to two groups, 2 per group already gives 4, so the extra teams drop to 0.
                phone.Tap(Gruppenseite.Icon(phone, "IconClose", x => x.AutomationId == "{Group} C"));
                Assert.Equal(new[] { 2, 0 }, new[] { Gruppenseite.Gespeichert<GruppenKOTunier>().TeamsWeiterkommen, Gruppenseite.Gespeichert<GruppenKOTunier>().TeamsWeiterkommenDazu });
            }
        }

        [Fact]
        public void Wertung_PunkteBleibenVorn_UndPunktevergabe()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text))
            {
                Gruppenseite.Einstellungen(phone);
                // Arrow buttons are found by icon glyph and by the criterion text in AutomationId.
                Func<string, IconButton> runter = x => Gruppenseite.Icon(phone, "IconDown", b => b.AutomationId == x);
                Func<string, IconButton> hoch = x => Gruppenseite.Icon(phone, "IconUp", b => b.AutomationId == x);
                // Punkte is fixed first, so it has no down arrow while the second row has one.
                Assert.False(runter(AppResources.Punkte).IsVisible);
                Assert.True(runter(AppResources.PunktTorverhältnis).IsVisible);

                // Down moves PunktTorverhältnis to third. Up on ErzieltePunkteTore, now second,
                // changes nothing because no row can pass Punkte. Up on DirekterVergleich swaps it
                // above PunktTorverhältnis.
                phone.Tap(runter(AppResources.PunktTorverhältnis));
                phone.Tap(hoch(AppResources.ErzieltePunkteTore));
                phone.Tap(hoch(AppResources.DirekterVergleich));
                Assert.Equal(new[] { 0, 2, 3, 1 }, Gruppenseite.Gespeichert<GruppenKOTunier>().Wertung);
                // The row labels follow the saved order 0, 2, 3, 1.
                Assert.Equal(new[] { AppResources.Punkte, AppResources.ErzieltePunkteTore, AppResources.DirekterVergleich, AppResources.PunktTorverhältnis },
                    phone.FindAll<Label>(x => x.AutomationId == "0" && x.BindingContext is string).Select(x => x.Text));

                // A win of 2 and a draw of 0.5 are picked by their texts, while the points for a
                // defeat stay 0.
                Gruppenseite.Pick(phone, "cbSieg", "2");
                Gruppenseite.Pick(phone, "cbUentschieden", "0.5");
                GruppenKOTunier t = Gruppenseite.Gespeichert<GruppenKOTunier>();
                Assert.Equal(new[] { 2, 0.5, 0 }, new[] { t.PunkteSieg, t.PunkteUnentschieden, t.PunkteNiederlage });
            }
        }

        [Fact]
        public void Hinweise_NacheinanderBisNichtMehrAnzeigen()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text, true))
            {
                // With hints left on, the settings info comes first and OK brings up the swipe
                // info; not again closes it.
                Assert.IsType<PopupInfoTournamentSettings>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoOKText));
                Assert.IsType<PopupInfoSwipeTeams>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoNotAgain));
                Assert.Null(phone.Popup);

                // The answers outlast the restart. After the not-again button on the start page is
                // tapped, reopening "T" shows the settings info again, since it got only OK. The
                // swipe info does not show again.
                phone.Stop();
                phone.Start();
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoNotAgain));
                ListView tuniere = phone.Find<ListView>();
                // Taps the single tournament in the list.
                phone.Tap(tuniere, tuniere.ItemsSource.Cast<object>().Single());
                Assert.IsType<GruppenKOPage>(phone.Top);
                Assert.IsType<PopupInfoTournamentSettings>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoNotAgain));
                Assert.Null(phone.Popup);
            }
        }

        [Fact]
        public void Start_BrauchtZweiTeamsJeGruppeUndEigeneNamen()
        {
            using (Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text))
            {
                Button start = phone.Find<Button>(x => x.Text == AppResources.Turnierplanerstellen_Content);
                // With no teams yet, start is refused with AlertMindestensZweiTeams.
                phone.Tap(start);
                Assert.Equal(AppResources.AlertMindestensZweiTeams, phone.Dialog.Message);
                phone.Answer("Ok");
                Gruppenseite.Teams(phone, "A1", "A2");
                // Group A has two teams but B has none, so start is refused with
                // AlertMinTeamsNurGruppen.
                phone.Tap(start);
                Assert.Equal(AppResources.AlertMinTeamsNurGruppen, phone.Dialog.Message);
                phone.Answer("Ok");
                Gruppenseite.Wählen(phone, "B");
                // B's second team has an empty name, which is refused with AlertDiffrentNames. The
                // tournament stays unstarted and the page stays open.
                Gruppenseite.Teams(phone, "B1", "");
                phone.Tap(start);
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.False(Gruppenseite.Gespeichert<GruppenKOTunier>().ModusFinished);
                Assert.IsType<GruppenKOPage>(phone.Top);
            }
        }

        [Fact]
        public void Start_ErstelltGruppenspieleUndKORunde()
        {
            // try and finally dispose the phone even if an assertion fails.
            Phone phone = Gruppenseite.Öffnen(AppResources.GruppenKOModus_Text);
            try
            {
                Gruppenseite.Teams(phone, "A1", "A2");
                Gruppenseite.Wählen(phone, "B");
                Gruppenseite.Teams(phone, "B1", "B2");
                Gruppenseite.Einstellungen(phone);
                Gruppenseite.Pick(phone, "cbTeamsWeiter", "2");
                Gruppenseite.Starten(phone);
                GruppenKOTunier t = Gruppenseite.Gespeichert<GruppenKOTunier>();
                Assert.True(t.ModusFinished);
                // Two teams per group give one game each.
                Assert.Equal(new[] { 1, 1 }, t.Gruppen.Select(x => x.Spiele.Count));
                // Four KO teams give two {R2Finale} games and the final.
                Assert.Equal(new[] { "{R2Finale} 1", "{R2Finale} 2", "{Finale}" }, t.KOSpiele.Select(x => x.Bezeichnung));
            }
            finally
            {
                Gruppenseite.Schließen(phone);
            }
        }
    }
}
