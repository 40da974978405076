#pragma warning disable 1591

namespace CompetitionmanagerMobile {
    
    
    public partial class PopupTable : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            var headerStyle = new global::Xamarin.Forms.Style(typeof(global::Xamarin.Forms.Label));
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = global::Xamarin.Forms.TextAlignment.Center });
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = global::Xamarin.Forms.TextAlignment.Center });
            var headerTextColor = new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.TextColorProperty };
            headerTextColor.Value = ThemeBinding(headerTextColor, typeof(global::Xamarin.Forms.Setter).GetProperty("Value"), "LightForeground", "DarkForeground");
            headerStyle.Setters.Add(headerTextColor);
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.View.MarginProperty, Value = new global::Xamarin.Forms.Thickness(0, 5) });
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.VisualElement.RotationProperty, Value = 0d });
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.MaxLinesProperty, Value = 1 });
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontSizeProperty, Value = 12d });
            headerStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.LineBreakModeProperty, Value = global::Xamarin.Forms.LineBreakMode.NoWrap });
            var resourceDictionary = new global::Xamarin.Forms.ResourceDictionary();
            resourceDictionary.Add("DataGridHeader", headerStyle);
            this.Resources = resourceDictionary;
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            this.Padding = new global::Xamarin.Forms.Thickness(0);

            grid = new global::Xamarin.Forms.Grid {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Padding = new global::Xamarin.Forms.Thickness(10),
            };
            grid.SetValue(global::Xamarin.CommunityToolkit.Effects.CornerRadiusEffect.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadius(20));
            grid.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, ThemeBinding(grid, global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "LightBackground", "DarkBackground"));
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });

            lbMessage = new global::Xamarin.Forms.Label {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Margin = new global::Xamarin.Forms.Thickness(10),
                FontSize = 20d,
                Text = "Die Nachricht",
            };
            global::Xamarin.Forms.Grid.SetRow(lbMessage, 0);
            global::Xamarin.Forms.Grid.SetColumnSpan(lbMessage, 3);
            lbMessage.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, ThemeBinding(lbMessage, global::Xamarin.Forms.Label.TextColorProperty, "LightForeground", "DarkForeground"));
            grid.Children.Add(lbMessage);

            datagrid = new global::Xamarin.Forms.DataGrid.DataGrid {
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill,
            };
            datagrid.SetValue(global::Xamarin.Forms.DataGrid.DataGrid.SelectionEnabledProperty, false);
            global::Xamarin.Forms.Grid.SetRow(datagrid, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(datagrid, 3);
            datagrid.SetValue(global::Xamarin.Forms.DataGrid.DataGrid.HeaderHeightProperty, 50);
            datagrid.SetValue(global::Xamarin.Forms.DataGrid.DataGrid.BorderThicknessProperty, new global::Xamarin.Forms.Thickness(1));
            datagrid.SetValue(global::Xamarin.Forms.DataGrid.DataGrid.HeaderBordersVisibleProperty, true);
            datagrid.SetBinding(global::Xamarin.Forms.DataGrid.DataGrid.HeaderBackgroundProperty, ThemeBinding(datagrid, global::Xamarin.Forms.DataGrid.DataGrid.HeaderBackgroundProperty, "LightSecondaryBackground", "DarkSecondaryBackground"));
            datagrid.SetBinding(global::Xamarin.Forms.DataGrid.DataGrid.BorderColorProperty, ThemeBinding(datagrid, global::Xamarin.Forms.DataGrid.DataGrid.BorderColorProperty, "LightForeground", "DarkForeground"));
            datagrid.SetBinding(global::Xamarin.Forms.DataGrid.DataGrid.RowsBackgroundColorPaletteProperty, ThemeBinding(datagrid, global::Xamarin.Forms.DataGrid.DataGrid.RowsBackgroundColorPaletteProperty, "PaletteDataGridLight", "PaletteDataGridDark"));
            datagrid.SetBinding(global::Xamarin.Forms.DataGrid.DataGrid.RowsTextColorPaletteProperty, ThemeBinding(datagrid, global::Xamarin.Forms.DataGrid.DataGrid.RowsTextColorPaletteProperty, "PaletteDataGridForegroundLight", "PaletteDataGridForegroundDark"));
            datagrid.SetValue(global::Xamarin.Forms.DataGrid.DataGrid.IsSortableProperty, false);
            datagrid.HeaderLabelStyle = headerStyle;
            datagrid.SetValue(global::Xamarin.Forms.DataGrid.DataGrid.RowHeightProperty, 50);
            datagrid.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, ThemeBinding(datagrid, global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "LightSecondaryBackground", "DarkSecondaryBackground"));

            ColumnWildcard = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            ColumnWildcard.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.Binding("."));
            ColumnWildcard.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, new global::Xamarin.Forms.GridLength(0));
            ColumnWildcard.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabelleNPlatz_Header);
            var wildcardLoader = new PopupTable.WildcardTemplate();
            var wildcardTemplate = new global::Xamarin.Forms.DataTemplate(wildcardLoader.LoadDataTemplate);
            wildcardLoader.parentValues = new object[] { wildcardTemplate, ColumnWildcard, datagrid, grid, this };
            wildcardLoader.root = this;
            ColumnWildcard.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.CellTemplateProperty, wildcardTemplate);
            datagrid.Columns.Add(ColumnWildcard);

            var columnPlatz = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            columnPlatz.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, global::Xamarin.Forms.GridLength.Star);
            columnPlatz.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabellePlatz_Header);
            columnPlatz.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.PropertyNameProperty, "PlatzierungSt");
            datagrid.Columns.Add(columnPlatz);

            var columnTeamname = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            columnTeamname.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, new global::Xamarin.Forms.GridLength(3, global::Xamarin.Forms.GridUnitType.Star));
            columnTeamname.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabelleTeamname_Header);
            columnTeamname.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.Binding("."));
            var teamnameLoader = new PopupTable.TeamnameTemplate();
            var teamnameTemplate = new global::Xamarin.Forms.DataTemplate(teamnameLoader.LoadDataTemplate);
            teamnameLoader.parentValues = new object[] { teamnameTemplate, columnTeamname, datagrid, grid, this };
            teamnameLoader.root = this;
            columnTeamname.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.CellTemplateProperty, teamnameTemplate);
            datagrid.Columns.Add(columnTeamname);

            ColumnKORunde = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            ColumnKORunde.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.HorizontalContentAlignmentProperty, global::Xamarin.Forms.LayoutOptions.Center);
            ColumnKORunde.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, new global::Xamarin.Forms.GridLength(0));
            ColumnKORunde.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabelleRunde_Header);
            ColumnKORunde.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.PropertyNameProperty, "KORunde");
            datagrid.Columns.Add(ColumnKORunde);

            ColumnSpiele = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            ColumnSpiele.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, global::Xamarin.Forms.GridLength.Star);
            ColumnSpiele.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabelleSpiele_Header);
            ColumnSpiele.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.PropertyNameProperty, "GespielteSpieleSt");
            datagrid.Columns.Add(ColumnSpiele);

            ColumnPunkte = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            ColumnPunkte.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, global::Xamarin.Forms.GridLength.Star);
            ColumnPunkte.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabellePunkte_Header);
            ColumnPunkte.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.PropertyNameProperty, "PunkteSt");
            datagrid.Columns.Add(ColumnPunkte);

            ColumnTorverhältnis = new global::Xamarin.Forms.DataGrid.DataGridColumn();
            ColumnTorverhältnis.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.WidthProperty, new global::Xamarin.Forms.GridLength(1.5, global::Xamarin.Forms.GridUnitType.Star));
            ColumnTorverhältnis.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.TitleProperty, global::CompetitionmanagerMobile.Resources.AppResources.TabelleTorverhältnis_Header);
            ColumnTorverhältnis.SetValue(global::Xamarin.Forms.DataGrid.DataGridColumn.PropertyNameProperty, "Torverhältnis");
            datagrid.Columns.Add(ColumnTorverhältnis);
            grid.Children.Add(datagrid);

            PrimaryButton = new global::Xamarin.Forms.Button { BackgroundColor = global::Xamarin.Forms.Color.Transparent };
            PrimaryButton.SetBinding(global::Xamarin.Forms.Button.TextColorProperty, ThemeBinding(PrimaryButton, global::Xamarin.Forms.Button.TextColorProperty, "LightForeground", "DarkForeground"));
            global::Xamarin.Forms.Grid.SetRow(PrimaryButton, 2);
            global::Xamarin.Forms.Grid.SetColumn(PrimaryButton, 0);
            PrimaryButton.Text = "";
            PrimaryButton.Clicked += PrimaryButton_Clicked;
            grid.Children.Add(PrimaryButton);

            SecondaryButton = new global::Xamarin.Forms.Button { BackgroundColor = global::Xamarin.Forms.Color.Transparent };
            SecondaryButton.SetBinding(global::Xamarin.Forms.Button.TextColorProperty, ThemeBinding(SecondaryButton, global::Xamarin.Forms.Button.TextColorProperty, "LightForeground", "DarkForeground"));
            global::Xamarin.Forms.Grid.SetRow(SecondaryButton, 2);
            global::Xamarin.Forms.Grid.SetColumn(SecondaryButton, 1);
            SecondaryButton.Text = "";
            SecondaryButton.Clicked += SecondaryButton_Clicked;
            grid.Children.Add(SecondaryButton);

            CloseButton = new global::Xamarin.Forms.Button { BackgroundColor = global::Xamarin.Forms.Color.Transparent };
            CloseButton.SetBinding(global::Xamarin.Forms.Button.TextColorProperty, ThemeBinding(CloseButton, global::Xamarin.Forms.Button.TextColorProperty, "LightForeground", "DarkForeground"));
            global::Xamarin.Forms.Grid.SetRow(CloseButton, 2);
            global::Xamarin.Forms.Grid.SetColumn(CloseButton, 2);
            CloseButton.Text = "";
            CloseButton.Clicked += CloseButton_Clicked;
            grid.Children.Add(CloseButton);

            var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            void RegisterElement(string name, global::Xamarin.Forms.Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
            RegisterElement("grid", grid);
            RegisterElement("lbMessage", lbMessage);
            RegisterElement("datagrid", datagrid);
            nameScope.RegisterName("ColumnWildcard", ColumnWildcard);
            nameScope.RegisterName("ColumnKORunde", ColumnKORunde);
            nameScope.RegisterName("ColumnSpiele", ColumnSpiele);
            nameScope.RegisterName("ColumnPunkte", ColumnPunkte);
            nameScope.RegisterName("ColumnTorverhältnis", ColumnTorverhältnis);
            RegisterElement("PrimaryButton", PrimaryButton);
            RegisterElement("SecondaryButton", SecondaryButton);
            RegisterElement("CloseButton", CloseButton);

            this.Content = grid;
        }

        private static object AppResource(string key) {
            return global::Xamarin.Forms.Application.Current.Resources[key];
        }

        private static global::Xamarin.Forms.BindingBase ThemeBinding(object target, object targetProperty, string lightKey, string darkKey) {
            var serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { target }, targetProperty, new global::Xamarin.Forms.Internals.NameScope()));
            var themeBinding = new global::Xamarin.Forms.Xaml.AppThemeBindingExtension {
                Light = AppResource(lightKey),
                Dark = AppResource(darkKey),
            };
            return ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)themeBinding).ProvideValue(serviceProvider);
        }
    }
}
#pragma warning restore 1591
