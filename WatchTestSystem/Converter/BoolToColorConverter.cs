/*
 * WPF value converter that turns a bool into the colour name "green" for true and "red" for false.
 * A null value yields the boolean false instead of a colour name, and converting back throws
 * NotSupportedException, so it suits one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WatchTestSystem.Converter
{
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == null)
            {
                return false;
            }

            if((bool)value)
            {
                return "green";
            }
            else
            {
                return "red";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
