/*
 * Adds a ReadingCollected flag to Reading, so an axis can be marked as taken or not while keeping
 * its value, deviation and status. The factories mirror Reading's and start collected, and Clone
 * and Update carry the flag along with the inherited fields.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Diagnostics;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    [DebuggerDisplay("Reading = {ReadingValue.Actual}; Deviation = {Deviation.Actual}; ReadingCollected = {ReadingCollected}")]
    public class OptionalReading : Reading
    {
        private OptionalReading(string readingFormatString, double? readingValue, double? deviation, string deviationFormatString, IndicationResult status, bool readingCollected)
            : base(readingFormatString, readingValue, deviation, deviationFormatString, status)
        {
            this.ReadingCollected = readingCollected;
        }

        /// <summary>
        /// Parameterless instances start collected, like the default factories. Reading's
        /// constructor supplies empty displays and NotTested.
        /// </summary>
        private OptionalReading()
        {
            this.ReadingCollected = true;
        }

        private OptionalReading(OptionalReading other)
            : base(other)
        {
            this.ReadingCollected = other.ReadingCollected;
        }

        public bool ReadingCollected { get; set; }

        public static OptionalReading InitializeDefaultOptionalReading(string readingFormatString, double readingValue)
        {
            return new OptionalReading(
                    readingFormatString,
                    readingValue,
                    0,
                    readingFormatString,
                    IndicationResult.Pass,
                    true);
        }

        /// <summary>
        /// Like InitializeDefaultOptionalReading but accepts a null value, which the dynamic
        /// procedure passes for custom boxes.
        /// </summary>
        public static OptionalReading InitializeDefaultOptionalReadingForCustomBox(string readingFormatString, double? readingValue)
        {
            return new OptionalReading(
                readingFormatString,
                readingValue,
                0,
                readingFormatString,
                IndicationResult.Pass,
                true);
        }

        /// <summary>
        /// The deviation is shown with the reading's format string.
        /// </summary>
        public static OptionalReading InitializeOptionalReading(string readingFormatString, double readingValue, double deviation, IndicationResult status, bool readingCollected)
        {
            return new OptionalReading(readingFormatString, readingValue, deviation, readingFormatString, status, readingCollected);
        }

        public override object Clone()
        {
            return new OptionalReading(this);
        }

        /// <summary>
        /// Status and values are copied first. The flag is copied only from another
        /// OptionalReading, so updating from a plain Reading keeps the current flag.
        /// </summary>
        public override void Update(ReadingStatus reading)
        {
            base.Update(reading);
            var x = reading as OptionalReading;
            if (x != null)
            {
                this.ReadingCollected = x.ReadingCollected;
            }
        }        
    }
}
