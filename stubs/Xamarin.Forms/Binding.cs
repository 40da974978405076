// Stand-in for Xamarin.Forms: bindings (path, ".", converter, TwoWay) re-read when the context or the source changes,
// and app-theme values that follow Application.UserAppTheme.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        internal abstract BindingExpression CreateExpression(BindableObject target, BindableProperty property);
    }

    /// <summary>
    /// Unlike the Xamarin.Forms Binding, this one has no FallbackValue or TargetNullValue, so an
    /// unresolved path or a null value can't be replaced by a chosen value.
    /// </summary>
    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property)
        {
            return new PathExpression(this, target, property);
        }
    }

    /// <summary>A value for the light and one for the dark theme (SetOnAppTheme, AppThemeBinding).</summary>
    internal sealed class AppThemeBinding : BindingBase
    {
        public object Light { get; set; }
        public object Dark { get; set; }
        public object Default { get; set; }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property)
        {
            return new ThemeExpression(this, target, property);
        }
    }

    internal abstract class BindingExpression
    {
        protected readonly BindableObject Target;
        protected readonly BindableProperty Property;

        protected BindingExpression(BindableObject target, BindableProperty property)
        {
            Target = target;
            Property = property;
        }

        public abstract void Apply();
        public abstract void Detach();
        public virtual void WriteBack(object value)
        {
        }

        protected void SetTarget(object value)
        {
            if (!TryConvert(ref value, Property.ReturnType))
            {
                return;
            }
            BindableProperty before = Target.ApplyingFromSource;
            Target.ApplyingFromSource = Property;
            try
            {
                Target.SetValueCore(Property, value);
            }
            finally
            {
                Target.ApplyingFromSource = before;
            }
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (!TryConvert(ref value, type))
            {
                throw new ArgumentException("Value of type " + value.GetType() + " does not fit " + type);
            }
            return value;
        }

        internal static bool TryConvert(ref object value, Type type)
        {
            if (value == null)
            {
                value = type.IsValueType ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value))
            {
                return true;
            }
            if (type == typeof(string))
            {
                value = value.ToString();
                return true;
            }
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            foreach (MethodInfo op in underlying.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static)))
            {
                ParameterInfo[] parameters = op.GetParameters();
                if (op.Name == "op_Implicit" && op.ReturnType == underlying && parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value))
                {
                    value = op.Invoke(null, new[] { value });
                    return true;
                }
            }
            try
            {
                if (underlying.IsEnum)
                {
                    value = value is string text ? Enum.Parse(underlying, text) : Enum.ToObject(underlying, value);
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
                {
                    value = System.Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
            }
            return false;
        }
    }

    internal sealed class PathExpression : BindingExpression
    {
        readonly Binding binding;
        readonly List<INotifyPropertyChanged> sources = new List<INotifyPropertyChanged>();
        object leafOwner;
        PropertyInfo leaf;

        public PathExpression(Binding binding, BindableObject target, BindableProperty property) : base(target, property)
        {
            this.binding = binding;
        }

        BindingMode Mode => binding.Mode == BindingMode.Default ? Property.DefaultBindingMode : binding.Mode;

        public override void Apply()
        {
            Detach();
            object current = binding.Source ?? (Property == BindableObject.BindingContextProperty ? Target.InheritedContext : Target.BindingContext);
            leafOwner = null;
            leaf = null;
            string path = binding.Path ?? ".";
            // The path is split only on dots, so an indexer step such as Items[0] finds no
            // property and leaves the binding unresolved, although Xamarin.Forms resolves such
            // steps.
            string[] parts = path == "." || path == "" ? new string[0] : path.Split('.');
            // Without a source (no context yet, or a step of the path missing) the target takes its default: no converter runs.
            bool resolved = current != null;
            for (int i = 0; i < parts.Length && current != null; i++)
            {
                if (Mode != BindingMode.OneTime && current is INotifyPropertyChanged notifying)
                {
                    // Each source is held by a plain event subscription, kept in sources until
                    // Detach or the next Apply, whereas Xamarin.Forms listens to binding sources
                    // through weak proxies.
                    notifying.PropertyChanged += SourceChanged;
                    sources.Add(notifying);
                }
                PropertyInfo info = FindProperty(current.GetType(), parts[i]);
                if (info == null)
                {
                    current = null;
                    resolved = false;
                    break;
                }
                leafOwner = current;
                leaf = info;
                current = info.GetValue(current);
                resolved = current != null || i == parts.Length - 1;
            }
            if (Mode == BindingMode.OneWayToSource)
            {
                return;
            }
            object value = current;
            if (binding.Converter != null && resolved)
            {
                value = binding.Converter.Convert(value, Property.ReturnType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (binding.StringFormat != null && value != null)
            {
                // StringFormat is applied here whatever the target type, and the formatted string
                // then goes through TryConvert, whereas Xamarin.Forms applies StringFormat only
                // when the target property is of type string.
                value = string.Format(binding.StringFormat, value);
            }
            SetTarget(value);
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            PropertyInfo info = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return info ?? type.GetInterfaces().Select(x => x.GetProperty(name)).FirstOrDefault(x => x != null);
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            Apply();
        }

        public override void Detach()
        {
            sources.ForEach(x => x.PropertyChanged -= SourceChanged);
            sources.Clear();
        }

        public override void WriteBack(object value)
        {
            if ((Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource) || leaf == null || !leaf.CanWrite)
            {
                return;
            }
            if (binding.Converter != null)
            {
                value = binding.Converter.ConvertBack(value, leaf.PropertyType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (TryConvert(ref value, leaf.PropertyType) && !Equals(leaf.GetValue(leafOwner), value))
            {
                leaf.SetValue(leafOwner, value);
            }
        }
    }

    internal sealed class ThemeExpression : BindingExpression
    {
        readonly AppThemeBinding binding;

        public ThemeExpression(AppThemeBinding binding, BindableObject target, BindableProperty property) : base(target, property)
        {
            this.binding = binding;
            Application.ThemeChanged += OnThemeChanged;
        }

        void OnThemeChanged(object sender, EventArgs e) => Apply();

        public override void Apply()
        {
            OSAppTheme theme = Application.Current?.RequestedTheme ?? OSAppTheme.Light;
            SetTarget(theme == OSAppTheme.Dark ? binding.Dark ?? binding.Default : binding.Light ?? binding.Default);
        }

        public override void Detach()
        {
            Application.ThemeChanged -= OnThemeChanged;
        }
    }
}
