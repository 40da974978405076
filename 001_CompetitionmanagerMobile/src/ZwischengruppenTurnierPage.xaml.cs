/*
 * Shows the team list of the tournament object tunier and lets the user edit it through swipeable
 * name cells and add and remove buttons. The constructor stores the tournament and, only while its
 * ModusFinished flag is false, wires the add and remove buttons and shows the team count. Each
 * cell built by TeamnameTemplate forwards text changes, focus loss and swipe deletes to
 * einstellungen. The buttons also change the team list through einstellungen, via its
 * Gewählt.Teams collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Effects;

namespace CompetitionmanagerMobile
{
    public partial class ZwischengruppenTurnierPage : ContentPage
    {

       
        

        public ZwischengruppenTurnierPage(ZwischengruppenTunier tunier)
        {
            this.tunier = tunier;
            InitializeComponent();
            this.BindingContext = this;
            // The wiring is posted to the main thread, so it runs after the constructor has
            // returned and InitializeComponent has created the buttons and label.
            Device.BeginInvokeOnMainThread(async () =>
             {
                 // When the mode is finished no handlers are attached, so the add and remove
                 // buttons do nothing and the count label keeps its text from the markup.
                 if (tunier.ModusFinished == false)
                 {
                     this.btAddTeam.Clicked += BtAddTeam_Clicked;
                     this.btRemoveTeam.Clicked += BtRemoveTeam_Clicked;
                     this.lbTeamCount.Text = $"{tunier.TeamsGesamt} Teams" ;
                 }
             });
        }

        /// <summary>
        /// Each read of this property creates a new DataTemplate, and its factory builds a fresh
        /// set of views for every cell it creates.
        /// </summary>
        private DataTemplate TeamnameTemplate => new DataTemplate(() =>
        {
            FontImageSource deleteIcon = new FontImageSource()
            {
                Size = 16,
                FontFamily = (string)LookupResource("CustomFont"),
                Glyph = (string)LookupResource("Icondelete")
            };
            deleteIcon.SetAppThemeColor(FontImageSource.ColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));

            Button btDelete = new Button()
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Text = CompetitionmanagerMobile.Resources.AppResources.Delete,
                ImageSource = deleteIcon
            };
            // The path "." binds the AutomationId to the row's item itself rather than to one of
            // its properties.
            btDelete.SetBinding(Element.AutomationIdProperty, ".");
            btDelete.SetAppThemeColor(Button.TextColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));

            SwipeItemView deleteItem = new SwipeItemView()
            {
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Red,
                Content = btDelete
            };
            deleteItem.SetBinding(Element.AutomationIdProperty, ".");
            // The Invoked sender is the SwipeItemView, whose inherited binding context is the
            // row's item; btDelete_Clicked reads the Team from it.
            deleteItem.Invoked += btDelete_Clicked;

            // Execute mode runs the delete item on a full swipe instead of only revealing it;
            // Close swings the row back afterwards.
            SwipeItems swipeItems = new SwipeItems()
            {
                Mode = SwipeMode.Execute,
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };
            swipeItems.Add(deleteItem);

            Entry entry = new Entry()
            {
                PlaceholderColor = Color.Gray,
                IsTextPredictionEnabled = false,
                IsSpellCheckEnabled = false,
                TabIndex = -1,
                Keyboard = Keyboard.Text
            };
            entry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
            entry.SetAppThemeColor(Entry.TextColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));
            entry.Unfocused += Entry_Unfocused;
            entry.TextChanged += Entry_TextChanged;
            entry.Placeholder = CompetitionmanagerMobile.Resources.AppResources.TBTeamName_PlaceholderText;
            entry.VerticalOptions = LayoutOptions.Fill;
            entry.HorizontalOptions = LayoutOptions.Fill;
            entry.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)LookupResource("LightSecondaryBackground"), (Color)LookupResource("DarkSecondaryBackground"));
            // A two-way binding writes typed text straight into the item's Teamname.
            entry.SetBinding(Entry.TextProperty, "Teamname", BindingMode.TwoWay);
            entry.FontSize = 20;

            SwipeView swipeView = new SwipeView()
            {
                HeightRequest = 40,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                RightItems = swipeItems,
                Content = entry
            };

            return new ViewCell() { View = swipeView };
        });

        private object LookupResource(string key)
        {
            // Page-level resources take precedence; only a key missing there is looked up in the
            // application's resources.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private void btDelete_Clicked(object sender, EventArgs e)
        {
            // The "as" casts give null when the sender's binding context is not a Team, and that
            // null is passed on to TeamLöschen.
            einstellungen.TeamLöschen((sender as Element).BindingContext as Team);
        }

        private void BtRemoveTeam_Clicked(object sender, EventArgs e)
        {
            // On iOS the button is disabled for 600 ms to absorb rapid repeat taps; other
            // platforms get no such throttle.
            if (Device.RuntimePlatform == Device.iOS)
            {
                btRemoveTeam.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(600);
                    btRemoveTeam.IsEnabled = true;
                });
            }

            // At least two teams are kept: with 3 teams the third is removed, leaving 2, and with
            // 2 a tap does nothing.
            if (einstellungen.Gewählt.Teams.Count > 2)
            {
                einstellungen.TeamLöschen(einstellungen.Gewählt.Teams.Last());
            }
        }

        private void BtAddTeam_Clicked(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                btAddTeam.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(600);
                    btAddTeam.IsEnabled = true;
                });
            }

            // No upper limit on the team count is checked here.
            einstellungen.TeamHinzu();
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is Entry ent)
            {
                // Every keystroke passes the Entry itself, not just its text, to einstellungen.
                einstellungen.NameGeändert(ent);
            }
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry ent)
            {
                // Leaving the field reports the Entry separately from the per-keystroke change
                // above.
                einstellungen.NameVerlassen(ent);
            }
        }
    }
}
