/*
 * A modal popup for editing how a tournament ranks its teams: the order of the tie-break criteria,
 * and the points for a win, a draw and a loss. The constructor copies these values from the
 * tournament into the popup. The arrow handlers reorder only that private copy. The primary button
 * writes the copy back and saves it. Show pushes the popup, waits until either button or
 * OnDisappearing sets finished, then returns "1" if the changes were applied and "0" otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
namespace CompetitionmanagerMobile
{
    public partial class PopupWertung : PopupPage
    {
        public Tunier tunier;
        public event EventHandler Closed;

        /// <summary>
        /// Set by either button or by OnDisappearing; Show polls it to know when the popup is done.
        /// </summary>
        private bool finished = false;
        /// <summary>
        /// The working copy of the tournament's criteria order, taken with Clone so that reordering
        /// leaves the tournament untouched until the primary button is pressed.
        /// </summary>
        private int[] OldWertung { get; set; }
        public List<string> WertungText
        {
            get
            {
                // A new list is built on each read, so it always reflects the current order of
                // OldWertung.
                List<string> WertungText = new List<string>();
                foreach (int intWertung in this.OldWertung)
                {
                    // Values that match none of the four options add no text.
                    switch (intWertung)
                    {
                        case WertungsOption.Punkte:
                            WertungText.Add(CompetitionmanagerMobile.Resources.AppResources.Punkte);
                            break;
                        case WertungsOption.Torverhältnis:
                            WertungText.Add(CompetitionmanagerMobile.Resources.AppResources.PunktTorverhältnis);
                            break;
                        case WertungsOption.ErzielteTore:
                            WertungText.Add(CompetitionmanagerMobile.Resources.AppResources.ErzieltePunkteTore);
                            break;
                        case WertungsOption.DirekterVergleich:
                            WertungText.Add(CompetitionmanagerMobile.Resources.AppResources.DirekterVergleich);
                            break;
                    }
                }
                return WertungText;
            }
        }
        public PopupWertung(Tunier tunier)
        {
            this.tunier = tunier;
            InitializeComponent();
            // GetType is compared for an exact match, so only these four concrete tournament types
            // are loaded.
            if (tunier.GetType() == typeof(AlleGegenAlleTunier))
            {
                OldWertung = (tunier as AlleGegenAlleTunier).Wertung.Clone() as int[];
                cbSieg.SelectedItem = (tunier as AlleGegenAlleTunier).PunkteSieg.ToString();
                cbNiederlage.SelectedItem = (tunier as AlleGegenAlleTunier).PunkteNiederlage.ToString();
                // The draw points are formatted with the invariant culture, and
                // PrimaryButton_Clicked parses them the same way, so values such as 0.5 survive
                // the round trip.
                cbUentschieden.SelectedItem = (tunier as AlleGegenAlleTunier).PunkteUnentschieden.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (tunier.GetType() == typeof(EntscheidungsgruppeTunier))
            {
                OldWertung = (tunier as EntscheidungsgruppeTunier).Wertung.Clone() as int[];
                cbSieg.SelectedItem = (tunier as EntscheidungsgruppeTunier).PunkteSieg.ToString();
                cbNiederlage.SelectedItem = (tunier as EntscheidungsgruppeTunier).PunkteNiederlage.ToString();
                cbUentschieden.SelectedItem = (tunier as EntscheidungsgruppeTunier).PunkteUnentschieden.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (tunier.GetType() == typeof(ZwischengruppenTunier))
            {
                OldWertung = (tunier as ZwischengruppenTunier).Wertung.Clone() as int[];
                cbSieg.SelectedItem = (tunier as ZwischengruppenTunier).PunkteSieg.ToString();
                cbNiederlage.SelectedItem = (tunier as ZwischengruppenTunier).PunkteNiederlage.ToString();
                cbUentschieden.SelectedItem = (tunier as ZwischengruppenTunier).PunkteUnentschieden.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (tunier.GetType() == typeof(GruppenKOTunier))
            {
                OldWertung = (tunier as GruppenKOTunier).Wertung.Clone() as int[];
                cbSieg.SelectedItem = (tunier as GruppenKOTunier).PunkteSieg.ToString();
                cbNiederlage.SelectedItem = (tunier as GruppenKOTunier).PunkteNiederlage.ToString();
                cbUentschieden.SelectedItem = (tunier as GruppenKOTunier).PunkteUnentschieden.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // Binds the localized criterion names to the layout in their current order.
            BindableLayout.SetItemsSource(lvWertung, WertungText);
            this.Closed += PopupWertung_Closed;
        }
        
        public async Task<string> Show()
        {
            // PushAsync returns once the popup is shown, not when it closes, so the loop below
            // does the waiting.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(this);
            while (!this.finished)
            {
                await System.Threading.Tasks.Task.Delay(5);
            }
            // PopAllAsync removes every popup on the popup stack, not only this one.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
            // Raises Closed with the result string as sender; the handler is attached in the
            // constructor.
            this.Closed(result, new EventArgs());
            return result;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Covers dismissals that bypass the buttons, so Show never waits forever after the
            // popup is gone.
            this.finished = true;
        }

        private void PopupWertung_Closed(object sender, EventArgs e)
        {
            
        }

        private void btDown_Clicked(object sender, EventArgs e)
        {
            // The tapped label's AutomationId is looked up among the display strings, so it must
            // equal one of them for the index to be found.
            int intOld = this.WertungText.IndexOf((sender as Label).AutomationId);
            int newValue = this.OldWertung[intOld];
            // Index 3 is treated as the last slot. For example, tapping down on the entry at index
            // 1 swaps it with the entry at index 2.
            if(intOld != 3)
            {
                this.OldWertung[intOld] = this.OldWertung[intOld + 1];
                this.OldWertung[intOld + 1] = newValue;
            }
            // Clearing the source first and then binding a freshly built list forces the layout to
            // regenerate its items in the new order.
            BindableLayout.SetItemsSource(this.lvWertung, null);
            BindableLayout.SetItemsSource(this.lvWertung, WertungText);
        }

        private void btUp_Clicked(object sender, EventArgs e)
        {
            int intOld = this.WertungText.IndexOf((sender as Label).AutomationId);
            int newValue = this.OldWertung[intOld];
            // Only entries at index 2 or later move up. An entry at index 2 swaps with the one at
            // index 1.
            if(intOld > 1)
            {
                this.OldWertung[intOld] = this.OldWertung[intOld - 1];
                this.OldWertung[intOld - 1] = newValue;
            }
            BindableLayout.SetItemsSource(this.lvWertung,null);
            BindableLayout.SetItemsSource(this.lvWertung,WertungText);
        }

        private void cbWertung_Changed(object sender, EventArgs e)
        {

        }

        private void PrimaryButton_Clicked(object sender, EventArgs e)
        {
            if (tunier.GetType() == typeof(AlleGegenAlleTunier))
            {
                (tunier as AlleGegenAlleTunier).Wertung = this.OldWertung;
                (tunier as AlleGegenAlleTunier).PunkteSieg = Convert.ToDouble(cbSieg.SelectedItem);
                (tunier as AlleGegenAlleTunier).PunkteUnentschieden = Convert.ToDouble(cbUentschieden.SelectedItem, System.Globalization.CultureInfo.InvariantCulture);
                (tunier as AlleGegenAlleTunier).PunkteNiederlage = Convert.ToDouble(cbNiederlage.SelectedItem);
            }
            else if (tunier.GetType() == typeof(EntscheidungsgruppeTunier))
            {
                (tunier as EntscheidungsgruppeTunier).Wertung = this.OldWertung;
                (tunier as EntscheidungsgruppeTunier).PunkteSieg = Convert.ToDouble(cbSieg.SelectedItem);
                (tunier as EntscheidungsgruppeTunier).PunkteUnentschieden = Convert.ToDouble(cbUentschieden.SelectedItem, System.Globalization.CultureInfo.InvariantCulture);
                (tunier as EntscheidungsgruppeTunier).PunkteNiederlage = Convert.ToDouble(cbNiederlage.SelectedItem);
            }
            else if(tunier.GetType() == typeof(ZwischengruppenTunier))
            {
                (tunier as ZwischengruppenTunier).Wertung = this.OldWertung;
                (tunier as ZwischengruppenTunier).PunkteSieg = Convert.ToDouble(cbSieg.SelectedItem);
                (tunier as ZwischengruppenTunier).PunkteUnentschieden = Convert.ToDouble(cbUentschieden.SelectedItem, System.Globalization.CultureInfo.InvariantCulture);
                (tunier as ZwischengruppenTunier).PunkteNiederlage = Convert.ToDouble(cbNiederlage.SelectedItem);
            }
            else if(tunier.GetType() == typeof(GruppenKOTunier))
            {
                (tunier as GruppenKOTunier).Wertung = this.OldWertung;
                (tunier as GruppenKOTunier).PunkteSieg = Convert.ToDouble(cbSieg.SelectedItem);
                (tunier as GruppenKOTunier).PunkteUnentschieden = Convert.ToDouble(cbUentschieden.SelectedItem, System.Globalization.CultureInfo.InvariantCulture);
                (tunier as GruppenKOTunier).PunkteNiederlage = Convert.ToDouble(cbNiederlage.SelectedItem);
            }
            // Persists the updated tournament before Show resumes.
            StoreHelper.TunierSpeichern(tunier);
            result = "1";
            finished = true;
        }

        /// <summary>
        /// Returned by Show. It stays "0" unless PrimaryButton_Clicked sets it to "1".
        /// </summary>
        private string result = "0";
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Saves the tournament as it was, because edits live only in OldWertung and the
            // pickers; the result stays "0".
            StoreHelper.TunierSpeichern(tunier);
            finished = true;
        }
    }
}
