/*
 * Adds a measured value and its deviation, each a NumberDisplay with a format string, to the
 * pass/fail state held by ReadingStatus. The factories give the deviation the reading's format,
 * and the default ones start at deviation 0 and Pass. Clone rebuilds from the other reading's
 * formats and values, and Update copies the status and then the values into the existing displays.
 * XmlInclude lets XML serialization handle OptionalReading through a Reading reference.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    [DebuggerDisplay("Reading = {ReadingValue.Actual}; Deviation = {Deviation.Actual}")]
    [XmlInclude(typeof(OptionalReading))]
    public class Reading : ReadingStatus
    {
        /// <summary>
        /// ReadingStatus() already sets NotTested. The displays are created so that Update has
        /// objects to write into.
        /// </summary>
        protected Reading()
        {
            this.ReadingValue = new NumberDisplay();
            this.Deviation = new NumberDisplay();
            this.Status = IndicationResult.NotTested;
        }

        protected Reading(string readingFormatString, double? readingValue, double? deviation, string deviationFormatString, IndicationResult status)
            : base(status)
        {
            this.ReadingValue = new NumberDisplay(readingValue, readingFormatString);
            this.Deviation = new NumberDisplay(deviation, deviationFormatString);
        }

        /// <summary>
        /// Goes through the value constructor, so the copy gets new NumberDisplay objects. The
        /// deviation comes from the display's explicit conversion to double?, while the value uses
        /// Actual.
        /// </summary>
        protected Reading(Reading other)
            : this(other.ReadingValue.Format, other.ReadingValue.Actual, (double?)other.Deviation, other.Deviation.Format, other.Status)
        {
        }

        public NumberDisplay Deviation { get; set; }

        public NumberDisplay ReadingValue { get; set; }

        public static Reading InitializeEmpty()
        {
            return new Reading();
        }

        /// <summary>
        /// Unlike InitializeDefaultReading, the value may be null, which the static procedure
        /// passes for custom boxes.
        /// </summary>
        public static Reading InitializeDefaultReadingForCustomBox(string readingFormatString, double? readingValue)
        {
            return new Reading(
                readingFormatString,
                readingValue,
                0,
                readingFormatString,
                IndicationResult.Pass);
        }

        public static Reading InitializeDefaultReading(string readingFormatString, double readingValue)
        {
            return new Reading(
                readingFormatString,
                readingValue,
                0,
                readingFormatString,
                IndicationResult.Pass);
        }

        public static Reading InitializeReading(string readingFormatString, double readingValue, double deviation, IndicationResult status)
        {
            return new Reading(readingFormatString, readingValue, deviation, readingFormatString, status);
        }

        public override object Clone()
        {
            return new Reading(this);
        }

        /// <summary>
        /// From a plain ReadingStatus only the status changes. Values come only from another
        /// Reading, and the formats stay as they were.
        /// </summary>
        public override void Update(ReadingStatus reading)
        {
            base.Update(reading);
            Reading x = reading as Reading;
            if (x != null)
            {
                this.UpdateValues((double?)x.ReadingValue, (double?)x.Deviation);
            }
        }

        private void UpdateValues(double? readingValue, double? deviation)
        {
            this.ReadingValue.Actual = readingValue;
            this.Deviation.Actual = deviation;            
        }
    }
}
