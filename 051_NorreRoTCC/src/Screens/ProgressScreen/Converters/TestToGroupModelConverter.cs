/*
 * Turns a bound test view model into a TestActionsData that holds its component id and stage,
 * which is the parameter type TestActionsProvider's command takes.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NorreRo.TCC.Screens.ProgressScreen.Models;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;

namespace NorreRo.TCC.Screens.ProgressScreen.Converters
{
    public class TestToGroupModelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The as cast gives null for any object that is not an ITestViewModel, so a wrong
            // bound type ends in ArgumentException; null input was already rejected above.
            var test = value as ITestViewModel;

            if (test == null)
            {
                throw new ArgumentException("Value must be a type of " + nameof(ITestViewModel));
            }

            return new TestActionsData(test.ComponentId, test.Stage);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
