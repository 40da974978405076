/*
 * Builds the list cell for one tournament: a ViewCell holding a SwipeView with delete and
 * duplicate actions over a two-row grid that shows the bound Name and TunierTyp.
 * CreateTournamentCell sets root to the page and then calls LoadDataTemplate, so each swipe
 * action's Invoked event reaches the page's MIDelete_Clicked or MICopy_Clicked handler. Colours,
 * the icon font and glyphs come from GetResource, which checks the page's resources first and then
 * the application's.
 */
using CompetitionmanagerMobile.Resources;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Each call builds a fresh cell, so every row gets its own controls and swipe items.
        /// </summary>
        private object CreateTournamentCell()
        {
            // root is set in the initializer because LoadDataTemplate uses it to attach the page's
            // handlers.
            return new TournamentTemplate { root = this }.LoadDataTemplate();
        }

        private sealed partial class TournamentTemplate
        {
            internal MainPage root;

            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();

                var swipeView = new SwipeView
                {
                    BackgroundColor = Color.Transparent
                };

                var deleteIcon = new FontImageSource();
                // SetOnAppTheme uses the first value under the light theme and the second under
                // the dark theme, so the icon follows the system appearance.
                deleteIcon.SetOnAppTheme(FontImageSource.ColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                // The casts expect string resources; a resource of another type makes this throw.
                deleteIcon.FontFamily = (string)GetResource("CustomFont");
                deleteIcon.Glyph = (string)GetResource("Icondelete");

                var deleteItem = new SwipeItem();
                deleteItem.SetOnAppTheme(SwipeItem.BackgroundColorProperty, GetResource("LightBackground"), GetResource("DarkBackground"));
                deleteItem.Text = AppResources.Delete;
                // Both swipe items take the row's Name as AutomationId, so UI tests can find an
                // action by tournament name.
                deleteItem.SetBinding(Element.AutomationIdProperty, "Name");
                deleteItem.Invoked += root.MIDelete_Clicked;
                deleteItem.IconImageSource = deleteIcon;
                // Delete is added to RightItems before duplicate, and they are revealed in that
                // order.
                swipeView.RightItems.Add(deleteItem);

                var copyIcon = new FontImageSource();
                copyIcon.SetOnAppTheme(FontImageSource.ColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                copyIcon.FontFamily = (string)GetResource("CustomFont");
                copyIcon.Glyph = (string)GetResource("IconCopy");

                var copyItem = new SwipeItem();
                copyItem.SetOnAppTheme(SwipeItem.BackgroundColorProperty, GetResource("LightBackground"), GetResource("DarkBackground"));
                copyItem.Text = AppResources.Duplizieren;
                copyItem.SetBinding(Element.AutomationIdProperty, "Name");
                copyItem.Invoked += root.MICopy_Clicked;
                copyItem.IconImageSource = copyIcon;
                swipeView.RightItems.Add(copyItem);

                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(5d)
                };
                // Both rows are Auto-sized, so the cell height follows the two labels' text.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                nameLabel.FontAttributes = FontAttributes.Bold;
                nameLabel.SetOnAppTheme(Label.TextColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                nameLabel.Padding = new Thickness(0d);
                nameLabel.HorizontalOptions = LayoutOptions.Fill;
                nameLabel.FontSize = 16d;
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var typeLabel = new Label();
                Grid.SetRow(typeLabel, 1);
                typeLabel.SetOnAppTheme(Label.TextColorProperty, GetResource("LightForeground"), GetResource("DarkForeground"));
                typeLabel.Padding = new Thickness(0d);
                typeLabel.HorizontalOptions = LayoutOptions.Fill;
                typeLabel.FontSize = 12d;
                typeLabel.SetBinding(Label.TextProperty, "TunierTyp");
                grid.Children.Add(typeLabel);

                swipeView.Content = grid;
                viewCell.View = swipeView;
                return viewCell;
            }

            /// <summary>
            /// A key found in the page's resources overrides the application-level value with the
            /// same key.
            /// </summary>
            private object GetResource(string key)
            {
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
                // The application dictionary's indexer throws if the key is absent there too.
                return Application.Current.Resources[key];
            }
        }
    }
}
