/*
 * Builds the row layout for a list of teams. Each row is a cell whose swipe view hosts an editable
 * team-name entry, with a red delete item on its right side. Colours, font and icon come from
 * FindResource, which checks the page's resources before the application's. Edits, focus loss and
 * deletion are all passed to handlers on root.
 */
namespace CompetitionmanagerMobile
{
    using CompetitionmanagerMobile.Resources;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.Forms;

    public partial class GruppenKOPage : ContentPage
    {
        private sealed partial class TeamTemplate
        {
            /// <summary>
            /// Creates a fresh cell tree on every call, so each row gets its own controls and its
            /// own event subscriptions, as a DataTemplate factory needs.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var swipeview = new SwipeView
                {
                    HeightRequest = 40,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0)
                };

                // Execute mode runs the item as soon as the swipe passes its threshold, with no
                // tap needed. Close then snaps the row back.
                var sideitems = new SwipeItems
                {
                    Mode = SwipeMode.Execute,
                    SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
                };

                var swipeitem = new SwipeItemView();
                swipeitem.Invoked += root.btDelete_Clicked;
                swipeitem.WidthRequest = 250;
                swipeitem.HorizontalOptions = LayoutOptions.Fill;
                swipeitem.BackgroundColor = Color.Red;
                // Binding "." sets the AutomationId to the row's whole binding context, so the
                // invoked item carries the object it belongs to.
                swipeitem.SetBinding(Element.AutomationIdProperty, new Binding("."));

                var button_delete = new Button
                {
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent
                };
                button_delete.SetBinding(Element.AutomationIdProperty, new Binding("."));
                button_delete.Text = AppResources.Delete;
                // The text colour switches between the light and dark resources as the app theme
                // changes.
                button_delete.SetOnAppTheme(Button.TextColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));

                var fontImageSource = new FontImageSource();
                fontImageSource.SetOnAppTheme(FontImageSource.ColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
                fontImageSource.Size = 16;
                // These casts throw if the resource value is not a string.
                fontImageSource.FontFamily = (string)FindResource("CustomFont");
                fontImageSource.Glyph = (string)FindResource("Icondelete");
                button_delete.ImageSource = fontImageSource;

                swipeitem.Content = button_delete;
                sideitems.Add(swipeitem);
                swipeview.RightItems = sideitems;

                var entry = new Entry
                {
                    PlaceholderColor = Color.Gray,
                    IsTextPredictionEnabled = false,
                    IsSpellCheckEnabled = false,
                    TabIndex = -1
                };
                // TabIndex -1 above keeps the entry out of the tab order.
                entry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
                entry.Keyboard = Keyboard.Text;
                entry.SetOnAppTheme(Entry.TextColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
                entry.Unfocused += root.Entry_Unfocused;
                entry.TextChanged += root.Entry_TextChanged;
                entry.Placeholder = AppResources.TBTeamName_PlaceholderText;
                entry.VerticalOptions = LayoutOptions.Fill;
                entry.HorizontalOptions = LayoutOptions.Fill;
                entry.SetOnAppTheme(VisualElement.BackgroundColorProperty, FindResource("LightSecondaryBackground"), FindResource("DarkSecondaryBackground"));
                // TwoWay writes typed text back to the item's Teamname property.
                entry.SetBinding(Entry.TextProperty, "Teamname", BindingMode.TwoWay);
                entry.FontSize = 20;

                swipeview.Content = entry;
                cell.View = swipeview;
                return cell;
            }

            private object FindResource(string key)
            {
                // A page-level key wins over an app-wide key of the same name. The null check lets
                // a page without its own dictionary fall through.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                // The application dictionary's indexer throws if the key is in neither dictionary.
                return Application.Current.Resources[key];
            }
        }
    }
}
