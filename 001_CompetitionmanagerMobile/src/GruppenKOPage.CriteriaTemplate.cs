/*
 * Builds the row template for a list of criteria on this page. Each row is a three-column grid
 * that shows the bound item as text, with up and down icon buttons wired to the page's click
 * handlers. Colors, icon glyphs and font are looked up first in the page's resources, then in the
 * application's, and the colors follow the light or dark app theme.
 */
using CompetitionmanagerMobile.Resources;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GruppenKOPage : ContentPage
    {
        private DataTemplate CreateCriteriaTemplate()
        {
            // The factory runs for each row that is created, so every row gets its own grid,
            // buttons and handler subscriptions.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The star column takes the remaining width for the label, which stays in the
                // default column 0, while columns 1 and 2 size to their buttons.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var btUp = CreateMoveButton("IconUp", 1);
                btUp.Clicked += btUp_Clicked;
                grid.Children.Add(btUp);

                var btDown = CreateMoveButton("IconDown", 2);
                btDown.Clicked += btDown_Clicked;
                grid.Children.Add(btDown);

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 20,
                    AutomationId = "0"
                };
                label.SetOnAppTheme<object>(Label.TextColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                // Binding to "." shows the item itself, so each criterion appears as its string
                // form.
                label.SetBinding(Label.TextProperty, new Binding("."));
                grid.Children.Add(label);

                return grid;
            });
        }

        private IconButton CreateMoveButton(string iconKey, int column)
        {
            var button = new IconButton();
            button.SetValue(Label.FontSizeProperty, 20d);
            button.Margin = new Thickness(10);
            button.BackgroundColor = Color.Transparent;
            Grid.SetColumn(button, column);
            button.HorizontalOptions = LayoutOptions.End;
            // The button's AutomationId is bound to the row's item, so each button carries the
            // criterion of its own row.
            button.SetBinding(Element.AutomationIdProperty, new Binding("."));
            button.Text = (string)GetResource(iconKey);
            button.SetOnAppTheme<object>(Label.TextColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
            button.FontFamily = (string)GetResource("CustomFont");

            // When the row's item equals the localized points text, this trigger hides the button,
            // so that row shows neither move button.
            var pointsTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("."),
                Value = AppResources.Punkte
            };
            pointsTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            button.Triggers.Add(pointsTrigger);

            return button;
        }

        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to the application resources; this indexer throws KeyNotFoundException
            // when neither dictionary has the key.
            return Application.Current.Resources[key];
        }
    }
}
