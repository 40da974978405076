// The phone's stand-in: starts CompetitionmanagerMobile.Droid.MainActivity as Android does, shows the top screen as
// text and reads one command a line from standard input:
//   tap N | type N TEXT | pick N INDEX | toggle N | swipe N | back | quit, and the number of an answer to an open dialog.
// back closes an open dialog, else a popup that may close by itself, else goes to the app.
// The data folder is $CM_DATA (default ~/.local/share/CompetitionmanagerMobile); it becomes the app's LocalApplicationData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CompetitionmanagerMobile.Droid;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Device
{
    internal static class Program
    {
        static MainActivity activity;
        static readonly Screen screen = new Screen();
        static readonly Dictionary<string, int> reported = new Dictionary<string, int>();

        static int Main(string[] args)
        {
            string folder = Environment.GetEnvironmentVariable("CM_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "CompetitionmanagerMobile");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.GetFullPath(folder));
            UiLoop loop = UiLoop.Instance;
            loop.Error += (sender, e) => Console.WriteLine("!! the app failed: " + e);

            loop.Invoke(() =>
            {
                activity = new MainActivity();
                activity.PerformCreate(null);
            });
            while (true)
            {
                loop.WaitIdle(600, 3000);
                Console.Write(loop.Invoke(() => screen.Render() + Report()));
                Console.Write("> ");
                string line = Console.ReadLine();
                if (line == null || line.Trim() == "quit")
                {
                    loop.Invoke(() => Application.Current?.SendSleep());
                    Console.WriteLine();
                    return 0;
                }
                Console.WriteLine(line);
                try
                {
                    string error = loop.Invoke(() => Execute(line.Trim()));
                    if (error != null)
                    {
                        Console.WriteLine("?? " + error);
                    }
                }
                catch (AggregateException e)
                {
                    Console.WriteLine("!! the app failed: " + e.InnerException);
                }
            }
        }

        static string Execute(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }
            string command = words[0].ToLowerInvariant();
            Dialog dialog = screen.Dialog;
            if (dialog != null && int.TryParse(command, out int answer))
            {
                if (answer < 1 || answer > dialog.Buttons.Count)
                {
                    return "no answer " + answer;
                }
                dialog.Choose(dialog.Buttons[answer - 1]);
                return null;
            }
            if (dialog != null && command == "type")
            {
                dialog.Type(line.Substring(4).Trim());
                return null;
            }
            if (command == "back")
            {
                if (dialog != null)
                {
                    dialog.Choose(dialog.Cancel ?? dialog.Buttons.Last());
                }
                else if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupPage popup)
                {
                    if (!popup.SendBackButtonPressed() && popup.CloseWhenBackgroundIsClicked)
                    {
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(popup);
                    }
                }
                else
                {
                    Application.Current.SendBackButtonPressed();
                }
                return null;
            }
            if (words.Length < 2 || !int.TryParse(words[1], out int number) || number < 1 || number > screen.Controls.Count)
            {
                return "say: tap N | type N TEXT | pick N INDEX | toggle N | swipe N | back | quit" + (dialog != null ? " | a number to answer" : "");
            }
            object control = screen.Controls[number - 1];
            string rest = words.Length > 2 ? words[2] : "";
            switch (command)
            {
                case "tap":
                case "swipe":
                case "toggle":
                    return Act(control);
                case "type" when control is Entry entry:
                    entry.Type(rest);
                    return null;
                case "pick" when control is Picker picker && int.TryParse(rest, out int index):
                    picker.Pick(index);
                    return null;
                default:
                    return "[" + number + "] does not take " + command;
            }
        }

        static string Act(object control)
        {
            switch (control)
            {
                case Button button:
                    button.SendClicked();
                    break;
                case ToolbarItem item:
                    item.Activate();
                    break;
                case ISwipeItem swipeItem:
                    swipeItem.Invoke();
                    break;
                case Switch toggle:
                    toggle.Toggle();
                    break;
                case CheckBox box:
                    box.Toggle();
                    break;
                case Screen.TabChoice tab:
                    tab.Tabs.Select(tab.Index);
                    break;
                case Screen.ItemChoice choice when choice.List is ListView list:
                    list.Tap(choice.Item);
                    break;
                case Screen.ItemChoice choice when choice.List is CollectionView collection:
                    collection.Select(choice.Item);
                    break;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(x => x.SendTapped(view));
                    break;
                default:
                    return "that cannot be tapped";
            }
            return null;
        }

        /// <summary>What the app asked of the phone since the last screen: pages opened, ads, analytics, reviews, consent, toasts.</summary>
        static string Report()
        {
            var lines = new List<string>();
            void Since(string name, IList<string> items)
            {
                reported.TryGetValue(name, out int seen);
                lines.AddRange(items.Skip(seen).Select(x => "  (" + name + ": " + x + ")"));
                reported[name] = items.Count;
            }
            Since("browser opened", Xamarin.Essentials.Browser.Opened);
            Since("share", Xamarin.Essentials.Share.Requests.Select(x => x.Title + ": " + x.Text.Trim().Replace(Environment.NewLine, " / ")).ToList());
            Since("ads", MarcTron.Plugin.MTAdmob.Requests);
            Since("analytics", Firebase.Analytics.FirebaseAnalytics.Events);
            Since("consent", Xamarin.Google.UserMesssagingPlatform.UserMessagingPlatform.Log);
            Since("store review", Enumerable.Repeat("review requested", Plugin.StoreReview.StoreReviewImplementation.Requests).ToList());
            Since("orientation", activity.OrientationRequests.Select(x => x.ToString()).ToList());
            Since("toast", Acr.UserDialogs.UserDialogs.Toasts);
            return lines.Count == 0 ? "" : "phone:" + Environment.NewLine + string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }
    }
}
