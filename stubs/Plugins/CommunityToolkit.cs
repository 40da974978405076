// Stand-in for Xamarin.CommunityToolkit: TabView, MediaElement (plays nothing, keeps its state) and the corner effect.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Core
{
    public class MediaSource
    {
        public Uri Uri { get; private set; }

        public static MediaSource FromUri(Uri uri) => new MediaSource { Uri = uri };
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    public static class CornerRadiusEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), new CornerRadius(0));

        /// <summary>
        /// Setting the corner radius here only stores the value on the object and draws no
        /// rounding, unlike the toolkit's effect, which rounds the view's corners on the platform.
        /// </summary>
        public static void SetCornerRadius(BindableObject bindable, CornerRadius value) => bindable.SetValue(CornerRadiusProperty, value);
    }

    /// <summary>The edges kept clear of the iPhone's notch and bars (nothing to do on the phone shown here).</summary>
    public struct SafeArea
    {
        public SafeArea(bool uniformSafeArea)
        {
            IsUniform = uniformSafeArea;
        }

        public bool IsUniform { get; }
    }

    public static class SafeAreaEffect
    {
        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.CreateAttached("SafeArea", typeof(SafeArea), typeof(SafeAreaEffect), default(SafeArea));
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum MediaElementState { Closed, Opening, Buffering, Playing, Paused, Stopped }

    public class MediaElement : View
    {
        public bool AutoPlay { get; set; } = true;
        public bool IsLooping { get; set; }
        public bool ShowsPlaybackControls { get; set; }
        public MediaSource Source { get; set; }
        public MediaElementState CurrentState { get; private set; } = MediaElementState.Closed;

        /// <summary>
        /// Play, Pause and Stop here only set CurrentState at once, with nothing loaded or played,
        /// whereas in the toolkit a platform player does the work and the state follows its events.
        /// </summary>
        public void Play() => CurrentState = MediaElementState.Playing;

        public void Pause() => CurrentState = MediaElementState.Paused;

        public void Stop() => CurrentState = MediaElementState.Stopped;
    }

    public class TabSelectionChangedEventArgs : EventArgs
    {
        public int NewPosition { get; set; }
        public int OldPosition { get; set; }
    }

    /// <summary>One tab: its header is the ControlTemplate's content, its page the Content.</summary>
    public class TabViewItem : ContentView
    {
        public ControlTemplate ControlTemplate { get; set; }

        /// <summary>The header made from the ControlTemplate (the device shows it).</summary>
        public View Header
        {
            get
            {
                if (header == null && ControlTemplate != null)
                {
                    header = ControlTemplate.CreateContent() as View;
                    AddLogicalChild(header);
                }
                return header;
            }
        }

        View header;
    }

    public class TabView : ContentView
    {
        int selectedIndex;

        public TabView()
        {
            var items = new ObservableCollection<TabViewItem>();
            items.CollectionChanged += (s, e) => e.NewItems?.Cast<TabViewItem>().ToList().ForEach(AddLogicalChild);
            TabItems = items;
        }

        public ObservableCollection<TabViewItem> TabItems { get; }
        public double TabStripHeight { get; set; }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (selectedIndex == value)
                {
                    return;
                }
                var args = new TabSelectionChangedEventArgs { OldPosition = selectedIndex, NewPosition = value };
                selectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
                SelectionChanged?.Invoke(this, args);
            }
        }

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        /// <summary>The user chooses a tab.</summary>
        public void Select(int index)
        {
            if (IsEnabled && index >= 0 && index < TabItems.Count)
            {
                SelectedIndex = index;
            }
        }
    }
}
