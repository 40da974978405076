/*
 * Lets the user set up a tournament with a decision group. Each group row is built in code by
 * LoadGroupTemplate. Taps and clicks on rows, team entries and criteria buttons are passed on to
 * einstellungen. The switch, checkbox and picker handlers write their value into tunier and save
 * it at once through StoreHelper.TunierSpeichern. The picker handler also refreshes the team-count
 * labels.
 */
using System;
using System.Linq;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Rectangle = Xamarin.Forms.Shapes.Rectangle;

namespace CompetitionmanagerMobile
{
    public partial class EntscheidungsgruppePage : ContentPage
    {
        public EntscheidungsgruppePage(EntscheidungsgruppeTunier tunier)
        {
            // tunier is assigned before InitializeComponent, so it is already set if any handler
            // below runs while the XAML is loading.
            this.tunier = tunier;
            InitializeComponent();
        }

        private object FindResource(string key)
        {
            // The page's own dictionary is checked first. Only if the key is not there does the
            // lookup fall back to the application-wide resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private View LoadGroupTemplate()
        {
            // Every child goes into row 0: the name in column 0 and the delete button in column 1.
            // The selection marker spans both columns.
            var grid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Star } },
                VerticalOptions = LayoutOptions.Start
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var darkForeground = (Color)FindResource("DarkForeground");
            var lightForeground = (Color)FindResource("LightForeground");

            var nameLabel = new Label
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = 20,
                BackgroundColor = Color.Transparent
            };
            // The name comes from the bound item's Gruppenname, passed through the
            // XAMLStringConverter resource.
            nameLabel.SetBinding(Label.TextProperty, new Binding("Gruppenname", converter: (IValueConverter)FindResource("XAMLStringConverter")));
            // The first colour is used under the light app theme and the second under the dark
            // theme. The other theme-coloured parts of the row follow the same pattern.
            nameLabel.SetAppThemeColor(Label.TextColorProperty, lightForeground, darkForeground);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Binding "." gives the recognizer the whole bound item as its AutomationId, not one
            // property of it.
            tapGestureRecognizer.SetBinding(Element.AutomationIdProperty, new Binding("."));
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            nameLabel.GestureRecognizers.Add(tapGestureRecognizer);
            grid.Children.Add(nameLabel);

            var btDeleteGroup = new IconButton();
            btDeleteGroup.StyleId = "btDeleteGroup";
            btDeleteGroup.Clicked += btDeleteGroup_Clicked;
            btDeleteGroup.BackgroundColor = Color.Transparent;
            btDeleteGroup.SetBinding(Element.AutomationIdProperty, new Binding("Gruppenname"));
            btDeleteGroup.SetAppThemeColor(Label.TextColorProperty, lightForeground, darkForeground);
            btDeleteGroup.FontFamily = (string)FindResource("CustomFont");
            btDeleteGroup.Text = (string)FindResource("IconClose");
            btDeleteGroup.SetValue(Label.FontSizeProperty, 20d);
            btDeleteGroup.HorizontalOptions = LayoutOptions.End;
            Grid.SetColumn(btDeleteGroup, 1);
            grid.Children.Add(btDeleteGroup);

            // This is a 2-unit bar at the bottom of the row. It is shown only while the bound
            // item's Selected is true, so it underlines the selected group.
            var selectionMarker = new Rectangle
            {
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 2
            };
            Grid.SetColumnSpan(selectionMarker, 2);
            selectionMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
            selectionMarker.SetAppThemeColor(VisualElement.BackgroundColorProperty, lightForeground, darkForeground);
            grid.Children.Add(selectionMarker);

            return grid;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender is the label the recognizer is attached to. Its BindingContext is the
            // group item the row was bound to, and that item is handed to einstellungen.
            einstellungen.GruppeWählen((sender as Label).BindingContext as Gruppe);
        }

        private void btDeleteGroup_Clicked(object sender, EventArgs e)
        {
            // The delete button shares the row's binding context, so the same group item is passed
            // for deletion.
            einstellungen.GruppeLöschen((sender as IconButton).BindingContext as Gruppe);
        }

        private void btGruppeHinzu_Clicked(object sender, EventArgs e)
        {
            einstellungen.GruppeHinzu();
        }

        private void btDelete_Clicked(object sender, EventArgs e)
        {
            einstellungen.TeamLöschen((sender as Element).BindingContext as Team);
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            einstellungen.NameGeändert(sender as Entry);
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            einstellungen.NameVerlassen(sender as Entry);
        }

        private void btUp_Clicked(object sender, EventArgs e)
        {
            // The button's AutomationId names the criterion. -1 moves it one step up and +1 one
            // step down.
            einstellungen.KriteriumVerschieben((sender as Label).AutomationId, -1);
        }

        private void btDown_Clicked(object sender, EventArgs e)
        {
            einstellungen.KriteriumVerschieben((sender as Label).AutomationId, 1);
        }

        /// <summary>
        /// Wie viele je Gruppe in die Entscheidungsgruppe kommen, und die Zahlen.
        /// </summary>
        private void Reload_Weiterkommen()
        {
            // The picker is offered the choices 1 to 5. The value returned by Auswahl, based on
            // the current setting, is stored back into tunier.
            tunier.TeamsWeiterkommen = einstellungen.Auswahl(cbTeamsWeiter, Enumerable.Range(1, 5).ToList(), tunier.TeamsWeiterkommen);
            tbTeamsCount.Text = AppResources.TeamsCount + tunier.TeamsGesamt;
            // Shows groups times teams advancing per group. For example, 4 groups with 2 advancing
            // each show 8.
            tbTeamsEGCount.Text = AppResources.TeamsinEntscheidungsgruppe + ": " + tunier.Gruppen.Count * tunier.TeamsWeiterkommen;
        }

        private void cbTeamsWeiter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While einstellungen.Laden is true, the selection change is ignored. Nothing is
            // written into tunier and nothing is saved.
            if (einstellungen.Laden)
            {
                return;
            }
            tunier.TeamsWeiterkommen = Convert.ToInt32(cbTeamsWeiter.SelectedItem);
            Reload_Weiterkommen();
            StoreHelper.TunierSpeichern(tunier);
        }

        private void switchSpieleEntscheidungsgruppe_Toggled(object sender, ToggledEventArgs e)
        {
            tunier.AlleGegenAlleEG = switchSpieleEntscheidungsgruppe.IsToggled;
            // The label text swaps between the on and off wording to match the switch, and the
            // change is saved right away.
            lbSpieleEntscheidungsgruppe.Text = tunier.AlleGegenAlleEG ? AppResources.SwitchSpieleEnscheidungsgruppe_OnContent : AppResources.SwitchSpieleEnscheidungsgruppe_OffContent;
            StoreHelper.TunierSpeichern(tunier);
        }

        private void cbHinRück_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The checkbox state is copied into HinundRück and the tournament is saved straight
            // after.
            tunier.HinundRück = cbHinRück.IsChecked;
            StoreHelper.TunierSpeichern(tunier);
        }
    }
}
