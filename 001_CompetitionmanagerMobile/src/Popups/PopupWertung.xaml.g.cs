using CompetitionmanagerMobile.Resources;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CompetitionmanagerMobile
{
    public partial class PopupWertung : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Grid grid;
        private StackLayout lvWertung;
        private Picker cbSieg;
        private Picker cbUentschieden;
        private Picker cbNiederlage;
        private Button PrimaryButton;
        private Button CloseButton;

        private void InitializeComponent()
        {
            object Res(string key) => Application.Current.Resources[key];

            Style headerStyle = new Style(typeof(Label));
            headerStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            headerStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            headerStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ((IMarkupExtension<BindingBase>)new AppThemeBindingExtension { Light = Res("LightForeground"), Dark = Res("DarkForeground") }).ProvideValue(null) });
            headerStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 5) });
            headerStyle.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 0d });
            headerStyle.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 1 });
            headerStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            headerStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.NoWrap });
            Resources = new ResourceDictionary { { "DataGridHeader", headerStyle } };
            CloseWhenBackgroundIsClicked = false;
            Padding = new Thickness(0);

            grid = new Grid { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Center, Padding = new Thickness(10) };
            grid.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(20));
            grid.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, Res("LightBackground"), Res("DarkBackground"));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            StackLayout stack = new StackLayout();
            Grid.SetColumnSpan(stack, 2);
            Label header = new Label { Text = AppResources.WertungFestlegen_Text, HorizontalTextAlignment = TextAlignment.Start, FontSize = 25, Margin = new Thickness(10) };
            header.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            stack.Children.Add(header);

            // The .xaml binds tunier.WertungsText; the model's member is WertungText.
            lvWertung = new StackLayout { Margin = new Thickness(10), BackgroundColor = Color.Transparent };
            lvWertung.SetBinding(BindableLayout.ItemsSourceProperty, "tunier.WertungText");
            BindableLayout.SetItemTemplate(lvWertung, new DataTemplate(LoadCriteriaTemplate));
            stack.Children.Add(lvWertung);

            Xamarin.Forms.Shapes.Rectangle line = new Xamarin.Forms.Shapes.Rectangle { HeightRequest = 2 };
            line.SetOnAppTheme<object>(Xamarin.Forms.Shapes.Shape.FillProperty, Res("LightForeground"), Res("DarkForeground"));
            stack.Children.Add(line);

            Grid points = new Grid { Margin = new Thickness(0, 10, 0, 0) };
            points.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            points.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            points.RowDefinitions.Add(new RowDefinition());
            points.RowDefinitions.Add(new RowDefinition());
            points.RowDefinitions.Add(new RowDefinition());
            points.RowDefinitions.Add(new RowDefinition());
            Label pointsHeader = new Label { Text = AppResources.PunkteVergabe_Text, FontSize = 25, Margin = new Thickness(10) };
            pointsHeader.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetColumnSpan(pointsHeader, 2);
            points.Children.Add(pointsHeader);
            cbSieg = PointsRow(points, 1, AppResources.Sieg_Text, "3", "2", "1");
            cbUentschieden = PointsRow(points, 2, AppResources.Unentschieden_Text, "0", "0.5", "1");
            cbNiederlage = PointsRow(points, 3, AppResources.Niederlage_Text, "0");
            stack.Children.Add(points);
            grid.Children.Add(stack);

            PrimaryButton = new Button { BackgroundColor = Color.Transparent, Text = AppResources.CDWertungÄndern_PrimaryButtonText };
            Grid.SetRow(PrimaryButton, 1);
            Grid.SetColumn(PrimaryButton, 0);
            PrimaryButton.Clicked += PrimaryButton_Clicked;
            PrimaryButton.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            grid.Children.Add(PrimaryButton);

            CloseButton = new Button { BackgroundColor = Color.Transparent, Text = AppResources.CDWertungÄndern_CloseButtonText };
            Grid.SetRow(CloseButton, 1);
            Grid.SetColumn(CloseButton, 1);
            CloseButton.Clicked += CloseButton_Clicked;
            CloseButton.SetOnAppTheme<object>(Button.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            grid.Children.Add(CloseButton);

            Content = grid;
        }

        // A label and its picker in one row of the points grid, as the .xaml writes each of the three.
        private Picker PointsRow(Grid points, int row, string text, params string[] items)
        {
            object Res(string key) => Application.Current.Resources[key];

            Label label = new Label { Text = text, FontSize = 20, Margin = new Thickness(10, 10, 80, 10) };
            label.SetOnAppTheme<object>(Label.TextColorProperty, Res("LightForeground"), Res("DarkForeground"));
            Grid.SetRow(label, row);
            points.Children.Add(label);

            Picker picker = new Picker
            {
                Margin = new Thickness(10, 5),
                WidthRequest = 70,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            picker.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
            picker.SetOnAppTheme<object>(VisualElement.BackgroundProperty, Res("LightPickerBackground"), Res("DarkPickerBackground"));
            picker.SetOnAppTheme<object>(Picker.TextColorProperty, Res("LightPickerForeground"), Res("DarkPickerForeground"));
            picker.SelectedIndexChanged += cbWertung_Changed;
            foreach (string item in items)
            {
                picker.Items.Add(item);
            }
            Grid.SetRow(picker, row);
            Grid.SetColumn(picker, 1);
            points.Children.Add(picker);
            return picker;
        }
    }
}
