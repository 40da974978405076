using System;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    // The pages whose pieces stay out of the build (the list in the project file) until their issue joins them.
    public partial class MehrereGruppenTurnierplan : ContentPage
    {
        public MehrereGruppenTurnierplan(Tunier tunier) => throw new NotImplementedException("#4");
    }
}
