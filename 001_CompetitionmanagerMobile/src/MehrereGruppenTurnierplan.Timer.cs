using System;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The schedule page's countdown timer (#5).
    public partial class MehrereGruppenTurnierplan
    {
        private void TBITimer_Clicked(object sender, EventArgs e)
        {
        }

        private void PickerMinutes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void PickerSeconds_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void imgPlay_PointerPressed(object sender, EventArgs e)
        {
        }

        private void imgPause_PointerPressed(object sender, EventArgs e)
        {
        }

        private void imgReset_PointerPressed(object sender, EventArgs e)
        {
        }
    }
}
