// Temporary: the first pieces of the Xamarin.Forms stand-in that the model layer needs.
using System.Collections;
using System.Globalization;
namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, System.Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture);
    }
    public class CollectionView
    {
        public IEnumerable ItemsSource { get; set; }
        public bool IsGrouped { get; set; }
    }
}
