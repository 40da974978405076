/*
 * Builds the item template for a list of groups. Each item is a grid holding a label with the
 * group name, a delete icon button, and an underline that is visible only while the item's
 * Selected value is true. Colors, font and icon text are looked up by key, first in the page's
 * resources and then in the application's. Label taps and button clicks go to page handlers. The
 * tap recognizer's AutomationId is bound to the item itself, and the button's to its group name.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Rectangle = Xamarin.Forms.Shapes.Rectangle;

namespace CompetitionmanagerMobile
{
    public partial class GruppenKOPage : ContentPage
    {
        /// <summary>
        /// The factory runs once for each item the list creates, so every item gets its own
        /// controls and event subscriptions.
        /// </summary>
        public DataTemplate CreateGroupTemplate() =>
            new DataTemplate(() =>
            {
                // Column 0 sizes to the label and column 1 takes the remaining width. Row 1 stays
                // empty because no child sets a row, so all three children share row 0.
                Grid root = new Grid
                {
                    RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition{Height =new GridLength(1, GridUnitType.Star)}
                },

                    ColumnDefinitions =
                {
                    new ColumnDefinition{Width =new GridLength(1, GridUnitType.Auto)},
                    new ColumnDefinition{Width =new GridLength(1, GridUnitType.Star)}
                },
                    VerticalOptions = LayoutOptions.Start
                };
                Binding binding = new Binding
                {
                    Converter = (IValueConverter)FindTemplateResource("XAMLStringConverter"),
                    Path = "Gruppenname"
                };
                Label label = new Label
                {
                    Margin = new Thickness(10),
                    Padding = new Thickness(0),
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.Transparent
                };
                label.SetBinding(Label.TextProperty, binding);
                // SetOnAppTheme picks the first value under the light theme and the second under
                // the dark theme.
                label.SetOnAppTheme(Label.TextColorProperty, FindTemplateResource("LightForeground"), FindTemplateResource("DarkForeground"));
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(Element.AutomationIdProperty, new Binding("."));
                tapGesture.Tapped += TapGestureRecognizer_Tapped;
                label.GestureRecognizers.Add(tapGesture);
                root.Children.Add(label);

                IconButton button = new IconButton
                {
                    StyleId = "btDeleteGroup",
                    BackgroundColor = Color.Transparent
                };
                button.Clicked += btDeleteGroup_Clicked;
                button.SetBinding(Element.AutomationIdProperty, new Binding { Path = "Gruppenname" });
                button.SetOnAppTheme(Label.TextColorProperty, FindTemplateResource("LightForeground"), FindTemplateResource("DarkForeground"));
                // The casts throw if either resource is not a string.
                button.FontFamily = (string)FindTemplateResource("CustomFont");
                button.Text = (string)FindTemplateResource("IconClose");
                button.SetValue(Label.FontSizeProperty, 20.0);
                button.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                // Column 1 is the star column, so End alignment pushes the icon to the right edge
                // of the item.
                button.SetValue(Grid.ColumnProperty, 1);
                root.Children.Add(button);

                Rectangle underline = new Rectangle
                {
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 2.0
                };
                // With no row set, the underline sits in row 0 across both columns, and End
                // alignment draws it at the bottom of that row.
                underline.SetValue(Grid.ColumnSpanProperty, 2);
                underline.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "Selected" });
                underline.SetOnAppTheme(VisualElement.BackgroundColorProperty, FindTemplateResource("LightForeground"), FindTemplateResource("DarkForeground"));
                root.Children.Add(underline);
                return root;
            });

        /// <summary>
        /// A key found in the page's dictionary wins. Otherwise the application dictionary's
        /// indexer is used, which throws when the key is missing there too.
        /// </summary>
        private object FindTemplateResource(string key) =>
            Resources != null && Resources.TryGetValue(key, out object value) ? value : Application.Current.Resources[key];
    }
}
