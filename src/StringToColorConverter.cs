/*
 * A one-way WPF converter that turns a bound value into a brush by comparing its text with two set
 * strings: red for a match with strRed, green for a match with strGreen, black for anything else.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Telegreeting
{
    class StringToColorConverter : IValueConverter
    {
        public string strRed { get; set; }
        public string strGreen { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must not be null here.
            string strValue = value.ToString();
            Brush resultColor = new SolidColorBrush(Colors.Black);

            // strRed is checked first, so red wins if both strings are equal; an unset (null)
            // property never matches.
            if (strValue.Equals(strRed))
            {
                resultColor = new SolidColorBrush(Colors.Red);
            }
            else if (strValue.Equals(strGreen)) 
            {
                resultColor = new SolidColorBrush(Colors.Green);
            }
            return resultColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back is not supported, so bindings must be one-way.
            throw new NotSupportedException();
        }
    }
}
