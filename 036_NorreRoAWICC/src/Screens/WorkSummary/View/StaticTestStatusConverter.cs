/*
 * Maps a StaticTestStatus binding value to a translated label. External gives the external scale
 * text, Pending gives Not Completed and Done gives Completed. A value that is not a
 * StaticTestStatus is returned unchanged.
 */
using System;
using System.Globalization;
using NorreRo.AWICC.Screens.WorkSummary.ViewModel.Models;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM.Converters;

namespace NorreRo.AWICC.Screens.WorkSummary.View {
    public class StaticTestStatusConverter : ValueConverter {
        private WorkSummaryTranslations translation = new WorkSummaryTranslations();

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
            if (value is StaticTestStatus status) {
                switch (status) {
                    case StaticTestStatus.External:
                        return translation.ExternalScale;
                    case StaticTestStatus.Pending:
                        return translation.NotCompleted;
                    case StaticTestStatus.Done:
                        return translation.Completed;
                    default:
                        // A value outside the three handled members, such as an undefined integer
                        // cast to the enum, throws here instead of falling back to a label.
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }

            return value;
        }
    }
}
