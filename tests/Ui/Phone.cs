using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CompetitionmanagerMobile.Droid;
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CompetitionmanagerMobile.Tests.Ui
{
    /// <summary>
    /// Starts the app as the phone does (MainActivity on the UI loop) in a data folder of its own, and acts as the user:
    /// every act runs on the UI thread and waits until the app is idle. Failures of the app on the UI thread fail the test.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can restore it. On Unix, .NET takes LocalApplicationData from
        /// XDG_DATA_HOME.
        /// </summary>
        private readonly string altesXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// Filled by the UI loop's Error event and never cleared, so after one failure every later
        /// Idle throws.
        /// </summary>
        private readonly List<Exception> fehler = new List<Exception>();

        public Phone()
        {
            // A fresh folder per Phone keeps each test's saved tournaments apart.
            Ordner = Path.Combine(Path.GetTempPath(), "cm-phone-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Ordner);
            // Environment variables are process-wide, so Phones alive at the same time share the
            // folder set last.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Ordner);
            // Subscribed before the app starts, so failures during start-up are caught too.
            UiLoop.Instance.Error += Fehler;
        }

        /// <summary>The data folder (the app's LocalApplicationData).</summary>
        public string Ordner { get; }

        public MainActivity Activity { get; private set; }

        public Page Top => Run(() => Application.Current.TopPage);

        public PopupPage Popup => Run(() => PopupNavigation.Instance.PopupStack.LastOrDefault());

        /// <summary>
        /// Read without Run; it is null when no dialog is open.
        /// </summary>
        public Dialog Dialog => Dialogs.Open.LastOrDefault();

        /// <summary>Starts the app (again, after Stop, as after a restart of the phone).</summary>
        public Phone Start()
        {
            Run(() =>
            {
                Activity = new MainActivity();
                Activity.PerformCreate(null);
            });
            return this;
        }

        /// <summary>The phone sends the app to sleep and forgets it (Properties saved), as when the app is closed.</summary>
        public void Stop()
        {
            Run(() =>
            {
                // Sleep comes first, while the app still exists, so its Properties are saved.
                Application.Current?.SendSleep();
                Dialogs.CloseAll();
                PopupNavigation.Instance.PopAllAsync();
                // Culture and Current are dropped so that the next Start must restore language and
                // theme from the saved state, not from leftovers.
                AppResources.Culture = null;
                Application.Current = null;
                // Otherwise timers of the old app would fire into the next Start.
                UiLoop.Instance.StopTimers();
            });
        }

        public void Run(Action action)
        {
            UiLoop.Instance.Invoke(action);
            // Waiting here lets asserts see the settled state, and a UI failure surfaces at the
            // act that caused it.
            Idle();
        }

        public T Run<T>(Func<T> func)
        {
            T result = UiLoop.Instance.Invoke(func);
            Idle();
            return result;
        }

        public void Idle()
        {
            UiLoop.Instance.WaitIdle();
            if (fehler.Count > 0)
            {
                throw new AggregateException("the app failed on the UI thread", fehler);
            }
        }

        /// <summary>Waits until the condition holds (for the app's own Task.Delay waits).</summary>
        public void Until(Func<bool> condition, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            // The condition runs on the UI thread and is polled every 20 ms, so the default 5000
            // ms allows about 250 tries.
            while (!Run(condition))
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("the condition did not come true");
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>Every element shown now: the top page, then the popups (top one last).</summary>
        public List<Element> Elements()
        {
            return Run(() =>
            {
                var roots = new List<Element> { Application.Current.TopPage };
                roots.AddRange(PopupNavigation.Instance.PopupStack);
                // Pages come before popups, so Find returns a page element before a popup one.
                // TopPage is null before Start and is skipped.
                return roots.Where(x => x != null).SelectMany(Tree).ToList();
            });
        }

        private static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            // A copy, so the walk does not enumerate the live child list.
            foreach (Element child in element.LogicalChildren.ToList())
            {
                foreach (Element e in Tree(child))
                {
                    yield return e;
                }
            }
        }

        public T Find<T>(Func<T, bool> match = null) where T : Element
        {
            // Throws when nothing matches.
            return Elements().OfType<T>().First(x => match == null || match(x));
        }

        public List<T> FindAll<T>(Func<T, bool> match = null) where T : Element
        {
            return Elements().OfType<T>().Where(x => match == null || match(x)).ToList();
        }

        /// <summary>The text of every visible label, entry and button, in order (as the screen shows them).</summary>
        public List<string> Texte()
        {
            // Only shown elements with non-null text, passed through XAMLStringConverter as the
            // screen would render them.
            return Run(() => Elements().OfType<VisualElement>().Where(x => x.IsShown()).Select(x =>
                x is Label l ? l.Text : x is Entry e ? e.Text : x is Button b ? b.Text : null).Where(x => x != null).Select(XAMLStringConverter.Convert).ToList());
        }

        public void Tap(Button button) => Run(() => button.SendClicked());

        public void Tap(MenuItem item) => Run(() => item.Activate());

        /// <summary>Taps a view through its tap gesture (an IconButton, a tappable grid).</summary>
        public void Tap(View view) => Run(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(x => x.SendTapped(view)));

        public void Tap(ListView list, object item) => Run(() => list.Tap(item));

        public void Swipe(ISwipeItem item) => Run(() => item.Invoke());

        public void Type(Entry entry, string text) => Run(() => entry.Type(text));

        public void Pick(Picker picker, int index) => Run(() => picker.Pick(index));

        public void Toggle(Switch toggle) => Run(() => toggle.Toggle());

        public void Toggle(CheckBox box) => Run(() => box.Toggle());

        /// <summary>The toolbar item of the top page that shows this icon (IconHome, IconTable...).</summary>
        public ToolbarItem Toolbar(string iconKey)
        {
            // The key must name a string resource, and exactly one toolbar item may show that
            // glyph, or this throws.
            return Run(() => Application.Current.TopPage.ToolbarItems.Single(x => (x.IconImageSource as FontImageSource)?.Glyph == (string)Application.Current.Resources[iconKey]));
        }

        /// <summary>Answers the open dialog with one of its buttons, after typing the text into a prompt.</summary>
        public void Answer(string button, string text = null)
        {
            Run(() =>
            {
                // The topmost dialog; this throws when none is open.
                Dialog dialog = Dialogs.Open.Last();
                if (text != null)
                {
                    // Typed before the button is chosen, so the prompt holds the text when it
                    // closes.
                    dialog.Type(text);
                }
                dialog.Choose(button);
            });
        }

        public void Back() => Run(() => Application.Current.SendBackButtonPressed());

        private void Fehler(object sender, Exception e)
        {
            fehler.Add(e);
        }

        public void Dispose()
        {
            // Unsubscribed first, so failures during Stop are neither collected nor thrown.
            UiLoop.Instance.Error -= Fehler;
            // A Phone that was never started, or was already stopped, skips Stop.
            if (Application.Current != null)
            {
                Stop();
            }
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", altesXdg);
            // Removes everything the app saved.
            Directory.Delete(Ordner, true);
        }
    }
}
