/*
 * Builds, in code, the visual cell for one team row of the page's list. LoadDataTemplate assembles
 * a ViewCell around a SwipeView whose right-hand swipe item deletes the row, and whose content is
 * a text entry bound two-way to the row's Teamname. Colours, font and glyph come from resources
 * looked up through the local FindResource helper. All event handlers are the page's own methods
 * reached through root, so every cell created this way reports to the same page instance.
 */
#pragma warning disable
namespace CompetitionmanagerMobile {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    
    
    public partial class EntscheidungsgruppePage : global::Xamarin.Forms.ContentPage {

        private sealed partial class TeamTemplate {
            internal object LoadDataTemplate() {
                // Looks a key up in the page's resources first, then in the application's, and
                // returns null if neither holds it.
                object FindResource(string key) {
                    if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                        return value;
                    if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                        return value;
                    return null;
                }

                var viewCell = new ViewCell();
                // Gives the cell its own name scope, so names registered inside one cell do not
                // clash with those of other cells.
                NameScope.SetNameScope(viewCell, new NameScope());

                var swipeView = new SwipeView {
                    HeightRequest = 40,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0)
                };

                // In Execute mode a full swipe invokes the item directly, and Close then swipes
                // the row back after the invocation.
                var swipeItems = new SwipeItems {
                    Mode = SwipeMode.Execute,
                    SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
                };

                var deleteItem = new SwipeItemView {
                    WidthRequest = 250,
                    HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.Red
                };
                deleteItem.Invoked += root.btDelete_Clicked;
                // The path "." binds to the cell's whole data item rather than to one of its
                // properties.
                deleteItem.SetBinding(Element.AutomationIdProperty, new Binding("."));

                var deleteButton = new Button {
                    HorizontalOptions = LayoutOptions.End,
                    BackgroundColor = Color.Transparent
                };
                deleteButton.SetBinding(Element.AutomationIdProperty, new Binding("."));
                deleteButton.Text = global::CompetitionmanagerMobile.Resources.AppResources.Delete;
                // SetOnAppTheme picks the first value under the light theme and the second under
                // the dark theme.
                deleteButton.SetOnAppTheme(Button.TextColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));

                var deleteIcon = new FontImageSource();
                deleteIcon.SetOnAppTheme(FontImageSource.ColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
                deleteIcon.Size = 16;
                // A missing key yields null here, which the string cast passes through unchanged.
                deleteIcon.FontFamily = (string)FindResource("CustomFont");
                deleteIcon.Glyph = (string)FindResource("Icondelete");
                deleteButton.ImageSource = deleteIcon;

                deleteItem.Content = deleteButton;
                swipeItems.Add(deleteItem);
                swipeView.RightItems = swipeItems;

                var teamNameEntry = new Entry {
                    PlaceholderColor = Color.Gray,
                    IsTextPredictionEnabled = false,
                    IsSpellCheckEnabled = false,
                    TabIndex = -1,
                    Keyboard = Keyboard.Text
                };
                // Applies a corner radius of 10 to the entry through the community toolkit's
                // effect property.
                teamNameEntry.SetValue(global::Xamarin.CommunityToolkit.Effects.CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
                teamNameEntry.SetOnAppTheme(Entry.TextColorProperty, FindResource("LightForeground"), FindResource("DarkForeground"));
                teamNameEntry.Unfocused += root.Entry_Unfocused;
                teamNameEntry.TextChanged += root.Entry_TextChanged;
                teamNameEntry.Placeholder = global::CompetitionmanagerMobile.Resources.AppResources.TBTeamName_PlaceholderText;
                teamNameEntry.VerticalOptions = LayoutOptions.Fill;
                teamNameEntry.HorizontalOptions = LayoutOptions.Fill;
                teamNameEntry.SetOnAppTheme(VisualElement.BackgroundColorProperty, FindResource("LightSecondaryBackground"), FindResource("DarkSecondaryBackground"));
                // TwoWay mode writes each edit back to the row item's Teamname, as well as showing
                // its current value.
                teamNameEntry.SetBinding(Entry.TextProperty, new Binding("Teamname", BindingMode.TwoWay));
                teamNameEntry.FontSize = 20;

                swipeView.Content = teamNameEntry;
                viewCell.View = swipeView;
                return viewCell;
            }
        }
    }
}
#pragma warning restore
