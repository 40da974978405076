/*
 * Builds, in code, the row template for criteria items. Each row is a grid with a label showing
 * the bound item plus up and down arrow buttons wired to btUp_Clicked and btDown_Clicked. Colors,
 * icons and font come through FindResource, which checks the page's resources before the
 * application's.
 */
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupWertung : PopupPage
    {
        /// <summary>
        /// Column 0 has default star width and takes the remaining space; the label is given no
        /// column, so it lands there while the buttons take auto columns 1 and 2.
        /// </summary>
        private Grid LoadCriteriaTemplate()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var btUp = CreateArrowButton("btUp", "IconUp", 1);
            btUp.Clicked += btUp_Clicked;
            grid.Children.Add(btUp);

            var btDown = CreateArrowButton("btDown", "IconDown", 2);
            btDown.Clicked += btDown_Clicked;
            grid.Children.Add(btDown);

            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 20,
                AutomationId = "0"
            };
            label.SetOnAppTheme(Label.TextColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
            // Binding "." shows the row's bound item itself rather than one of its properties.
            label.SetBinding(Label.TextProperty, new Binding("."));
            grid.Children.Add(label);

            return grid;
        }

        private IconButton CreateArrowButton(string name, string iconKey, int column)
        {
            var button = new IconButton();
            button.StyleId = name;
            button.SetValue(Label.FontSizeProperty, 20d);
            button.Margin = new Thickness(10);
            button.BackgroundColor = Color.Transparent;
            Grid.SetColumn(button, column);
            button.HorizontalOptions = LayoutOptions.End;
            // Each button's AutomationId carries its row's bound item.
            button.SetBinding(Element.AutomationIdProperty, new Binding("."));
            button.Text = (string)FindResource(iconKey);
            button.SetOnAppTheme(Label.TextColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
            button.FontFamily = (string)FindResource("CustomFont");

            // When the row's item equals AppResources.Punkte, this trigger hides the button, so
            // that row shows no arrows.
            var hideForPoints = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("."),
                Value = AppResources.Punkte
            };
            hideForPoints.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            button.Triggers.Add(hideForPoints);

            return button;
        }

        private object FindResource(string key)
        {
            // A key in the page's resources wins over the same key at application level; a null
            // local dictionary goes straight to the fallback.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
