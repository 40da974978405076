using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace CompetitionmanagerMobile
{
    public partial class EntscheidungsgruppePage : ContentPage
    {
        public EntscheidungsgruppePage()
        {
            InitializeComponent();
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private View LoadGroupTemplate()
        {
            var grid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("auto,*"),
                VerticalOptions = LayoutOptions.Start
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var darkForeground = (Color)FindResource("DarkForeground");
            var lightForeground = (Color)FindResource("LightForeground");

            var nameLabel = new Label
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = 20,
                BackgroundColor = Color.Transparent
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Gruppenname", converter: (IValueConverter)FindResource("XAMLStringConverter")));
            nameLabel.SetAppThemeColor(Label.TextColorProperty, lightForeground, darkForeground);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(Element.AutomationIdProperty, new Binding("."));
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            nameLabel.GestureRecognizers.Add(tapGestureRecognizer);
            grid.Children.Add(nameLabel);

            var btDeleteGroup = new IconButton();
            btDeleteGroup.StyleId = "btDeleteGroup";
            btDeleteGroup.Clicked += btDeleteGroup_Clicked;
            btDeleteGroup.BackgroundColor = Color.Transparent;
            btDeleteGroup.SetBinding(Element.AutomationIdProperty, new Binding("Gruppenname"));
            btDeleteGroup.SetAppThemeColor(Label.TextColorProperty, lightForeground, darkForeground);
            btDeleteGroup.FontFamily = (string)FindResource("CustomFont");
            btDeleteGroup.Text = (string)FindResource("IconClose");
            btDeleteGroup.SetValue(Label.FontSizeProperty, 20d);
            btDeleteGroup.HorizontalOptions = LayoutOptions.End;
            Grid.SetColumn(btDeleteGroup, 1);
            grid.Children.Add(btDeleteGroup);

            var selectionMarker = new Rectangle
            {
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 2
            };
            Grid.SetColumnSpan(selectionMarker, 2);
            selectionMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
            selectionMarker.SetAppThemeColor(VisualElement.BackgroundColorProperty, lightForeground, darkForeground);
            grid.Children.Add(selectionMarker);

            return grid;
        }
    }
}
