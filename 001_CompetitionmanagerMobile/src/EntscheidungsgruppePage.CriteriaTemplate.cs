/*
 * Builds the view for one entry of a criteria list. The view is a three-column Grid: a label
 * showing the bound item, then an up and a down icon button wired to btUp_Clicked and
 * btDown_Clicked. Each control binds to the whole binding context, so the item itself supplies the
 * label text, the buttons' AutomationId and the value the triggers compare against.
 */
using Xamarin.Forms;
using MarcTron.Plugin;
using CompetitionmanagerMobile.Resources;

namespace CompetitionmanagerMobile
{
    public partial class EntscheidungsgruppePage : ContentPage
    {
        internal object LoadCriteriaTemplate()
        {
            IconButton btUp = new IconButton
            {
                StyleId = "btUp",
                Text = (string)Application.Current.Resources["IconUp"],
                FontFamily = (string)Application.Current.Resources["CustomFont"],
                HorizontalOptions = LayoutOptions.End,
                Triggers = {
                    new DataTrigger(typeof(Label))
                    {
                        // Binding to "." compares the whole bound item. When it equals the
                        // localized Punkte text, the setter below hides this button, so that entry
                        // shows no up control.
                        Binding = new Binding("."),
                        Value = AppResources.Punkte,
                        Setters = {
                            new Setter
                            {
                                Property = IsVisibleProperty,
                                Value = false
                            },
                        }
                    },
                },
                FontSize = 20,
                Margin = 10,
                BackgroundColor = Color.Transparent
            };
            btUp.Clicked += btUp_Clicked;
            // Binding AutomationId to the row's item gives each button instance its own row's
            // value, while every row shares the same Clicked handler.
            btUp.SetBinding(Element.AutomationIdProperty, ".");
            // Text color follows the app theme, switching between the LightForeground and
            // DarkForeground resources.
            btUp.SetAppThemeColor(Label.TextColorProperty, (Color)Application.Current.Resources["LightForeground"], (Color)Application.Current.Resources["DarkForeground"]);
            Grid.SetColumn(btUp, 1);

            IconButton btDown = new IconButton
            {
                StyleId = "btDown",
                Text = (string)Application.Current.Resources["IconDown"],
                FontFamily = (string)Application.Current.Resources["CustomFont"],
                HorizontalOptions = LayoutOptions.End,
                Triggers =
                {
                    new DataTrigger(typeof(Label))
                    {
                        // This is the same check as for btUp, so the Punkte entry also gets no
                        // down button.
                        Binding = new Binding("."),
                        Value = AppResources.Punkte,
                        Setters = {
                            new Setter
                            {
                                Property = IsVisibleProperty,
                                Value = false
                            },
                        }
                    },
                },
                FontSize = 20,
                Margin = 10,
                BackgroundColor = Color.Transparent
            };
            btDown.Clicked += btDown_Clicked;
            btDown.SetBinding(Element.AutomationIdProperty, ".");
            btDown.SetAppThemeColor(Label.TextColorProperty, (Color)Application.Current.Resources["LightForeground"], (Color)Application.Current.Resources["DarkForeground"]);
            Grid.SetColumn(btDown, 2);

            // With no Grid.SetColumn call, the label stays in column 0, the star-sized column that
            // takes whatever width is left after both auto-sized button columns.
            Label label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "0",
                FontSize = 20
            };
            label.SetAppThemeColor(Label.TextColorProperty, (Color)Application.Current.Resources["LightForeground"], (Color)Application.Current.Resources["DarkForeground"]);
            label.SetBinding(Label.TextProperty, ".");

            // The order of Children does not set position; each control's column comes from the
            // Grid.SetColumn calls above.
            return new Grid
            {
                ColumnDefinitions = {
                    new ColumnDefinition(),
                    new ColumnDefinition {Width = new GridLength (1, GridUnitType.Auto) }, // Breite = Inhalt
                    new ColumnDefinition {Width = new GridLength (1, GridUnitType.Auto) }
                },
                Children = {
                    btUp,
                    btDown,
                    label
                }
            };
        }
    }
}
