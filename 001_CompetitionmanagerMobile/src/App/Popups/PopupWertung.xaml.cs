using CompetitionmanagerMobile.Model;
using CompetitionmanagerMobile.Resources;
using CompetitionmanagerMobile.Services;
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
