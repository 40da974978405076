/*
 * UI tests that drive the tournament schedule page through a simulated phone. Each test builds a
 * tournament, saves it through StoreHelper and opens it from the start list with Öffnen. It then
 * types results, answers dialogs and popups, and reads the visible rows back as plain text.
 * Asserts check both what the screen shows and what Gespeichert reads back from the store. Table
 * popups are read and closed within a single Run call. Timer and advert behaviour is checked by
 * moving the UI loop's clock forward by hand.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xamarin.Forms.Internals;
using Xunit;
using static CompetitionmanagerMobile.Tests.Model.Hilfe;

namespace CompetitionmanagerMobile.Tests.Ui
{
    public class TurnierplanTests
    {
        /// <summary>Saves the finished tournament, starts the app (info popups already declined) and opens the schedule page from the list.</summary>
        private static Phone Öffnen(Tunier tunier, bool hinweise = false)
        {
            // The Phone is created before anything else because its Ordner is where
            // Properties.json has to be written before Start.
            Phone phone = new Phone();
            // With hinweise true no file is written, so the app starts without either key.
            if (!hinweise)
            {
                // Each line holds a key, a type and a value, separated by tabs. Both keys are set
                // to notagain.
                File.WriteAllLines(Path.Combine(phone.Ordner, "Properties.json"), new[] { "InfoSwipeTounrnaments\tSystem.String\tnotagain", "InfoBackToSettings\tSystem.String\tnotagain" });
            }
            tunier.Name = "Cup";
            // The flag is set before saving. EinstellungenKO_TeamHinzuWarntVorNeuemBaum checks
            // that switching the mode stores it as false again.
            tunier.ModusFinished = true;
            StoreHelper.TunierSpeichern(tunier);
            phone.Start();
            ListView liste = phone.Find<ListView>();
            // Taps the first shown item, which is the only tournament saved here, since
            // Gespeichert expects exactly one. Reading ShownItems goes through Run.
            phone.Tap(liste, phone.Run(() => liste.ShownItems.First().Item));
            return phone;
        }

        private static GruppenKOTunier GruppenKO(int weiterDazu = 0)
        {
            // With the default weiterDazu of 0, two teams per group advance. Two groups of three
            // give four KO teams: 2×3 group games, 2 semi-finals and 1 final, which makes the 9
            // rows checked in the first test. Any weiterDazu above 0 lets one team per group
            // advance, plus weiterDazu more.
            GruppenKOTunier t = new GruppenKOTunier() { TeamsWeiterkommen = weiterDazu > 0 ? 1 : 2, TeamsWeiterkommenDazu = weiterDazu };
            t.Gruppen = new System.Collections.ObjectModel.ObservableCollection<Gruppe>()
            {
                new Gruppe() { GruppenID = 1, Teams = Teams("A1", "A2", "A3") },
                new Gruppe() { GruppenID = 2, Teams = Teams("B1", "B2", "B3") },
            };
            // CreateGames runs after Gruppen is assigned, because it builds the games from those
            // groups.
            t.CreateGames();
            return t;
        }

        private static KOTunier KO(int teams)
        {
            // The tests address these teams as T1…Tn. KO(4) gives two semi-finals and a final, so
            // three rows.
            KOTunier t = new KOTunier() { Teams = Teams(teams) };
            TunierHelper.KOSpielplan(t);
            return t;
        }

        /// <summary>
        /// The plain tab's items are Spiel objects. The grouped tab's items are groups, so
        /// IsGroupingEnabled matches that list instead. `&amp;&amp;` binds tighter than `||`, so
        /// both alternatives require IsVisible, and a null ItemsSource makes the first one false.
        /// </summary>
        private static ListView Liste(Phone phone) => phone.Find<ListView>(x => x.IsVisible && x.ItemsSource?.Cast<object>().FirstOrDefault() is Spiel || x.IsVisible && x.IsGroupingEnabled);

        /// <summary>The rows of the visible schedule list as the user reads them.</summary>
        private static List<string> Zeilen(Phone phone)
        {
            ListView liste = Liste(phone);
            // Every shown row, group headers included, is flattened in tree order. Hidden elements
            // and IconButtons are dropped. A Label gives its text, an Entry its text or "-" when
            // empty, and anything else is skipped. The pieces are converted and joined with
            // spaces. For example, labels "Group A", "A2", ":", "A3" and two empty entries give
            // "Group A A2 - : - A3".
            return phone.Run(() => liste.ShownItems.Select(x => string.Join(" ", Baum(x.Element).OfType<VisualElement>().Where(v => v.IsVisible && !(v is IconButton))
                .Select(v => v is Label l ? l.Text : v is Entry e ? (e.Text == "" ? "-" : e.Text) : null).Where(t => t != null).Select(XAMLStringConverter.Convert))).ToList());
        }

        private static IEnumerable<Element> Baum(Element element)
        {
            // Pre-order walk: the element first, then each logical child's subtree in order.
            return new[] { element }.Concat(element.LogicalChildren.SelectMany(Baum));
        }

        /// <summary>Types the points into the cell of the game heim : gast in the visible list.</summary>
        private static void Ergebnis(Phone phone, string heim, int pktHeim, string gast, int pktGast)
        {
            ListView liste = Liste(phone);
            // Single fails unless exactly one shown row has this home/guest pair in this order.
            // For example, the final T1 against T4 must be addressed as "T1", "T4". The row's
            // first Entry takes the home points and the second the guest points.
            List<Entry> entries = phone.Run(() => Baum(liste.ShownItems.Single(x => x.Item is Spiel s && s.NameHeim == heim && s.NameGast == gast).Element).OfType<Entry>().ToList());
            phone.Type(entries[0], pktHeim.ToString());
            // The guest points are typed last. In the tests, dialogs and advancing teams only
            // appear after this second entry.
            phone.Type(entries[1], pktGast.ToString());
        }

        /// <summary>
        /// The cast throws if the stored tournament is of another type, and Single throws unless
        /// the store holds exactly one.
        /// </summary>
        private static T Gespeichert<T>() where T : Tunier => (T)StoreHelper.AlleTuniereAuslesen().Single();

        [Fact]
        public void Spielplan_ZeigtSpieleInReihenfolgeUndGruppiertMitPlatzhaltern()
        {
            using (Phone phone = Öffnen(GruppenKO()))
            {
                Assert.IsType<MehrereGruppenTurnierplan>(phone.Top);
                List<string> zeilen = Zeilen(phone);
                // 6 group games + 2 semi-finals + 1 final.
                Assert.Equal(9, zeilen.Count);
                // The ungrouped list alternates groups, so A2–A3 comes before B2–B3. Scores not
                // yet entered read "-".
                Assert.Equal("Group A A2 - : - A3", zeilen[0]);
                Assert.Equal("Group B B2 - : - B3", zeilen[1]);
                Assert.Equal("Semi-final 1 1. Group A - : - 2. Group B", zeilen[6]);
                // The winner placeholder contains non-breaking spaces, which are replaced before
                // comparing.
                Assert.Equal("Final Winner Semi-final 1 - : - Winner Semi-final 2", zeilen[8].Replace('\u00A0', ' '));

                phone.Run(() => phone.Find<TabView>().Select(1));
                zeilen = Zeilen(phone);
                // In the grouped tab a header row comes first, and games carry a number.
                Assert.Equal(new[] { "Group A", "Game 1 A2 - : - A3" }, zeilen.Take(2));
                Assert.Contains("Semi-final", zeilen);
                List<IconButton> tabellen = phone.FindAll<IconButton>(x => x.StyleId == "btGruppenStand");
                // Of the four section buttons, only the first two, the group sections, are
                // visible.
                Assert.Equal(new[] { true, true, false, false }, tabellen.Select(x => x.IsVisible));
            }
        }

        [Fact]
        public void Ergebnis_KOGewinnerinZiehtWeiter_KeinUnentschieden_AenderungFragtUndSetztZurueck()
        {
            using (Phone phone = Öffnen(KO(4)))
            {
                // T1 wins 2:1 and becomes the final's home team while the final itself stays
                // unplayed.
                Ergebnis(phone, "T1", 2, "T2", 1);
                Assert.StartsWith("Final T1 - : -", Zeilen(phone)[2]);

                // A 1:1 draw is refused in a KO game. After Ok both entries are empty again, as
                // row 1 shows.
                Ergebnis(phone, "T3", 1, "T4", 1);
                Assert.Equal(AppResources.AlertKOSpielnichtunentschieden, phone.Dialog.Message);
                phone.Answer("Ok");
                Assert.Equal("Semi-final 2 T3 - : - T4", Zeilen(phone)[1]);

                Ergebnis(phone, "T3", 0, "T4", 3);
                Ergebnis(phone, "T1", 1, "T4", 0);
                Assert.Equal("Final T1 1 : 0 T4", Zeilen(phone)[2]);

                // The final depends on semi-final 1: changing it asks; cancelled nothing changes, confirmed the final is open again.
                Ergebnis(phone, "T1", 0, "T2", 2);
                Assert.Equal(AppResources.SpielbearbeitenMitSpielDanach, phone.Dialog.Message);
                phone.Answer(AppResources.Cancel);
                Assert.Equal("Semi-final 1 T1 2 : 1 T2", Zeilen(phone)[0]);
                Ergebnis(phone, "T1", 0, "T2", 2);
                phone.Answer(AppResources.Fortfahren);
                // Once confirmed, the final's home team turns from T1 into T2 and its 1:0 result
                // is gone.
                Assert.Equal(new[] { "Semi-final 1 T1 0 : 2 T2", "Semi-final 2 T3 0 : 3 T4", "Final T2 - : - T4" }, Zeilen(phone));

                KOTunier gespeichert = Gespeichert<KOTunier>();
                Assert.Equal("T2", gespeichert.Finale[0].NameHeim);
                Assert.Equal(SpielAusgang.NichtGespielt, gespeichert.Finale[0].Ausgang);
                // Finale2[0] is semi-final 1 here. The 0:2 makes it SiegGast.
                Assert.Equal(SpielAusgang.SiegGast, gespeichert.Finale2[0].Ausgang);
            }
        }

        [Fact]
        public void Wildcard_GleichstandAufWeiterkommendemPlatz_ReihenfolgeWaehlenFuelltKORunde()
        {
            using (Phone phone = Öffnen(GruppenKO()))
            {
                // Three 1:1 draws leave A1, A2 and A3 level, so the two advancing places of group
                // A cannot be decided without the popup.
                Ergebnis(phone, "A2", 1, "A3", 1);
                Ergebnis(phone, "A3", 1, "A1", 1);
                Ergebnis(phone, "A1", 1, "A2", 1);
                // One act each (an open PopupTable keeps the UI loop busy): rows in table order A1, A2, A3, all on place 1.
                bool[] übernehmbar = phone.Run(() =>
                {
                    PopupTable popup = (PopupTable)PopupNavigation.Instance.PopupStack.Single();
                    Assert.Equal(XAMLStringConverter.Convert(AppResources.TeamsWeiterWildcardInfo1 + "{Group} A" + AppResources.TeamsWeiterWildcardInfo2),
                        XAMLStringConverter.Convert(Baum(popup).OfType<Label>().First().Text));
                    Button übernehmen = Baum(popup).OfType<Button>().Single(x => x.Text == AppResources.CDWildcard_PrimaryButtonText);
                    List<Picker> plätze = Baum(popup).OfType<Picker>().ToList();
                    Assert.Equal(new[] { "A1", "A2", "A3" }, plätze.Select(x => ((Team)x.BindingContext).Teamname));
                    Assert.Equal(new object[] { "1", "1", "1" }, plätze.Select(x => x.SelectedItem));
                    bool vorher = übernehmen.IsEnabled;
                    // Index 0, 1 and 2 stand for places 1, 2 and 3, as rows 6 and 7 show below. A3
                    // gets place 1 and A2 place 3.
                    plätze[2].Pick(0);
                    plätze[1].Pick(2);
                    // A1 and A3 still share place 1, so the button stays disabled until A1 gets
                    // place 2.
                    bool teilweise = übernehmen.IsEnabled;
                    plätze[0].Pick(1);
                    bool fertig = übernehmen.IsEnabled;
                    übernehmen.SendClicked();
                    return new[] { vorher, teilweise, fertig };
                });
                Assert.Equal(new[] { false, false, true }, übernehmbar);
                phone.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);

                List<string> zeilen = Zeilen(phone);
                // A3 goes in as group A's winner and A1 as its runner-up.
                Assert.Equal("Semi-final 1 A3 - : - 2. Group B", zeilen[6]);
                Assert.Equal("Semi-final 2 1. Group B - : - A1", zeilen[7]);
                Assert.Equal("A3", Gespeichert<GruppenKOTunier>().Finale2[0].NameHeim);
            }
        }

        [Fact]
        public void Tabellen_GruppenstandUndGesamttabelleNachWertung()
        {
            using (Phone phone = Öffnen(GruppenKO()))
            {
                // A3 beats A2 1:0 and A1 beats A3 2:0. A1 and A3 each have one win, A1 with the
                // better goal difference, and A2 none, which gives the order below.
                Ergebnis(phone, "A2", 0, "A3", 1);
                Ergebnis(phone, "A3", 0, "A1", 2);
                phone.Run(() => phone.Find<TabView>().Select(1));
                // The AutomationId picks group A's button out of the section buttons.
                phone.Tap(phone.Find<IconButton>(x => x.StyleId == "btGruppenStand" && x.AutomationId == "Group A"));
                (string titel, List<string> teams, bool koRunde) = TabelleLesenUndSchliessen(phone);
                Assert.Equal("Group A", titel);
                Assert.Equal(new[] { "A1", "A3", "A2" }, teams);
                // The group table hides the KO round column, while the overall table below shows
                // it for all six teams.
                Assert.False(koRunde);

                phone.Tap(phone.Toolbar("IconTable"));
                (titel, teams, koRunde) = TabelleLesenUndSchliessen(phone);
                Assert.Equal(AppResources.TabelleHeader_Text, titel);
                Assert.Equal(6, teams.Count);
                Assert.Equal("A1", teams[0]);
                Assert.True(koRunde);
                phone.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);

                // The phone's back button takes the table away as Android does: the popup's wait ends too.
                phone.Tap(phone.Toolbar("IconTable"));
                bool geschlossen = false;
                phone.Run(() =>
                {
                    PopupTable popup = (PopupTable)PopupNavigation.Instance.PopupStack.Single();
                    // The handler is attached before removing the popup, so the Closed event
                    // cannot be missed.
                    popup.Closed += (s, e) => geschlossen = true;
                    PopupNavigation.Instance.RemovePageAsync(popup);
                });
                phone.Until(() => geschlossen);
            }
        }

        /// <summary>The open table popup in one act (an open PopupTable keeps the UI loop busy while it waits): its title, teams, KO round column; then closed.</summary>
        private static (string, List<string>, bool) TabelleLesenUndSchliessen(Phone phone)
        {
            var tabelle = phone.Run(() =>
            {
                // Last is the topmost popup.
                PopupTable popup = (PopupTable)PopupNavigation.Instance.PopupStack.Last();
                DataGrid grid = Baum(popup).OfType<DataGrid>().Single();
                string titel = XAMLStringConverter.Convert(Baum(popup).OfType<Label>().First().Text);
                List<string> teams = grid.ItemsSource.Cast<Team>().Select(x => x.Teamname).ToList();
                // Single throws if the grid has no KORunde column.
                bool koRunde = grid.Columns.Single(x => x.PropertyName == "KORunde").IsShown;
                Baum(popup).OfType<Button>().Single(x => x.Text == AppResources.Schließen_CloseButtonText).SendClicked();
                return (titel, teams, koRunde);
            });
            // The wait ensures the next step starts with no popup open.
            phone.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
            return tabelle;
        }

        [Fact]
        public void Einstellungen_RueckrundeUndTeamHinzu()
        {
            AlleGegenAlleTunier t = new AlleGegenAlleTunier() { Teams = Teams("A", "B", "C") };
            // Three teams playing each other once give three games.
            t.CreateGames();
            using (Phone phone = Öffnen(t))
            {
                Ergebnis(phone, "C", 0, "A", 3);
                phone.Tap(phone.Toolbar("IconSettings"));
                // A round-robin tournament offers a return leg, adding a team, scoring, other
                // settings and cancel.
                Assert.Equal(new[] { AppResources.btEinstellungenRückrunde_Content, AppResources.btEinstellungenSpielerHinzu_Content,
                    AppResources.btEinstellungenWertung_Content, AppResources.btEinstellungenSonstiges_Content, AppResources.Cancel }, phone.Dialog.Buttons);
                phone.Answer(AppResources.btEinstellungenRückrunde_Content);
                Assert.Equal(AppResources.CDRückrundeWarning, phone.Dialog.Message);
                phone.Answer(AppResources.Fortfahren);
                // The return leg doubles the three games to six.
                Assert.Equal(6, Zeilen(phone).Count);
                Assert.True(Gespeichert<AlleGegenAlleTunier>().HinundRück);

                // The return leg is there: the menu no longer offers it.
                phone.Tap(phone.Toolbar("IconSettings"));
                Assert.DoesNotContain(AppResources.btEinstellungenRückrunde_Content, phone.Dialog.Buttons);
                phone.Answer(AppResources.btEinstellungenSpielerHinzu_Content);
                Assert.Equal(AppResources.CDSpielerHinzuWarning, phone.Dialog.Message);
                phone.Answer(AppResources.Fortfahren);
                // "B" is already taken, so the name is refused with an alert.
                phone.Answer(AppResources.CDSpielerHinzu_PrimaryButtonText, "B");
                Assert.Equal(AppResources.AlertDiffrentNames, phone.Dialog.Message);
                phone.Answer("Ok");

                phone.Tap(phone.Toolbar("IconSettings"));
                phone.Answer(AppResources.btEinstellungenSpielerHinzu_Content);
                phone.Answer(AppResources.Fortfahren);
                // The surrounding spaces are dropped, as the saved "D" below shows.
                phone.Answer(AppResources.CDSpielerHinzu_PrimaryButtonText, " D ");
                List<string> zeilen = Zeilen(phone);
                // Four teams with a return leg give 4×3 = 12 games. The C against A result
                // survives exactly once, in either direction.
                Assert.Equal(12, zeilen.Count);
                Assert.Single(zeilen, x => x.EndsWith("A 3 : 0 C") || x.EndsWith("C 0 : 3 A"));
                AlleGegenAlleTunier gespeichert = Gespeichert<AlleGegenAlleTunier>();
                Assert.Equal(new[] { "A", "B", "C", "D" }, gespeichert.Teams.Select(x => x.Teamname));
                Assert.Equal(12, gespeichert.Spiele.Count);

                phone.Tap(phone.Toolbar("IconSettings"));
                phone.Answer(AppResources.btEinstellungenWertung_Content);
                Assert.IsType<PopupWertung>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.CDWertungÄndern_CloseButtonText));
                phone.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
                // After the scoring popup closes, the schedule page is still on top.
                Assert.IsType<MehrereGruppenTurnierplan>(phone.Top);
            }
        }

        [Fact]
        public void EinstellungenKO_TeamHinzuWarntVorNeuemBaum()
        {
            using (Phone phone = Öffnen(KO(4)))
            {
                phone.Tap(phone.Toolbar("IconSettings"));
                // A KO tournament offers neither a return leg nor scoring settings.
                Assert.Equal(new[] { AppResources.btEinstellungenSpielerHinzu_Content, AppResources.btEinstellungenSonstiges_Content, AppResources.Cancel }, phone.Dialog.Buttons);
                phone.Answer(AppResources.btEinstellungenSpielerHinzu_Content);
                Assert.Equal(AppResources.CDSpielerHinzuWarningnurKO, phone.Dialog.Message);
                phone.Answer(AppResources.Fortfahren);
                phone.Answer(AppResources.CDSpielerHinzu_PrimaryButtonText, "T5");
                // With five teams the schedule grows from three rows to four.
                Assert.Equal(4, Zeilen(phone).Count);
                Assert.Equal(5, Gespeichert<KOTunier>().Teams.Count);

                phone.Tap(phone.Toolbar("IconSettings"));
                phone.Answer(AppResources.btEinstellungenSonstiges_Content);
                Assert.Equal(AppResources.CDTurniermodusWarning, phone.Dialog.Message);
                phone.Answer(AppResources.Fortfahren);
                // The other settings lead back to the KO setup page, and the stored tournament is
                // no longer marked as finished.
                Assert.IsType<NurKOPhasePage>(phone.Top);
                Assert.False(Gespeichert<KOTunier>().ModusFinished);
            }
        }

        [Fact]
        public void HomeSpeichertUndDruckenTeiltSpielplanUndTabelle()
        {
            using (Phone phone = Öffnen(KO(4)))
            {
                Ergebnis(phone, "T1", 2, "T2", 1);
                phone.Tap(phone.Toolbar("IconPrint"));
                // Printing shares text. The last recorded share request holds the title and the
                // schedule and table text.
                Xamarin.Essentials.ShareTextRequest geteilt = Xamarin.Essentials.Share.Requests.Last();
                Assert.Equal("Cup", geteilt.Title);
                Assert.Contains("Semi-final 1: T1 - T2   2:1", geteilt.Text);
                // Non-breaking spaces are replaced before searching the text.
                Assert.Contains("Final: T1 - Winner Semi-final 2", geteilt.Text.Replace('\u00A0', ' '));
                Assert.Contains("1. T1   0   2:1", geteilt.Text);

                phone.Tap(phone.Toolbar("IconHome"));
                Assert.IsType<MainPage>(phone.Top);
                // Going home keeps the result typed earlier, so T1 is stored as the final's home
                // team.
                Assert.Equal("T1", Gespeichert<KOTunier>().Finale[0].NameHeim);
            }
        }

        [Fact]
        public void ErsterBesuch_HinweisBisNichtMehrZeigen_WerbungImSpielplan()
        {
            // try/finally is used instead of using because the phone is started and stopped
            // several times.
            Phone phone = new Phone();
            try
            {
                // Only the swipe hint is declined, so the back-to-settings hint appears on
                // opening.
                File.WriteAllLines(Path.Combine(phone.Ordner, "Properties.json"), new[] { "InfoSwipeTounrnaments\tSystem.String\tnotagain" });
                KOTunier t = KO(4);
                t.Name = "Cup";
                t.ModusFinished = true;
                StoreHelper.TunierSpeichern(t);
                // The request log is counted beforehand so that earlier entries do not matter.
                int anzeigen = MarcTron.Plugin.MTAdmob.Requests.Count(x => x == "show interstitial");
                // The first visit closes the hint with OK and the second with "not again". The
                // third visit below shows no hint.
                for (int besuch = 0; besuch < 2; besuch++)
                {
                    phone.Start();
                    ListView liste = phone.Find<ListView>();
                    phone.Tap(liste, phone.Run(() => liste.ShownItems.First().Item));
                    Assert.IsType<PopupBackToSettings>(phone.Popup);
                    // The wait runs until the popup has built its settings IconButton.
                    phone.Until(() => Baum(PopupNavigation.Instance.PopupStack.Last()).OfType<IconButton>().Any());
                    Assert.Contains(AppResources.UserInfoBacktoSettings, phone.Texte());
                    IconButton einstellungen = phone.Run(() => Baum(PopupNavigation.Instance.PopupStack.Last()).OfType<IconButton>().First());
                    phone.Tap(phone.Find<Button>(x => x.Text == (besuch == 0 ? AppResources.UserInfoOKText : AppResources.UserInfoNotAgain)));
                    Assert.Null(phone.Popup);
                    // Closed: its settings icon blinks no more.
                    UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(1));
                    Color farbe = phone.Run(() => einstellungen.BackgroundColor);
                    for (int sekunde = 0; sekunde < 3; sekunde++)
                    {
                        UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(1));
                        Assert.Equal(farbe, phone.Run(() => einstellungen.BackgroundColor));
                    }
                    // Stopping and restarting carries the stored settings into the next visit.
                    phone.Stop();
                }
                phone.Start();
                ListView tuniere = phone.Find<ListView>();
                phone.Tap(tuniere, phone.Run(() => tuniere.ShownItems.First().Item));
                Assert.Null(phone.Popup);
                // Each of the three openings showed one interstitial.
                Assert.Equal(anzeigen + 3, MarcTron.Plugin.MTAdmob.Requests.Count(x => x == "show interstitial"));

                // Banners: under the last game of the schedule, under the last semi-final in the grouped tab.
                Assert.Equal(new[] { false, false, true }, Banner(phone));
                phone.Run(() => phone.Find<TabView>().Select(1));
                Assert.Equal(new[] { false, true, false }, Banner(phone));
            }
            finally
            {
                phone.Dispose();
            }
        }

        private static IEnumerable<bool> Banner(Phone phone)
        {
            ListView liste = Liste(phone);
            // Every game row holds exactly one advert view, and its visibility is returned.
            return phone.Run(() => liste.ShownItems.Where(x => !x.IsGroupHeader).Select(x => Baum(x.Element).OfType<MarcTron.Plugin.Controls.MTAdView>().Single().IsVisible).ToList());
        }

        [Fact]
        public void KOMitZweiTeams_OeffnetMitWerbung()
        {
            using (Phone phone = Öffnen(KO(2)))
            {
                // Two teams give only a final.
                Assert.Equal(new[] { "Final T1 - : - T2" }, Zeilen(phone));
            }
        }

        /// <summary>
        /// The TimePicker pickers' selected items are joined with ":" in tree order, giving for
        /// example "10:00".
        /// </summary>
        private static string Uhr(Phone phone) => phone.Run(() =>
            string.Join(":", Baum(Application.Current.TopPage).OfType<Picker>().Where(x => x.AutomationId == "TimePicker").Select(x => x.SelectedItem)));

        /// <summary>
        /// Looks up the glyph text in the app resources and taps the IconButton showing it.
        /// </summary>
        private static void Timer(Phone phone, string glyph) => phone.Tap(phone.Find<IconButton>(x => x.Text == (string)Application.Current.Resources[glyph]));

        [Fact]
        public void Timer_EinstellenZaehltPausiertUndSetztZurueck()
        {
            using (Phone phone = Öffnen(KO(2)))
            {
                // The timer bar is the grid whose child grid holds IconButtons. It is hidden until
                // the timer icon is tapped.
                Grid leiste = phone.Find<Grid>(x => x.Children.Any(c => c is Grid g && g.Children.OfType<IconButton>().Any()));
                Assert.False(leiste.IsVisible);
                phone.Tap(phone.Toolbar("IconTimer"));
                Assert.True(leiste.IsVisible);
                Assert.Equal("10:00", Uhr(phone));

                List<Picker> uhr = phone.FindAll<Picker>(x => x.AutomationId == "TimePicker");
                // The picks set a start time that reset later shows as 01:05. Three seconds of
                // running take it to 01:02.
                phone.Pick(uhr[0], 58);
                phone.Pick(uhr[1], 54);
                Timer(phone, "IconPlay");
                // This rectangle is visible while the countdown runs and hidden again after reset.
                Xamarin.Forms.Shapes.Rectangle sperre = phone.Find<Xamarin.Forms.Shapes.Rectangle>(x => x.StrokeThickness == 0);
                Assert.True(sperre.IsVisible);
                UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(3));
                Timer(phone, "IconPause");
                Assert.Equal("01:02", Uhr(phone));

                // Held while paused; a pick while the countdown is under way does not set the time.
                phone.Pick(uhr[0], 0);
                UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(5));
                Timer(phone, "IconPlay");
                UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(2));
                Timer(phone, "IconPause");
                // 01:02 is held through five paused seconds, then two running seconds take it to
                // 01:00.
                Assert.Equal("01:00", Uhr(phone));

                Timer(phone, "IconReset");
                // Reset restores the picked start time and stops counting, so advancing the clock
                // leaves 01:05.
                Assert.Equal("01:05", Uhr(phone));
                Assert.False(sperre.IsVisible);
                UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(2));
                Assert.Equal("01:05", Uhr(phone));

                phone.Tap(phone.Toolbar("IconTimer"));
                Assert.False(leiste.IsVisible);
            }
        }

        [Fact]
        public void Timer_BeiNullTonUndHinweisBisZumZuruecksetzen()
        {
            using (Phone phone = Öffnen(KO(2)))
            {
                phone.Tap(phone.Toolbar("IconTimer"));
                List<Picker> uhr = phone.FindAll<Picker>(x => x.AutomationId == "TimePicker");
                // These picks give a 00:03 start, as reset shows at the end. Three seconds reach
                // zero.
                phone.Pick(uhr[0], 59);
                phone.Pick(uhr[1], 56);
                MediaElement ton = phone.Find<MediaElement>();
                Timer(phone, "IconPlay");
                UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(3));
                Assert.Equal("00:00", Uhr(phone));
                Assert.Equal(MediaElementState.Playing, ton.CurrentState);
                Assert.Equal(AppResources.TimeoutInfo, phone.Dialog.Message);
                phone.Answer("Ok");
                // At zero the play button is hidden.
                Assert.False(phone.Find<IconButton>(x => x.Text == (string)Application.Current.Resources["IconPlay"]).IsVisible);

                UiLoop.Instance.AdvanceClock(System.TimeSpan.FromSeconds(2));
                Assert.Equal("00:00", Uhr(phone));
                // The sound keeps playing after the dialog is closed and only stops on reset.
                Assert.Equal(MediaElementState.Playing, ton.CurrentState);
                Timer(phone, "IconReset");
                Assert.Equal(MediaElementState.Stopped, ton.CurrentState);
                Assert.Equal("00:03", Uhr(phone));
            }
        }
    }
}
