/*
 * Replaces each {Key} placeholder in a bound value with the matching string from the app's
 * resource manager, using the resources' culture, for XAML bindings or through the static helper.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CompetitionmanagerMobile
{
    public class XAMLStringConverter : IValueConverter
    {
        public XAMLStringConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            // Splitting on "{" keeps text before the first brace as its own segment, and each
            // later segment starts with a key, e.g. "Hi {Name}!" gives "Hi " and "Name}!".
            string[] stringArray = (value?.ToString() ?? "").Split(new string[] { "{" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < stringArray.Length; i++)
            {
              
                if (stringArray[i].Contains("}"))
                {
                    // The part before the first "}" is the key and the rest is kept, so "Name}!"
                    // becomes the resolved value followed by "!".
                    string[] temp = stringArray[i].Split(new string[] { "}" }, StringSplitOptions.None);
                    temp[0] = Resources.AppResources.ResourceManager.GetString(temp[0], Resources.AppResources.Culture);
                    stringArray[i] = temp[0] + temp[1];
                }

            }

            string output = "";

            foreach(var item in stringArray)
            {
                output += item;
            }

            return output;
        }

        public static string Convert(string s)
        {
            // Passing null for type, parameter and culture works because Convert ignores all
            // three.
            return new XAMLStringConverter().Convert(s, null, null, null) as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
