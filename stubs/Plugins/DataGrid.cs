// Stand-in for Xamarin.Forms.DataGrid: a table whose rows are made from its columns (a cell template, or the item's
// property by name) for each item; columns of width 0 are hidden.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.Forms.DataGrid
{
    public interface IColorProvider
    {
        Color GetColor(int rowIndex, object item);
    }

    public sealed class PaletteCollection : List<Color>, IColorProvider
    {
        public Color GetColor(int rowIndex, object item) => Count == 0 ? Color.Default : this[rowIndex % Count];
    }

    public class DataGridColumn : Element
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(DataGridColumn), GridLength.Star);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(DataGridColumn));
        public static readonly BindableProperty PropertyNameProperty = BindableProperty.Create(nameof(PropertyName), typeof(string), typeof(DataGridColumn));
        public static readonly BindableProperty CellTemplateProperty = BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(DataGridColumn));
        public static readonly BindableProperty HorizontalContentAlignmentProperty = BindableProperty.Create(nameof(HorizontalContentAlignment), typeof(LayoutOptions), typeof(DataGridColumn), LayoutOptions.Center);

        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string PropertyName { get => (string)GetValue(PropertyNameProperty); set => SetValue(PropertyNameProperty, value); }
        public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }
        public LayoutOptions HorizontalContentAlignment { get => (LayoutOptions)GetValue(HorizontalContentAlignmentProperty); set => SetValue(HorizontalContentAlignmentProperty, value); }
        public bool IsShown => Width.Value > 0;
    }

    public class DataGrid : Grid
    {
        /// <summary>
        /// Rows are rebuilt only when ItemsSource is replaced or a column is added or removed. The
        /// real grid's list follows an ObservableCollection, but here adding items to the same
        /// collection leaves Rows unchanged.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DataGrid),
            propertyChanged: (b, o, n) => ((DataGrid)b).MakeRows());
        /// <summary>
        /// Nothing in this stub reads these settings, so no header, borders, row colours or sorting
        /// appear, unlike the real grid.
        /// </summary>
        public static readonly BindableProperty SelectionEnabledProperty = BindableProperty.Create("SelectionEnabled", typeof(bool), typeof(DataGrid), true);
        public static readonly BindableProperty HeaderHeightProperty = BindableProperty.Create("HeaderHeight", typeof(int), typeof(DataGrid), 40);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create("RowHeight", typeof(int), typeof(DataGrid), 40);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create("BorderThickness", typeof(Thickness), typeof(DataGrid), new Thickness(1));
        public static readonly BindableProperty HeaderBordersVisibleProperty = BindableProperty.Create("HeaderBordersVisible", typeof(bool), typeof(DataGrid), true);
        public static readonly BindableProperty HeaderBackgroundProperty = BindableProperty.Create("HeaderBackground", typeof(Color), typeof(DataGrid), Color.White);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(DataGrid), Color.Black);
        public static readonly BindableProperty RowsBackgroundColorPaletteProperty = BindableProperty.Create("RowsBackgroundColorPalette", typeof(IColorProvider), typeof(DataGrid));
        public static readonly BindableProperty RowsTextColorPaletteProperty = BindableProperty.Create("RowsTextColorPalette", typeof(IColorProvider), typeof(DataGrid));
        public static readonly BindableProperty IsSortableProperty = BindableProperty.Create("IsSortable", typeof(bool), typeof(DataGrid), true);

        readonly List<List<View>> rows = new List<List<View>>();

        public DataGrid()
        {
            var columns = new ObservableCollection<DataGridColumn>();
            columns.CollectionChanged += (s, e) => { e.NewItems?.Cast<Element>().ToList().ForEach(AddLogicalChild); MakeRows(); };
            Columns = columns;
        }

        public ObservableCollection<DataGridColumn> Columns { get; }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public Style HeaderLabelStyle { get; set; }

        /// <summary>The cells of each row, one per column (the device shows the columns that are not hidden).</summary>
        public IReadOnlyList<IReadOnlyList<View>> Rows => rows;

        void MakeRows()
        {
            rows.SelectMany(x => x).ToList().ForEach(RemoveLogicalChild);
            rows.Clear();
            foreach (object item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var row = new List<View>();
                foreach (DataGridColumn column in Columns)
                {
                    View cell = column.CellTemplate?.CreateContent() as View;
                    if (cell == null)
                    {
                        var label = new Label();
                        label.SetBinding(Label.TextProperty, column.PropertyName ?? ".");
                        cell = label;
                    }
                    cell.BindingContext = item;
                    AddLogicalChild(cell);
                    row.Add(cell);
                }
                rows.Add(row);
            }
        }
    }
}
