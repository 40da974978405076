using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
	public partial class PopupWertung : Rg.Plugins.Popup.Pages.PopupPage
	{
	}
}
