/*
 * Models one error-of-indication reading for XML. A reading has a test point and a tare, plus
 * as-found and as-left reading points; each point holds a value, a deviation, a confirmation time,
 * a tolerance and a pass/fail result. The reading creates both points and its tare itself, so they
 * exist from the start. The K-factor values stay null until set.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    [XmlInclude(typeof(ToleranceErrorOfIndicationReadingPoint))]
    public class ErrorOfIndicationReadingPoint
    {
        public ErrorOfIndicationReadingPoint() { Value = new NumberDisplay(); }

        public NumberDisplay Value     { get; set; }
        public NumberDisplay Deviation { get; set; }

        /// <summary>
        /// ConfirmTime travels through the string property in round-trip format; a null or
        /// unparsable string leaves the current value unchanged.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset ConfirmTime { get; set; }

        [XmlElement("ConfirmTime")]
        public string ConfirmTimeSerialized {
            get { return this.ConfirmTime.ToString("o"); }
            set {
                DateTimeOffset dt;
                if (DateTimeOffset.TryParse(value, out dt)) { this.ConfirmTime = dt; }
            }
        }
    }

    [Serializable]
    public class ToleranceErrorOfIndicationReadingPoint : ErrorOfIndicationReadingPoint
    {
        /// <summary>
        /// The tolerance starts empty and the result starts as Na until the reading is evaluated.
        /// </summary>
        public ToleranceErrorOfIndicationReadingPoint() { Tolerance = new NumberDisplay(); ToleranceResult = IndicationResult.Na; }

        public NumberDisplay    Tolerance       { get; set; }
        public IndicationResult ToleranceResult { get; set; }
    }

    [Serializable]
    [XmlInclude(typeof(GwpToleranceErrorOfIndicationReadingPoint))]
    public class ErrorOfIndicationReading
    {
        public ErrorOfIndicationReading()
        {
            AsFound = new ToleranceErrorOfIndicationReadingPoint();
            AsLeft  = new ToleranceErrorOfIndicationReadingPoint();
            Tare    = new NumberDisplay();
        }

        public int                                  TestPoint  { get; set; }
        public NumberDisplay                        Tare       { get; set; }
        public ToleranceErrorOfIndicationReadingPoint AsFound    { get; set; }
        public ToleranceErrorOfIndicationReadingPoint AsLeft     { get; set; }
        public NumberDisplay                        AsFoundKFactorChanged { get; set; }
        public NumberDisplay                        AsLeftKFactorChanged  { get; set; }
        // Whether the load is included in the uncertainty calculations as a non-parameterised ratio
        public bool                                 IncludedInUncertainty                 { get; set; }
    }

}
