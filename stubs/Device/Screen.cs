// The phone's stand-in: writes the top screen as text (title, toolbar, visible elements, lists through their templates,
// open popups and dialogs on top) and numbers every control the user can act on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xamarin.Forms.Internals;

namespace Device
{
    internal sealed class Screen
    {
        readonly StringBuilder text = new StringBuilder();

        /// <summary>The controls numbered on the last screen: number - 1 is the index.</summary>
        public List<object> Controls { get; } = new List<object>();

        public Dialog Dialog { get; private set; }

        public string Render()
        {
            text.Clear();
            Controls.Clear();
            Application app = Application.Current;
            Page page = app?.TopPage;
            Dialog = Dialogs.Open.LastOrDefault();
            var popups = PopupNavigation.Instance.PopupStack;
            bool pageActive = Dialog == null && popups.Count == 0;
            if (page != null)
            {
                Line(0, "=== " + Show(page.Title) + " ===");
                var tools = page.ToolbarItems.Where(x => x.IsEnabled).ToList();
                if (tools.Count > 0)
                {
                    Line(0, "toolbar: " + string.Join("  ", tools.Select(x => Number(x, pageActive) + Icon(x.IconImageSource) + Show(x.Text))));
                }
                if (page is ContentPage contentPage)
                {
                    Walk(contentPage.Content, 1, pageActive);
                }
            }
            foreach (var popup in popups)
            {
                bool active = Dialog == null && popup == popups.Last();
                Line(0, "--- popup ---");
                Walk(popup.Content, 1, active);
                Line(0, "--- end of popup ---");
            }
            if (UserDialogs.LoadingTitle != null)
            {
                Line(0, "[loading " + UserDialogs.LoadingTitle + "]");
            }
            if (Dialog != null)
            {
                Line(0, "--- dialog ---");
                Line(1, Show(Dialog.Title));
                Line(1, Show(Dialog.Message));
                if (Dialog.HasInput)
                {
                    Line(1, "text: \"" + Dialog.Text + "\"" + (Dialog.Text == "" ? " (" + Dialog.Placeholder + ")" : "") + "   (type TEXT)");
                }
                for (int i = 0; i < Dialog.Buttons.Count; i++)
                {
                    bool enabled = Dialog.Buttons[i] == Dialog.Cancel || Dialog.CanAccept;
                    Line(1, "[" + (i + 1) + "] " + Dialog.Buttons[i] + (enabled ? "" : " (disabled)"));
                }
                Line(0, "--- answer with a number ---");
            }
            return text.ToString();
        }

        void Line(int depth, string line)
        {
            if (!string.IsNullOrWhiteSpace(line))
            {
                text.Append(new string(' ', depth * 2)).AppendLine(line.TrimEnd());
            }
        }

        string Number(object control, bool active)
        {
            if (!active)
            {
                return "";
            }
            Controls.Add(control);
            return "[" + Controls.Count + "] ";
        }

        static string Show(string value)
        {
            return value == null ? "" : CompetitionmanagerMobile.XAMLStringConverter.Convert(value);
        }

        /// <summary>An icon glyph shown by the name of its resource (IconHome...).</summary>
        static string Icon(object source)
        {
            string glyph = source is FontImageSource font ? font.Glyph : source as string;
            if (glyph == null)
            {
                return source?.ToString() ?? "";
            }
            string key = Application.Current.Resources.FirstOrDefault(x => x.Key.StartsWith("Icon") && Equals(x.Value, glyph)).Key;
            return key != null ? "<" + key.Substring(4) + ">" : glyph;
        }

