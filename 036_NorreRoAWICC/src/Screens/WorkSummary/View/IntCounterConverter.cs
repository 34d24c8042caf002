/*
 * Turns an int count into a sequence of that many consecutive ints. The sequence starts at 1, or
 * at the parameter when it is an int; for example, 3 with parameter 5 gives 5, 6, 7.
 */
using System;
using System.Globalization;
using System.Linq;
using PRIRONOR.WPF.MVVM.Converters;

namespace NorreRo.AWICC.Screens.WorkSummary.View {
    public class IntCounterConverter : ValueConverter {
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
            if (value is int i) {
                int start = 1;
                if (parameter is int s) {
                    start = s;
                }

                // A count of zero gives an empty sequence, and a negative count makes
                // Enumerable.Range throw ArgumentOutOfRangeException.
                return Enumerable.Range(start, i);
            }

            return value;
        }
    }
}
