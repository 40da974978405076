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
            Phone phone = new Phone();
            if (!hinweise)
            {
                File.WriteAllLines(Path.Combine(phone.Ordner, "Properties.json"), new[] { "InfoSwipeTounrnaments\tSystem.String\tnotagain", "InfoBackToSettings\tSystem.String\tnotagain" });
            }
            tunier.Name = "Cup";
            tunier.ModusFinished = true;
            StoreHelper.TunierSpeichern(tunier);
            phone.Start();
            ListView liste = phone.Find<ListView>();
            phone.Tap(liste, phone.Run(() => liste.ShownItems.First().Item));
            return phone;
        }

        private static GruppenKOTunier GruppenKO(int weiterDazu = 0)
        {
            GruppenKOTunier t = new GruppenKOTunier() { TeamsWeiterkommen = weiterDazu > 0 ? 1 : 2, TeamsWeiterkommenDazu = weiterDazu };
            t.Gruppen = new System.Collections.ObjectModel.ObservableCollection<Gruppe>()
            {
                new Gruppe() { GruppenID = 1, Teams = Teams("A1", "A2", "A3") },
                new Gruppe() { GruppenID = 2, Teams = Teams("B1", "B2", "B3") },
            };
            t.CreateGames();
            return t;
        }

        private static KOTunier KO(int teams)
        {
            KOTunier t = new KOTunier() { Teams = Teams(teams) };
            TunierHelper.KOSpielplan(t);
            return t;
        }

        private static ListView Liste(Phone phone) => phone.Find<ListView>(x => x.IsVisible && x.ItemsSource?.Cast<object>().FirstOrDefault() is Spiel || x.IsVisible && x.IsGroupingEnabled);

        /// <summary>The rows of the visible schedule list as the user reads them.</summary>
        private static List<string> Zeilen(Phone phone)
        {
            ListView liste = Liste(phone);
            return phone.Run(() => liste.ShownItems.Select(x => string.Join(" ", Baum(x.Element).OfType<VisualElement>().Where(v => v.IsVisible && !(v is IconButton))
                .Select(v => v is Label l ? l.Text : v is Entry e ? (e.Text == "" ? "-" : e.Text) : null).Where(t => t != null).Select(XAMLStringConverter.Convert))).ToList());
        }

        private static IEnumerable<Element> Baum(Element element)
        {
            return new[] { element }.Concat(element.LogicalChildren.SelectMany(Baum));
        }

        /// <summary>Types the points into the cell of the game heim : gast in the visible list.</summary>
        private static void Ergebnis(Phone phone, string heim, int pktHeim, string gast, int pktGast)
        {
            ListView liste = Liste(phone);
            List<Entry> entries = phone.Run(() => Baum(liste.ShownItems.Single(x => x.Item is Spiel s && s.NameHeim == heim && s.NameGast == gast).Element).OfType<Entry>().ToList());
            phone.Type(entries[0], pktHeim.ToString());
            phone.Type(entries[1], pktGast.ToString());
        }

        private static T Gespeichert<T>() where T : Tunier => (T)StoreHelper.AlleTuniereAuslesen().Single();

        [Fact]
        public void Spielplan_ZeigtSpieleInReihenfolgeUndGruppiertMitPlatzhaltern()
        {
            using (Phone phone = Öffnen(GruppenKO()))
            {
                Assert.IsType<MehrereGruppenTurnierplan>(phone.Top);
                List<string> zeilen = Zeilen(phone);
                Assert.Equal(9, zeilen.Count);
                Assert.Equal("Group A A2 - : - A3", zeilen[0]);
                Assert.Equal("Group B B2 - : - B3", zeilen[1]);
                Assert.Equal("Semi-final 1 1. Group A - : - 2. Group B", zeilen[6]);
                Assert.Equal("Final Winner Semi-final 1 - : - Winner Semi-final 2", zeilen[8].Replace('\u00A0', ' '));

                phone.Run(() => phone.Find<TabView>().Select(1));
                zeilen = Zeilen(phone);
                Assert.Equal(new[] { "Group A", "Game 1 A2 - : - A3" }, zeilen.Take(2));
                Assert.Contains("Semi-final", zeilen);
                List<IconButton> tabellen = phone.FindAll<IconButton>(x => x.StyleId == "btGruppenStand");
                Assert.Equal(new[] { true, true, false, false }, tabellen.Select(x => x.IsVisible));
            }
        }
    }
}
