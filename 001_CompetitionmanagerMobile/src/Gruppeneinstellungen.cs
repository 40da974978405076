/*
 * Builds and runs the settings screen shared by the group tournament pages. Aufbauen lays out the
 * tabs, the group list, the selected group's teams and the settings, then selects the first group.
 * Tournament-specific reads and writes go through delegates the page assigns before calling
 * Aufbauen. After each change to groups or teams the methods call Neuberechnen and then store the
 * tournament. The selected group is the one whose Selected flag is set, and GruppeWählen leaves
 * exactly one flag set. Starting checks the groups and names, creates the games and swaps the
 * modal page for the schedule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Was die Einstellungsseiten der Gruppenturniere (GruppenKOPage, EntscheidungsgruppePage, ZwischengruppenTurnierPage)
    /// gleich tun: der Aufbau (Reiter, Gruppen, Teams der gewählten Gruppe, Einstellungen, Start), Gruppen hinzufügen,
    /// löschen und wählen, Teams hinzufügen, benennen und löschen, die Wertung und die Punkte, die Hinweise und der Start.
    /// Was nur ihr Turnier hat, gibt die Seite: ihre Vorlagen, ihre Einstellungen und die Zugriffe unten.
    /// </summary>
    public class Gruppeneinstellungen
    {
        /// <summary>
        /// The page whose title, Appearing event and modal navigation this object uses.
        /// </summary>
        private readonly ContentPage seite;
        private readonly Tunier tunier;
        private readonly ObservableCollection<Gruppe> Gruppen;

        /// <summary>
        /// The scoring order as an int array; KriteriumVerschieben swaps two of its entries and
        /// writes it back through WertungSetzen.
        /// </summary>
        public Func<int[]> Wertung;
        public Action<int[]> WertungSetzen;
        /// <summary>
        /// Display texts of the scoring criteria in the current order; they are the items of
        /// lvWertung and tell a criterion's position.
        /// </summary>
        public Func<List<string>> WertungText;
        /// <summary>
        /// Punkte für Sieg, Unentschieden und Niederlage.
        /// </summary>
        public Func<double[]> Punkte;
        /// <summary>
        /// Receives the three values in the same order Punkte returns them.
        /// </summary>
        public Action<double[]> PunkteSetzen;
        /// <summary>
        /// Called once by the start button, after every check has passed.
        /// </summary>
        public Action CreateGames;
        /// <summary>
        /// Die Seite zählt neu und bietet neu an, wer weiterkommt (nach jeder Änderung an Gruppen und Teams).
        /// </summary>
        public Action Neuberechnen;
        /// <summary>
        /// Eine Auswahl wird gerade neu gefüllt: die Seite übergeht deren Änderung.
        /// </summary>
        public bool Laden;

        /// <summary>
        /// Controls created by Aufbauen and null before it; pages read them afterwards, for example
        /// LVTeams for their row template.
        /// </summary>
        public TabView TVMain;
        public CollectionView CVGruppen;
        public ListView LVTeams;
        public ScrollView GridSetting;
        public StackLayout lvWertung;
        public Picker cbSieg;
        public Picker cbUentschieden;
        public Picker cbNiederlage;
        public Button btWeiter;

        public Gruppeneinstellungen(ContentPage seite, Tunier tunier, ObservableCollection<Gruppe> Gruppen)
        {
            this.seite = seite;
            this.tunier = tunier;
            this.Gruppen = Gruppen;
            seite.Title = tunier.Name;
            // The hints are checked on every appearance, so they show again until their keys exist
            // in the application properties.
            seite.Appearing += (sender, e) => InfosZeigen();
        }

        /// <summary>
        /// Die gewählte Gruppe, deren Teams die Liste zeigt.
        /// </summary>
        public Gruppe Gewählt
        {
            // Throws unless exactly one group is marked; Aufbauen and GruppeWählen keep it that
            // way.
            get { return Gruppen.Single(x => x.Selected); }
        }

        private static object Res(string key) => Application.Current.Resources[key];

        /// <summary>
        /// Baut die Seite: Reiter (Teams, Einstellungen), die Gruppen mit "Gruppe hinzufügen", die Teams der gewählten Gruppe
        /// (Kopf mit den Knöpfen der Seite), die Einstellungen der Seite mit Wertung und Punkten, den Start. Wählt die erste Gruppe.
        /// </summary>
        public View Aufbauen(DataTemplate listenSymbol, DataTemplate einstellungenSymbol, DataTemplate gruppenkopf, DataTemplate teamzeile, DataTemplate kriterium,
            EventHandler gruppeHinzu, View einstellungen, params View[] teamKnöpfe)
        {
            // Four rows: the tabs, the content row shared by the team list and the settings, a
            // separator line and the start button.
            Grid grid = new Grid { RowSpacing = 0 };
            grid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TVMain = new TabView { TabStripHeight = 60, HorizontalOptions = LayoutOptions.Fill };
            // The tabs show only icons built from the page's templates; TabView_SelectionChanged
            // treats index 0 as the teams and index 1 as the settings.
            TVMain.TabItems.Add(new TabViewItem { AutomationId = "0", ControlTemplate = new ControlTemplate(listenSymbol.CreateContent) });
            TVMain.TabItems.Add(new TabViewItem { AutomationId = "1", ControlTemplate = new ControlTemplate(einstellungenSymbol.CreateContent) });
            TVMain.SelectionChanged += TabView_SelectionChanged;
            grid.Children.Add(TVMain);

            // Selection is off here; which group is chosen lives in Gruppe.Selected.
            CVGruppen = new CollectionView { ItemsSource = Gruppen, ItemTemplate = gruppenkopf, SelectionMode = SelectionMode.None };
            Button btGruppeHinzu = new Button { Text = AppResources.GruppeHinzu, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Start };
            btGruppeHinzu.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            btGruppeHinzu.Clicked += gruppeHinzu;
            Grid teamsKopf = new Grid { VerticalOptions = LayoutOptions.Start, BackgroundColor = Color.Transparent };
            teamsKopf.ColumnDefinitions.Add(new ColumnDefinition());
            Label teamsLabel = new Label { VerticalOptions = LayoutOptions.Center, MaxLines = 2, Margin = new Thickness(10), FontSize = 25, Text = AppResources.TeamsListHeader_Text };
            teamsLabel.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            teamsKopf.Children.Add(teamsLabel);
            // Each page button gets a new Auto column after the label's star column, so with two
            // buttons the header has columns 0 (label), 1 and 2.
            foreach (View knopf in teamKnöpfe)
            {
                teamsKopf.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                Grid.SetColumn(knopf, teamsKopf.ColumnDefinitions.Count - 1);
                teamsKopf.Children.Add(knopf);
            }
            // The groups, the add button and the team header sit in the list's Header, so they
            // scroll together with the teams.
            LVTeams = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                BackgroundColor = Color.Transparent,
                Header = new StackLayout { Children = { CVGruppen, btGruppeHinzu, teamsKopf } },
                ItemTemplate = teamzeile
            };
            // Shares row 1 with GridSetting; the tab selection makes one of them visible at a
            // time.
            Grid.SetRow(LVTeams, 1);
            grid.Children.Add(LVTeams);

            lvWertung = new StackLayout { Margin = new Thickness(10), BackgroundColor = Color.Transparent };
            BindableLayout.SetItemTemplate(lvWertung, kriterium);
            // The choices are strings that must equal the stored points written with invariant
            // culture.
            cbSieg = new Picker { StyleId = "cbSieg", Items = { "3", "2", "1" } };
            cbUentschieden = new Picker { StyleId = "cbUentschieden", Items = { "0", "0.5", "1" } };
            cbNiederlage = new Picker { StyleId = "cbNiederlage", Items = { "0" } };
            StackLayout setting = new StackLayout
            {
                Children =
                {
                    einstellungen,
                    Überschrift(AppResources.WertungFestlegen_Text),
                    lvWertung,
                    Überschrift(AppResources.PunkteVergabe_Text),
                    Zeile(AppResources.Sieg_Text, cbSieg),
                    Zeile(AppResources.Unentschieden_Text, cbUentschieden),
                    Zeile(AppResources.Niederlage_Text, cbNiederlage)
                }
            };
            // Hidden until the settings tab is chosen.
            GridSetting = new ScrollView { IsVisible = false, Content = setting };
            Grid.SetRow(GridSetting, 1);
            grid.Children.Add(GridSetting);

            Xamarin.Forms.Shapes.Rectangle line = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            line.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetRow(line, 2);
            grid.Children.Add(line);

            btWeiter = new Button
            {
                Padding = new Thickness(10, 0),
                Text = AppResources.Turnierplanerstellen_Content,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 2,
                CornerRadius = 10,
                Margin = new Thickness(10)
            };
            btWeiter.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightButtonForeground"), Res("DarkButtonForeground"));
            btWeiter.SetOnAppTheme<object>(Button.BorderColorProperty, Res("LightButtonBorderColor"), Res("DarkButtonBorderColor"));
            btWeiter.SetOnAppTheme<object>(VisualElement.BackgroundProperty, Res("LightButtonBackground"), Res("DarkButtonBackground"));
            btWeiter.Clicked += btWeiter_Clicked;
            Grid.SetRow(btWeiter, 3);
            grid.Children.Add(btWeiter);

            // Needs at least one group, because Gruppen[0] is selected and its teams are shown
            // first.
            foreach (Gruppe g in Gruppen)
            {
                g.Selected = false;
            }
            Gruppen[0].Selected = true;
            LVTeams.ItemsSource = Gruppen[0].Teams;
            BindableLayout.SetItemsSource(lvWertung, WertungText());
            double[] punkte = Punkte();
            // Invariant culture writes 0.5 as "0.5", matching the item text even on devices whose
            // culture uses a decimal comma.
            cbSieg.SelectedItem = punkte[0].ToString(CultureInfo.InvariantCulture);
            cbUentschieden.SelectedItem = punkte[1].ToString(CultureInfo.InvariantCulture);
            cbNiederlage.SelectedItem = punkte[2].ToString(CultureInfo.InvariantCulture);
            // The handlers are attached only after the stored values are selected, so restoring
            // them neither writes back nor saves.
            cbSieg.SelectedIndexChanged += cbPunkte_Changed;
            cbUentschieden.SelectedIndexChanged += cbPunkte_Changed;
            cbNiederlage.SelectedIndexChanged += cbPunkte_Changed;
            // Runs only once the page's own pickers and labels exist, so it can fill them.
            Neuberechnen();
            return grid;
        }

        /// <summary>
        /// Eine Überschrift der Einstellungen.
        /// </summary>
        public static Label Überschrift(string text)
        {
            Label label = new Label { Text = text, HorizontalTextAlignment = TextAlignment.Start, FontSize = 25, Margin = new Thickness(10) };
            label.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            return label;
        }

        /// <summary>
        /// Ein Text der Einstellungen (Zahlen, Beschriftungen).
        /// </summary>
        public static Label Anzeige(string text = null)
        {
            Label label = new Label { Text = text, FontSize = 20, Margin = new Thickness(10), VerticalOptions = LayoutOptions.Center };
            label.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            return label;
        }

        /// <summary>
        /// Eine Zeile der Einstellungen: Text links, das Steuerelement rechts.
        /// </summary>
        public static Grid Zeile(string text, View element)
        {
            return Zeile(Anzeige(text), element);
        }

        public static Grid Zeile(View links, View element)
        {
            Grid zeile = new Grid();
            zeile.ColumnDefinitions.Add(new ColumnDefinition());
            zeile.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            zeile.Children.Add(links);
            element.Margin = new Thickness(10, 5);
            element.HorizontalOptions = LayoutOptions.End;
            Grid.SetColumn(element, 1);
            zeile.Children.Add(element);
            return zeile;
        }

        /// <summary>
        /// Der Knopf, der der gewählten Gruppe ein Team hinzufügt.
        /// </summary>
        public IconButton HinzuKnopf()
        {
            IconButton btAddPlayer = new IconButton
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Res("CustomFont"),
                Text = (string)Res("IconAddTeam"),
                FontSize = 25,
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.End
            };
            btAddPlayer.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            btAddPlayer.Clicked += (sender, e) => TeamHinzu();
            return btAddPlayer;
        }

        /// <summary>
        /// Füllt eine Auswahl mit den angebotenen Zahlen und wählt die bisherige, wenn sie noch angeboten wird, sonst die erste.
        /// </summary>
        public int Auswahl(Picker picker, List<int> werte, int bisher)
        {
            // While this is set, the page ignores the SelectedIndexChanged events caused by
            // clearing and refilling the picker.
            Laden = true;
            picker.Items.Clear();
            werte.ForEach(x => picker.Items.Add(x.ToString()));
            // A previous value that is no longer offered gives IndexOf -1, so the first value is
            // chosen: werte [2, 4] with bisher 3 selects 2. werte needs at least one entry for the
            // lookup below.
            picker.SelectedIndex = Math.Max(werte.IndexOf(bisher), 0);
            Laden = false;
            // Returns the value now selected, which is bisher only if it is still offered.
            return werte[picker.SelectedIndex];
        }

        /// <summary>
        /// Die erste K.-o.-Runde braucht 2, 4, 8, 16 oder 32 Teams, sonst fehlt im Turnierbaum ein Spiel.
        /// </summary>
        public static bool KORunde(int teams)
        {
            // A power of two has a single bit set, so teams & (teams - 1) is zero: 8 gives 1000 &
            // 0111 = 0, while 6 gives 110 & 101 = 100.
            return teams >= 2 && teams <= 32 && (teams & (teams - 1)) == 0;
        }

        /// <summary>
        /// Wie viele der Nächstplatzierten dazukommen können, wenn aus jeder der Gruppen so viele weiterkommen
        /// (keine, wo keine Gruppe mehr als höchstens Teams hat).
        /// </summary>
        public static List<int> TeamsDazu(int gruppen, int weiter, int höchstens)
        {
            // The extra count x runs from 0 to gruppen - 1, or is only 0 once weiter reaches
            // höchstens, and the counts kept are those that make the total a valid first round.
            // With 3 groups, 2 advancing and höchstens 4, the totals 6, 7 and 8 keep only x = 2.
            return Enumerable.Range(0, weiter < höchstens ? gruppen : 1).Where(x => KORunde(gruppen * weiter + x)).ToList();
        }

        /// <summary>
        /// Wie viele aus jeder der Gruppen (höchstens so viele) weiterkommen können.
        /// </summary>
        public static List<int> TeamsWeiter(int gruppen, int höchstens)
        {
            // Keeps each count from 1 to höchstens for which some extra number works. With 3
            // groups and höchstens 4: 1 gives totals 3 to 5 (4 works), 2 gives 6 to 8 (8 works), 3
            // gives 9 to 11 and 4 only 12, none of them valid, so the result is [1, 2].
            return Enumerable.Range(1, höchstens).Where(x => TeamsDazu(gruppen, x, höchstens).Count > 0).ToList();
        }

        private void TabView_SelectionChanged(object sender, TabSelectionChangedEventArgs e)
        {
            // Any other index hides both views.
            LVTeams.IsVisible = TVMain.SelectedIndex == 0;
            GridSetting.IsVisible = TVMain.SelectedIndex == 1;
        }

        public async void GruppeHinzu()
        {
            // Allows at most 16 groups; beyond that only the alert is shown.
            if (Gruppen.Count < 16)
            {
                GoogleAnalytics.Current.SendEvent("Settings", "AddGroup");
                UserDialogs.Instance.ShowLoading();
                Gruppe gruppe1 = new Gruppe();
                // The IDs run 1 to n without gaps, since GruppeLöschen closes them, so Count + 1
                // is the next free ID.
                gruppe1.GruppenID = Gruppen.Count + 1;
                Gruppen.Add(gruppe1);
                // The new group becomes the selected one, and its empty team list is shown.
                GruppeWählen(gruppe1);
                Neuberechnen();
                StoreHelper.TunierSpeichern(tunier);
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertMaxGroups);
            }
        }

        public void GruppeLöschen(Gruppe gr)
        {
            // The event is sent even when the deletion is refused.
            GoogleAnalytics.Current.SendEvent("Settings", "DeleteGroup");
            // At least two groups stay; with two or fewer nothing happens and no alert is shown.
            if (Gruppen.Count > 2)
            {
                UserDialogs.Instance.ShowLoading();
                Gruppen.Remove(gr);
                // The deleted group may have been the selected one, so the first remaining group
                // is selected.
                GruppeWählen(Gruppen[0]);
                // Walking in ascending ID order and lowering each ID whose predecessor is missing
                // closes the gap: after deleting 2, the IDs 1, 3, 4 become 1, 2, 3, because 3
                // moves to 2 before 4 is checked.
                foreach (Gruppe g in Gruppen.OrderBy(x => x.GruppenID))
                {
                    if (Gruppen.Where(x => x.GruppenID == g.GruppenID - 1).Count() == 0 && g.GruppenID > 1)
                    {
                        g.GruppenID--;
                    }
                }
                Neuberechnen();
                StoreHelper.TunierSpeichern(tunier);
                UserDialogs.Instance.HideLoading();
            }
        }

        public void GruppeWählen(Gruppe gruppe)
        {
            // Compared by reference, so only this exact instance stays selected.
            foreach (Gruppe g in Gruppen.Where(x => (object)x != (object)gruppe))
            {
                g.Selected = false;
            }
            gruppe.Selected = true;
            ChangelistViewSoource(gruppe.Teams);
        }

        private async void ChangelistViewSoource(ObservableCollection<Team> NewSource)
        {
            // Fades the list out in steps of 0.1 with a 5 ms pause each, swaps the source while it
            // is transparent, then fades it back in.
            for (double d = 1; d > 0; d -= 0.1)
            {
                LVTeams.Opacity = d;
                await Task.Delay(5);
            }
            LVTeams.ItemsSource = NewSource;
            for (double d = 0; d <= 1; d += 0.1)
            {
                LVTeams.Opacity = d;
                await Task.Delay(5);
            }
        }

        public void TeamHinzu()
        {
            // No upper limit on teams here; Neuberechnen updates the counts the page offers.
            Gewählt.Teams.Add(new Team());
            Neuberechnen();
            StoreHelper.TunierSpeichern(tunier);
        }

        /// <summary>
        /// Löscht das Team aus seiner Gruppe, solange dort mehr als zwei bleiben.
        /// </summary>
        public async void TeamLöschen(Team team)
        {
            // Single expects the team to be in exactly one group.
            Gruppe gruppe = Gruppen.Single(x => x.Teams.Contains(team));
            // Each group keeps at least two teams, the same minimum the start button checks.
            if (gruppe.Teams.Count <= 2)
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlternotDeleteinGroupTeam);
                return;
            }
            gruppe.Teams.Remove(team);
            Neuberechnen();
            StoreHelper.TunierSpeichern(tunier);
        }

        /// <summary>
        /// Der Name im Eintrag geht an sein Team.
        /// </summary>
        public void NameGeändert(Entry entry)
        {
            if (entry.BindingContext is Team team)
            {
                team.Teamname = entry.Text;
            }
        }

        /// <summary>
        /// Verlässt der Nutzer einen Namen, den im Turnier schon ein anderes Team hat, wird er gemeldet und geleert.
        /// </summary>
        public async void NameVerlassen(Entry entry)
        {
            Team team = entry.BindingContext as Team;
            if (team == null)
            {
                return;
            }
            // Empty names are not compared, so several unnamed teams may exist while editing; the
            // start button rejects them later.
            if (team.Teamname != "" && Gruppen.SelectMany(x => x.Teams).Any(x => x != team && x.Teamname == team.Teamname))
            {
                team.Teamname = "";
                // Storing before the alert keeps the cleared name saved while the alert is
                // waiting.
                StoreHelper.TunierSpeichern(tunier);
                await UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
                return;
            }
            // A unique name is stored here, since NameGeändert only copies the text to the team.
            StoreHelper.TunierSpeichern(tunier);
        }

        /// <summary>
        /// Schiebt ein Kriterium der Wertung um eine Zeile (-1 hoch, 1 runter); Punkte bleibt vorn (die Wertung des Turniers stellt es dorthin).
        /// </summary>
        public void KriteriumVerschieben(string kriterium, int richtung)
        {
            // Works on a copy, so the tournament's array changes only through WertungSetzen.
            int[] wertung = Wertung().Clone() as int[];
            // The criterion's position among the displayed texts, which follow the order of
            // Wertung.
            int alt = WertungText().IndexOf(kriterium);
            int neu = alt + richtung;
            // Moving the first criterion up or the last one down leaves the order unchanged, but
            // it is still written and stored.
            if (neu >= 0 && neu < wertung.Length)
            {
                int wert = wertung[alt];
                wertung[alt] = wertung[neu];
                wertung[neu] = wert;
            }
            WertungSetzen(wertung);
            // Clearing first makes the layout rebuild its items even if the same list instance
            // comes back.
            BindableLayout.SetItemsSource(lvWertung, null);
            BindableLayout.SetItemsSource(lvWertung, WertungText());
            StoreHelper.TunierSpeichern(tunier);
        }

        private void cbPunkte_Changed(object sender, EventArgs e)
        {
            // Invariant culture parses "0.5" the same way on every device.
            PunkteSetzen(new double[]
            {
                Convert.ToDouble(cbSieg.SelectedItem, CultureInfo.InvariantCulture),
                Convert.ToDouble(cbUentschieden.SelectedItem, CultureInfo.InvariantCulture),
                Convert.ToDouble(cbNiederlage.SelectedItem, CultureInfo.InvariantCulture)
            });
            StoreHelper.TunierSpeichern(tunier);
        }

        /// <summary>
        /// Die Hinweise beim Besuch, bis "Nicht mehr anzeigen": erst zu den Reitern, nach dessen Antwort zum Wischen der Teams.
        /// Ein Hinweis wird nur gebaut, wenn er sich noch zeigt (sonst liefe sein Zeitgeber ohne Ende).
        /// </summary>
        private void InfosZeigen()
        {
            // The key's presence means the settings hint was turned off, so the chain goes
            // straight to the swipe hint.
            if (Application.Current.Properties.ContainsKey("InfoTournamentSettings"))
            {
                SwipeInfoZeigen();
                return;
            }
            PopupInfoTournamentSettings info = new PopupInfoTournamentSettings();
            // The swipe hint follows only when the first popup reports finished; closing it any
            // other way ends the chain for this visit.
            info.Disappearing += (sender, e) =>
            {
                if (info.finished)
                {
                    SwipeInfoZeigen();
                }
            };
            info.Show();
        }

        private void SwipeInfoZeigen()
        {
            if (!Application.Current.Properties.ContainsKey("InfoSwipeTeams"))
            {
                new PopupInfoSwipeTeams().Show();
            }
        }

        /// <summary>
        /// Start: jede Gruppe mit mindestens zwei Teams, jedes Team mit einem eigenen Namen; dann die Spiele, gespeichert, der Spielplan.
        /// </summary>
        private async void btWeiter_Clicked(object sender, EventArgs e)
        {
            // The checks run in order, and only the first one that fails is reported.
            List<Team> teams = Gruppen.SelectMany(x => x.Teams).ToList();
            if (teams.Count < 2)
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertMindestensZweiTeams);
            }
            else if (Gruppen.Any(x => x.Teams.Count < 2))
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertMinTeamsNurGruppen);
            }
            else if (teams.Any(x => string.IsNullOrWhiteSpace(x.Teamname)) || teams.Select(x => x.Teamname).Distinct().Count() != teams.Count)
            {
                // Reached when a name is blank or two teams share one: four names with one
                // repeated give three distinct names, not four.
                await UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
            }
            else
            {
                // The games are created only after every check has passed.
                CreateGames();
                tunier.ModusFinished = true;
                StoreHelper.TunierSpeichern(tunier);
                Page plan = new NavigationPage(new MehrereGruppenTurnierplan(tunier)) { BarBackgroundColor = (Color)Res("TopbarBackground"), BarTextColor = (Color)Res("TopbarForeground") };
                // The settings modal is closed before the plan is pushed, so the plan replaces it
                // instead of stacking on top of it.
                await seite.Navigation.PopModalAsync();
                await seite.Navigation.PushModalAsync(plan, true);
            }
        }
    }
}
