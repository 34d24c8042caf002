using System;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.EP.Domain
{
    /// <summary>
    /// Model that contains calibration info: date and remarks
    /// </summary>
    public class CalibrationInfoModel
    {
        /// <summary>
        /// Next certificate date to be displayed
        /// </summary>
        public DateTime? NextCertificateDate { get; }

        /// <summary>
        /// User specified remarks
        /// </summary>
        public string Remarks { get; }

        /// <summary>
        /// Constructor for <see cref="CalibrationInfoModel"/>
        /// </summary>
        /// <param name="nextCertDate">User-specified calibration date</param>
        /// <param name="remarks">User-specified remarks</param>
        /// <param name="timeProvider"><see cref="IMachineTimeProvider"/> that specifies machine's date and time</param>
        public CalibrationInfoModel(DateTime? nextCertDate, string remarks, IMachineTimeProvider timeProvider)
        {
            // The provider is required even when no date is given, so every construction needs
            // one.
            if (timeProvider == null)
            {
                throw new ArgumentNullException(nameof(timeProvider));
            }

            // A null date is allowed and leaves NextCertificateDate null. A date that is given
            // must be strictly later than the provider's current time, so a date equal to now
            // fails.
            if (nextCertDate != null)
            {
                NextCertificateDate = nextCertDate
                    .RequireArgument(nameof(NextCertificateDate)).NotNull()
                    .Must(d => d > timeProvider.GetCurrentDateTime(), "Next calibration date must be in future");
            }

            // Remarks are limited to 1000 characters. The rule applies whether or not a date was
            // given.
            Remarks = remarks
                .RequireArgument(nameof(remarks)).NotLongerThan(1000);
        }
    }
}
