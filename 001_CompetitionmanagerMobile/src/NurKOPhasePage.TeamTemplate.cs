/*
 * Builds the row used for each team in the list: a text entry bound two-way to the item's
 * Teamname, wrapped in a swipe view whose right-hand red delete action is handled by the page's
 * btDelete_Clicked. Theme colors and the icon font come from resource keys, looked up on the page
 * first and then on the application, and switch between the light and dark values with the app
 * theme. The nested TeamTemplate hands cell creation back to its page's CreateTeamCell.
 */
using Newtonsoft.Json;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NurKOPhasePage : ContentPage
    {

        ViewCell CreateTeamCell()
        {
            var deleteIcon = new FontImageSource
            {
                Size = 16,
                FontFamily = (string)GetTemplateResource("CustomFont"),
                Glyph = (string)GetTemplateResource("Icondelete")
            };
            SetTemplateThemeColor(deleteIcon, FontImageSource.ColorProperty, "LightForeground", "DarkForeground");

            var deleteButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Text = AppResources.Delete,
                ImageSource = deleteIcon
            };
            // The "." path binds to the whole binding context, so the button's AutomationId is the
            // row's item itself rather than one of its properties.
            deleteButton.SetBinding(Element.AutomationIdProperty, ".");
            SetTemplateThemeColor(deleteButton, Button.TextColorProperty, "LightForeground", "DarkForeground");

            var deleteItem = new SwipeItemView
            {
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Red,
                Content = deleteButton
            };
            // Same whole-item binding as the button, on the swipe item that raises Invoked for the
            // delete handler.
            deleteItem.SetBinding(Element.AutomationIdProperty, ".");
            deleteItem.Invoked += btDelete_Clicked;

            // Execute mode runs the item as soon as the swipe completes instead of just revealing
            // it, and Close returns the row to rest afterwards.
            var swipeItems = new SwipeItems
            {
                Mode = SwipeMode.Execute,
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };
            swipeItems.Add(deleteItem);

            var teamEntry = new Entry
            {
                PlaceholderColor = Color.Gray,
                Keyboard = Keyboard.Text,
                Placeholder = AppResources.TBTeamName_PlaceholderText,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = 20
            };
            teamEntry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
            SetTemplateThemeColor(teamEntry, Entry.TextColorProperty, "LightForeground", "DarkForeground");
            SetTemplateThemeColor(teamEntry, VisualElement.BackgroundColorProperty, "LightSecondaryBackground", "DarkSecondaryBackground");
            // Two-way, so typed text is written back to the item's Teamname as well as shown from
            // it.
            teamEntry.SetBinding(Entry.TextProperty, "Teamname", BindingMode.TwoWay);
            teamEntry.Unfocused += Entry_Unfocused;
            teamEntry.TextChanged += Entry_TextChanged;

            var swipeView = new SwipeView
            {
                HeightRequest = 40,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                RightItems = swipeItems,
                Content = teamEntry
            };

            return new ViewCell { View = swipeView };
        }

        object GetTemplateResource(string key)
        {
            // Page resources win over application ones; when neither holds the key the result is
            // null.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        void SetTemplateThemeColor(BindableObject target, BindableProperty property, string lightKey, string darkKey)
        {
            // Both keys must resolve to Color values: a missing key yields null, and casting null
            // to the Color struct throws.
            target.SetAppThemeColor(property, (Color)GetTemplateResource(lightKey), (Color)GetTemplateResource(darkKey));
        }

        private sealed class TeamTemplate
        {
            internal NurKOPhasePage root;
            internal object[] parentValues;

            /// <summary>
            /// Each call goes through the page and builds a new cell, so no two rows share views.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.CreateTeamCell();
            }
        }
    }
}
