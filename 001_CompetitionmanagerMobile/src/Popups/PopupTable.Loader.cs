/*
 * Declares the controls the table popup keeps as fields, and two small loader classes that each
 * produce a cell view by asking their root popup for a fresh template.
 */
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;

namespace CompetitionmanagerMobile
{
    // The fields that PopupTable.xaml.g.cs assigns, and its template loaders (the cells of CreateWildcardTemplate and CreateTeamnameTemplate).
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

        private sealed class WildcardTemplate
        {
            internal object[] parentValues;
            internal PopupTable root;

            /// <summary>
            /// root must be set before this runs. Each call builds a new DataTemplate and then its
            /// content, so no view is shared between cells.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateWildcardTemplate().CreateContent();
        }

        private sealed class TeamnameTemplate
        {
            internal object[] parentValues;
            internal PopupTable root;

            internal object LoadDataTemplate() => root.CreateTeamnameTemplate().CreateContent();
        }
    }
}
