using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CompetitionmanagerMobile.Datenakzess;

namespace CompetitionmanagerMobile {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MehrereGruppenTurnierplan : ContentPage {

    }
}
