/*
 * Builds in code the visual for one row of a list on the owning page: a three-column grid with a
 * text label on the left and up and down icon buttons on the right. Each visual part is bound to
 * the row's item itself, and the buttons' clicks go to handlers on the root page. The buttons hide
 * themselves when the item equals the localized Punkte text. Colors, icon glyphs and font come
 * from FindResource, which checks the page's resources before the application's.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CompetitionmanagerMobile.Resources;
using Xamarin.Forms.PlatformConfiguration;

namespace CompetitionmanagerMobile
{
    public partial class NurGruppenphasePage : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                // The first column keeps the default star width and takes the remaining space for
                // the label, while the two Auto columns shrink to the size of the buttons.
                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                IconButton btUp = new IconButton();
                btUp.StyleId = "btUp";
                btUp.SetValue(Label.FontSizeProperty, 20d);
                // The handler lives on the owning page (root), so every row's button calls into
                // the same page method.
                btUp.Clicked += root.btUp_Clicked;
                btUp.Margin = new Thickness(10);
                btUp.BackgroundColor = Color.Transparent;
                Grid.SetColumn(btUp, 1);
                btUp.HorizontalOptions = LayoutOptions.End;
                // The binding path "." binds the whole row item, not one of its properties, so
                // each button carries its row's value as its AutomationId.
                btUp.SetBinding(Element.AutomationIdProperty, new Binding("."));
                btUp.Text = (string)FindResource("IconUp");
                btUp.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                btUp.FontFamily = (string)FindResource("CustomFont");
                // For example, when the row item equals AppResources.Punkte, IsVisible becomes
                // false and that row shows no up button.
                DataTrigger upTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("."),
                    Value = AppResources.Punkte
                };
                upTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                btUp.Triggers.Add(upTrigger);
                grid.Children.Add(btUp);

                IconButton btDown = new IconButton();
                btDown.StyleId = "btDown";
                btDown.SetValue(Label.FontSizeProperty, 20d);
                btDown.Clicked += root.btDown_Clicked;
                btDown.Margin = new Thickness(10);
                btDown.BackgroundColor = Color.Transparent;
                Grid.SetColumn(btDown, 2);
                btDown.HorizontalOptions = LayoutOptions.End;
                btDown.SetBinding(Element.AutomationIdProperty, new Binding("."));
                btDown.Text = (string)FindResource("IconDown");
                btDown.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                btDown.FontFamily = (string)FindResource("CustomFont");
                // This repeats the hiding rule for the down button, so both buttons disappear
                // together on the Punkte row.
                DataTrigger downTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("."),
                    Value = AppResources.Punkte
                };
                downTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                btDown.Triggers.Add(downTrigger);
                grid.Children.Add(btDown);

                // The label gets no Grid.SetColumn, so it stays in column 0, the star-width
                // column.
                Label label = new Label();
                label.VerticalOptions = LayoutOptions.Center;
                label.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                label.SetBinding(Label.TextProperty, new Binding("."));
                label.FontSize = 20;
                // Unlike the buttons, the label's AutomationId is fixed rather than bound to the
                // item.
                label.AutomationId = "0";
                grid.Children.Add(label);
                return grid;
            }

            private object FindResource(string key)
            {
                // Page-level resources win. When root has no dictionary or lacks the key, the
                // lookup falls back to the application-wide dictionary.
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                    return value;
                return Application.Current.Resources[key];
            }
        }
    }
}
