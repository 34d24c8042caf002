/*
 * Resistance reading for one part. Its error is the percentage deviation of the part's reference
 * ResistanceValue from the entered reading. It passes when that error, rounded to two decimals, is
 * below 0.5 in absolute value. It produces a PCCResReading and never a temperature reading. The
 * paired validator requires a reading to be entered.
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
    using System;
    using FluentValidation;

    public class ResChannelReading : ResTempChannelReadingVM
    {
        public ResChannelReading(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, string partName, ResTempChannelEntryVM parentVm) : base(certificate, proxy, navigation, language, dateTimeFormatProvider, partName, parentVm)
        {
        }

        /// <summary>
        /// Compared against a percentage error. The output format "0.00\%" shows it as 0.50%
        /// without scaling it.
        /// </summary>
        public override decimal ReadingLimit => 0.5M;

        public override decimal? ReadingError
        {
            get
            {
                const int pctFactor = 100;

                if (this.Reading == null)
                {
                    return null;
                }

                // Throws ArgumentException from GetReadingModel if the certificate has no part
                // with this name, but only once a reading exists.
                DecimalNumberDisplay readingVal = this.GetReadingModel().ResistanceValue;

                if (readingVal == null)
                {
                    return null;
                }

                // A zero reading would divide by zero, so it is reported as zero error only when
                // the reference is also zero; otherwise it counts as a complete deviation.
                if(this.Reading != 0)
                {
                   // The deviation is taken relative to the entered reading, not the reference,
                   // and is positive when the reading is above it. Example: reading 100 and
                   // reference 99.6 give 0.4 / 100 × 100 = 0.4, which passes.
                   return ((this.Reading - readingVal) / this.Reading) * pctFactor;
                }
                else
                {
                    return (this.Reading - readingVal) == 0 ? decimal.Zero : -pctFactor;
                }
            }
        }

        /// <summary>
        /// Rounds to two decimals before the strict comparison. Math.Round defaults to
        /// round-half-to-even, so 0.496 becomes 0.50 and fails, while 0.494 becomes 0.49 and
        /// passes.
        /// </summary>
        protected override decimal? GetReadingErrorForPassFailed()
        {
            if (this.ReadingError == null)
            {
                return null;
            }

            return Math.Round((decimal)this.ReadingError, 2);
        }

        public override PCCTempReading GetTempReading()
        {
            return null;
        }

        /// <summary>
        /// The limit and error are recomputed on each call. The error keeps full precision with
        /// "F2" display formatting, so 0.4 is shown as 0.40.
        /// </summary>
        public override PCCResReading GetResReading()
        {
            return new PCCResReading()
            {
                ResReadingValue = new DecimalNumberDisplay() { Actual = this.Reading },
                ResLimitValue = new DecimalNumberDisplay() { Actual = this.ReadingLimit, Format=@"0.00\%"},
                ResErrorValue = new DecimalNumberDisplay() { Actual = this.ReadingError, Format= @"F2" },
                PassFail = this.ReadingPassFail
            };
        }
    }

    public class ResChannelReadingValidation : MiraCalBaseValidator<ResChannelReading>
    {
        public ResChannelReadingValidation()
        {
            // Fails whenever the reading is null. The message text is a translation key.
            RuleFor(x => x.Reading).Must((vm, val) => val.HasValue).WithMessage("Req_ResistanceReading");
        }
    }
}
