/*
 * Maps an AnswerMeaning value to one of four Style properties, usually set in XAML, so a view can
 * style an answer by its meaning.
 */
using System;
using System.Windows;
using PRIRONOR.Certificates.DCSR.Models;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    public class DcsrAnswerMeaningConverter : IValueConverter
    {
        public Style GoodStyle { get; set; }
        public Style WarningStyle { get; set; }
        public Style BadStyle { get; set; }
        public Style NaStyle { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-AnswerMeaning input, or a value that matches none of the four cases, returns
            // null; so does a matched case whose Style was never set.
            if (value is AnswerMeaning)
            {
                switch ((AnswerMeaning)value)
                {
                    case AnswerMeaning.Good:
                        return GoodStyle;

                    case AnswerMeaning.Bad:
                        return BadStyle;

                    case AnswerMeaning.Warning:
                        return WarningStyle;

                    case AnswerMeaning.NotAnswered:
                        return NaStyle;
                }
            }
            return null;
        }

        /// <summary>
        /// Throws, so the converter can only serve one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
