// Stand-in for Xamarin.Forms: the UI loop (one thread with a synchronization context, Device timers on a clock that
// tests may move on), Device, DependencyService, the platform's Forms class and the dialogs that wait for the user.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Internals
{
    /// <summary>The one UI thread: posted work and Device timers run on it, in order.</summary>
    public sealed class UiLoop : SynchronizationContext
    {
        static readonly Lazy<UiLoop> instance = new Lazy<UiLoop>(() => new UiLoop());
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<UiTimer> timers = new List<UiTimer>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Thread thread;
        TimeSpan offset;
        int busy;
        long lastWork;

        UiLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public static UiLoop Instance => instance.Value;

        /// <summary>The loop's clock: real time plus whatever a test has moved it on.</summary>
        public TimeSpan Now => clock.Elapsed + offset;

        public bool IsUiThread => Thread.CurrentThread == thread;

        /// <summary>Unhandled exceptions of the app's code on the UI thread (the device prints them, tests fail on them).</summary>
        public event EventHandler<Exception> Error;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
            }
            else
            {
                Invoke(() => d(state));
            }
        }

        /// <summary>Runs the action on the UI thread and waits until it has run.</summary>
        public void Invoke(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try
                    {
                        Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new AggregateException(error);
            }
        }

        public T Invoke<T>(Func<T> func)
        {
            T result = default(T);
            Invoke(() => { result = func(); });
            return result;
        }

        internal void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (timers)
            {
                timers.Add(new UiTimer { Interval = interval, Due = Now + interval, Callback = callback });
            }
        }

        /// <summary>Moves the loop's clock on (tests drive Device timers without waiting), then waits until the due timers have run.</summary>
        public void AdvanceClock(TimeSpan by)
        {
            lock (timers)
            {
                offset += by;
            }
            queue.Add(() => { });
            WaitIdle(20, 2000);
        }

        /// <summary>The app's process ends (a test restarts the app): its Device timers stop.</summary>
        public void StopTimers()
        {
            lock (timers)
            {
                timers.Clear();
            }
        }

        /// <summary>Waits until the loop has had nothing to do for quietMs (Device timers due within that time count as work), at most maxMs.</summary>
        public void WaitIdle(int quietMs = 30, int maxMs = 3000)
        {
            if (IsUiThread)
            {
                return;
            }
            var total = Stopwatch.StartNew();
            while (total.ElapsedMilliseconds < maxMs)
            {
                long since = clock.ElapsedMilliseconds - Interlocked.Read(ref lastWork);
                bool timerSoon;
                lock (timers)
                {
                    timerSoon = timers.Any(x => x.Due - Now < TimeSpan.FromMilliseconds(quietMs));
                }
                if (queue.Count == 0 && Volatile.Read(ref busy) == 0 && since >= quietMs && !timerSoon)
                {
                    return;
                }
                Thread.Sleep(5);
            }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                if (queue.TryTake(out Action action, 5))
                {
                    Execute(action);
                }
                List<UiTimer> due;
                lock (timers)
                {
                    due = timers.Where(x => x.Due <= Now).OrderBy(x => x.Due).ToList();
                }
                foreach (UiTimer timer in due)
                {
                    Execute(() =>
                    {
                        bool again = timer.Callback();
                        lock (timers)
                        {
                            if (again)
                            {
                                timer.Due += timer.Interval;
                            }
                            else
                            {
                                timers.Remove(timer);
                            }
                        }
                    });
                }
            }
        }

        void Execute(Action action)
        {
            Interlocked.Exchange(ref busy, 1);
            long start = clock.ElapsedMilliseconds;
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (Error == null)
                {
                    Console.Error.WriteLine(e);
                }
                Error?.Invoke(this, e);
            }
            finally
            {
                // A wait loop's quick check (await Task.Delay(5) until a popup closes) is not work; anything longer is.
                if (clock.ElapsedMilliseconds - start >= 1)
                {
                    Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
                }
                Interlocked.Exchange(ref busy, 0);
            }
        }

        sealed class UiTimer
        {
            public TimeSpan Interval;
            public TimeSpan Due;
            public Func<bool> Callback;
        }
    }

    /// <summary>A dialog that waits for the user: Page.DisplayAlert and the dialog plug-ins show one.</summary>
    public class Dialog
    {
        internal readonly TaskCompletionSource<string> Done = new TaskCompletionSource<string>();

        public Dialog(string title, string message, string cancel, params string[] buttons)
        {
            Title = title;
            Message = message;
            Cancel = cancel;
            Buttons = buttons.Concat(new[] { cancel }).Where(x => x != null).ToList();
        }

        public string Title { get; }
        public string Message { get; }
        public string Cancel { get; }

        /// <summary>The answers the user can give, the cancel answer last.</summary>
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>For a prompt: the text field, its placeholder, and whether the accept button is enabled.</summary>
        public bool HasInput { get; set; }
        public string Text { get; set; } = "";
        public string Placeholder { get; set; }
        public bool CanAccept { get; set; } = true;
        public Action<Dialog> TextChanged { get; set; }

        /// <summary>The user types into the prompt's field.</summary>
        public void Type(string text)
        {
            Text = text;
            TextChanged?.Invoke(this);
        }

        /// <summary>The user taps one of the buttons.</summary>
        public void Choose(string button)
        {
            if (!Buttons.Contains(button) || (button != Cancel && !CanAccept))
            {
                return;
            }
            Dialogs.Remove(this);
            Done.TrySetResult(button);
        }
    }

    public static class Dialogs
    {
        static readonly List<Dialog> open = new List<Dialog>();

        /// <summary>The dialogs now open, the top one last.</summary>
        public static IReadOnlyList<Dialog> Open
        {
            get
            {
                lock (open)
                {
                    return open.ToList();
                }
            }
        }

        public static Task<string> Show(Dialog dialog)
        {
            lock (open)
            {
                open.Add(dialog);
            }
            return dialog.Done.Task;
        }

        internal static void Remove(Dialog dialog)
        {
            lock (open)
            {
                open.Remove(dialog);
            }
        }

        public static void CloseAll()
        {
            Open.ToList().ForEach(x => x.Choose(x.Cancel ?? x.Buttons.LastOrDefault()));
            lock (open)
            {
                open.Clear();
            }
        }
    }
}

