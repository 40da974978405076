/*
 * Builds a data template for team names in the popup: a centered, transparent label bound to each
 * item's Teamname through a converter, with its text color following the light or dark theme.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PopupTable : PopupPage
	{
		private DataTemplate CreateTeamnameTemplate()
		{
			// The factory runs once per cell, so each cell gets its own label.
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					BackgroundColor = Color.Transparent
				};
				label.SetBinding(Label.TextProperty, new Binding("Teamname", converter: (IValueConverter)LookupResource("XAMLStringConverter")));
				label.SetAppThemeColor(Label.TextColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));
				return label;
			});
		}

		private object LookupResource(string key)
		{
			// Page resources take priority over application resources, and a null page dictionary
			// falls through to the application lookup.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
