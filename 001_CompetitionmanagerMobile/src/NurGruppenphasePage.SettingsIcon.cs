/*
 * Builds a data template whose items are a 30-high centered font-glyph icon, with colors that
 * follow the light or dark app theme, looking up each value in page resources before application
 * resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
	public partial class NurGruppenphasePage : ContentPage
	{
		private DataTemplate CreateSettingsIconTemplate()
		{
			return new DataTemplate(() =>
			{
				var image = new Image
				{
					HeightRequest = 30,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};

				var iconSource = new FontImageSource();
				// Both theme colors are resolved now, so a missing key throws when the template
				// creates an item.
				iconSource.SetOnAppTheme(FontImageSource.ColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
				iconSource.FontFamily = (string)FindResource("CustomFont");
				iconSource.Glyph = (string)FindResource("IconSettings");

				image.Source = iconSource;
				return image;
			});
		}

		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				return appValue;
			// Reached when neither the page nor the application holds the key.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
