// Stand-in for Xamarin.Forms: the element tree (Parent, children, BindingContext handed down), visual elements and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element));
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element));

        readonly List<Element> logicalChildren = new List<Element>();
        Element parent;

        public string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            set => SetValue(AutomationIdProperty, value);
        }

        public string ClassId
        {
            get => (string)GetValue(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        public string StyleId { get; set; }

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value)
                {
                    return;
                }
                parent = value;
                SetInheritedContext(value?.BindingContext);
                OnParentSet();
            }
        }

        /// <summary>The children this element shows, in order (the device walks them).</summary>
        public IReadOnlyList<Element> LogicalChildren => logicalChildren;

        protected virtual void OnParentSet()
        {
        }

        protected internal void AddLogicalChild(Element child)
        {
            if (child == null)
            {
                return;
            }
            logicalChildren.Add(child);
            child.Parent = this;
        }

        protected internal void RemoveLogicalChild(Element child)
        {
            if (child != null && logicalChildren.Remove(child) && child.Parent == this)
            {
                child.Parent = null;
            }
        }

        internal override void OnContextChanged()
        {
            base.OnContextChanged();
            foreach (Element child in logicalChildren.ToList())
            {
                child.SetInheritedContext(BindingContext);
            }
        }

        public T FindByName<T>(string name) where T : class
        {
            return Internals.NameScope.GetNameScope(this)?.FindByName(name) as T;
        }
    }

    /// <summary>A list whose items become logical children of its owner.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.AddLogicalChild(item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            owner.RemoveLogicalChild(item);
        }

        protected override void ClearItems()
        {
            List<T> items = this.ToList();
            base.ClearItems();
            items.ForEach(owner.RemoveLogicalChild);
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(object), typeof(VisualElement));
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement));
        /// <summary>
        /// Setting Style only applies the new style and leaves the old one applied. Xamarin.Forms
        /// unapplies the previous style when it is replaced.
        /// </summary>
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement),
            propertyChanged: (b, o, n) => (n as Style)?.ApplyTo(b));

        ResourceDictionary resources;

        public VisualElement()
        {
            var triggers = new ObservableCollection<TriggerBase>();
            // Triggers are attached to this element when added but never detached when removed.
            // Xamarin.Forms detaches a trigger taken out of the collection.
            triggers.CollectionChanged += (s, e) => e.NewItems?.Cast<TriggerBase>().ToList().ForEach(x => x.AttachTo(this));
            Triggers = triggers;
        }

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public object Background { get => GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public IList<TriggerBase> Triggers { get; }
        public int TabIndex { get; set; }
        public bool IsFocused { get; private set; }
        /// <summary>
        /// Width and Height here only echo WidthRequest and HeightRequest, so they are -1 unless a
        /// request was set. In Xamarin.Forms they give the size from the last layout pass.
        /// </summary>
        public double Width => WidthRequest;
        public double Height => HeightRequest;

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set => resources = value;
        }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Focus here always marks the element focused, raises Focused and returns true. In
        /// Xamarin.Forms the platform decides, and the result tells whether focus was taken.
        /// </summary>
        public bool Focus()
        {
            IsFocused = true;
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            IsFocused = false;
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>True when this element and every parent is visible.</summary>
        public bool IsShown()
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                if (e is VisualElement v && !v.IsVisible)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// FadeTo sets Opacity at once and returns a finished task with true, ignoring length and
        /// easing. In Xamarin.Forms the value animates over length milliseconds, and a true result
        /// means the animation was canceled.
        /// </summary>
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }

        /// <summary>
        /// RotateTo likewise sets Rotation at once and returns true without animating, ignoring
        /// length and easing.
        /// </summary>
        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            view.Rotation = rotation;
            return Task.FromResult(true);
        }
    }

    public class Easing
    {
        public static readonly Easing Linear = new Easing();
    }

    public interface IGestureRecognizer
    {
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public View()
        {
            var gestures = new ObservableCollection<IGestureRecognizer>();
            gestures.CollectionChanged += (s, e) => e.NewItems?.OfType<Element>().ToList().ForEach(AddLogicalChild);
            GestureRecognizers = gestures;
        }

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout));
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout));

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }

        /// <summary>
        /// ForceLayout does nothing in this stub. In Xamarin.Forms it makes the layout measure and
        /// arrange its children again.
        /// </summary>
        public void ForceLayout()
        {
        }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            Children = new ElementCollection<T>(this);
        }

        public IList<T> Children { get; }
    }

    public class ContentView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView),
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1f);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);

        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
    }

    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }

    public class ScrollView : ContentView
    {
        public ScrollOrientation Orientation { get; set; }
    }

    public enum StackOrientation { Vertical, Horizontal }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);

        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);

        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public class RowDefinitionCollection : List<RowDefinition>
    {
    }

    public class ColumnDefinitionCollection : List<ColumnDefinition>
    {
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);

        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;

        public static void SetRow(BindableObject view, int value) => view.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject view, int value) => view.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject view, int value) => view.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject view, int value) => view.SetValue(ColumnSpanProperty, value);
        public static int GetRow(BindableObject view) => (int)view.GetValue(RowProperty);
        public static int GetColumn(BindableObject view) => (int)view.GetValue(ColumnProperty);
    }
}