namespace Xamarin.Forms
{
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";

        public static string RuntimePlatform { get; set; } = Android;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        public static void StartTimer(TimeSpan interval, Func<bool> callback) => UiLoop.Instance.StartTimer(interval, callback);

        public static void BeginInvokeOnMainThread(Action action) => UiLoop.Instance.Post(x => action(), null);

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            BeginInvokeOnMainThread(() => { action(); done.SetResult(true); });
            return done.Task;
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: case NamedSize.Subtitle: return 17;
                case NamedSize.Large: case NamedSize.Title: return 22;
                case NamedSize.Header: return 28;
                default: return 14;
            }
        }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class, new() => Register<T, T>();

        public static void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface, new()
        {
            types[typeof(TInterface)] = typeof(TImplementation);
            instances.Remove(typeof(TInterface));
        }

        public static void RegisterSingleton<T>(T instance) where T : class => instances[typeof(T)] = instance;

        public static T Get<T>() where T : class
        {
            if (instances.TryGetValue(typeof(T), out object instance))
            {
                return (T)instance;
            }
            Type type = types.TryGetValue(typeof(T), out Type registered) ? registered
                : types.Values.FirstOrDefault(x => typeof(T).IsAssignableFrom(x));
            if (type == null)
            {
                return null;
            }
            instances[typeof(T)] = Activator.CreateInstance(type);
            return (T)instances[typeof(T)];
        }
    }

    /// <summary>The platform's hold on Forms: the activity it runs in (Forms.Context).</summary>
    public static class Forms
    {
        public static object Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(object activity, object bundle = null)
        {
            Context = activity;
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            Handler = handler;
            Target = target;
        }

        public Type Handler { get; }
        public Type Target { get; }
    }
}
