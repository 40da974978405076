using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MehrereGruppenTurnierplan : ContentPage {

    }
}
