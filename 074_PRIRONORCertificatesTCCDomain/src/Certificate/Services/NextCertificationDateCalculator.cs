using System;
using NorreRo.Common.Domain.Titrators.Abstractions;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Services
{
    /// <summary>
    /// Domain service for calculating the next certification date from
    /// a given calibration date
    /// </summary>
    public sealed class NextCertificationDateCalculator : INextCertificationDateCalculator, IService
    {
        /// <summary>
        /// Calculates the next certification date based upon the performed
        /// calibration date. Next certification date is always 1 year from the performed
        /// calibration date, with the day set to the final day of the month
        /// </summary>
        /// <param name="performedCalibrationDate"><see cref="DateTimeOffset"/> representing the date
        /// that the last calibration was performed</param>
        /// <returns>A <see cref="DateTimeOffset"/> representing the next certification date</returns>
        public DateTimeOffset CalculateNextCertificationDate(
            DateTimeOffset performedCalibrationDate)
        {
            // Taking .Date drops the time of day. AddYears moves 29 Feb to 28 Feb, and either way
            // the day is then replaced with the last day of the month.
            var nextDate = performedCalibrationDate.Date
                .AddYears(1);

            // For example, 2023-03-10 becomes 2024-03-31. The DateTime has Unspecified kind, so
            // the offset comes from the local time zone, not from the input's offset.
            return new DateTimeOffset(
                new DateTime(
                    nextDate.Year,
                    nextDate.Month,
                    DateTime.DaysInMonth(
                        nextDate.Year,
                        nextDate.Month)));
        }
    }
}
