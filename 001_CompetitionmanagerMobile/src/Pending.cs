using System;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The pages whose pieces stay out of the build (the list in the project file) until their issue joins them.
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        public MehrereGruppenTurnierplan(Tunier tunier) => throw new NotImplementedException("#4");
    }

    public partial class NurGruppenphasePage : ContentPage
    {
        public NurGruppenphasePage(AlleGegenAlleTunier tunier) => throw new NotImplementedException("#6");
    }

    public partial class NurKOPhasePage : ContentPage
    {
        public NurKOPhasePage(KOTunier tunier) => throw new NotImplementedException("#7");
    }

    public partial class EinfacherPunktezählerPage : ContentPage
    {
        public EinfacherPunktezählerPage(PunktzählerTunier tunier) => throw new NotImplementedException("#11");
    }
}
