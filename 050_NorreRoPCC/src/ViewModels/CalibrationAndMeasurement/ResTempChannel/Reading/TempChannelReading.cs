/*
 * Temperature reading for one part. Its error is the plain difference between the entered reading
 * and the part's reference TemperatureValue, in the reading's own units. The error is checked
 * unrounded against a 0.002 limit. It produces a PCCTempReading with four-decimal formatting and
 * never a resistance reading. The paired validator requires a reading.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel.Reading
{
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PCC.Contracts;
    using PRIRONOR.Certificates.PCC.Models.Calibration;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Processes;
    using FluentValidation;

    public class TempChannelReading : ResTempChannelReadingVM
    {
        public TempChannelReading(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, string partName, ResTempChannelEntryVM parentVm) : base(certificate, proxy, navigation, language, dateTimeFormatProvider, partName, parentVm)
        {
        }

        /// <summary>
        /// Absolute limit in reading units, shown as 0.0020 by the "F4" output format.
        /// </summary>
        public override decimal ReadingLimit => 0.002M;

        public override decimal? ReadingError
        {
            get
            {
                if (this.Reading == null)
                {
                    return null;
                }

                DecimalNumberDisplay readingVal = this.GetReadingModel().TemperatureValue;
                if (readingVal == null)
                {
                    return null;
                }

                // Signed difference. Example: reading 25.001 and reference 25.000 give 0.001,
                // which passes; 25.0025 gives 0.0025, which fails.
                return this.Reading - readingVal;
            }
        }

        protected override decimal? GetReadingErrorForPassFailed()
        {
            // No rounding here, unlike the resistance reading, so pass/fail sees the
            // full-precision difference.
            return this.ReadingError;
        }

        public override PCCResReading GetResReading()
        {
            return null;
        }

        /// <summary>
        /// Each value is rebuilt from the current reading on every call; nothing is cached.
        /// </summary>
        public override PCCTempReading GetTempReading()
        {
            return new PCCTempReading()
            {
                TempReadingValue = new DecimalNumberDisplay() { Actual = this.Reading },
                TempLimitValue = new DecimalNumberDisplay() { Actual = this.ReadingLimit, Format = "F4" },
                TempErrorValue = new DecimalNumberDisplay() { Actual = this.ReadingError, Format = "F4"},
                PassFail = this.ReadingPassFail
            };
        }
    }

    public class TempChannelReadingValidation : MiraCalBaseValidator<TempChannelReading>
    {
        public TempChannelReadingValidation()
        {
            // Fails whenever the reading is null; the message is a translation key.
            RuleFor(x => x.Reading).Must((vm, val) => val.HasValue).WithMessage("Req_TemperatureReading");
        }
    }
}
