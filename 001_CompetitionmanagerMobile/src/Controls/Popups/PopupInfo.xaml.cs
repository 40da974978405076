/*
 * Shows a header popup unless the application properties already hold its key; the close button
 * stores that key so later Show calls skip it, while the primary button only dismisses.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupInfo : PopupPage
    {
        public View ChildContent
        {
            // Each assignment appends another view instead of replacing the previous one.
            set { ChildElements.Children.Add(value); }
        }

        public bool finished;

        string result = "0";

        string key = "";
        public PopupInfo(string Header, string StoringKey)
        {
            InitializeComponent();
            this.key = StoringKey;
            lbMessage.Text = Header;
        }

        public async void Show()
        {
            // Only the key's presence matters here; the stored value is never read.
            if (!Application.Current.Properties.ContainsKey(this.key))
            {
                await PopupNavigation.Instance.PushAsync(this, true);
            }

        }

        private async void PrimaryButton_Clicked(object sender, EventArgs e)
        {
            this.finished = true;
            // PopAllAsync dismisses every open popup, not just this one.
            await PopupNavigation.Instance.PopAllAsync();
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            this.finished = true;
            // The check is needed because Add throws if the key is already present.
            if (!Application.Current.Properties.ContainsKey(this.key))
            {
                Application.Current.Properties.Add(this.key, "notagain");
            }
            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
