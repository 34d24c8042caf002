using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// This used in all information captured routines of the Force and Torque calibration assessments
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ManufacturerErrorOfIndicationReadingPoint))]
    [XmlInclude(typeof(ToleranceErrorOfIndicationReadingPoint))]
    [XmlInclude(typeof(VerificationErrorOfIndicationReadingPoint))]
    public class ErrorOfIndicationReadingPoint
    {
        /// <summary>
        /// Only Value is created here; the other NumberDisplay members start as null and are left
        /// out of the XML until they are set.
        /// </summary>
        public ErrorOfIndicationReadingPoint()
        {
            Value = new NumberDisplay();
        }
        /// <summary>
        /// the digital readout of the indicated mass value displayed by the indicating device or the highest readable unit on a dial instrument
        /// </summary>
        [XmlElement("IndicationReadability")]
        public double Readability { get; set; }

        /// <summary>
        /// This is the string display for the CMV value or SD value depending on which one was regusted for the row 
        /// </summary>
        public string CmvDisplayString { get; set; }

        /// <summary>
        /// The average value of the Indicated Mass values at 0 at all Test Loads on a weighing machine for each machine class
        /// </summary>
        public NumberDisplay Value { get; set; }

        /// <summary>
        /// The digital difference between the indicated values at zero and the indicated values at load
        /// </summary>
        public NumberDisplay Deviation { get; set; }

        /// <summary>
        /// an estimate of the possible values that could be attributed to the measurand 
        /// </summary>
        public NumberDisplay NonExpandedUncertainty { get; set; }

        /// <summary>
        /// The coverage factor for the Expanded Uncertainty 
        /// </summary>
        public NumberDisplay KFactor { get; set; }

        /// <summary>
        /// The expanded uncertainty  for the certificate
        /// </summary>
        public NumberDisplay ExpandedUncertainty { get; set; }

        /// <summary>
        /// The unit of measure for uncertainty for a Weight
        /// </summary>
        public string UncertanityUnitOfMeasure { get; set; }

        /// <summary>
        /// Additive Correction
        /// </summary>
        public NumberDisplay Additive { get; set; }

        /// <summary>
        /// The Load Value to be used for the Additive Correction Calculation
        /// </summary>
        public NumberDisplay ValueOfLoad { get; set; }

        /// <summary>
        /// The Value of the CMV on the digital measuring system
        /// </summary>
        [XmlElement(IsNullable = true)]
        public NumberDisplay SubstitutionLoadValue { get; set; }

        /// <summary>
        /// The Load given when using SD  = CMV weights, non CMV weights and SD 
        /// </summary>
        [XmlElement(IsNullable = true)]
        public NumberDisplay CombinedLoad { get; set; }

        /// <summary>
        /// This gets populated with when the CMC should have been applied 
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? CmcApplied { get; set; }


        /// <summary>
        /// Time of confirmation
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset ConfirmTime { get; set; }

        /// <summary>
        /// XmlSerializer cannot write DateTimeOffset, so ConfirmTime is carried through this string
        /// in round-trip ("o") form, e.g. "2020-01-02T03:04:05.0000000+00:00".
        /// </summary>
        [XmlElement("ConfirmTime")]
        public string ConfirmTimeSerialized
        {
            // An unset ConfirmTime is still written, as DateTimeOffset.MinValue in "o" form,
            // because a struct is never null.
            get => ConfirmTime.ToString("o");
            set
            {
                // Text that does not parse, or an empty element, is ignored, so ConfirmTime keeps
                // its earlier value rather than throwing during deserialization.
                if (DateTimeOffset.TryParse(value, out var confirmTime))
                {
                    ConfirmTime = confirmTime;
                }
            }
        }
    }

    /// <summary>
    /// This is used to record the information captured for the Tolerance Assessment
    /// </summary>
    [Serializable]
    public class ToleranceErrorOfIndicationReadingPoint : ErrorOfIndicationReadingPoint
    {
        public ToleranceErrorOfIndicationReadingPoint()
        {
            // A new tolerance point starts as NVLD, so a point that was never assessed does not
            // count as a pass.
            ToleranceResult = IndicationResult.Invalid;
        }

        /// <summary>
        /// The result for the tolerance assessment
        /// </summary>
        public IndicationResult ToleranceResult { get; set; }
    }
    /// <summary>
    /// This is used to record the information captured for the Manufacturer Assessment
    /// </summary>
    [Serializable]
    public class ManufacturerErrorOfIndicationReadingPoint : ToleranceErrorOfIndicationReadingPoint
    {
        /// <summary>
        /// The digital difference between the indicated value at test load and the mean of the digital difference(Deviations) without load at the start and end of the test interrupted only by the test run
        /// </summary>
        public NumberDisplay Difference { get; set; }

        /// <summary>
        /// The arithmetical meas of 3 digital difference (Deviations from the indication 0 at the start and end of the error of indication test and the indication defined 0 at start of the repeatability run 
        /// </summary>
        public NumberDisplay MeanDifference { get; set; }

        /// <summary>
        /// The Value that the user entered for the measure of average dispersion of a series of repeated indications under the same conditions of measurement for this assessment
        /// </summary>
        public NumberDisplay ManufacturerDeviation { get; set; }
    }
    /// <summary>
    /// This is used to record the information for the Verification Assessment
    /// </summary>
    [Serializable]
    public class VerificationErrorOfIndicationReadingPoint : ErrorOfIndicationReadingPoint
    {
        /// <summary>
        /// The results for the initial verification
        /// </summary>
        public IndicationResult InitialVerificationResult { get; set; }

        /// <summary>
        /// The review for In Service
        /// </summary>
        public IndicationResult InServiceResult { get; set; }
    }
}
