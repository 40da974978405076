using System.Linq;
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;
using Xunit;

namespace CompetitionmanagerMobile.Tests.Ui
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheEmptyTournamentList()
        {
            using (var phone = new Phone().Start())
            {
                Assert.IsType<MainPage>(phone.Top);
                Assert.Contains(AppResources.NoExistingTournamentsText, phone.Texte());
                Assert.Null(phone.Popup);
            }
        }
    }
}
