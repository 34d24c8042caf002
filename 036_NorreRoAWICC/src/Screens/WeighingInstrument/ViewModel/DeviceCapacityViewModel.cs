/*
 * Builds the read-only display values for one weighing range of a device: a header text taken from
 * the translations, plus the capacity, d value, high-resolution d value and e value. Each value is
 * wrapped together with a format string that is derived from that same value. The two optional
 * values get an empty format string when they are absent.
 */
using System;
using System.Globalization;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
    public class DeviceCapacityViewModel
    {
        public IChangeableString Header { get; }

        public FormattedReadOnlyViewModelProperty<decimal> Capacity { get; }

        public FormattedReadOnlyViewModelProperty<decimal> Readability { get; }

        public FormattedReadOnlyViewModelProperty<decimal?> HighResReadability { get; }

        public FormattedReadOnlyViewModelProperty<decimal?> Verification { get; }

        public DeviceCapacityViewModel(WeighingInstrumentTranslations translation, RangeInfo range, int rangeNo)
        {
            if (range == null)
                throw new ArgumentNullException(nameof(range));

            // rangeNo is zero-based and is shown one-based. For example, rangeNo 0 with the format
            // "Range {0}" gives "Range 1".
            Header = ChangeableString.Create(translation, x =>
                string.Format(CultureInfo.CurrentCulture, x.RangeFormat, rangeNo + 1));

            // The format string comes from the value itself through CreateFullFormatString(0), so
            // each number is formatted according to its own value.
            Capacity = new FormattedReadOnlyViewModelProperty<decimal>(range.Capacity)
            {
                FormatString = range.Capacity.CreateFullFormatString(0)
            };

            Readability = new FormattedReadOnlyViewModelProperty<decimal>(range.DValue)
            {
                FormatString = range.DValue.CreateFullFormatString(0)
            };

            // When HighResDValue is null, the value stays null and the format string falls back to
            // an empty string rather than null. The e value below is handled the same way.
            HighResReadability = new FormattedReadOnlyViewModelProperty<decimal?>(range.HighResDValue)
            {
                FormatString = range.HighResDValue?.CreateFullFormatString(0) ?? string.Empty
            };
            Verification = new FormattedReadOnlyViewModelProperty<decimal?>(range.EValue)
            {
                FormatString = range.EValue?.CreateFullFormatString(0) ?? string.Empty
            };
        }
    }
}
