// Stand-in for Xamarin.Forms: pages, navigation and modal stacks with Appearing, page dialogs, and the Application
// (resources, app theme, Properties kept across starts in the data folder).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using System.Globalization;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page));

        public Page()
        {
            var items = new ObservableCollection<ToolbarItem>();
            items.CollectionChanged += (s, e) =>
            {
                e.OldItems?.Cast<Element>().ToList().ForEach(RemoveLogicalChild);
                e.NewItems?.Cast<Element>().ToList().ForEach(AddLogicalChild);
            };
            ToolbarItems = items;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public IList<ToolbarItem> ToolbarItems { get; }
        public bool IsAppeared { get; private set; }

        /// <summary>The navigation this page is in: its NavigationPage's stack, else the application's modal stack.</summary>
        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (e is NavigationPage navigationPage)
                    {
                        return navigationPage.NavigationProxy;
                    }
                }
                return new Navigator(null);
            }
        }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        /// <summary>The phone's back button; true when the page handled it.</summary>
        protected virtual bool OnBackButtonPressed() => false;

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public virtual void SendAppearing()
        {
            if (IsAppeared)
            {
                return;
            }
            IsAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            PageEvents.RaiseAppearing(this);
        }

        public virtual void SendDisappearing()
        {
            if (!IsAppeared)
            {
                return;
            }
            IsAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Dialogs.Show(new Dialog(title, message, cancel));
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return await Dialogs.Show(new Dialog(title, message, cancel, accept)) == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return Dialogs.Show(new Dialog(title, null, cancel, new[] { destruction }.Concat(buttons).Where(x => x != null).ToArray()));
        }
    }

    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage),
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    /// <summary>Lets the platform follow every page that appears (renderers, the device).</summary>
    public static class PageEvents
    {
        public static event EventHandler<Page> Appeared;

        internal static void RaiseAppearing(Page page) => Appeared?.Invoke(null, page);
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        void RemovePage(Page page);
        void InsertPageBefore(Page page, Page before);
    }

    internal sealed class Navigator : INavigation
    {
        readonly NavigationPage owner;

        public Navigator(NavigationPage owner)
        {
            this.owner = owner;
        }

        public IReadOnlyList<Page> NavigationStack => (IReadOnlyList<Page>)owner?.Stack ?? new Page[0];
        public IReadOnlyList<Page> ModalStack => Application.Current.Modals;

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            if (owner == null)
            {
                throw new InvalidOperationException("PushAsync is not supported globally, please use a NavigationPage.");
            }
            Application.Current.Transition(() => owner.Push(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            Page popped = null;
            if (owner != null && owner.Stack.Count > 1)
            {
                Application.Current.Transition(() => popped = owner.Pop());
            }
            return Task.FromResult(popped);
        }

        public Task PopToRootAsync()
        {
            if (owner != null)
            {
                Application.Current.Transition(() => { while (owner.Stack.Count > 1) owner.Pop(); });
            }
            return Task.CompletedTask;
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            Application.Current.Transition(() => Application.Current.Modals.Add(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            List<Page> modals = Application.Current.Modals;
            Page popped = modals.LastOrDefault();
            if (popped != null)
            {
                Application.Current.Transition(() => modals.Remove(popped));
            }
            return Task.FromResult(popped);
        }

        /// <summary>
        /// This stub makes no check, unlike Xamarin.Forms, which throws InvalidOperationException
        /// when the page is both the root and the current page.
        /// </summary>
        public void RemovePage(Page page)
        {
            Application.Current.Transition(() => owner?.Stack.Remove(page));
        }

        public void InsertPageBefore(Page page, Page before)
        {
            owner.Stack.Insert(owner.Stack.IndexOf(before), page);
            page.Parent = owner;
        }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(NavigationPage), Color.Default);

        internal readonly List<Page> Stack = new List<Page>();
        internal readonly Navigator NavigationProxy;

        public NavigationPage()
        {
            NavigationProxy = new Navigator(this);
        }

        public NavigationPage(Page root) : this()
        {
            Push(root);
        }

        public Color BarBackgroundColor { get; set; }
        public Color BarTextColor { get; set; }
        public Page CurrentPage => Stack.LastOrDefault();
        public Page RootPage => Stack.FirstOrDefault();

        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static void SetIconColor(BindableObject page, Color value) => page.SetValue(IconColorProperty, value);

        internal void Push(Page page)
        {
            Stack.Add(page);
            AddLogicalChild(page);
        }

        internal Page Pop()
        {
            Page page = Stack.Last();
            Stack.Remove(page);
            RemoveLogicalChild(page);
            return page;
        }

        public Task PushAsync(Page page) => NavigationProxy.PushAsync(page);

        public Task<Page> PopAsync() => NavigationProxy.PopAsync();

        public override void SendAppearing()
        {
            base.SendAppearing();
            CurrentPage?.SendAppearing();
        }

        public override void SendDisappearing()
        {
            CurrentPage?.SendDisappearing();
            base.SendDisappearing();
        }
    }

    public enum OSAppTheme { Unspecified, Light, Dark }

    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme appTheme)
        {
            RequestedTheme = appTheme;
        }

        public OSAppTheme RequestedTheme { get; }
    }

    public class Application : Element
    {
        static Application current;
        Page mainPage;
        OSAppTheme userAppTheme;
        IDictionary<string, object> properties;
        internal readonly List<Page> Modals = new List<Page>();

        public Application()
        {
            current = this;
        }

        public static Application Current
        {
            get => current;
            set => current = value;
        }

        /// <summary>The theme the phone itself is in (the device may change it).</summary>
        public static OSAppTheme PlatformTheme { get; set; } = OSAppTheme.Light;

        internal static event EventHandler ThemeChanged;

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        /// <summary>True once the platform has started the app and shows its pages.</summary>
        public bool IsStarted { get; private set; }

        public Page MainPage
        {
            get => mainPage;
            set => Transition(() =>
            {
                RemoveLogicalChild(mainPage);
                Modals.Clear();
                mainPage = value;
                AddLogicalChild(value);
            });
        }

        /// <summary>The page the user sees now: the top modal page, or the main page; inside a NavigationPage its current page.</summary>
        public Page TopPage
        {
            get
            {
                Page page = Modals.LastOrDefault() ?? mainPage;
                return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
            }
        }

        Page TopContainer => Modals.LastOrDefault() ?? mainPage;

        public OSAppTheme UserAppTheme
        {
            get => userAppTheme;
            set
            {
                OSAppTheme before = RequestedTheme;
                userAppTheme = value;
                if (before != RequestedTheme)
                {
                    ThemeChanged?.Invoke(this, EventArgs.Empty);
                    RequestedThemeChanged?.Invoke(this, new AppThemeChangedEventArgs(RequestedTheme));
                }
            }
        }

        public OSAppTheme RequestedTheme => userAppTheme != OSAppTheme.Unspecified ? userAppTheme : PlatformTheme;

        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;

        /// <summary>The folder that keeps the app's data: LocalApplicationData (on Linux $XDG_DATA_HOME).</summary>
        public static string DataFolder => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        static string PropertiesFile => Path.Combine(DataFolder, "Properties.json");

        /// <summary>Kept across starts (simple values): read from the data folder on first use, written by SavePropertiesAsync and on sleep.</summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new Dictionary<string, object>();
                    if (File.Exists(PropertiesFile))
                    {
                        foreach (string[] line in File.ReadAllLines(PropertiesFile).Select(x => x.Split('\t')))
                        {
                            properties[Uri.UnescapeDataString(line[0])] = Convert.ChangeType(Uri.UnescapeDataString(line[2]), Type.GetType(line[1]), CultureInfo.InvariantCulture);
                        }
                    }
                }
                return properties;
            }
        }

        public Task SavePropertiesAsync()
        {
            File.WriteAllLines(PropertiesFile, Properties.Select(x => Uri.EscapeDataString(x.Key) + "\t" + x.Value.GetType().FullName + "\t"
                + Uri.EscapeDataString(Convert.ToString(x.Value, CultureInfo.InvariantCulture))));
            return Task.CompletedTask;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        /// <summary>The platform starts the app: OnStart runs, the main page appears.</summary>
        public void SendStart()
        {
            OnStart();
            IsStarted = true;
            TopContainer?.SendAppearing();
        }

        /// <summary>The platform sends the app to sleep (the device's quit): OnSleep, Properties saved.</summary>
        public void SendSleep()
        {
            OnSleep();
            SavePropertiesAsync();
        }

        /// <summary>Runs a change of the shown pages, then sends Disappearing / Appearing to the pages it hid or showed.</summary>
        internal void Transition(Action change)
        {
            Page before = TopContainer;
            Page beforeTop = before is NavigationPage n1 ? n1.CurrentPage : before;
            change();
            if (!IsStarted)
            {
                return;
            }
            Page after = TopContainer;
            if (before != after)
            {
                before?.SendDisappearing();
                after?.SendAppearing();
            }
            else if (after is NavigationPage navigationPage && navigationPage.CurrentPage != beforeTop)
            {
                beforeTop?.SendDisappearing();
                navigationPage.CurrentPage?.SendAppearing();
            }
        }

        /// <summary>The phone's back button: the top page may take it; else the navigation page pops, else the modal page closes.</summary>
        public void SendBackButtonPressed()
        {
            Page top = TopPage;
            if (top == null || top.SendBackButtonPressed() || (TopContainer != top && TopContainer.SendBackButtonPressed()))
            {
                return;
            }
            if (TopContainer is NavigationPage navigationPage && navigationPage.Stack.Count > 1)
            {
                Transition(() => navigationPage.Pop());
            }
            else if (Modals.Count > 0)
            {
                Transition(() => Modals.RemoveAt(Modals.Count - 1));
            }
        }
    }
}
