// Stand-in for Xamarin.Forms: bindable properties, their values and change notification, and BindingContext.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);

        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        internal BindingPropertyChangedDelegate Changed;
        internal CoerceValueDelegate Coerce;

        /// <summary>
        /// Xamarin.Forms' Create has validateValue between defaultBindingMode and propertyChanged,
        /// and it also takes propertyChanging and defaultValueCreator. This stub has none of those,
        /// so here propertyChanged is the sixth positional argument, where the library expects
        /// validateValue.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null, CoerceValueDelegate coerceValue = null)
        {
            if (defaultValue == null && returnType.IsValueType)
            {
                defaultValue = Activator.CreateInstance(returnType);
            }
            return new BindableProperty
            {
                PropertyName = propertyName,
                ReturnType = returnType,
                DeclaringType = declaringType,
                DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode,
                Changed = propertyChanged,
                Coerce = coerceValue,
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
        {
            return Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged);
        }

        public override string ToString() => PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject));

        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingExpression> bindings = new Dictionary<BindableProperty, BindingExpression>();
        bool contextSetExplicitly;
        internal object InheritedContext;
        internal BindableProperty ApplyingFromSource;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            return values.TryGetValue(property, out object value) ? value : property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => values.ContainsKey(property);

        public void SetValue(BindableProperty property, object value)
        {
            if (property == BindingContextProperty)
            {
                contextSetExplicitly = true;
            }
            SetValueCore(property, value);
        }

        public void ClearValue(BindableProperty property)
        {
            if (values.ContainsKey(property))
            {
                SetValueCore(property, property.DefaultValue);
                values.Remove(property);
            }
        }

        internal void SetValueCore(BindableProperty property, object value)
        {
            value = BindingExpression.ConvertTo(value, property.ReturnType);
            if (property.Coerce != null)
            {
                value = property.Coerce(this, value);
            }
            object old = GetValue(property);
            // This stub skips only an equal value that is already stored. A first SetValue whose
            // value equals the default still stores it and raises PropertyChanging, Changed and
            // PropertyChanged. Xamarin.Forms raises none of them when the new value equals the
            // current one, and it compares BindingContext by reference rather than with Equals.
            if (values.ContainsKey(property) && Equals(old, value))
            {
                return;
            }
            OnPropertyChanging(property.PropertyName);
            values[property] = value;
            property.Changed?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
            if (property == BindingContextProperty)
            {
                OnContextChanged();
            }
            else if (bindings.TryGetValue(property, out BindingExpression binding) && ApplyingFromSource != property)
            {
                binding.WriteBack(value);
            }
        }

        /// <summary>Element overrides this to hand the context on to its children.</summary>
        internal virtual void OnContextChanged()
        {
            foreach (var pair in new List<KeyValuePair<BindableProperty, BindingExpression>>(bindings))
            {
                if (pair.Key != BindingContextProperty)
                {
                    pair.Value.Apply();
                }
            }
            OnBindingContextChanged();
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The context a parent hands down; it applies unless BindingContext was set on this object itself.</summary>
        internal void SetInheritedContext(object context)
        {
            InheritedContext = context;
            if (bindings.TryGetValue(BindingContextProperty, out BindingExpression own))
            {
                own.Apply();
            }
            else if (!contextSetExplicitly)
            {
                SetValueCore(BindingContextProperty, context);
            }
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            RemoveBinding(targetProperty);
            BindingExpression expression = binding.CreateExpression(this, targetProperty);
            bindings[targetProperty] = expression;
            if (targetProperty == BindingContextProperty)
            {
                contextSetExplicitly = true;
            }
            expression.Apply();
        }

        public void RemoveBinding(BindableProperty targetProperty)
        {
            if (bindings.TryGetValue(targetProperty, out BindingExpression old))
            {
                old.Detach();
                bindings.Remove(targetProperty);
            }
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }

        public static void SetOnAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark)
        {
            self.SetBinding(targetProperty, new AppThemeBinding { Light = light, Dark = dark });
        }

        public static void SetAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark)
        {
            self.SetOnAppTheme(targetProperty, light, dark);
        }

        public static void SetAppThemeColor(this BindableObject self, BindableProperty targetProperty, Color light, Color dark)
        {
            self.SetOnAppTheme(targetProperty, light, dark);
        }
    }
}
