/*
 * Turns the tournament's games into list cells and turns the scores typed into those cells back
 * into the model. When a cell's entry loses focus it calls Ergebnis, which ends or reopens the
 * game, lets whichever tournament kinds are set reload their follow-up games, runs the wildcard
 * dialog on ties, saves, and refreshes both lists through SpielplanZeigen. Several handlers either
 * call each non-null tournament field in turn or take the first non-null one in a fixed order. The
 * toolbar handlers show the table, open the settings menu, go home or share the plan as text.
 */
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;
using MarcTron.Plugin.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The schedule page's template loaders, its game cell and its handlers (results, wildcards, tables, settings, home, print).
    public partial class MehrereGruppenTurnierplan
    {
        /// <summary>
        /// Null until the first schedule cell is built, then fixed for the page: true means those
        /// cells show the game's group instead of its designation.
        /// </summary>
        private bool? spielplanMitGruppe;

        private sealed class SpielplanTabTemplate
        {
            internal object[] parentValues;
            internal MehrereGruppenTurnierplan root;

            /// <summary>
            /// Runs each time the tab's control template is applied and returns fresh content from
            /// the page.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateSpielplanHeaderTemplate().CreateContent();
        }

        private sealed class GruppenTabTemplate
        {
            internal object[] parentValues;
            internal MehrereGruppenTurnierplan root;

            internal object LoadDataTemplate() => root.CreateGruppiertHeaderTemplate().CreateContent();
        }

        private sealed partial class GruppenHeaderTemplate
        {
            internal object[] parentValues;
            internal MehrereGruppenTurnierplan root;
        }

        /// <summary>
        /// The game cell of the "Spielplan" tab: the group where the tournament's schedule names it, else the designation.
        /// </summary>
        private sealed class SpielItemTemplate
        {
            internal object[] parentValues;
            internal MehrereGruppenTurnierplan root;

            internal object LoadDataTemplate()
            {
                // Because of ??, SourceSpielpläne is read only for the first cell, and it needs at
                // least one entry; later cells reuse the cached choice.
                root.spielplanMitGruppe = root.spielplanMitGruppe ?? !root.SourceSpielpläne[0].Bezeichnung;
                // nameof gives the property names used as binding paths, so renaming a Spiel
                // property keeps these bindings in step.
                return root.CreateSpielZelle(root.spielplanMitGruppe == true ? nameof(Spiel.Gruppe) : nameof(Spiel.Bezeichnung), nameof(Spiel.ADBanner));
            }
        }

        private sealed class GruppenItemTemplate
        {
            internal object[] parentValues;
            internal MehrereGruppenTurnierplan root;

            /// <summary>
            /// Grouped cells always show the designation, because their group header already names
            /// the group.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateSpielZelle(nameof(Spiel.Bezeichnung), nameof(Spiel.ADBannerGroup));
        }

        /// <summary>
        /// A game: its designation, the teams (or the placeholders of open slots) and the score, typed into the two entries.
        /// </summary>
        private ViewCell CreateSpielZelle(string bezeichnung, string werbung)
        {
            // Every resource is looked up by key in the application dictionary, and the converter
            // must be registered as an IValueConverter.
            object Res(string key) => Application.Current.Resources[key];
            IValueConverter converter = (IValueConverter)Res("XAMLStringConverter");

            // Columns are star, three autos, star: the score block stays centred, the home name is
            // pushed to its left and the guest name to its right.
            Grid grid = new Grid { Padding = new Thickness(10, 5) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Label CreateLabel(string pfad, int zeile, int spalte, TextAlignment ausrichtung)
            {
                Label label = new Label { HorizontalTextAlignment = ausrichtung, VerticalOptions = LayoutOptions.Center };
                label.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
                if (pfad != null)
                {
                    // Every bound text goes through the string converter, and a null path leaves
                    // the label unbound so the caller can set fixed text.
                    label.SetBinding(Label.TextProperty, new Binding(pfad, converter: converter));
                }
                Grid.SetRow(label, zeile);
                Grid.SetColumn(label, spalte);
                grid.Children.Add(label);
                return label;
            }

            Entry CreateEntry(int spalte)
            {
                // The entries have no binding; their text is set only by the BindingContextChanged
                // handler below and read back on Unfocused.
                Entry entry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "-", WidthRequest = 40, HorizontalTextAlignment = TextAlignment.Center };
                entry.SetOnAppTheme<object>(Entry.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
                Grid.SetRow(entry, 1);
                Grid.SetColumn(entry, spalte);
                grid.Children.Add(entry);
                return entry;
            }

            // The row 0 title spans all five columns.
            Grid.SetColumnSpan(CreateLabel(bezeichnung, 0, 0, TextAlignment.Center), 5);
            CreateLabel(nameof(Spiel.NameHeim), 1, 0, TextAlignment.End);
            Entry entHeim = CreateEntry(1);
            CreateLabel(null, 1, 2, TextAlignment.Center).Text = ":";
            Entry entGast = CreateEntry(3);
            CreateLabel(nameof(Spiel.NameGast), 1, 4, TextAlignment.Start);

            MTAdView banner = new MTAdView();
            // The banner's visibility binds to the flag named by werbung, so the flat list and the
            // grouped list can show banners under different games.
            banner.SetBinding(VisualElement.IsVisibleProperty, werbung);
            Grid.SetRow(banner, 2);
            Grid.SetColumnSpan(banner, 5);
            grid.Children.Add(banner);

            // Reused cells get a new game, so the entries are refilled from it: an ended 3:1 game
            // shows "3" and "1", while an open game or a null context shows empty boxes.
            grid.BindingContextChanged += (sender, e) =>
            {
                Spiel spiel = grid.BindingContext as Spiel;
                bool gespielt = spiel != null && spiel.Ausgang != SpielAusgang.NichtGespielt;
                entHeim.Text = gespielt ? spiel.PktHeim.ToString() : "";
                entGast.Text = gespielt ? spiel.PktGast.ToString() : "";
            };
            // Leaving either box sends both texts, so a score counts only once both sides parse.
            entHeim.Unfocused += (sender, e) => Ergebnis(grid.BindingContext as Spiel, entHeim.Text, entGast.Text);
            entGast.Unfocused += (sender, e) => Ergebnis(grid.BindingContext as Spiel, entHeim.Text, entGast.Text);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Both points typed: the game ends and the tournament reloads its games; points cleared: an ended game is open again.
        /// Changing an ended game whose later games are played asks first; every change is saved.
        /// </summary>
        private async void Ergebnis(Spiel spiel, string textHeim, string textGast)
        {
            // A game with an open slot takes no score, and refreshing the lists throws the typed
            // text away.
            if (spiel == null || spiel.TeamHeim == null || spiel.TeamGast == null)
            {
                SpielplanZeigen();
                return;
            }
            // Uses & instead of && so both TryParse calls run and pktGast is definitely assigned
            // even when the home text fails.
            bool gültig = int.TryParse(textHeim, out int pktHeim) & int.TryParse(textGast, out int pktGast);
            bool gespielt = spiel.Ausgang != SpielAusgang.NichtGespielt;
            // Nothing to do when an open game still lacks a valid pair (for example only "2" typed
            // on the home side), or when an ended 2:1 game gets 2 and 1 again; neither case saves.
            if ((!gültig && !gespielt) || (gültig && gespielt && pktHeim == spiel.PktHeim && pktGast == spiel.PktGast))
            {
                return;
            }
            // A draw is rejected for every game of a pure KO tournament and for games listed in
            // the KO games, and the list is redrawn so the entries go back to the stored values.
            if (gültig && pktHeim == pktGast && IstKOSpiel(spiel))
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertKOSpielnichtunentschieden);
                SpielplanZeigen();
                return;
            }
            // Editing an ended game first reopens it and lets the tournament undo the follow-up
            // games it fed; clearing the boxes stops here and leaves the game open.
            if (gespielt)
            {
                // Cancelling the confirmation redraws the list, so the typed values vanish and the
                // game stays as it was.
                if (SpielDanachGespielt(spiel) && !await UserDialogs.Instance.ConfirmAsync(AppResources.SpielbearbeitenMitSpielDanach, null, AppResources.Fortfahren, AppResources.Cancel))
                {
                    SpielplanZeigen();
                    return;
                }
                spiel.SpielUnbeendet();
                ReloadGames(spiel, false);
            }
            // Runs for a newly ended game and for a changed score alike; the group that
            // ReloadGames returns starts the tie handling.
            if (gültig)
            {
                spiel.PktHeim = pktHeim;
                spiel.PktGast = pktGast;
                spiel.SpielBeendet();
                await WildcardsWählen(spiel, ReloadGames(spiel, true));
            }
            // Reached by every path that changed the game, so each accepted edit is saved before
            // the lists refresh.
            StoreHelper.TunierSpeichern(tunier);
            SpielplanZeigen();
        }

        /// <summary>
        /// A tie at a qualifying place: the user sets the order in the table, then it is applied and the games are reloaded.
        /// </summary>
        private async Task WildcardsWählen(Spiel spiel, Gruppe gruppe)
        {
            // Repeats as long as reloading reports a group, so one result can lead to several tie
            // dialogs one after another.
            while (gruppe != null)
            {
                string header;
                // A group id of -1 stands for the extra teams that advance in addition; its header
                // takes the count from the group-KO tournament, else from the intermediate-group
                // tournament.
                if (gruppe.GruppenID == -1)
                {
                    int dazu = gruppenKOTunier?.TeamsWeiterkommenDazu ?? zwischengruppenTunier.ZwischengruppeTeamsWeiterkommenDazu;
                    header = AppResources.TeamsWeiterDazuWildcardInfo1 + dazu + AppResources.TeamsWeiterDazuWildcardInfo2;
                }
                else
                {
                    header = AppResources.TeamsWeiterWildcardInfo1 + gruppe.Gruppenname + AppResources.TeamsWeiterWildcardInfo2;
                }
                // Each team's wildcard place starts at its current place, so the popup opens with
                // the existing order.
                gruppe.Teams.ToList().ForEach(x => x.WildcardSt = x.PlatzierungSt);
                PopupTable popup = new PopupTable(gruppe.Teams.ToList(), header, AppResources.CDWildcard_PrimaryButtonText, AppResources.CDWildcard_SecondaryButtonText, AppResources.CDWildcard_CloseButtonText, true, false, false);
                // Any answer other than "1" leaves the loop without applying the order.
                if (await popup.Show() != "1")
                {
                    return;
                }
                // The extra-teams order goes to whichever of the two tournaments exists, and the
                // loop ends without another reload.
                if (gruppe.GruppenID == -1)
                {
                    gruppenKOTunier?.TeamsDazuWildcard(gruppe.Teams.ToList());
                    zwischengruppenTunier?.TeamsDazuWildcard(gruppe.Teams.ToList());
                    return;
                }
                // The order is marked as set by wildcard, the teams are placed again, and the
                // reload may report the next tied group.
                gruppe.Wildcard = true;
                TeamsPlatzieren(gruppe);
                gruppe = ReloadGames(spiel, true);
            }
        }

        /// <summary>
        /// The KO tournament only reloads and never returns a group. Because of ??, the next
        /// tournament is also asked whenever the one before it is null or returns null; the result
        /// is null when none reports a group.
        /// </summary>
        private Gruppe ReloadGames(Spiel spiel, bool GameAdded)
        {
            kotunier?.ReloadGames(spiel, GameAdded);
            return gruppenKOTunier?.ReloadGames(spiel, GameAdded) ?? EntscheidungsgruppeTunier?.ReloadGames(spiel, GameAdded) ?? zwischengruppenTunier?.ReloadGames(spiel, GameAdded);
        }

        private void TeamsPlatzieren(Gruppe gruppe)
        {
            // The deciding group is placed by its own method; every other group goes to each
            // tournament that is present.
            if (gruppe == EntscheidungsgruppeTunier?.Entscheidungsgruppe)
            {
                EntscheidungsgruppeTunier.EntscheidungsGruppePlatzieren();
                return;
            }
            gruppenKOTunier?.TeamsPlatzieren(gruppe);
            EntscheidungsgruppeTunier?.TeamsPlatzieren(gruppe);
            zwischengruppenTunier?.TeamsPlatzieren(gruppe);
        }

        private bool IstKOSpiel(Spiel spiel)
        {
            // In a pure KO tournament every game counts as a KO game; otherwise the game must be
            // listed in a KO game list.
            return kotunier != null || gruppenKOTunier?.KOSpiele.Contains(spiel) == true || zwischengruppenTunier?.KOSpiele.Contains(spiel) == true;
        }

        /// <summary>
        /// A played game takes its team from this game, or from this game's group.
        /// </summary>
        private bool SpielDanachGespielt(Spiel spiel)
        {
            Gruppe gruppe = AlleGruppen.FirstOrDefault(x => x.Spiele.Contains(spiel));
            // True when a played game takes a team from this game, or, if this game is in a group,
            // when a played game takes from that group or takes any team from a place at all.
            return tunier.Spiele.Any(x => x.Ausgang != SpielAusgang.NichtGespielt && (x.SpielVoraus1 == spiel || x.SpielVoraus2 == spiel
                || (gruppe != null && (x.Gruppevoraus1 == gruppe || x.Gruppevoraus2 == gruppe || x.PlatzVoraus1 != null || x.PlatzVoraus2 != null))));
        }

        private List<Gruppe> AlleGruppen
        {
            get
            {
                // A new list on each read: main groups from the first tournament that has them,
                // then the deciding group, then the intermediate groups.
                List<Gruppe> gruppen = new List<Gruppe>();
                gruppen.AddRange(gruppenKOTunier?.Gruppen ?? EntscheidungsgruppeTunier?.Gruppen ?? zwischengruppenTunier?.Gruppen ?? Enumerable.Empty<Gruppe>());
                if (EntscheidungsgruppeTunier != null)
                {
                    gruppen.Add(EntscheidungsgruppeTunier.Entscheidungsgruppe);
                }
                gruppen.AddRange(zwischengruppenTunier?.Zwischengruppen ?? new List<Gruppe>());
                return gruppen;
            }
        }

        private void SpielplanZeigen()
        {
            // Needs two entries: index 0 feeds the flat schedule and index 1 the grouped list.
            IList<MehrereSpielpläne> spielpläne = SourceSpielpläne;
            LVSpielplan.ItemsSource = spielpläne[0].Spielplan.ItemsSource;
            LVGroups.ItemsSource = spielpläne[1].Spielplan.ItemsSource;
        }

        private void TVTunierplan_SelectionChanged(object sender, TabSelectionChangedEventArgs e)
        {
            // Positions follow the order the tabs were added in, so position 0 is the schedule and
            // 1 the groups; any other position hides both lists.
            LVSpielplan.IsVisible = e.NewPosition == 0;
            LVGroups.IsVisible = e.NewPosition == 1;
        }

        private Gruppe GruppeVon(IconButton button)
        {
            // A header button carries its group's converted name in AutomationId, and the first
            // group with a matching name is returned; null when none matches.
            return AlleGruppen.FirstOrDefault(x => XAMLStringConverter.Convert(x.Gruppenname) == button.AutomationId);
        }

        /// <summary>
        /// The table button of a group header shows only where the header names a group.
        /// </summary>
        private void btGruppenStand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to AutomationId changes, which is when a header button is bound to its
            // group name.
            if (e.PropertyName == nameof(AutomationId))
            {
                (sender as IconButton).IsVisible = GruppeVon(sender as IconButton) != null;
            }
        }

        private async void btGruppenStand_Clicked(object sender, EventArgs e)
        {
            Gruppe gruppe = GruppeVon(sender as IconButton);
            // Placing the teams first makes the table show the current order.
            TeamsPlatzieren(gruppe);
            await new PopupTable(gruppe.Teams.ToList(), gruppe.Gruppenname, "", "", AppResources.Schließen_CloseButtonText, false, false, false).Show();
        }

        private void AlleTeamsPlatzieren()
        {
            // Every tournament that is set is asked to place its teams, so the tables and the
            // printout use current places.
            kotunier?.TeamsPlatzieren();
            allegegenalletunier?.TeamsPlatzieren();
            gruppenKOTunier?.AlleTeamsPlatzieren();
            EntscheidungsgruppeTunier?.AlleTeamsPlatzieren();
            zwischengruppenTunier?.AlleTeamsPlatzieren();
        }

        private async void TBITable_Clicked(object sender, EventArgs e)
        {
            AlleTeamsPlatzieren();
            // Tells the table popup whether any KO stage exists.
            bool koRunde = kotunier != null || gruppenKOTunier != null || zwischengruppenTunier != null;
            await new PopupTable(tunier.Teams.ToList(), AppResources.TabelleHeader_Text, "", "", AppResources.Schließen_CloseButtonText, false, koRunde, false).Show();
        }

        private async void TBISettings_Clicked(object sender, EventArgs e)
        {
            // Taken from the first tournament that has a value. Because the check is for false, a
            // null result does not offer the return round.
            bool? hinundRück = allegegenalletunier?.HinundRück ?? gruppenKOTunier?.HinundRück ?? EntscheidungsgruppeTunier?.HinundRück ?? zwischengruppenTunier?.HinundRück;
            List<string> aktionen = new List<string>();
            if (hinundRück == false)
            {
                // The sheet returns the chosen button text, so the branches below compare against
                // the same resource strings; Cancel matches none of them.
                aktionen.Add(AppResources.btEinstellungenRückrunde_Content);
            }
            aktionen.Add(AppResources.btEinstellungenSpielerHinzu_Content);
            if (kotunier == null)
            {
                aktionen.Add(AppResources.btEinstellungenWertung_Content);
            }
            aktionen.Add(AppResources.btEinstellungenSonstiges_Content);

            string aktion = await UserDialogs.Instance.ActionSheetAsync(AppResources.ABBSettings_Label, AppResources.Cancel, null, null, aktionen.ToArray());
            if (aktion == AppResources.btEinstellungenRückrunde_Content)
            {
                if (await UserDialogs.Instance.ConfirmAsync(AppResources.CDRückrundeWarning, AppResources.btEinstellungenRückrunde_Content, AppResources.Fortfahren, AppResources.Cancel))
                {
                    allegegenalletunier?.RückrundeHinzu();
                    gruppenKOTunier?.RückrundeHinzu();
                    EntscheidungsgruppeTunier?.RückrundeHinzu();
                    zwischengruppenTunier?.RückrundeHinzu();
                    StoreHelper.TunierSpeichern(tunier);
                    SpielplanZeigen();
                }
            }
            else if (aktion == AppResources.btEinstellungenSpielerHinzu_Content)
            {
                await SpielerHinzu();
            }
            else if (aktion == AppResources.btEinstellungenWertung_Content)
            {
                await new PopupWertung(tunier).Show();
                SpielplanZeigen();
            }
            else if (aktion == AppResources.btEinstellungenSonstiges_Content)
            {
                await TurniereinstellungenBearbeiten();
            }
        }

        private async Task SpielerHinzu()
        {
            // A pure KO tournament shows its own warning text.
            string warnung = kotunier != null ? AppResources.CDSpielerHinzuWarningnurKO : AppResources.CDSpielerHinzuWarning;
            if (!await UserDialogs.Instance.ConfirmAsync(warnung, AppResources.btEinstellungenSpielerHinzu_Content, AppResources.Fortfahren, AppResources.Cancel))
            {
                return;
            }
            PromptResult name = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                Message = AppResources.TBSpielerHinzuInfo_Text,
                Placeholder = AppResources.TBSpielerHinzu_PlaceholderText,
                OkText = AppResources.CDSpielerHinzu_PrimaryButtonText,
                CancelText = AppResources.Cancel,
                MaxLength = 50,
                InputType = InputType.Name
            });
            // Trimmed before Ok is checked, so this relies on Text being set even when the prompt
            // is cancelled.
            string teamname = name.Text.Trim();
            if (!name.Ok || teamname == "")
            {
                return;
            }
            // The comparison is exact and case-sensitive, so "Team" and "team" count as different
            // names.
            if (tunier.Teams.Any(x => x.Teamname == teamname))
            {
                await UserDialogs.Instance.AlertAsync(AppResources.AlertDiffrentNames);
                return;
            }
            tunier.SpielerHinzu(teamname);
            StoreHelper.TunierSpeichern(tunier);
            SpielplanZeigen();
        }

        /// <summary>
        /// Back to the tournament's settings page: the mode is no longer finished.
        /// </summary>
        private async Task TurniereinstellungenBearbeiten()
        {
            if (!await UserDialogs.Instance.ConfirmAsync(AppResources.CDTurniermodusWarning, AppResources.TurniereinstellungenBearbeiten, AppResources.Fortfahren, AppResources.Cancel))
            {
                return;
            }
            // The mode is marked unfinished and saved before leaving, so the settings page opens
            // in edit mode.
            tunier.ModusFinished = false;
            StoreHelper.TunierSpeichern(tunier);

            // The settings page is chosen from the first tournament field that is set, in this
            // order, with intermediate groups as the fallback.
            Page page;
            if (allegegenalletunier != null)
            {
                page = new NurGruppenphasePage(allegegenalletunier);
            }
            else if (kotunier != null)
            {
                page = new NurKOPhasePage(kotunier);
            }
            else if (gruppenKOTunier != null)
            {
                page = new GruppenKOPage(gruppenKOTunier);
            }
            else if (EntscheidungsgruppeTunier != null)
            {
                page = new EntscheidungsgruppePage(EntscheidungsgruppeTunier);
            }
            else
            {
                page = new ZwischengruppenTurnierPage(zwischengruppenTunier);
            }

            // Closes this modal page before pushing the settings page as a new modal.
            await Navigation.PopModalAsync();
            await Navigation.PushModalAsync(new NavigationPage(page) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
        }

        private async void TBIHome_Clicked(object sender, EventArgs e)
        {
            // Saved before the modal page closes.
            StoreHelper.TunierSpeichern(tunier);
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// The schedule and the table as text, handed to the platform's share service (to print or send).
        /// </summary>
        private async void TBIPrint_Clicked(object sender, EventArgs e)
        {
            // Places every team first, so PlatzierungSt is current for the table part.
            AlleTeamsPlatzieren();
            StringBuilder text = new StringBuilder();
            text.AppendLine(tunier.Name);
            text.AppendLine();
            text.AppendLine(AppResources.Spielplan);
            IList<MehrereSpielpläne> spielpläne = SourceSpielpläne;
            foreach (Spiel spiel in spielpläne[0].Spielplan.ItemsSource)
            {
                // The result comes after the converted text, separated by three spaces, for
                // example "…: Home - Guest   3:1"; open games get no suffix.
                string ergebnis = spiel.Ausgang != SpielAusgang.NichtGespielt ? "   " + spiel.PktHeim + ":" + spiel.PktGast : "";
                // Reads the flag from SourceSpielpläne each time instead of the cached
                // spielplanMitGruppe; true gives the designation, the same choice the schedule
                // cells make.
                string bezeichnung = spielpläne[0].Bezeichnung ? spiel.Bezeichnung : spiel.Gruppe;
                text.AppendLine(XAMLStringConverter.Convert(bezeichnung + ": " + spiel.NameHeim + " - " + spiel.NameGast) + ergebnis);
            }
            text.AppendLine();
            text.AppendLine(AppResources.TabelleHeader_Text);
            // Teams are listed in the tournament's own order, not sorted by place.
            foreach (Team team in tunier.Teams)
            {
                text.AppendLine(team.PlatzierungSt + ". " + XAMLStringConverter.Convert(team.Teamname) + "   " + team.PunkteSt + "   " + team.Torverhältnis);
            }
            await Share.RequestAsync(new ShareTextRequest { Title = tunier.Name, Text = text.ToString() });
        }
    }
}
