using Xamarin.Forms;
using Xamarin.Forms.DataGrid;

namespace CompetitionmanagerMobile
{
    // The fields that PopupTable.xaml.g.cs assigns, and its template loaders: hb and hc are the pieces' CreateWildcardTemplate and CreateTeamnameTemplate.
    public partial class PopupTable
    {
        private Grid grid;
        private Label lbMessage;
        private DataGrid datagrid;
        private DataGridColumn ColumnWildcard;
        private DataGridColumn ColumnKORunde;
        private DataGridColumn ColumnSpiele;
        private DataGridColumn ColumnPunkte;
        private DataGridColumn ColumnTorverhältnis;
        private Button PrimaryButton;
        private Button SecondaryButton;
        private Button CloseButton;

        private sealed class hb
        {
            internal object[] parentValues;
            internal PopupTable root;

            internal object LoadDataTemplate() => root.CreateWildcardTemplate().CreateContent();
        }

        private sealed class hc
        {
            internal object[] parentValues;
            internal PopupTable root;

            internal object LoadDataTemplate() => root.CreateTeamnameTemplate().CreateContent();
        }
    }
}
