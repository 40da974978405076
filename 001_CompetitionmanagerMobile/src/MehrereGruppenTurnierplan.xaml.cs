/*
 * Shows a tournament's match schedule in two list views and may show an interstitial ad when the
 * page appears. The constructor stores the tournament and, when its exact runtime type is one of
 * five tournament classes, also keeps a typed reference to it. Each time the page appears,
 * OnAppearing reads SourceSpielpläne twice and binds the first schedule's items to LVSpielplan and
 * the second's to LVGroups. The SourceSpielpläne getter is more than a read: on every call it
 * clears the ad flags on the tournament's games and, when the "Version" resource is true, sets
 * those flags again on chosen games.
 */
using MarcTron.Plugin;
using Newtonsoft.Json;
using Plugin.StoreReview;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CompetitionmanagerMobile
{
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        /// <summary>
        /// Returned by SourceSpielpläne only when the tournament is none of the five handled types;
        /// it starts empty here.
        /// </summary>
        List<MehrereSpielpläne> Spielpläne = new List<MehrereSpielpläne>();
        private Tunier tunier;
        private ObservableCollection<Team> Teams = new ObservableCollection<Team>();
        /// <summary>
        /// Both time spans start at ten minutes.
        /// </summary>
        private TimeSpan LastTime = new System.TimeSpan(0, 10, 0);
        private TimeSpan RunningTime = new System.TimeSpan(0, 10, 0);
        private bool stoptimer = true;
        bool PlayVisibility = true;
        private bool SafeRunning = false;

        /// <summary>
        /// Counts page appearances since the last interstitial. Starting at -1 makes the first
        /// appearance show an ad.
        /// </summary>
        int WerbungCounter = -1;
        bool ResetVisibility = true;

        public KOTunier kotunier;

        public AlleGegenAlleTunier allegegenalletunier;
        public GruppenKOTunier gruppenKOTunier;

        public EntscheidungsgruppeTunier EntscheidungsgruppeTunier;

        public ZwischengruppenTunier zwischengruppenTunier;
        Gruppe wildcardgruppe = new Gruppe();

        public int NewWindowID = new int();
        bool PauseVisibility;

        List<Object> AlleTuniere;


        /// <summary>
        /// Subscribed to in the constructor. Nothing in this file raises it.
        /// </summary>
        public event EventHandler UpdateTimer;
        public MehrereGruppenTurnierplan(Tunier tunier)
        {
            GoogleAnalytics.Current.SendView("MehrereGruppenTurnierplan");
            this.tunier = tunier;
            this.Title = tunier.Name;
            // The checks compare exact types with GetType(), so a subclass of any of these
            // tournament types matches none of them, and its typed field stays null.
            if (tunier.GetType() == typeof(KOTunier))
            {
                kotunier = tunier as KOTunier;
            }
            else if (tunier.GetType() == typeof(AlleGegenAlleTunier))
            {
                allegegenalletunier = tunier as AlleGegenAlleTunier;
            }
            else if (tunier.GetType() == typeof(GruppenKOTunier))
            {
                gruppenKOTunier = tunier as GruppenKOTunier;
            }
            else if (tunier.GetType() == typeof(EntscheidungsgruppeTunier))
            {
                EntscheidungsgruppeTunier = tunier as EntscheidungsgruppeTunier;
            }
            else if (tunier.GetType() == typeof(ZwischengruppenTunier))
            {
                zwischengruppenTunier = tunier as ZwischengruppenTunier;
            }
            // InitializeComponent creates the named views (TVTunierplan, LVSpielplan, LVGroups)
            // that the handlers and OnAppearing use.
            InitializeComponent();
            UpdateTimer += MehrereGruppenTurnierplan_UpdateTimer;
            // A new PopupBackToSettings is shown each time this page is built.
            new PopupBackToSettings().Show();
        }



        void ToolbarTable_Clicked(object sender, EventArgs e)
        {
            // Switches the tabbed view to its second tab, index 1.
            TVTunierplan.SelectedIndex = 1;
        }
        protected override async void OnAppearing()
        {

            // Ads and banner flags apply only when the "Version" resource holds a boolean true. A
            // missing-type or false value skips them.
            if ((Application.Current.Resources["Version"] as bool?) == true)
            {
                // Trace: the first appearance sees -1, shows an ad, resets to 0, then increments
                // to 1. Later appearances raise it to 2, then 3. The fourth appearance sees 3 and
                // shows an ad again. So ads appear on appearances 1, 4, 7 and so on.
                if (WerbungCounter >= 3 || WerbungCounter == -1)
                {
                    GoogleAnalytics.Current.SendEvent("Ads", "ShowInterstitialRequested");
                    // The interstitial that is currently loaded is shown first. The next one is
                    // then requested for the platform, so a later appearance has an ad ready.
                    CrossMTAdmob.Current.ShowInterstitial();

                    if (Device.RuntimePlatform == "iOS")
                    {
                        CrossMTAdmob.Current.LoadInterstitial("ca-app-pub-XXXXXXXXXXXXXXXX/IOS_INTERSTITIAL_ID");
                    }
                    else
                    {
                        CrossMTAdmob.Current.LoadInterstitial("ca-app-pub-XXXXXXXXXXXXXXXX/ANDROID_INTERSTITIAL_ID");
                    }
                    WerbungCounter = 0;
                }
                WerbungCounter++;
            }

            // Each access to SourceSpielpläne recomputes the banner flags, so these two lines run
            // that work twice. The returned list needs at least two schedules.
            LVSpielplan.ItemsSource = SourceSpielpläne[0].Spielplan.ItemsSource;
            LVGroups.ItemsSource = SourceSpielpläne[1].Spielplan.ItemsSource;


        }

        /// <summary>
        /// Gives the tournament's list of schedules. It first sets the ADBanner and ADBannerGroup
        /// flags on its games, so the list views can place ad rows. The flags are always cleared
        /// first, so an earlier call leaves no stale banners. For the game-level banner, fewer than
        /// 10 games puts it on the last game. From 10 to 19 games, it goes on index Count/2 - 1;
        /// for example, 14 games gives index 6. At 20 or more, it goes on every tenth game.
        /// </summary>
        IList<MehrereSpielpläne> SourceSpielpläne
        {
            get
            {
                if (tunier.GetType() == typeof(KOTunier))
                {
                    (tunier as KOTunier).Spiele.ForEach(x => x.ADBanner = false);
                    (tunier as KOTunier).Spiele.ForEach(x => x.ADBannerGroup = false);
                    if ((Application.Current.Resources["Version"] as bool?) == true)
                    {
                        // The last game of Finale2 gets a group banner only when that round has
                        // games.
                        if ((tunier as KOTunier).Finale2.Count > 0)
                        {
                            (tunier as KOTunier).Finale2.Last().ADBannerGroup = true;
                        }
                        // The choice to flag the last Finale8 game rests on the total game count
                        // being over seven, not on Finale8's own count.
                        if ((tunier as KOTunier).Spiele.Count > 7)
                        {
                            (tunier as KOTunier).Finale8.Last().ADBannerGroup = true;
                        }

                        if ((tunier as KOTunier).Spiele.Count < 10)
                        {
                            (tunier as KOTunier).Spiele.Last().ADBanner = true;
                        }
                        else if ((tunier as KOTunier).Spiele.Count < 20)
                        {
                            (tunier as KOTunier).Spiele[(tunier as KOTunier).Spiele.Count / 2 - 1].ADBanner = true;
                        }
                        else
                        {
                            // Indices 9, 19, 29 and so on. With 25 games, banners land on the 10th
                            // and 20th games.
                            for (int i = 9; i < (tunier as KOTunier).Spiele.Count; i += 10)
                            {
                                (tunier as KOTunier).Spiele[i].ADBanner = true;
                            }
                        }
                    }
                    // A knockout tournament returns its Spielpläne collection.
                    return (tunier as KOTunier).Spielpläne;
                }
                else if (tunier.GetType() == typeof(AlleGegenAlleTunier))
                {
                    (tunier as AlleGegenAlleTunier).Spiele.ForEach(x => x.ADBanner = false);
                    (tunier as AlleGegenAlleTunier).Spiele.ForEach(x => x.ADBannerGroup = false);
                    if ((Application.Current.Resources["Version"] as bool?) == true)
                    {
                        (tunier as AlleGegenAlleTunier).Hinrunde.Last().ADBannerGroup = true;

                        // The return round gets its own group banner only in home-and-away mode.
                        if ((tunier as AlleGegenAlleTunier).HinundRück)
                        {
                            (tunier as AlleGegenAlleTunier).Rückrunde.Last().ADBannerGroup = true;
                        }

                        if ((tunier as AlleGegenAlleTunier).Spiele.Count < 10)
                        {
                            (tunier as AlleGegenAlleTunier).Spiele.Last().ADBanner = true;
                        }
                        else if ((tunier as AlleGegenAlleTunier).Spiele.Count < 20)
                        {
                            (tunier as AlleGegenAlleTunier).Spiele[(tunier as AlleGegenAlleTunier).Spiele.Count / 2 - 1].ADBanner = true;
                        }
                        else
                        {
                            for (int i = 9; i < (tunier as AlleGegenAlleTunier).Spiele.Count; i += 10)
                            {
                                (tunier as AlleGegenAlleTunier).Spiele[i].ADBanner = true;
                            }
                        }
                    }
                    // The round-robin type returns Spielplan, not Spielpläne.
                    return (tunier as AlleGegenAlleTunier).Spielplan;
                }
                else if (tunier.GetType() == typeof(GruppenKOTunier))
                {
                    (tunier as GruppenKOTunier).Spiele.ForEach(x => x.ADBanner = false);
                    (tunier as GruppenKOTunier).Spiele.ForEach(x => x.ADBannerGroup = false);
                    // A group banner goes on the last game of the last group and on the last game
                    // of group Count/2 - 1. With four groups, that is index 1, the second group.
                    if ((Application.Current.Resources["Version"] as bool?) == true)
                    {

                        (tunier as GruppenKOTunier).Gruppen.Last().Spiele.Last().ADBannerGroup = true;
                        (tunier as GruppenKOTunier).Gruppen[(tunier as GruppenKOTunier).Gruppen.Count / 2 - 1].Spiele.Last().ADBannerGroup = true;

                        // The last Finale4 game is flagged only when there are at least seven
                        // knockout games.
                        if ((tunier as GruppenKOTunier).KOSpiele.Count >= 7)
                        {
                            (tunier as GruppenKOTunier).Finale4.Last().ADBannerGroup = true;
                        }

                        // The size threshold counts Spiele, but the middle and every-tenth banners
                        // are set by indexing Spielplan.
                        if ((tunier as GruppenKOTunier).Spiele.Count < 10)
                        {
                            (tunier as GruppenKOTunier).Spiele.Last().ADBanner = true;
                        }
                        else if ((tunier as GruppenKOTunier).Spiele.Count < 20)
                        {
                            (tunier as GruppenKOTunier).Spielplan[(tunier as GruppenKOTunier).Spielplan.Count / 2 - 1].ADBanner = true;
                        }
                        else
                        {
                            // The loop bound uses Spiele.Count while the index goes into
                            // Spielplan, so both lists must be at least that long.
                            for (int i = 9; i < (tunier as GruppenKOTunier).Spiele.Count; i += 10)
                            {
                                (tunier as GruppenKOTunier).Spielplan[i].ADBanner = true;
                            }
                        }
                    }
                    // A group-knockout tournament returns its Spielpläne collection after the
                    // flags are set.
                    return (tunier as GruppenKOTunier).Spielpläne;
                }
                else if (tunier.GetType() == typeof(EntscheidungsgruppeTunier))
                {
                    (tunier as EntscheidungsgruppeTunier).Spiele.ForEach(x => x.ADBanner = false);
                    (tunier as EntscheidungsgruppeTunier).Spiele.ForEach(x => x.ADBannerGroup = false);
                    // Same group-banner rule as the group-knockout case: the last group's last
                    // game and the last game of group Count/2 - 1. This type has no knockout-round
                    // banner.
                    if ((Application.Current.Resources["Version"] as bool?) == true)
                    {
                        (tunier as EntscheidungsgruppeTunier).Gruppen.Last().Spiele.Last().ADBannerGroup = true;
                        (tunier as EntscheidungsgruppeTunier).Gruppen[(tunier as EntscheidungsgruppeTunier).Gruppen.Count / 2 - 1].Spiele.Last().ADBannerGroup = true;

                        if ((tunier as EntscheidungsgruppeTunier).Spiele.Count < 10)
                        {
                            (tunier as EntscheidungsgruppeTunier).Spiele.Last().ADBanner = true;
                        }
                        else if ((tunier as EntscheidungsgruppeTunier).Spiele.Count < 20)
                        {
                            (tunier as EntscheidungsgruppeTunier).Spielplan[(tunier as EntscheidungsgruppeTunier).Spielplan.Count / 2 - 1].ADBanner = true;
                        }
                        else
                        {
                            // As above, Spiele.Count bounds the loop while Spielplan is indexed.
                            for (int i = 9; i < (tunier as EntscheidungsgruppeTunier).Spiele.Count; i += 10)
                            {
                                (tunier as EntscheidungsgruppeTunier).Spielplan[i].ADBanner = true;
                            }
                        }
                    }
                    // A decision-group tournament returns its Spielpläne collection after the
                    // flags are set.
                    return (tunier as EntscheidungsgruppeTunier).Spielpläne;
                }
                else if (tunier.GetType() == typeof(ZwischengruppenTunier))
                {
                    (tunier as ZwischengruppenTunier).Spiele.ForEach(x => x.ADBanner = false);
                    (tunier as ZwischengruppenTunier).Spiele.ForEach(x => x.ADBannerGroup = false);
                    // Besides the two regular-group banners, the last game of the last
                    // intermediate group (Zwischengruppen) also gets a group banner.
                    if ((Application.Current.Resources["Version"] as bool?) == true)
                    {
                        (tunier as ZwischengruppenTunier).Gruppen.Last().Spiele.Last().ADBannerGroup = true;
                        (tunier as ZwischengruppenTunier).Zwischengruppen.Last().Spiele.Last().ADBannerGroup = true;
                        (tunier as ZwischengruppenTunier).Gruppen[(tunier as ZwischengruppenTunier).Gruppen.Count / 2 - 1].Spiele.Last().ADBannerGroup = true;

                        // As in the group-knockout case, the last Finale4 game is flagged only
                        // when there are at least seven knockout games.
                        if ((tunier as ZwischengruppenTunier).KOSpiele.Count >= 7)
                        {
                            (tunier as ZwischengruppenTunier).Finale4.Last().ADBannerGroup = true;
                        }

                        // Same size bands for game-level banners: under 10, under 20, then every
                        // tenth game.
                        if ((tunier as ZwischengruppenTunier).Spiele.Count < 10)
                        {
                            (tunier as ZwischengruppenTunier).Spiele.Last().ADBanner = true;
                        }
                        else if ((tunier as ZwischengruppenTunier).Spiele.Count < 20)
                        {
                            (tunier as ZwischengruppenTunier).Spielplan[(tunier as ZwischengruppenTunier).Spielplan.Count / 2 - 1].ADBanner = true;
                        }
                        else
                        {
                            // Spiele.Count bounds the loop while Spielplan is indexed, so both
                            // lists must be at least that long.
                            for (int i = 9; i < (tunier as ZwischengruppenTunier).Spiele.Count; i += 10)
                            {
                                (tunier as ZwischengruppenTunier).Spielplan[i].ADBanner = true;
                            }
                        }
                    }
                    // An intermediate-group tournament returns its Spielpläne collection after the
                    // flags are set.
                    return (tunier as ZwischengruppenTunier).Spielpläne;
                }

                // Fallback for any other tournament type. No banner flags are touched, and the
                // page's own list is returned.
                return Spielpläne;
            }
        }
    }
}
