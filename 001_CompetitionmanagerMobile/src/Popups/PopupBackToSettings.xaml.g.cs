using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class PopupBackToSettings : PopupInfo
    {
        private IconButton TBISettings;
        private IconButton TBITable;
        private IconButton TBITimer;
        private IconButton TBIPrint;
        private IconButton TBIHome;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            Grid grid = new Grid { BackgroundColor = (Color)Res("TopbarBackground") };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int i = 0; i < 5; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            IconButton CreateIcon(string glyphKey, int column)
            {
                IconButton icon = new IconButton { FontSize = 25, FontFamily = (string)Res("CustomFont"), TextColor = (Color)Res("TopbarForeground"), Text = (string)Res(glyphKey) };
                Grid.SetColumn(icon, column);
                grid.Children.Add(icon);
                return icon;
            }

            TBISettings = CreateIcon("IconSettings", 1);
            TBITable = CreateIcon("IconTable", 2);
            TBITimer = CreateIcon("IconTimer", 3);
            TBIPrint = CreateIcon("IconPrint", 4);
            TBIHome = CreateIcon("IconHome", 5);

            ChildContent = grid;
        }
    }
}
