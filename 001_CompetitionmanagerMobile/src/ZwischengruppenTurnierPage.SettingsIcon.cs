/*
 * Builds a data template that shows a settings glyph from a custom icon font as a centred image 30
 * units high, coloured for the light or dark app theme. Resource keys are looked up in the page's
 * resources first, then in the application's.
 */
using Acr.UserDialogs;
using MarcTron.Plugin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CompetitionmanagerMobile.Resources;
using Xamarin.Forms.DataGrid;
using Plugin.StoreReview;

namespace CompetitionmanagerMobile
{
  public partial class ZwischengruppenTurnierPage : ContentPage
  {
    #region Templates
    private DataTemplate CreateSettingsIconTemplate()
    {
      // The factory runs each time the template creates content, so every item gets its own image
      // and font source.
      return new DataTemplate(() =>
      {
        FontImageSource settingsIconSource = new FontImageSource();
        settingsIconSource.SetOnAppTheme(FontImageSource.ColorProperty, FindStaticResource("LightForeground"), FindStaticResource("DarkForeground"));
        settingsIconSource.FontFamily = (string)FindStaticResource("CustomFont");
        settingsIconSource.Glyph = (string)FindStaticResource("IconSettings");

        Image settingsIcon = new Image
        {
          HeightRequest = 30,
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };
        settingsIcon.Source = settingsIconSource;
        return settingsIcon;
      });
    }

    private object FindStaticResource(string key)
    {
      // A page entry wins over an application entry with the same key. A key found in neither
      // returns null, which the string casts above pass on as null.
      if (Resources != null && Resources.TryGetValue(key, out object value))
        return value;
      if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        return value;
      return null;
    }
    #endregion
  }
}
