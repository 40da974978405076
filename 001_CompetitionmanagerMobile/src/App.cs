/*
 * Fills the resource dictionary before creating the main page, because the navigation bar reads
 * its background and text colors from that dictionary.
 */
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;

namespace CompetitionmanagerMobile
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new MainPage()) { BarBackgroundColor = (Color)Resources["TopbarBackground"], BarTextColor = (Color)Resources["TopbarForeground"] };
            Properties["FirstMainPage"] = true;
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "Version", true },
                { "XAMLStringConverter", new XAMLStringConverter() },
                { "HeaderHeight", 50d },
                { "LightForeground", Color.FromHex("#202020") },
                { "DarkForeground", Color.FromHex("#F0F0F0") },
                { "LightBackground", Color.FromHex("#FFFFFF") },
                { "DarkBackground", Color.FromHex("#121212") },
                { "LightSecondaryBackground", Color.FromHex("#EBEBEB") },
                { "DarkSecondaryBackground", Color.FromHex("#2A2A2A") },
                { "LightPickerForeground", Color.FromHex("#202020") },
                { "DarkPickerForeground", Color.FromHex("#F0F0F0") },
                { "LightPickerBackground", Color.FromHex("#EBEBEB") },
                { "DarkPickerBackground", Color.FromHex("#2A2A2A") },
                { "LightButtonForeground", Color.FromHex("#202020") },
                { "DarkButtonForeground", Color.FromHex("#F0F0F0") },
                { "LightButtonBackground", Color.FromHex("#FFFFFF") },
                { "DarkButtonBackground", Color.FromHex("#121212") },
                { "LightButtonBorderColor", Color.FromHex("#1B5E20") },
                { "DarkButtonBorderColor", Color.FromHex("#66BB6A") },
                { "LightPopupBackgroundColor", Color.FromHex("#80000000") },
                { "DarkPopupBackgroundColor", Color.FromHex("#80FFFFFF") },
                { "TopbarBackground", Color.FromHex("#1B5E20") },
                { "TopbarForeground", Color.FromHex("#FFFFFF") },
                { "PaletteDataGridLight", new PaletteCollection { Color.FromHex("#FFFFFF"), Color.FromHex("#EBEBEB") } },
                { "PaletteDataGridDark", new PaletteCollection { Color.FromHex("#121212"), Color.FromHex("#2A2A2A") } },
                { "PaletteDataGridForegroundLight", new PaletteCollection { Color.FromHex("#202020") } },
                { "PaletteDataGridForegroundDark", new PaletteCollection { Color.FromHex("#F0F0F0") } },
                { "CustomFont", "IconFont" },
                { "IconAddTeam", "\ue900" },
                { "IconClose", "\ue901" },
                { "IconCopy", "\ue902" },
                { "IconDark", "\ue903" },
                { "IconData", "\ue904" },
                { "Icondelete", "\ue905" },
                { "IconDown", "\ue906" },
                { "IconHome", "\ue907" },
                { "IconLanguage", "\ue908" },
                { "IconLight", "\ue909" },
                { "IconList", "\ue90a" },
                { "IconMore", "\ue90b" },
                { "IconPause", "\ue90c" },
                { "IconPlay", "\ue90d" },
                { "IconPrint", "\ue90e" },
                { "IconRandom", "\ue90f" },
                { "IconRename", "\ue910" },
                { "IconReset", "\ue911" },
                { "IconSettings", "\ue912" },
                { "IconTable", "\ue913" },
                { "IconTimer", "\ue914" },
                { "IconUp", "\ue915" },
            };
        }
    }
}
