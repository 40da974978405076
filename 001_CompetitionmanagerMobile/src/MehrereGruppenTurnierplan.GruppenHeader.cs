/*
 * Builds the group header row of the tournament plan list in code and wraps it in a ViewCell. The
 * header is a two-column grid with themed lines at the top and bottom edges, a label showing the
 * group key and a hidden icon button whose events go to the owning page. Colors, the icon text,
 * the font and the converter come from GetResource, which checks the page's resources first and
 * then the application's. Each call to LoadDataTemplate creates a new set of controls and event
 * subscriptions.
 */
using CompetitionmanagerMobile.Resources;
using MarcTron.Plugin.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        private sealed partial class GruppenHeaderTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // Background follows the light or dark theme; if a key is found in neither
                // resource set, null is passed as that theme's value.
                grid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, GetResource("LightBackground"), GetResource("DarkBackground"));
                // Column 0 takes all remaining width for the group label, and column 1 is only as
                // wide as the icon button.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // A thin rectangle pinned to the top edge and spanning both columns acts as a
                // separator; bottomLine below is the same shape pinned to the bottom edge.
                var topLine = new Xamarin.Forms.Shapes.Rectangle
                {
                    HeightRequest = 2d,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Fill,
                    StrokeThickness = 1d,
                    Margin = new Thickness(0d)
                };
                Grid.SetRow(topLine, 0);
                Grid.SetColumnSpan(topLine, 2);
                topLine.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.StrokeProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                grid.Children.Add(topLine);

                var bottomLine = new Xamarin.Forms.Shapes.Rectangle
                {
                    HeightRequest = 2d,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Fill,
                    StrokeThickness = 1d,
                    Margin = new Thickness(0d)
                };
                Grid.SetRow(bottomLine, 0);
                Grid.SetColumnSpan(bottomLine, 2);
                bottomLine.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.StrokeProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                grid.Children.Add(bottomLine);

                var btGruppenStand = new IconButton
                {
                    StyleId = "btGruppenStand"
                };
                Grid.SetRow(btGruppenStand, 0);
                // Handlers are methods of the page instance root, so every header built adds its
                // own subscription on that page.
                btGruppenStand.Clicked += root.btGruppenStand_Clicked;
                btGruppenStand.PropertyChanged += root.btGruppenStand_PropertyChanged;
                btGruppenStand.VerticalOptions = LayoutOptions.Center;
                // The button's AutomationId is bound to the same group key as the label, using the
                // same converter, so each button carries its own group's key.
                btGruppenStand.SetBinding(Element.AutomationIdProperty, new Binding("Key", converter: (IValueConverter)GetResource("XAMLStringConverter")));
                // Starts hidden; nothing in this method makes it visible.
                btGruppenStand.IsVisible = false;
                Grid.SetColumn(btGruppenStand, 1);
                // The text is a glyph taken from a resource and drawn with CustomFont; a resource
                // that is not a string makes this cast throw, while a missing one gives null.
                btGruppenStand.Text = (string)GetResource("IconTable");
                btGruppenStand.SetOnAppTheme<object>(Label.TextColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                btGruppenStand.Margin = new Thickness(10d, 0d);
                btGruppenStand.HorizontalTextAlignment = TextAlignment.Center;
                btGruppenStand.FontFamily = (string)GetResource("CustomFont");
                btGruppenStand.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, GetResource("LightBackground"), GetResource("DarkBackground"));
                btGruppenStand.FontSize = 20d;
                btGruppenStand.HorizontalOptions = LayoutOptions.Center;
                grid.Children.Add(btGruppenStand);

                // No column is set, so the label stays in column 0, to the left of the button.
                var lblGruppe = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(10d, 10d),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    FontSize = 25d
                };
                lblGruppe.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, GetResource("LightBackground"), GetResource("DarkBackground"));
                lblGruppe.SetOnAppTheme<object>(Label.TextColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                // Text comes from the Key property of the cell's binding context.
                lblGruppe.SetBinding(Label.TextProperty, new Binding("Key", converter: (IValueConverter)GetResource("XAMLStringConverter")));
                grid.Children.Add(lblGruppe);

                var cell = new ViewCell
                {
                    View = grid
                };
                return cell;
            }

            /// <summary>
            /// Page resources take priority over application resources, and null is returned when
            /// neither has the key.
            /// </summary>
            private object GetResource(string key)
            {
                // The null-conditional check lets the lookup fall through to the application when
                // there is no page or it has no resources.
                if (root?.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
