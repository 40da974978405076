// Stand-in for Xamarin.Forms.Xaml and the platform configurations: only what the app's hand-written layouts call.
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IMarkupExtension<out T>
    {
        T ProvideValue(IServiceProvider serviceProvider);
    }

    public sealed class AppThemeBindingExtension : IMarkupExtension<BindingBase>
    {
        public object Light { get; set; }
        public object Dark { get; set; }
        public object Default { get; set; }

        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
        {
            return new AppThemeBinding { Light = Light, Dark = Dark, Default = Default };
        }
    }
}

namespace Xamarin.Forms.Xaml.Internals
{
    public class XamlServiceProvider : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Add(Type type, object service) => services[type] = service;

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out object service) ? service : null;
    }

    public class SimpleValueTargetProvider : IProvideValueTarget
    {
        /// <summary>
        /// Only the first entry of objectAndParents is kept and scope is ignored in this stub; the
        /// Xamarin.Forms class also keeps the parents and the name scope, so it can report parent
        /// objects and find elements by name.
        /// </summary>
        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty, INameScope scope)
        {
            TargetObject = objectAndParents[0];
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }
        public object TargetProperty { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);

        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);
    }
}
