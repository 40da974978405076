/*
 * Shows a popup listing teams in a data grid with up to three buttons, and returns which button
 * ended it. The constructor sets up columns and buttons from its flags and texts. Show pushes the
 * page and checks a flag every 5 ms until a button or the page disappearing sets it. In wildcard
 * mode the primary button stays disabled while any two teams share a value, rechecked whenever a
 * team raises WildcardEvent. After closing, Show raises Closed, whose handler unsubscribes from
 * the teams.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms.DataGrid;

namespace CompetitionmanagerMobile

{
    public partial class PopupTable : PopupPage
    {

        /// <summary>
        /// Registered as the PickerSource resource before it is filled, so bindings see this same
        /// list instance holding "1" to the team count.
        /// </summary>
        List<string> PossiblePlaces = new List<string>();

        public event EventHandler Closed;

        List<Team> Source;

        /// <summary>
        /// Stays "0" when the close button or the page disappearing ends the popup.
        /// </summary>
        string result = "0";

        public PopupTable(List<Team> Source, string Header, string Primarybuttontext, string secondarybuttontext, string closebuttontext, bool Wildcard, bool KORunde, bool Punktezähler)
        {
            InitializeComponent();

            this.Source = Source;
            if (Wildcard == true)
            {
                PrimaryButton.IsEnabled = false;
                this.ColumnWildcard.Width = new GridLength(2, GridUnitType.Star);
                this.CloseWhenBackgroundIsClicked = false;
                // These subscriptions are removed in PopupTable_Closed after Show pops the page.
                Source.ForEach(x => x.WildcardEvent += X_WildcardEvent);
            }
            if (KORunde == true)
            {
                this.ColumnKORunde.Width = new GridLength(3, GridUnitType.Star);
            }
            if (Punktezähler == true)
            {
                // Zero-star widths hide the games and goal-ratio columns in points mode.
                this.ColumnSpiele.Width = new GridLength(0, GridUnitType.Star);
                this.ColumnTorverhältnis.Width = new GridLength(0, GridUnitType.Star);
            }

            Resources.Add("PickerSource", PossiblePlaces);

            // Removing and re-adding moves the data grid to the end of the grid's child list.
            grid.Children.Remove(datagrid);
            grid.Children.Add(datagrid);

            PrimaryButton.Text = Primarybuttontext;
            SecondaryButton.Text = secondarybuttontext;
            CloseButton.Text = closebuttontext;

            // An empty text collapses that button's column to zero width.
            if (Primarybuttontext == "")
                grid.ColumnDefinitions[0].Width = 0;
            if (secondarybuttontext == "")
                grid.ColumnDefinitions[1].Width = 0;
            if (closebuttontext == "")
                grid.ColumnDefinitions[2].Width = 0;

            // Three teams give the places "1", "2" and "3".
            for (int i = 0; i < Source.Count; i++)
            {

                PossiblePlaces.Add((i + 1).ToString());
            }


            lbMessage.Text = XAMLStringConverter.Convert(Header);


            datagrid.ItemsSource = Source;
            Closed += PopupTable_Closed;


        }

        private void X_WildcardEvent(object sender, EventArgs e)
        {
            // The sender picks the field to check: true checks Wildcard, false checks
            // WildcardDazu, and anything else, null included, checks WildcardZwischengruppe.
            if (sender as bool? == true)
            {
                // Any value held by two or more teams disables the button; values 1, 2, 2 disable
                // it, while 1, 2, 3 enable it.
                if (Source.Exists(x => Source.FindAll(b => b.Wildcard == x.Wildcard).Count > 1))
                {
                    PrimaryButton.IsEnabled = false;
                }
                else
                {
                    PrimaryButton.IsEnabled = true;
                }
            }
            else if (sender as bool? == false)
            {
                if (Source.Exists(x => Source.FindAll(b => b.WildcardDazu == x.WildcardDazu).Count > 1))
                {
                    PrimaryButton.IsEnabled = false;
                }
                else
                {
                    PrimaryButton.IsEnabled = true;
                }
            }
            else
            {
                if (Source.Exists(x => Source.FindAll(b => b.WildcardZwischengruppe == x.WildcardZwischengruppe).Count > 1))
                {
                    PrimaryButton.IsEnabled = false;
                }
                else
                {
                    PrimaryButton.IsEnabled = true;
                }
            }
        }


        public async Task<string> Show()
        {
            await PopupNavigation.Instance.PushAsync(this);
            while (!finished)
                await Task.Delay(5);


            await PopupNavigation.Instance.PopAllAsync();
            // The constructor always subscribes PopupTable_Closed, so this call has a handler; the
            // result string is passed as sender.
            Closed(result, new EventArgs());
            return result;
        }

        bool finished;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also ends Show when the popup is closed without a button, leaving result unchanged.
            finished = true;
        }

        private void PopupTable_Closed(object sender, EventArgs e)
        {
            Source.ForEach(x => x.WildcardEvent -= X_WildcardEvent);
        }

        private void PrimaryButton_Clicked(object sender, EventArgs e)
        {
            result = "1"; finished = true;
        }

        private void SecondaryButton_Clicked(object sender, EventArgs e)
        {
            result = "2"; finished = true;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            finished = true;
        }

        private void PickerWildcard_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
