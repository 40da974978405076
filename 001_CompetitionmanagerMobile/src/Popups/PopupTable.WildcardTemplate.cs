/*
 * Builds a data template whose generated view is a picker that shows the bound item's WildcardSt
 * value and lists choices from the "PickerSource" resource. Resource lookups check the page's
 * resources first, then the application's.
 */
using System.Collections;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CompetitionmanagerMobile
{
    public partial class PopupTable : PopupPage
    {
        private DataTemplate CreateWildcardTemplate()
        {
            return new DataTemplate(() =>
            {
                var picker = new Picker
                {
                    StyleId = "PickerWildcard",
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.Transparent
                };

                // Each generated picker gets its own name scope, so "PickerWildcard" can be
                // registered once per picker without clashing across items.
                var scope = new NameScope();
                NameScope.SetNameScope(picker, scope);
                ((INameScope)scope).RegisterName("PickerWildcard", picker);

                // All generated pickers share this one page-level handler.
                picker.SelectedIndexChanged += PickerWildcard_SelectedIndexChanged;
                picker.SetAppTheme(Picker.TextColorProperty, FindTemplateResource("LightForeground"), FindTemplateResource("DarkForeground"));
                picker.SetBinding(Picker.SelectedItemProperty, "WildcardSt");
                // A missing resource yields a null items source, while a resource that isn't an
                // IList throws InvalidCastException.
                picker.ItemsSource = (IList)FindTemplateResource("PickerSource");
                return picker;
            });
        }

        private object FindTemplateResource(string key)
        {
            // A page-level key shadows an application key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Reached when neither dictionary holds the key.
            return null;
        }
    }
}
