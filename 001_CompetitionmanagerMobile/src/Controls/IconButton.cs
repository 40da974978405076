using System;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// A glyph of the icon font that can be tapped like a button.
    /// </summary>
    public class IconButton : Label
    {
        public event EventHandler Clicked;

        public IconButton()
        {
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Clicked?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }
    }
}
