// Stand-in for Xamarin.Forms: templates, cells, lists (each item shown through its template) and swipe views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Xamarin.Forms
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    public class ElementTemplate : IDataTemplate
    {
        Func<object> loadTemplate;

        protected ElementTemplate()
        {
        }

        protected ElementTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        Func<object> IDataTemplate.LoadTemplate
        {
            get => loadTemplate;
            set => loadTemplate = value;
        }

        public object CreateContent() => loadTemplate?.Invoke();
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }

        public DataTemplate(Type type) : base(() => Activator.CreateInstance(type))
        {
        }
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate()
        {
        }

        public ControlTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }
    }

    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        /// <summary>
        /// A plain list in this stub: menu items added here get no Parent and are not logical
        /// children, unlike Xamarin.Forms, whose ContextActions collection parents each added item
        /// to the cell.
        /// </summary>
        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();
        public double Height { get; set; } = -1;

        public event EventHandler Tapped;

        internal void SendTapped() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set
            {
                RemoveLogicalChild(view);
                view = value;
                AddLogicalChild(value);
            }
        }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    /// <summary>One shown row of a list: a group header or an item, with the element its template made.</summary>
    public sealed class ShownItem
    {
        public ShownItem(object item, Element element, bool isGroupHeader)
        {
            Item = item;
            Element = element;
            IsGroupHeader = isGroupHeader;
        }

        public object Item { get; }
        public Element Element { get; }
        public bool IsGroupHeader { get; }
    }

    /// <summary>What ListView and CollectionView share: their items, each made through the template and given the item as context.</summary>
    public abstract class ItemsViewBase : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsViewBase),
            propertyChanged: (b, o, n) => ((ItemsViewBase)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsViewBase),
            propertyChanged: (b, o, n) => ((ItemsViewBase)b).Refresh());
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(ItemsViewBase),
            propertyChanged: (b, o, n) => ((ItemsViewBase)b).Refresh());

        readonly List<ShownItem> shown = new List<ShownItem>();
        readonly List<INotifyCollectionChanged> watched = new List<INotifyCollectionChanged>();
        object header;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }

        public object Header
        {
            get => header;
            set
            {
                RemoveLogicalChild(header as Element);
                header = value;
                AddLogicalChild(value as Element);
            }
        }

        public object Footer { get; set; }

        /// <summary>The rows as shown now, group headers included.</summary>
        public IReadOnlyList<ShownItem> ShownItems => shown;

        protected abstract bool Grouped { get; }

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            Refresh();
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        /// <summary>Makes every row anew from the items and the templates.</summary>
        protected void Refresh()
        {
            watched.ForEach(x => x.CollectionChanged -= CollectionChanged);
            watched.Clear();
            foreach (ShownItem old in shown)
            {
                RemoveLogicalChild(old.Element);
            }
            shown.Clear();
            if (ItemsSource == null)
            {
                return;
            }
            Watch(ItemsSource);
            foreach (object item in ItemsSource.Cast<object>().ToList())
            {
                if (Grouped && item is IEnumerable group && !(item is string))
                {
                    Show(item, GroupHeaderTemplate, true);
                    Watch(group);
                    foreach (object child in group.Cast<object>().ToList())
                    {
                        Show(child, ItemTemplate, false);
                    }
                }
                else
                {
                    Show(item, ItemTemplate, false);
                }
            }
        }

        void Watch(IEnumerable source)
        {
            if (source is INotifyCollectionChanged notifying)
            {
                notifying.CollectionChanged += CollectionChanged;
                watched.Add(notifying);
            }
        }

        void Show(object item, DataTemplate template, bool isGroupHeader)
        {
            object content = template?.CreateContent();
            Element element = content as Element ?? new TextCell { Text = item?.ToString() };
            element.BindingContext = item;
            shown.Add(new ShownItem(item, element, isGroupHeader));
            AddLogicalChild(element);
        }
    }

    /// <summary>Makes a layout's children from an items source through a template, each child given its item as context.</summary>
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(BindableLayout),
            propertyChanged: (b, o, n) => Fill((Layout<View>)b));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(BindableLayout),
            propertyChanged: (b, o, n) => Fill((Layout<View>)b));

        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);

        /// <summary>
        /// Each call rebuilds all children, and only a new ItemsSource or ItemTemplate triggers it.
        /// Adding to or removing from the source collection leaves the children as they are, unlike
        /// Xamarin.Forms, which watches an INotifyCollectionChanged source and updates the
        /// children.
        /// </summary>
        static void Fill(Layout<View> layout)
        {
            layout.Children.Clear();
            DataTemplate template = GetItemTemplate(layout);
            foreach (object item in GetItemsSource(layout)?.Cast<object>().ToList() ?? new List<object>())
            {
                View view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                layout.Children.Add(view);
            }
        }
    }

    public enum ListViewCachingStrategy { RetainElement, RecycleElement, RecycleElementAndDataTemplate }
    public enum ListViewSelectionMode { None, Single }
    public enum SeparatorVisibility { Default, None }
    public enum ScrollToPosition { MakeVisible, Start, Center, End }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex)
        {
            Group = group;
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class ListView : ItemsViewBase
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create(nameof(IsGroupingEnabled), typeof(bool), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).Refresh());
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);

        public ListView()
        {
        }

        /// <summary>
        /// The strategy is ignored in this stub, unlike Xamarin.Forms, which keeps it as the list's
        /// CachingStrategy.
        /// </summary>
        public ListView(ListViewCachingStrategy strategy)
        {
        }

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        protected override bool Grouped => IsGroupingEnabled;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        void OnSelectedItemChanged(object item)
        {
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, ShownItems.Where(x => !x.IsGroupHeader).Select(x => x.Item).ToList().IndexOf(item)));
        }

        /// <summary>The user taps an item of the list.</summary>
        public void Tap(object item)
        {
            ShownItem row = ShownItems.FirstOrDefault(x => !x.IsGroupHeader && Equals(x.Item, item));
            if (row == null || !IsEnabled)
            {
                return;
            }
            (row.Element as Cell)?.SendTapped();
            if (SelectionMode != ListViewSelectionMode.None)
            {
                SelectedItem = item;
            }
            object group = ShownItems.TakeWhile(x => x != row).LastOrDefault(x => x.IsGroupHeader)?.Item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(group, item, ShownItems.Where(x => !x.IsGroupHeader).ToList().IndexOf(row)));
        }

        public bool IsPullToRefreshEnabled { get; set; }

        /// <summary>Brings the item's row into view: the device shows every row, so nothing moves.</summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }
    }

    public enum SelectionMode { None, Single, Multiple }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        {
            PreviousSelection = previousSelection;
            CurrentSelection = currentSelection;
        }

        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class CollectionView : ItemsViewBase
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CollectionView), null, BindingMode.TwoWay,
            (b, o, n) => ((CollectionView)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs(o == null ? new object[0] : new[] { o }, n == null ? new object[0] : new[] { n })));
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(CollectionView),
            propertyChanged: (b, o, n) => ((CollectionView)b).Refresh());

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty); set => SetValue(IsGroupedProperty, value); }
        public SelectionMode SelectionMode { get; set; }
        public object EmptyView { get; set; }

        protected override bool Grouped => IsGrouped;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>The user selects an item.</summary>
        public void Select(object item)
        {
            // In Multiple mode this stub still only replaces SelectedItem, unlike Xamarin.Forms,
            // which adds the item to or removes it from SelectedItems in that mode.
            if (SelectionMode != SelectionMode.None && IsEnabled)
            {
                SelectedItem = item;
            }
        }
    }

    public enum SwipeMode { Reveal, Execute }
    public enum SwipeBehaviorOnInvoked { Auto, Close, RemainOpen }
    public enum OpenSwipeItem { LeftItems, TopItems, RightItems, BottomItems }

    public interface ISwipeItem
    {
        /// <summary>The user invokes the swipe item.</summary>
        void Invoke();
    }

    public class SwipeItem : MenuItem, ISwipeItem
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(SwipeItem), Color.Default);

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }

        public event EventHandler<EventArgs> Invoked;

        /// <summary>
        /// Only Invoked is raised here, unlike Xamarin.Forms, which also executes the item's
        /// Command with its CommandParameter when the command can execute.
        /// </summary>
        public void Invoke()
        {
            if (IsEnabled)
            {
                Invoked?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class SwipeItemView : ContentView, ISwipeItem
    {
        public event EventHandler<EventArgs> Invoked;

        public void Invoke()
        {
            if (IsEnabled)
            {
                Invoked?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The swipe items of one side of a SwipeView; their Parent is this collection, whose Parent is the SwipeView.</summary>
    public class SwipeItems : Element, IList<ISwipeItem>, INotifyCollectionChanged
    {
        readonly ObservableCollection<ISwipeItem> items = new ObservableCollection<ISwipeItem>();

        public SwipeItems()
        {
            items.CollectionChanged += (s, e) =>
            {
                e.OldItems?.OfType<Element>().ToList().ForEach(RemoveLogicalChild);
                e.NewItems?.OfType<Element>().ToList().ForEach(AddLogicalChild);
                CollectionChanged?.Invoke(this, e);
            };
        }

        public SwipeItems(IEnumerable<ISwipeItem> items) : this()
        {
            foreach (ISwipeItem item in items)
            {
                Add(item);
            }
        }

        public SwipeMode Mode { get; set; }
        public SwipeBehaviorOnInvoked SwipeBehaviorOnInvoked { get; set; }
        public int Count => items.Count;
        public bool IsReadOnly => false;

        public ISwipeItem this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Add(ISwipeItem item) => items.Add(item);
        public void Clear() => items.Clear();
        public bool Contains(ISwipeItem item) => items.Contains(item);
        public void CopyTo(ISwipeItem[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<ISwipeItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public int IndexOf(ISwipeItem item) => items.IndexOf(item);
        public void Insert(int index, ISwipeItem item) => items.Insert(index, item);
        public bool Remove(ISwipeItem item) => items.Remove(item);
        public void RemoveAt(int index) => items.RemoveAt(index);
    }

    /// <summary>
    /// Only left and right items exist in this stub, unlike Xamarin.Forms, which also has TopItems
    /// and BottomItems, though OpenSwipeItem still names those sides.
    /// </summary>
    public class SwipeView : ContentView
    {
        SwipeItems rightItems;
        SwipeItems leftItems;

        public SwipeView()
        {
            RightItems = new SwipeItems();
            LeftItems = new SwipeItems();
        }

        public SwipeItems RightItems { get => rightItems; set => rightItems = Own(rightItems, value); }
        public SwipeItems LeftItems { get => leftItems; set => leftItems = Own(leftItems, value); }

        /// <summary>Which side is swiped open (the device shows its items).</summary>
        public OpenSwipeItem? OpenSide { get; private set; }

        SwipeItems Own(SwipeItems old, SwipeItems items)
        {
            RemoveLogicalChild(old);
            AddLogicalChild(items);
            return items;
        }

        public void Open(OpenSwipeItem openSwipeItem) => OpenSide = openSwipeItem;

        public void Close() => OpenSide = null;
    }
}
