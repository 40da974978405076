/*
 * UI tests of the app's start and its tournament list. Each test gets a fresh Phone data folder
 * and may save tournaments with Speichern before Start. Several tests call Stop and then Start to
 * play a restart, checking what survives it: theme, language, the hint choice and the session
 * counters. Effects outside the app are read from static members such as FirebaseAnalytics.Events,
 * StoreReviewImplementation.Requests, UserMessagingPlatform.Log and Browser.Opened, with counts
 * taken before an act and compared after it.
 */
using System.Linq;
using CompetitionmanagerMobile.Droid;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    public class StartTests
    {
        /// <summary>
        /// Saves one KOTunier per argument, with only a name. Call it before Start so the list
        /// shows them.
        /// </summary>
        private static void Speichern(params string[] namen)
        {
            foreach (string name in namen)
            {
                StoreHelper.TunierSpeichern(new KOTunier() { Name = name });
            }
        }

        [Fact]
        public void StartShowsTheEmptyTournamentList()
        {
            using (var phone = new Phone().Start())
            {
                Assert.IsType<MainPage>(phone.Top);
                Assert.Contains(AppResources.NoExistingTournamentsText, phone.Texte());
                Assert.Null(phone.Popup);
                Assert.Contains("MainPage", Firebase.Analytics.FirebaseAnalytics.Events);
                // The activity's renderer map must pair a NavigationPage with
                // MyNavigationRenderer.
                Assert.Contains(phone.Activity.Renderers, x => x.Value is MyNavigationRenderer && x.Key is NavigationPage);
            }
        }

        [Fact]
        public void SwipeHintShowsWithSavedTournamentsUntilNotAgain()
        {
            using (var phone = new Phone())
            {
                Speichern("Cup");
                phone.Start();
                Assert.DoesNotContain(AppResources.NoExistingTournamentsText, phone.Texte());
                // With saved tournaments, the list replaces the empty text and the swipe hint pops
                // up.
                Assert.IsType<PopupInfoSwipeTournament>(phone.Popup);
                // Until polls because the app shows the swipe views only after its own delay.
                phone.Until(() => phone.FindAll<SwipeView>().Count > 0);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoOKText));
                Assert.Null(phone.Popup);

                // OK hides the hint only for this run; after a restart it shows again, and only
                // NotAgain keeps it away.
                phone.Stop();
                phone.Start();
                Assert.IsType<PopupInfoSwipeTournament>(phone.Popup);
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.UserInfoNotAgain));
                phone.Stop();
                phone.Start();
                Assert.Null(phone.Popup);
            }
        }

        [Fact]
        public void NamePromptFiltersAndAsksAgainUntilTheNameIsNew()
        {
            using (var phone = new Phone())
            {
                Speichern("Cup");
                phone.Start();
                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.AddTournament_Content));
                // Typed straight into the prompt on the UI thread. The # and ! are filtered out
                // and the spaces stay. Because the trimmed text matches the saved Cup, the prompt
                // cannot accept.
                phone.Run(() => phone.Dialog.Type("  Cup#!  "));
                Assert.Equal("  Cup  ", phone.Dialog.Text);
                Assert.False(phone.Dialog.CanAccept);

                // Pressing accept anyway leaves a prompt open that asks again; Cancel ends on
                // MainPage.
                phone.Answer(AppResources.CDTurnierDazu_PrimaryButtonText);
                Assert.NotNull(phone.Dialog);
                phone.Answer(AppResources.Cancel);
                Assert.IsType<MainPage>(phone.Top);

                phone.Tap(phone.Find<Button>(x => x.Text == AppResources.AddTournament_Content));
                // An empty name gives AlertNoName. Its single button leads back to the prompt,
                // where the spaces around Liga 2 are trimmed for the title.
                phone.Answer(AppResources.CDTurnierDazu_PrimaryButtonText);
                Assert.Equal(AppResources.AlertNoName, phone.Dialog.Message);
                phone.Answer(phone.Dialog.Buttons.Single());
                phone.Answer(AppResources.CDTurnierDazu_PrimaryButtonText, " Liga 2 ");
                Assert.IsType<ModusPage>(phone.Top);
                Assert.Equal("Liga 2", phone.Top.Title);

                // Taps the label's parent, which is the tappable view for the point-counter mode;
                // this saves a PunktzählerTunier.
                phone.Tap((View)phone.Find<Label>(x => x.Text == AppResources.EinfacherPunktzählerModus_Text).Parent);
                Assert.IsType<EinfacherPunktezählerPage>(phone.Top);
                Assert.IsType<PunktzählerTunier>(StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Single(x => x.Name == "Liga 2"));
                phone.Back();
                Assert.IsType<MainPage>(phone.Top);
                Assert.Single(phone.FindAll<SwipeItem>(x => x.Text == AppResources.Delete && x.AutomationId == "Liga 2"));
            }
        }

        [Fact]
        public void TappingASavedTournamentOpensItsPage()
        {
            using (var phone = new Phone())
            {
                Speichern("Cup");
                phone.Start();
                phone.Tap(phone.Find<ListView>(), phone.Run(() => phone.Find<ListView>().ShownItems.Single().Item));
                Assert.IsType<NurKOPhasePage>(phone.Top);
            }
        }

        [Fact]
        public void SwipeItemsCopyAndDeleteAfterTheConfirm()
        {
            using (var phone = new Phone())
            {
                Speichern("Cup");
                phone.Start();
                // Duplizieren saves a copy named Cup 2. Until waits for the second Delete item,
                // and the names are sorted because storage order is not asserted here.
                phone.Swipe(phone.Find<SwipeItem>(x => x.Text == AppResources.Duplizieren && x.AutomationId == "Cup"));
                phone.Until(() => phone.FindAll<SwipeItem>(x => x.Text == AppResources.Delete && x.AutomationId != null).Count == 2);
                Assert.Equal(new[] { "Cup", "Cup 2" }, StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Select(x => x.Name).OrderBy(x => x));

                phone.Swipe(phone.Find<SwipeItem>(x => x.Text == AppResources.Delete && x.AutomationId == "Cup"));
                // Delete first asks with a message naming the tournament. Cancel keeps both;
                // Delete removes only Cup.
                Assert.Contains("Cup", phone.Dialog.Message);
                phone.Answer(AppResources.Cancel);
                Assert.Equal(2, StoreHelper.AlleTuniereAuslesen().Count);
                phone.Swipe(phone.Find<SwipeItem>(x => x.Text == AppResources.Delete && x.AutomationId == "Cup"));
                phone.Answer(AppResources.Delete);
                Assert.Equal(new[] { "Cup 2" }, StoreHelper.AlleTuniereAuslesen().Cast<Tunier>().Select(x => x.Name));
                Assert.Single(phone.FindAll<SwipeItem>(x => x.Text == AppResources.Delete && x.AutomationId != null));
            }
        }

        [Fact]
        public void ThemeAndLanguageAreKeptAcrossARestart()
        {
            using (var phone = new Phone().Start())
            {
                // The start theme is Dark. IconDark toggles it to Light, and the language dialog
                // switches the titles.
                Assert.Equal(OSAppTheme.Dark, phone.Run(() => Application.Current.UserAppTheme));
                phone.Tap(phone.Toolbar("IconDark"));
                Assert.Equal(OSAppTheme.Light, phone.Run(() => Application.Current.UserAppTheme));
                phone.Tap(phone.Toolbar("IconLanguage"));
                phone.Answer("Deutsch");
                Assert.Equal("Turniere", phone.Top.Title);

                phone.Stop();
                phone.Start();
                Assert.Equal(OSAppTheme.Light, phone.Run(() => Application.Current.UserAppTheme));
                Assert.Equal("Turniere", phone.Top.Title);
                // Stop clears AppResources.Culture, so the title and ID seen after Start come from
                // saved state.
                Assert.Equal("de", AppResources.ID);
            }
        }

        [Fact]
        public void PrivacyMenuOpensThePolicyAndAsksForConsentAgain()
        {
            using (var phone = new Phone().Start())
            {
                // Only log entries after vorher are compared, so consent calls made during start
                // don't count.
                var consent = Xamarin.Google.UserMesssagingPlatform.UserMessagingPlatform.Log;
                int vorher = consent.Count;
                phone.Tap(phone.Toolbar("IconData"));
                Assert.Contains(AppResources.ChangeDatenschutzeinstellungen, phone.Dialog.Buttons);
                phone.Answer(AppResources.ChangeDatenschutzeinstellungen);
                // Changing the privacy settings resets consent, requests consent information and
                // shows the form, in that order.
                Assert.Equal(new[] { "consent reset", "consent information requested", "consent form shown" }, consent.Skip(vorher));

                phone.Tap(phone.Toolbar("IconData"));
                phone.Answer(AppResources.Datenschutzerklärung);
                // The policy and the IconMore page open in the browser, checked by the last
                // address opened.
                Assert.Equal("https://apps-privacy.example/en/datenschutzerklarung-apps/", Xamarin.Essentials.Browser.Opened.Last());
                phone.Tap(phone.Toolbar("IconMore"));
                Assert.Equal("https://linktr.ee/example.developer_Applications_ENG", Xamarin.Essentials.Browser.Opened.Last());
                Assert.Contains("PrivacyPoliciesViewed", Firebase.Analytics.FirebaseAnalytics.Events);
            }
        }

        [Fact]
        public void ReviewAfterTenSessionsAndProMessageAfterSix()
        {
            using (var phone = new Phone().Start())
            {
                Assert.Contains("load YOUR_ANDROID_INTERSTITIAL_ID", MarcTron.Plugin.MTAdmob.Requests);
                // Properties are set on the UI thread and kept through Stop, which sends sleep;
                // the next Start reads them.
                phone.Run(() => Application.Current.Properties["SessionsCounter"] = 10);
                phone.Run(() => Application.Current.Properties["ProInfoSessionsCounter"] = 6);
                int reviews = Plugin.StoreReview.StoreReviewImplementation.Requests;
                phone.Stop();
                phone.Start();
                // At these values, the start requests one review and shows the pro message;
                // ProRemoveAds opens the store page.
                Assert.Equal(reviews + 1, Plugin.StoreReview.StoreReviewImplementation.Requests);
                Assert.Equal(AppResources.ProMessage, phone.Dialog.Message);
                phone.Answer(AppResources.ProRemoveAds);
                Assert.Equal("https://play.google.com/store/apps/details?id=YOUR_PLAY_STORE_APP_ID", Xamarin.Essentials.Browser.Opened.Last());

                phone.Stop();
                phone.Start();
                // The next start requests no further review, leaves SessionsCounter at -1 and
                // shows no dialog.
                Assert.Equal(reviews + 1, Plugin.StoreReview.StoreReviewImplementation.Requests);
                Assert.Equal(-1, phone.Run(() => Application.Current.Properties["SessionsCounter"]));
                Assert.Null(phone.Dialog);
            }
        }

        [Fact]
        public void AndroidServicesAreRegisteredByTheActivity()
        {
            using (var phone = new Phone().Start())
            {
                // ForceLandscape reaches the activity and sets RequestedOrientation to landscape.
                phone.Run(() => ForeceOrientation.Instance.ForceLandscape());
                Assert.Equal(Android.Content.PM.ScreenOrientation.Landscape, phone.Activity.RequestedOrientation);
                // DependencyService resolves UserMessagingClass after start, and it reports
                // consent as required.
                Assert.True(phone.Run(() => DependencyService.Get<UserMessagingClass>().Required()));
                phone.Run(() => GoogleAnalytics.Current.SendEvent("Basic", "Test", "Label", 3));
                // The event is logged as the action and the value joined by an underscore: Test
                // and 3 give Test_3.
                Assert.Equal("Test_3", Firebase.Analytics.FirebaseAnalytics.Events.Last());
            }
        }
    }
}
