// Stand-in for Xamarin.Forms: the controls. The user's acts are public calls (SendClicked, Type, Pick, Toggle, Tap, Invoke)
// that both the device and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Label));
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label));
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(Label), -1);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(Button));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        /// <summary>
        /// From here on these are plain properties in this stub, while Xamarin.Forms makes each of
        /// them a bindable property, Command and CommandParameter included. Here no binding or
        /// style can target them, and setting one raises no PropertyChanged.
        /// </summary>
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public double BorderWidth { get; set; }
        public int CornerRadius { get; set; }
        public Thickness Padding { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Clicked;

        /// <summary>The user taps the button.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }
            // This stub runs Command without asking CanExecute. In Xamarin.Forms a command whose
            // CanExecute returns false keeps the button disabled, so the tap then neither executes
            // it nor raises Clicked.
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public class Entry : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Entry), null, BindingMode.TwoWay,
            (b, o, n) => ((Entry)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Entry), Color.Default);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(Entry));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        /// <summary>
        /// These are also plain properties from here down, and all of them are bindable in
        /// Xamarin.Forms' Entry.
        /// </summary>
        public Color PlaceholderColor { get; set; }
        public Keyboard Keyboard { get; set; }
        public double FontSize { get; set; } = 14;
        public int MaxLength { get; set; } = int.MaxValue;
        public TextAlignment HorizontalTextAlignment { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsTextPredictionEnabled { get; set; } = true;
        public bool IsSpellCheckEnabled { get; set; } = true;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler Completed;

        /// <summary>The user focuses the entry, types a new text into it and leaves it.</summary>
        public void Type(string text)
        {
            if (!IsEnabled || IsReadOnly)
            {
                return;
            }
            Focus();
            Text = text.Length > MaxLength ? text.Substring(0, MaxLength) : text;
            Completed?.Invoke(this, EventArgs.Empty);
            Unfocus();
        }
    }

    public class Picker : View
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            (b, o, n) => ((Picker)b).OnSelectedIndexChanged(), (b, v) => Math.Min(Math.Max((int)v, -1), ((Picker)b).Choices.Count - 1));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            (b, o, n) => ((Picker)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null, BindingMode.OneWay,
            (b, o, n) => ((Picker)b).OnItemsSourceChanged());
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), Color.Default);

        public Picker()
        {
            var items = new ObservableCollection<string>();
            items.CollectionChanged += (s, e) => ClampIndex();
            Items = items;
        }

        public IList<string> Items { get; }
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        /// <summary>
        /// Title is a bindable property in Xamarin.Forms, but here it is a plain one.
        /// </summary>
        public string Title { get; set; }
        public double FontSize { get; set; } = 14;
        public TextAlignment HorizontalTextAlignment { get; set; }

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// With ItemsSource set, this stub picks from ItemsSource directly and leaves Items
        /// unchanged and still editable. Xamarin.Forms fills Items with each item's display text
        /// through ItemDisplayBinding, which this stub lacks, and it locks Items so that changing
        /// it throws.
        /// </summary>
        IList Choices => ItemsSource ?? (IList)Items;

        /// <summary>The user chooses the entry at this index.</summary>
        public void Pick(int index)
        {
            if (IsEnabled && index >= 0 && index < Choices.Count)
            {
                SelectedIndex = index;
            }
        }

        void ClampIndex()
        {
            SelectedIndex = SelectedIndex;
        }

        void OnItemsSourceChanged()
        {
            SelectedIndex = SelectedItem == null ? -1 : Choices.IndexOf(SelectedItem);
        }

        void OnSelectedIndexChanged()
        {
            int index = SelectedIndex;
            SetValueCore(SelectedItemProperty, index < 0 || index >= Choices.Count ? null : Choices[index]);
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnSelectedItemChanged(object item)
        {
            int index = item == null ? -1 : Choices.IndexOf(item);
            if (index != SelectedIndex)
            {
                SelectedIndex = index;
            }
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));

        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public Color OnColor { get; set; }
        public Color ThumbColor { get; set; }

        public event EventHandler<ToggledEventArgs> Toggled;

        /// <summary>The user flips the switch.</summary>
        public void Toggle()
        {
            if (IsEnabled)
            {
                IsToggled = !IsToggled;
            }
        }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default);

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        /// <summary>The user ticks or clears the box.</summary>
        public void Toggle()
        {
            if (IsEnabled)
            {
                IsChecked = !IsChecked;
            }
        }
    }

    public enum Aspect { AspectFit, AspectFill, Fill }

    public class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };

        /// <summary>
        /// This stub always makes a file source from a string. Xamarin.Forms makes a UriImageSource
        /// when the string is an absolute URI whose scheme is not file, and a file source
        /// otherwise.
        /// </summary>
        public static implicit operator ImageSource(string source) => FromFile(source);
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public override string ToString() => File;
    }

    public class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }

        public override string ToString() => Uri?.ToString();
    }

    public class FontImageSource : ImageSource
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FontImageSource), Color.Default);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public string Glyph { get; set; }
        public string FontFamily { get; set; }
        public double Size { get; set; } = 30;

        public override string ToString() => Glyph;
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get; set; }
    }

    public class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public int NumberOfTapsRequired { get; set; } = 1;
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Tapped;

        /// <summary>The user taps the view that holds this recognizer.</summary>
        public void SendTapped(View sender)
        {
            // This stub executes Command even when CanExecute returns false. Xamarin.Forms
            // executes it only when CanExecute(CommandParameter) is true, and raises Tapped either
            // way.
            Command?.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }

    public class MenuItem : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem));
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public ICommand Command { get; set; }

        public event EventHandler Clicked;

        /// <summary>The user taps the item.</summary>
        public void Activate()
        {
            if (IsEnabled)
            {
                // Xamarin.Forms' MenuItem has a CommandParameter and passes it to Command; this
                // stub has none and always passes null.
                Command?.Execute(null);
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public enum ToolbarItemOrder { Default, Primary, Secondary }

    public class ToolbarItem : MenuItem
    {
        public int Priority { get; set; }
        public ToolbarItemOrder Order { get; set; }
    }

    /// <summary>A plain coloured box (its BackgroundColor).</summary>
    public class BoxView : View
    {
    }
}

namespace Xamarin.Forms.Shapes
{
    public abstract class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape));
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Shape));
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Shape), 1d);

        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    }

    public class Rectangle : Shape
    {
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
    }
}
