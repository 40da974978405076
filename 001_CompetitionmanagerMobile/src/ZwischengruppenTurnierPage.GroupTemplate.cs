/*
 * Builds, in code, the item template for one group on the intermediate-group tournament page: a
 * grid holding the group name, a delete button and an underline bar. Fonts, icons, converters and
 * theme colors come from FindResource, which prefers the page's own dictionary and falls back to
 * the application's. Taps on the name and clicks on the button go to handlers on this page.
 */
using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZwischengruppenTurnierPage : ContentPage
    {
        /// <summary>
        /// A key found in neither dictionary reaches the application dictionary's indexer, which
        /// throws instead of returning null.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        DataTemplate CreateGroupTemplate()
        {
            // The factory runs for each displayed item, so every item gets its own controls and
            // its own handler subscriptions.
            return new DataTemplate(() =>
            {

                Grid grid = new Grid
                {
                    RowDefinitions = {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                         },

                    ColumnDefinitions = {

                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto)},
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                         },
                    VerticalOptions = LayoutOptions.Start
                };

                Label label = new Label
                {
                    Margin = 10,
                    Padding = 0,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    FontSize = 20,
                    BackgroundColor = Color.Transparent
                };
                // With no row or column set, the label lands in row 0, column 0, whose Auto width
                // sizes to the name's text.
                label.SetBinding(Label.TextProperty, new Binding { Converter = (IValueConverter)FindResource("XAMLStringConverter"), Path = "Gruppenname" });
                label.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));


                var tapGestureRecognizer = new TapGestureRecognizer();
                // The "." binding gives the recognizer the whole bound item rather than one
                // property, tying each tap to the group it was made for.
                tapGestureRecognizer.SetBinding(AutomationIdProperty, new Binding("."));
                tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
                label.GestureRecognizers.Add(tapGestureRecognizer);


                grid.Children.Add(label);


                IconButton DeleteButton = new IconButton()
                {
                    StyleId = "btDeleteGroup",
                    BackgroundColor = Color.Transparent,
                    FontFamily = (string)FindResource("CustomFont"),
                    Text = (string)FindResource("IconClose"),
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.End
                };
                DeleteButton.Clicked += btDeleteGroup_Clicked;
                // The button carries the group name, not the item, so the delete path and the tap
                // path receive different values.
                DeleteButton.SetBinding(AutomationIdProperty, new Binding { Path = "Gruppenname" });
                DeleteButton.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                // Column 1 takes the remaining star width, and End alignment pushes the icon to
                // its right edge.
                Grid.SetColumn(DeleteButton, 1);


                grid.Children.Add(DeleteButton);


                Xamarin.Forms.Shapes.Rectangle rectangle = new Xamarin.Forms.Shapes.Rectangle
                {
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 2
                };
                Grid.SetColumnSpan(rectangle, 2);
                // Spanning both columns and aligned to the bottom, the two-unit bar underlines the
                // whole row, but only while the item's Selected value is true.
                rectangle.SetBinding(IsVisibleProperty, new Binding { Path = "Selected" });
                rectangle.SetAppThemeColor(BackgroundColorProperty, (Color)FindResource("LightForeground"), (Color)FindResource("DarkForeground"));
                grid.Children.Add(rectangle);
                return grid;
            });
        }
    }
}
