/*
 * Acts as the app's start page: it lists the tournaments stored through StoreHelper and lets the
 * user add, copy, delete and open them, and switch theme, language and privacy settings. The
 * constructor applies the saved language to AppResources.Culture before InitializeComponent, so
 * the page's texts are built under that culture. It then loads the list. The Appearing handler
 * reloads the list each time the page shows, applies the stored theme and runs the session-based
 * review and upgrade prompts. Theme and language changes take effect by pushing a fresh MainPage
 * modally. State kept across launches lives in Application.Current.Properties under language,
 * style, FirstMainPage, SessionsCounter and ProInfoSessionsCounter.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using System.Globalization;
using MarcTron.Plugin;
using Acr.UserDialogs;
using CompetitionmanagerMobile.Resources;

namespace CompetitionmanagerMobile
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Tournaments are held as plain objects. Code here casts them to Tunier to read Name and
        /// checks concrete types when opening one. The field is replaced, never edited, each time
        /// StoreHelper is read, so it always mirrors the last read.
        /// </summary>
        List<object> Tuniere = new List<object>();
        public MainPage()
        {

            GoogleAnalytics.Current.SendView("MainPage");
            NavigationPage.SetHasBackButton(this, false);

            // On the first run the current AppResources.ID is stored as the language. Later runs
            // switch the culture only when the stored language differs from that ID.
            if (!Application.Current.Properties.ContainsKey("language"))
            {
                Application.Current.Properties.Add("language", AppResources.ID);
            }
            else
            {
                if ((Application.Current.Properties["language"] as string) != AppResources.ID)
                {
                    AppResources.Culture = new CultureInfo(Application.Current.Properties["language"] as string);
                }
            }

        	InitializeComponent();
        	Appearing += MainPage_Appearing;
            
            // The list is loaded here as well as in the Appearing handler, so the empty-state
            // label and the swipe hint below can use it at once.
            Tuniere = StoreHelper.AlleTuniereAuslesen();
            LVTuniere.ItemsSource = Tuniere;


            // tbKeineTuniere is the empty-state text and is shown only while no tournament is
            // stored.
            if (Tuniere.Count == 0)
            {
                tbKeineTuniere.IsVisible= true;

            } else
            {
                tbKeineTuniere.IsVisible = false;
            }

            

            // The swipe hint popup appears only when at least one tournament exists, because there
            // is nothing to swipe otherwise.
            if(Tuniere.Count != 0)
            {
                PopupInfoSwipeTournament pop = new PopupInfoSwipeTournament();
                pop.Show();

            }

            // Resources["Version"] set to true marks the build with ads. Only then is an
            // interstitial preloaded, with the ad IDs picked by Device.RuntimePlatform.
            if((Application.Current.Resources["Version"] as bool?) == true)
            {
                if (Device.RuntimePlatform == "iOS")
                {

                    CrossMTAdmob.Current.AdsId = "YOUR_IOS_ADS_ID";
                    CrossMTAdmob.Current.LoadInterstitial("YOUR_IOS_INTERSTITIAL_ID");
                }
                else
                {
                    CrossMTAdmob.Current.AdsId = "YOUR_ANDROID_ADS_ID";
                    CrossMTAdmob.Current.LoadInterstitial("YOUR_ANDROID_INTERSTITIAL_ID");
                }
            }

        }



        /// <summary>
        /// Runs on every appearance, including the return from pages this one pushed. It reloads
        /// the list, applies the stored theme and, once per FirstMainPage flag, updates the session
        /// counters.
        /// </summary>
        private async void MainPage_Appearing(object sender, EventArgs e)
        {
            // The list follows what the pages opened from it created, changed or deleted.
            Tuniere = StoreHelper.AlleTuniereAuslesen();
            LVTuniere.ItemsSource = Tuniere;
            tbKeineTuniere.IsVisible = Tuniere.Count == 0;

            // Stored style 0 means dark and 1 means light. With nothing stored yet, any theme
            // other than Light, including Unspecified, becomes Dark and is stored as 0. The
            // toolbar item for the theme already active is removed, so only one style toggle
            // remains.
            if (!Application.Current.Properties.ContainsKey("style"))
            {               
                if (Application.Current.UserAppTheme != OSAppTheme.Light)
                {
                    Application.Current.UserAppTheme = OSAppTheme.Dark;
                    Application.Current.Properties.Add("style", 0);

                    this.ToolbarItems.Remove(TBIStyleLight);
                }
                else
                {                   
                    Application.Current.UserAppTheme = OSAppTheme.Light;
                    Application.Current.Properties.Add("style", 1);

                    this.ToolbarItems.Remove(TBIStyle);
                }              
            }
            else
            {
                //Check Style                                                         
                if ((Application.Current.Properties["style"] as int?) == 0)
                {
                    // When the stored style differs from the running theme, the theme is set and a
                    // new MainPage is pushed without animation, so its resources are resolved
                    // under the new theme.
                    if (Application.Current.UserAppTheme != OSAppTheme.Dark)
                    {
                        Application.Current.UserAppTheme = OSAppTheme.Dark;
                        await Navigation.PushModalAsync(new NavigationPage(new MainPage())
                        {
                            BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"],
                            BarTextColor = (Color)Application.Current.Resources["TopbarForeground"]
                        }, false);
                    }
                    this.ToolbarItems.Remove(TBIStyleLight);
                }
                else if ((Application.Current.Properties["style"] as int?) == 1)
                {
                    if (Application.Current.UserAppTheme != OSAppTheme.Light)
                    {
                        Application.Current.UserAppTheme = OSAppTheme.Light;
                        await Navigation.PushModalAsync(new NavigationPage(new MainPage())
                        {
                            BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"],
                            BarTextColor = (Color)Application.Current.Resources["TopbarForeground"]
                        }, false);
                    }
                    this.ToolbarItems.Remove(TBIStyle);
                }
                
            }

            // The counters below run only while FirstMainPage is true. The flag is cleared at
            // once, so later appearances skip them until something sets it true again.
            if ((Application.Current.Properties["FirstMainPage"] as bool?) == true)
            {

                Application.Current.Properties["FirstMainPage"] = false;
                //Sessions Counter
                if (Application.Current.Properties.ContainsKey("SessionsCounter"))
                {
                    // SessionsCounter counts up from 1. At 10 or more a store review is requested
                    // and the counter becomes -1, which stops all further counting. If the request
                    // throws, it is set back to 10, so the next qualifying appearance asks again.
                    if ((Application.Current.Properties["SessionsCounter"] as int?) >= 10)
                    {
                        GoogleAnalytics.Current.SendEvent("Basic", "RequestReview");
                        Application.Current.Properties["SessionsCounter"] = -1;

                        try
                        {
                            await Plugin.StoreReview.CrossStoreReview.Current.RequestReview(false);
                        }
                        catch
                        {
                            Application.Current.Properties["SessionsCounter"] = 10;
                        }
                    }else if((Application.Current.Properties["SessionsCounter"] as int?) != -1)
                    {
                        // A non-int value reads as a null int?. Convert.ToInt32 of null gives 0,
                        // so the counter restarts at 1. For example, a stored 9 becomes 10, and
                        // the next pass triggers the review.
                        Application.Current.Properties["SessionsCounter"] = Convert.ToInt32((Application.Current.Properties["SessionsCounter"] as int?)) + 1;
                    }
                }
                else
                {
                    Application.Current.Properties.Add("SessionsCounter", 1);
                }

                //Pro App Message
                if ((Application.Current.Resources["Version"] as bool?) == true)
                {
                    if (Application.Current.Properties.ContainsKey("ProInfoSessionsCounter"))
                    {
                        // Counted only in the ad build. The key starts at 1 and rises by 1 per
                        // qualifying appearance. At 6 it is reset to 0 and the upgrade dialog is
                        // shown. The increment below then makes it 1, so the dialog appears on the
                        // seventh qualifying appearance and every sixth after that.
                        if ((Application.Current.Properties["ProInfoSessionsCounter"] as int?) >= 6)
                        {
                            
                            GoogleAnalytics.Current.SendEvent("Basic", "ProInfo");
                            Application.Current.Properties["ProInfoSessionsCounter"] = 0;
                       

                            // ConfirmAsync returns true for the ProRemoveAds button. Only then is
                            // the store page for the current platform opened.
                            if (await UserDialogs.Instance.ConfirmAsync(AppResources.ProMessage, AppResources.ProTitle, AppResources.ProRemoveAds, AppResources.ProClose))
                            {
                                GoogleAnalytics.Current.SendEvent("Basic", "ProAppShowed");
                                if (Device.RuntimePlatform == "iOS")
                                {

                                    await Browser.OpenAsync("https://apps.apple.com/us/app/competition-manager-pro/idYOUR_APP_STORE_ID");
                                }
                                else
                                {
                                    await Browser.OpenAsync("https://play.google.com/store/apps/details?id=YOUR_PLAY_STORE_APP_ID");
                                }
                            }

                        }
                        Application.Current.Properties["ProInfoSessionsCounter"] = Convert.ToInt32((Application.Current.Properties["ProInfoSessionsCounter"] as int?)) + 1;
                    }
                    else
                    {
                        Application.Current.Properties.Add("ProInfoSessionsCounter", 1);
                    }



                }
            }

            
          



        }
    
        /// <summary>
        /// Flips the stored style against the current theme: a non-dark theme stores 0 (dark), a
        /// dark one stores 1 (light). The new MainPage's Appearing handler then applies the stored
        /// value. The loading overlay covers the push.
        /// </summary>
        private async void TBIStyle_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("");
            //Dark Mode

            if (Application.Current.UserAppTheme != OSAppTheme.Dark)
            {
                Application.Current.Properties["style"] = 0;
            }
            else
            {                
                Application.Current.Properties["style"] = 1;
            }

            await Navigation.PushModalAsync(new NavigationPage(new MainPage()) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, false);
            UserDialogs.Instance.HideLoading();

        }
        private async void TBILanguage_Clicked(object sender, EventArgs e)
        {
            // The action sheet returns the chosen label, or the cancel text. For any answer other
            // than the two languages, culture and stored language stay unchanged, yet a fresh page
            // is still pushed.
            string Sprache = await UserDialogs.Instance.ActionSheetAsync(AppResources.Language_Text, AppResources.Cancel, null, null, "Deutsch", "English");
            
            if (Sprache == "Deutsch")
            {
                AppResources.Culture = new CultureInfo("de");
                Application.Current.Properties["language"] = "de";
            }
            
            else if (Sprache == "English")
            {
                AppResources.Culture = new CultureInfo("en");
                Application.Current.Properties["language"] = "en";
            }
            await Navigation.PushModalAsync(new NavigationPage(new MainPage()) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] });

        }


        /// <summary>
        /// Cleans the prompt text as it is typed and decides whether the entered name is
        /// acceptable. Characters outside the pattern's allowed set are removed from e.Value
        /// itself. Leading and trailing spaces are trimmed only for the check. The name is valid
        /// when the trimmed text is non-empty and no stored tournament has exactly that name. For
        /// example, "  Cup  " is checked as "Cup" and is invalid if "Cup" already exists.
        /// </summary>
        private void Prompt_OnTextChanged(PromptTextChangedArgs e)
        {
            e.Value = Regex.Replace(e.Value, @"[^a-zßA-Z0-9-.,äüö\s]", "");

            string newVal = e.Value;

            // Only the space character is trimmed here. Other whitespace the pattern allows is
            // kept at the ends.
            while (newVal.StartsWith(" "))
            {
                newVal = newVal.Remove(0, 1);
            }
            while (newVal.EndsWith(" "))
            {
                newVal = newVal.Remove(newVal.Length - 1);
            }


            if (newVal != "" && Tuniere.Count(x => (x as Tunier).Name == newVal) == 0)
            {
                e.IsValid = true;
            }
            else
            {
                e.IsValid = false;
            }
        }


        /// <summary>
        /// Opens the page matching the selected tournament. The order of tests matters.
        /// PunktzählerTunier is checked first. After that, any Tunier with ModusFinished set goes
        /// to MehrereGruppenTurnierplan whatever its type. The remaining cases compare exact
        /// runtime types, so a derived type matches none of them and nothing opens. A null
        /// selection is ignored.
        /// </summary>
        private async void LVTuniere_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            object item = LVTuniere.SelectedItem;

            if (item == null)
            {
                return;
            }
            if (item.GetType() == typeof(PunktzählerTunier))
            {
                await Navigation.PushModalAsync(new NavigationPage(new EinfacherPunktezählerPage(item as PunktzählerTunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
        
            }
            else if((item as Tunier).ModusFinished == true)
            {
                await Navigation.PushModalAsync(new NavigationPage(new MehrereGruppenTurnierplan(item as Tunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
            }
            else if (item.GetType() == typeof(AlleGegenAlleTunier))
            {
                await Navigation.PushModalAsync(new NavigationPage(new NurGruppenphasePage(item as AlleGegenAlleTunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
            }
            else if (item.GetType() == typeof(KOTunier))
            {
                await Navigation.PushModalAsync(new NavigationPage(new NurKOPhasePage(item as KOTunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
            }
            else if (item.GetType() == typeof(GruppenKOTunier))
            {
                await Navigation.PushModalAsync(new NavigationPage(new GruppenKOPage(item as GruppenKOTunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
            }
            else if (item.GetType() == typeof(EntscheidungsgruppeTunier))
            {
                await Navigation.PushModalAsync(new NavigationPage(new EntscheidungsgruppePage(item as EntscheidungsgruppeTunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
            }
            else if (item.GetType() == typeof(ZwischengruppenTunier))
            {
                await Navigation.PushModalAsync(new NavigationPage(new ZwischengruppenTurnierPage(item as ZwischengruppenTunier)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
            }
        }

        private async void MIDelete_Clicked(object sender, EventArgs e)
        {
            // The swipe item's AutomationId carries the tournament name. Single throws unless
            // exactly one stored tournament has that name, which relies on the uniqueness the name
            // prompt enforces.
            var t = Tuniere.Single(x => (x as Tunier).Name == (( sender as SwipeItem).AutomationId)) as Tunier;
            
           if (await UserDialogs.Instance.ConfirmAsync(AppResources.AskDeleteTournamentPart1 + t.Name + AppResources.AskDeleteTournamentPart2, null, AppResources.Delete, AppResources.Cancel)) {

                // After removal the list is reread from storage rather than edited in memory.
                // ItemsSource is cleared before being reassigned so the list view rebuilds from
                // the new instance.
                StoreHelper.RemoveTunier(t);
                Tuniere = StoreHelper.AlleTuniereAuslesen();
                LVTuniere.ItemsSource = null;
                LVTuniere.ItemsSource = Tuniere;

                if (Tuniere.Count == 0)
                {
                    tbKeineTuniere.IsVisible= true;

                }
                else
                {
                    tbKeineTuniere.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Copies the swiped tournament through StoreHelper, waits 500 ms, then rereads and rebinds
        /// the list the same way as after a delete.
        /// </summary>
        private async void MICopy_Clicked(object sender, EventArgs e)
        {

            StoreHelper.TunierKopieren( Tuniere.Single(x => (x as Tunier).Name == ((sender as SwipeItem).AutomationId)) as Tunier);
            
            await Task.Delay(500);
            

            Tuniere = StoreHelper.AlleTuniereAuslesen();
            LVTuniere.ItemsSource = null;

            LVTuniere.ItemsSource = Tuniere;
        }

        /// <summary>
        /// Keeps prompting until a usable name is entered or the prompt is cancelled. The live
        /// validation in Prompt_OnTextChanged is repeated on the returned text, with the same
        /// trimming and uniqueness rule. A valid trimmed name opens ModusPage for it. An empty or
        /// duplicate name shows AlertNoName and prompts again.
        /// </summary>
        private async void btAddTurnier_Clicked(object sender, EventArgs e)
        {
            bool valid= false;
            while (valid == false)
            {
               
                PromptConfig p1 = new PromptConfig();
                p1.Message = AppResources.EnterTournamentName_Text;
                // Names are limited to 50 characters at input.
                p1.MaxLength = 50;
                p1.InputType = InputType.Name;
                p1.CancelText = AppResources.Cancel;
                p1.OkText = AppResources.CDTurnierDazu_PrimaryButtonText;
                p1.Placeholder = AppResources.TournamentName_PlaceholderText;
                p1.OnTextChanged = args =>
                {
                Prompt_OnTextChanged(args);
            };


                var result1 = await UserDialogs.Instance.PromptAsync(p1);


                if (result1.Ok == false)
                {
                    break;
                }

                string newVal = result1.Text;

                while (newVal.StartsWith(" "))
                {
                    newVal = newVal.Remove(0, 1);
                }
                while (newVal.EndsWith(" "))
                {
                    newVal = newVal.Remove(newVal.Length - 1);
                }

                if (newVal != "" && Tuniere.Count(x => (x as Tunier).Name == newVal) == 0)
                {

                    valid = true;
                    await Navigation.PushModalAsync(new NavigationPage(new ModusPage(newVal)) { BarBackgroundColor = (Color)Application.Current.Resources["TopbarBackground"], BarTextColor = (Color)Application.Current.Resources["TopbarForeground"] }, true);
                }
                else
                {

                    await UserDialogs.Instance.AlertAsync(AppResources.AlertNoName);
                }
            }



            
            // Reflects the list as loaded before the prompt. The Appearing handler refreshes both
            // list and label once the pushed page closes.
            if (Tuniere.Count == 0)
            {
                tbKeineTuniere.IsVisible= true;

            }
            else
            {
                tbKeineTuniere.IsVisible = false;
            }
        }
        /// <summary>
        /// Tapping a row greys its grid and sets SelectedItem to the row's bound tournament, which
        /// raises LVTuniere_ItemSelected to open it.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            (sender as Grid).BackgroundColor = Color.Gray;
            LVTuniere.SelectedItem = (sender as Grid).BindingContext;
        }

        /// <summary>
        /// Builds the privacy menu. Only in the ad build, and only when the UserMessagingClass
        /// service reports Required, is the option to change consent settings added. Every other
        /// case offers just the privacy statement.
        /// </summary>
        private async void TBIDatenschutz_Clicked(object sender, EventArgs e)
        {
            string action="";

            if((Application.Current.Resources["Version"] as bool?) == true)
            {
                if (DependencyService.Get<UserMessagingClass>().Required())
                {
                    action = await UserDialogs.Instance.ActionSheetAsync(null, AppResources.Cancel, null, null, AppResources.Datenschutzerklärung, AppResources.ChangeDatenschutzeinstellungen );

                }
                else
                {
                    action = await UserDialogs.Instance.ActionSheetAsync(null, AppResources.Cancel, null, null, AppResources.Datenschutzerklärung);

                }
            }
            else
            {
                action = await UserDialogs.Instance.ActionSheetAsync(null, AppResources.Cancel, null, null, AppResources.Datenschutzerklärung);

            }

            if (action == AppResources.Datenschutzerklärung)
            {
                GoogleAnalytics.Current.SendEvent("Basic", "PrivacyPoliciesViewed");
                // The link is chosen by the resource text of the Turniere key. The first address
                // is used when it reads "Turniere", the second otherwise.
                if (AppResources.Turniere == "Turniere")
                {
                    await Browser.OpenAsync("https://apps-privacy.example/datenschutzerklarung-apps/");
                }
                else
                {
                    await Browser.OpenAsync("https://apps-privacy.example/en/datenschutzerklarung-apps/");
                }                
            }else if (action == AppResources.ChangeDatenschutzeinstellungen)
            {
                // Choosing the consent option resets the stored consent before starting a new
                // request, so the consent form can be asked again.
                DependencyService.Get<UserMessagingClass>().ResetRequest();
                DependencyService.Get<UserMessagingClass>().StartRequest();
            }

        }

        /// <summary>
        /// Sends an analytics event, then opens one of two link pages, chosen by the same Turniere
        /// resource text as in the privacy menu.
        /// </summary>
        private void TBIMore_Clicked(object sender, EventArgs e)
        {
            GoogleAnalytics.Current.SendEvent("OwnAds", "LinktreeOpened");
            if (AppResources.Turniere == "Turniere")
            {
                Browser.OpenAsync("https://linktr.ee/example.developer_Applications");
            }
            else
            {
                Browser.OpenAsync("https://linktr.ee/example.developer_Applications_ENG");
            }
        }
    }
}