        void Walk(Element element, int depth, bool active)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible) || InZeroColumn(element))
            {
                return;
            }
            bool tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            switch (element)
            {
                case Label label:
                    Line(depth, (tappable ? Number(element, active) : "") + (label.FontFamily != null && label.FontFamily == (string)Application.Current.Resources["CustomFont"] ? Icon(label.Text) : Show(label.Text)));
                    return;
                case Button button:
                    Line(depth, Number(button, active && button.IsEnabled) + "(" + Icon(button.ImageSource) + Show(button.Text) + ")" + (button.IsEnabled ? "" : " disabled"));
                    return;
                case Entry entry:
                    Line(depth, Number(entry, active && entry.IsEnabled) + "entry \"" + Show(entry.Text) + "\"" + (string.IsNullOrEmpty(entry.Text) ? " (" + entry.Placeholder + ")" : ""));
                    return;
                case Picker picker:
                    var choices = (picker.ItemsSource ?? (System.Collections.IList)picker.Items).Cast<object>().Select(x => x?.ToString()).ToList();
                    Line(depth, Number(picker, active && picker.IsEnabled) + "picker " + Show(picker.Title) + " = " + (picker.SelectedIndex < 0 ? "(none)" : choices[picker.SelectedIndex])
                        + "  {" + string.Join("|", choices.Take(12)) + (choices.Count > 12 ? "|..." : "") + "}");
                    return;
                case Switch toggle:
                    Line(depth, Number(toggle, active && toggle.IsEnabled) + "switch " + (toggle.IsToggled ? "on" : "off"));
                    return;
                case CheckBox box:
                    Line(depth, Number(box, active && box.IsEnabled) + (box.IsChecked ? "[x]" : "[ ]"));
                    return;
                case Image image:
                    Line(depth, (tappable ? Number(element, active) : "") + "image " + image.Source);
                    return;
                case TabView tabs:
                    Line(depth, "tabs: " + string.Join("  ", tabs.TabItems.Select((x, i) => Number(new TabChoice(tabs, i), active) + TabTitle(x) + (i == tabs.SelectedIndex ? "*" : ""))));
                    return;
                case DataGrid grid:
                    var columns = grid.Columns.Where(x => x.IsShown).ToList();
                    Line(depth, string.Join(" | ", columns.Select(x => Show(x.Title))));
                    foreach (var row in grid.Rows)
                    {
                        var cells = new List<string>();
                        for (int i = 0; i < grid.Columns.Count; i++)
                        {
                            if (grid.Columns[i].IsShown)
                            {
                                cells.Add(CellText(row[i], active));
                            }
                        }
                        Line(depth, string.Join(" | ", cells));
                    }
                    return;
                case ItemsViewBase list:
                    Walk(list.Header as Element, depth, active);
                    bool selectable = list is ListView listView && listView.SelectionMode != ListViewSelectionMode.None
                        || list is CollectionView collectionView && collectionView.SelectionMode != Xamarin.Forms.SelectionMode.None;
                    foreach (ShownItem row in list.ShownItems)
                    {
                        if (selectable && !row.IsGroupHeader)
                        {
                            Line(depth, Number(new ItemChoice(list, row.Item), active) + "item:");
                        }
                        Walk(row.Element, depth + (row.IsGroupHeader ? 0 : 1), active);
                    }
                    return;
                case SwipeView swipe:
                    Walk(swipe.Content, depth, active);
                    var items = swipe.RightItems.Concat(swipe.LeftItems).ToList();
                    if (items.Count > 0)
                    {
                        Line(depth + 1, "swipe: " + string.Join("  ", items.Select(x => Number(x, active) + SwipeText(x as Element))));
                    }
                    return;
                case ViewCell cell:
                    Walk(cell.View, depth, active);
                    return;
                case TextCell textCell:
                    Line(depth, Show(textCell.Text));
                    return;
                case MarcTron.Plugin.Controls.MTAdView _:
                    Line(depth, "[ad banner]");
                    return;
                case Xamarin.Forms.Shapes.Shape _:
                case MediaElement _:
                    return;
            }
            if (tappable)
            {
                Line(depth, Number(element, active) + "tap:");
            }
            foreach (Element child in element.LogicalChildren.ToList())
            {
                if (!(child is TapGestureRecognizer))
                {
                    Walk(child, depth + (element is Layout<View> || element is ContentView ? 0 : 1), active);
                }
            }
        }

        /// <summary>A grid column of width 0 hides what stands in it.</summary>
        static bool InZeroColumn(Element element)
        {
            if (!(element.Parent is Grid grid) || grid is DataGrid)
            {
                return false;
            }
            int column = Grid.GetColumn(element);
            int span = (int)element.GetValue(Grid.ColumnSpanProperty);
            return column < grid.ColumnDefinitions.Count && grid.ColumnDefinitions.Skip(column).Take(span)
                .All(x => x.Width.GridUnitType == GridUnitType.Absolute && x.Width.Value == 0);
        }

        string CellText(View cell, bool active)
        {
            switch (cell)
            {
                case Label label:
                    return Show(label.Text);
                case Picker picker:
                    return Number(picker, active && picker.IsEnabled) + "picker " + (picker.SelectedItem ?? "(none)");
                default:
                    return cell?.ToString() ?? "";
            }
        }

        string TabTitle(TabViewItem item)
        {
            var header = item.Header;
            if (header is Image image)
            {
                return Icon(image.Source);
            }
            var label = header as Label ?? (header as Layout<View>)?.Children.OfType<Label>().FirstOrDefault();
            return label != null ? Show(label.Text) : "tab";
        }

        string SwipeText(Element item)
        {
            switch (item)
            {
                case SwipeItem swipeItem:
                    return Show(swipeItem.Text);
                case SwipeItemView view:
                    return (view.Content as Button)?.Text ?? (view.Content as Label)?.Text ?? "action";
                default:
                    return item.ToString();
            }
        }

        internal sealed class TabChoice
        {
            public TabChoice(TabView tabs, int index)
            {
                Tabs = tabs;
                Index = index;
            }

            public TabView Tabs { get; }
            public int Index { get; }
        }

        internal sealed class ItemChoice
        {
            public ItemChoice(ItemsViewBase list, object item)
            {
                List = list;
                Item = item;
            }

            public ItemsViewBase List { get; }
            public object Item { get; }
        }
    }
}
