/*
 * Builds the row template for a list of string items, where each row shows the item text with up
 * and down icon buttons beside it. CreateCriteriaTemplate lays out the grid and calls
 * CreateMoveButton for each button. Both use SetForegroundColor so the text follows the light or
 * dark theme. Resource lookups run each time a row is created.
 */
using Xamarin.Forms;
using System;
using CompetitionmanagerMobile.Resources;

namespace CompetitionmanagerMobile
{
    public partial class ZwischengruppenTurnierPage : ContentPage
    {
        private DataTemplate CreateCriteriaTemplate()
        {
            // The factory runs once per row, so each row gets its own grid, label and buttons with
            // handlers attached.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Column 0 takes the remaining width. The label is given no column, so it sits
                // there, while the two Auto columns fit the buttons.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                grid.Children.Add(CreateMoveButton("btUp", "IconUp", 1, btUp_Clicked));
                grid.Children.Add(CreateMoveButton("btDown", "IconDown", 2, btDown_Clicked));

                var label = new Label { VerticalOptions = LayoutOptions.Center };
                SetForegroundColor(label);
                label.SetBinding(Label.TextProperty, ".");
                label.FontSize = 20;
                label.AutomationId = "0";
                grid.Children.Add(label);

                return grid;
            });
        }

        private IconButton CreateMoveButton(string name, string iconKey, int column, EventHandler clicked)
        {
            var button = new IconButton { StyleId = name };
            button.SetValue(Label.FontSizeProperty, 20d);
            button.Clicked += clicked;
            button.Margin = new Thickness(10);
            button.BackgroundColor = Color.Transparent;
            Grid.SetColumn(button, column);
            button.HorizontalOptions = LayoutOptions.End;
            // Binding the AutomationId to the row's item gives each button the text of its own
            // row.
            button.SetBinding(Element.AutomationIdProperty, ".");
            // The icon text comes from resources and is drawn with the custom font set below.
            button.Text = (string)FindResource(iconKey);
            SetForegroundColor(button);
            button.FontFamily = (string)FindResource("CustomFont");

            // When the row's item equals the localized points entry, the button is hidden, so that
            // row shows no move controls.
            var hideOnPoints = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("."),
                Value = AppResources.Punkte
            };
            hideOnPoints.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            button.Triggers.Add(hideOnPoints);

            return button;
        }

        private void SetForegroundColor(BindableObject target)
        {
            target.SetAppThemeColor(Label.TextColorProperty,
                (Color)FindResource("LightForeground"),
                (Color)FindResource("DarkForeground"));
        }

    }
}
