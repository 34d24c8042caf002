/*
 * Turns a bool binding value into a translated status label. True yields the Completed text and
 * false yields the Not Completed text. Any other value, including null, is passed back as it is.
 */
using System;
using System.Globalization;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM.Converters;

namespace NorreRo.AWICC.Screens.WorkSummary.View {
    public class DynamicTestStatusConverter : ValueConverter {
        private WorkSummaryTranslations translation = new WorkSummaryTranslations();

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
            if (value is bool b) {
                if (!b) {
                    return translation.NotCompleted;
                }
                return translation.Completed;
            }

            return value;
        }
    }
}
