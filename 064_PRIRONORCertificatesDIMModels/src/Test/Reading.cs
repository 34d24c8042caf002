using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// A class to defines a test reading (for a specific axis).
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Reading = {ReadingValue.Actual}; Deviation = {Deviation.Actual}")]
    [XmlInclude(typeof(OptionalReading))]
    public class Reading : ReadingStatus
    {
        /// <summary>
        /// A constructor that creates an instance of the <see cref="Reading"/> class.
        /// </summary>
        public Reading()
        {
            // The parameterless constructor sets both values to empty displays, so Update and
            // UpdateValues can write to them without a null check.
            ReadingValue = new NumberDisplay();
            Deviation = new NumberDisplay();
            Status = IndicationResult.NotCollected;
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="Reading"/> class and assigns the <see cref="ReadingValue"/>, <see cref="Deviation"/>, and <see cref="ReadingStatus.Status"/>
        /// parameters to the properties coordinitaing to the parameter name.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="ReadingValue"/> for the reading.</param>
        /// <param name="deviation">The amount of deviation from the specific distance reading.</param>
        /// <param name="deviationFormatString">The string containing the format information for the <see cref="Deviation"/>.</param>
        /// <param name="status">The calculated status of the reading.</param>
        public Reading(string readingFormatString, double? readingValue, double? deviation, string deviationFormatString, IndicationResult status) : base(status)
        {
            ReadingValue = new NumberDisplay(readingValue, readingFormatString);
            Deviation = new NumberDisplay(deviation, deviationFormatString);
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="Reading"/> class by copying the data from a separate instance of the <see cref="Reading"/> class.
        /// </summary>
        /// <param name="other">The <see cref="Reading"/> object used to copy data.</param>
        public Reading(Reading other) : this(other.ReadingValue.Format, other.ReadingValue.Actual, other.Deviation, other.Deviation.Format, other.Status) { }

        /// <summary>
        /// Gets or sets the reading value for the test on a single axis.
        /// </summary>
        public NumberDisplay Deviation { get; set; }

        /// <summary>
        /// Gets or sets the reading for the test.
        /// </summary>
        public NumberDisplay ReadingValue { get; set; }

        /// <summary>
        /// Changes only Actual; each format stays as it was set at construction.
        /// </summary>
        private void UpdateValues(double? readingValue, double? deviation)
        {
            ReadingValue.Actual = readingValue;
            Deviation.Actual = deviation;
        }

        /// <summary>
        /// A method to initialize a new <see cref="Reading"/> using the specified parameters and using default values for the <see cref="ReadingValue"/>, <see cref="Deviation"/>,
        /// and <see cref="ReadingStatus.Status"/>.
        /// </summary>
        /// <returns>A specific instance of the <see cref="Reading"/> class.</returns>
        public static Reading InitializeEmpty()
        {
            return new Reading();
        }

        /// <summary>
        /// A method to initialize a new <see cref="Reading"/> using the specified parameters and using default values for the <see cref="Deviation"/> and <see cref="ReadingStatus.Status"/> parameters.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="ReadingValue"/> for the reading.</param>
        /// <returns>A specific instance of the <see cref="Reading"/> class.</returns>
        public static Reading InitializeDefaultReadingForCustomBox(string readingFormatString, double? readingValue)
        {
            // Same as InitializeDefaultReading but a null value is allowed, for a custom box whose
            // size is entered later.
            return new Reading(readingFormatString, readingValue, 0, readingFormatString, IndicationResult.Collected);
        }

        /// <summary>
        /// A method to initialize a new <see cref="Reading"/> using the specified parameters and using default values for the <see cref="Deviation"/> and <see cref="ReadingStatus.Status"/> parameters.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="ReadingValue"/> for the reading.</param>
        /// <returns>A specific instance of the <see cref="Reading"/> class.</returns>
        public static Reading InitializeDefaultReading(string readingFormatString, double readingValue)
        {
            return new Reading(readingFormatString, readingValue, 0, readingFormatString, IndicationResult.Collected);
        }

        /// <summary>
        /// A method to initialize a new <see cref="Reading"/> by assigning the <see cref="ReadingValue"/>, <see cref="Deviation"/>, and <see cref="ReadingStatus.Status"/>
        /// parameters to the properties coordinitaing to the parameter name.
        /// </summary>
        /// <param name="readingFormatString">The string containing format information for the <see cref="ReadingValue"/>.</param>
        /// <param name="readingValue">The overall dimension value of the <see cref="ReadingValue"/> for the reading.</param>
        /// <param name="deviation">The amount of deviation from the specific distance reading.</param>
        /// <param name="status">The calculated status of the reading.</param>
        /// <returns>A specific instance of the <see cref="Reading"/> class.</returns>
        public static Reading InitializeReading(string readingFormatString, double readingValue, double deviation,
            IndicationResult status)
        {
            return new Reading(readingFormatString, readingValue, deviation, readingFormatString, status);
        }

        /// <summary>
        /// A method to create a clone of the <see cref="Reading"/>.
        /// </summary>
        /// <returns>A new instance of the <see cref="Reading"/> class that is a clone of the current instance.</returns>
        public override object Clone()
        {
            return new Reading(this);
        }

        /// <summary>
        /// A method to update the current <see cref="Reading"/> using the specified <see cref="ReadingStatus"/> class.
        /// </summary>
        /// <param name="reading"></param>
        public override void Update(ReadingStatus reading)
        {
            base.Update(reading);

            var validReading = reading as Reading;
            if (validReading != null)
            {
                // Passes NumberDisplay objects where double? is expected, so this relies on a
                // conversion from NumberDisplay. A source that is a plain ReadingStatus updates
                // only the status.
                UpdateValues(validReading.ReadingValue, validReading.Deviation);
            }
        }
    }
}
