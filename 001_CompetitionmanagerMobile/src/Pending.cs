using System;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The pages whose pieces stay out of the build (the list in the project file) until their issue joins them.
    public partial class NurGruppenphasePage : ContentPage
    {
        public NurGruppenphasePage(AlleGegenAlleTunier tunier) => throw new NotImplementedException("#6");
    }

    public partial class NurKOPhasePage : ContentPage
    {
        public NurKOPhasePage(KOTunier tunier) => throw new NotImplementedException("#7");
    }

    public partial class GruppenKOPage : ContentPage
    {
        public GruppenKOPage(GruppenKOTunier tunier) => throw new NotImplementedException("#8");
    }

    public partial class EntscheidungsgruppePage : ContentPage
    {
        public EntscheidungsgruppePage(EntscheidungsgruppeTunier tunier) => throw new NotImplementedException("#9");
    }

    public partial class ZwischengruppenTurnierPage : ContentPage
    {
        public ZwischengruppenTurnierPage(ZwischengruppenTunier tunier) => throw new NotImplementedException("#10");
    }

    public partial class EinfacherPunktezählerPage : ContentPage
    {
        public EinfacherPunktezählerPage(PunktzählerTunier tunier) => throw new NotImplementedException("#11");
    }

    // Called from the schedule page's settings menu (#4); its pieces join with #6.
    public partial class PopupWertung : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PopupWertung(Tunier tunier) => throw new NotImplementedException("#6");

        public System.Threading.Tasks.Task<string> Show() => throw new NotImplementedException("#6");
    }
}
