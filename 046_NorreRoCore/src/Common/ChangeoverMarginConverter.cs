/*
 * Maps a changeover flag to a top margin for one-way bindings: 6 when the value's text parses as
 * true, otherwise 20. Null, false and unparsable values all get 20; ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class ChangeoverMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness res = new Thickness(0, 20, 0, 0);
            if (value != null)
            {
                bool isChangeover;
                // Parsing the text accepts both a bool and the string "True"; anything else leaves
                // isChangeover false.
                bool.TryParse(value.ToString(), out isChangeover);
                if (isChangeover)
                    res = new Thickness(0, 6, 0, 0);
            }

            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
