/*
 * Models an eccentricity test for XML serialization. Each test holds its load, its readings at
 * test points, and as-found and as-left deviations and tolerances; each reading pairs an as-found
 * point with an as-left point. Subclasses add layers in turn: GwpToleranceEccentricityTest adds a
 * list of GWP tolerances, ToleranceEccentricityTest adds a tolerance and pass/fail results, and
 * VerificationEccentricityTest adds initial-verification and in-service limits. Reading points
 * mirror this with tolerance and verification results. The XmlInclude attributes name the
 * subclasses so XmlSerializer can round-trip whichever type a list or property actually holds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.ISFS.Drawings.Contracts.Output;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    [XmlInclude(typeof(GwpToleranceEccentricityTest))]
    [XmlInclude(typeof(ToleranceEccentricityTest))]
    [XmlInclude(typeof(VerificationEccentricityTest))]
    public class EccentricityTest
    {
        /// <summary>
        /// XmlSerializer also runs this constructor, so these defaults stand whenever the XML lacks
        /// the element. WeightsSelectedForTest and LoadReceptorLoation are not set here and stay
        /// null.
        /// </summary>
        public EccentricityTest()
        {
            Readings = new List<EccentricityReading>();
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
            CustomLoadReceptorFields = new List<int>();
            // Each new test gets its own graph with a fresh Guid; when deserializing, a stored
            // graph element replaces it.
            EccentricityGraph = new EccentricityGraph(Guid.NewGuid());
        }

        public string               PlatterShape                 { get; set; }
        public int                  Order                        { get; set; }
        public NumberDisplay        TestLoad                     { get; set; }
        public NumberDisplay        Cmv                          { get; set; }
        public bool                 UsesTare                     { get; set; }
        public MeasurementCaptureMethod AsFoundMeasurementCaptureMethod { get; set; }
        public MeasurementCaptureMethod AsLeftMeasurementCaptureMethod { get; set; }

        [XmlArray("EccentricityReadings")]
        public List<EccentricityReading> Readings              { get; set; }

        public bool                 OutsideEuramet             { get; set; }
        public bool                 IsEuramet                  { get; set; }
        public bool                 IsAnnex                    { get; set; }

        [XmlArray("EccentricityWeightsSelected")]
        public List<WeightEquipment> WeightsSelectedForTest { get; set; }

        public LoadReceptorLocation? LoadReceptorLoation { get; set; }

        
        /// <summary>
        /// Each custom field number is written as its own CustomLoadReceptorField element.
        /// </summary>
        [XmlArrayItem("CustomLoadReceptorField")]
        public List<int>          CustomLoadReceptorFields { get; set; }
        
        public NumberDisplay        AsFoundActualTolerance       { get; set; }
        public NumberDisplay        AsLeftActualTolerance        { get; set; }
        public NumberDisplay        AsFoundMaxDeviation          { get; set; }
        public NumberDisplay        AsLeftMaxDeviation           { get; set; }
        public NumberDisplay        AsFoundMaxErrorFromLoad      { get; set; }
        public NumberDisplay        AsLeftMaxErrorFromLoad       { get; set; }
        public NumberDisplay        AsFoundEurametMaxDeviation   { get; set; }
        public NumberDisplay        AsLeftEurametMaxDeviation    { get; set; }
        
        public EccentricityGraph              EccentricityGraph { get; set; }

        /// <summary>
        /// IsNullable makes a null value appear as an element marked xsi:nil, rather than being
        /// left out of the XML.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool?                NonCalibratedWeightsUsed {get; set; }
        
        [XmlElement(IsNullable = true)]
        public bool?                TestLoadOutsideCmcAccreditationScope {get; set; }

        public virtual void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            // Fills whichever eurametric deviation is missing from a BinaryClone of the other
            // side. The order matters: when AsFound is null and AsLeft is set, the first line
            // fills AsFound, and the second check then finds AsLeft present and does nothing.
            if (AsFoundEurametMaxDeviation == null)                               AsFoundEurametMaxDeviation = AsLeftEurametMaxDeviation.BinaryClone();
            if (this.AsLeftEurametMaxDeviation == null)                               AsLeftEurametMaxDeviation  = AsFoundEurametMaxDeviation.BinaryClone();
        }
    }

    [Serializable]
    [XmlInclude(typeof(ToleranceEccentricityTest))]
    public class GwpToleranceEccentricityTest : EccentricityTest
    {
        public GwpToleranceEccentricityTest()
        {
            Tolerances = new List<GwpTolerance>();
        }

        [XmlArray("GwpEccentricityTolerances")]
        [XmlArrayItem("GwpEccentricityTolerance")]
        public List<GwpTolerance> Tolerances { get; set; }

        public override void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            // The base fills the eurametric deviations first; then each GWP tolerance gets the
            // same call, in list order.
            base.CopyAsFoundAndAsLeftTestResultsForGwp();
            foreach (GwpTolerance item in this.Tolerances) {
                item.CopyAsFoundAndAsLeftTestResultsForGwp();
            }
        }
    }

    [Serializable]
    [XmlInclude(typeof(VerificationEccentricityTest))]
    public class ToleranceEccentricityTest : GwpToleranceEccentricityTest, IHasTolerance
    {
        /// <summary>
        /// The tolerances start as empty NumberDisplay objects, and all six results start as Na
        /// until a result is set.
        /// </summary>
        public ToleranceEccentricityTest()
        {
            ActualTolerance   = new NumberDisplay();
            Tolerance         = new NumberDisplay();
            AsFoundResult     = IndicationResult.Na;
            AsLeftResult      = IndicationResult.Na;
            AsFoundMaxDeviationResult = IndicationResult.Na;
            AsLeftMaxDeviationResult  = IndicationResult.Na;
            OverallAsFoundTestResult  = IndicationResult.Na;
            OverallAsLeftTestResult   = IndicationResult.Na;
        }

        public NumberDisplay ActualTolerance { get; set; }
        public NumberDisplay Tolerance       { get; set; }
        public string        ToleranceType   { get; set; }

        [XmlElement(IsNullable = true)]
        public bool? InServiceTolerance { get; set; }

        public IndicationResult AsFoundResult { get; set; }
        public IndicationResult AsLeftResult  { get; set; }
        public IndicationResult AsFoundMaxDeviationResult { get; set; }
        public IndicationResult AsLeftMaxDeviationResult  { get; set; }
        public IndicationResult OverallAsFoundTestResult { get; set; }
        public IndicationResult OverallAsLeftTestResult  { get; set; }
        
    }

    [Serializable]
    public class EccentricityReading
    {
        public int TestPoint { get; set; }

        [XmlElement("EccentricityAsFound")]
        public EccentricityReadingPoint AsFound { get; set; }

        [XmlElement("EccentricityAsLeft")]
        public EccentricityReadingPoint AsLeft  { get; set; }
    }

    [Serializable]
    [XmlInclude(typeof(ToleranceEccentricityReadingPoint))]
    public class EccentricityReadingPoint
    {
        /// <summary>
        /// Only Value is created here; Deviation, DeviationFromLoad, Additive and ValueOfLoad stay
        /// null until set.
        /// </summary>
        public EccentricityReadingPoint()
        {
            Value        = new NumberDisplay();
        }
        
        public NumberDisplay       Value          { get; set; }
        public NumberDisplay       Deviation      { get; set; }
        public NumberDisplay       DeviationFromLoad { get; set; }
        public NumberDisplay       Additive           { get; set; }
        public NumberDisplay       ValueOfLoad        { get; set; }
        
        
        /// <summary>
        /// ConfirmTime itself is kept out of the XML; ConfirmTimeSerialized carries it as a string
        /// instead.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset ConfirmTime { get; set; }

        [XmlElement("ConfirmTime")]
        public string ConfirmTimeSerialized
        {
            // The "o" round-trip format keeps the offset and full precision, so TryParse restores
            // the same instant.
            get { return ConfirmTime.ToString("o"); }
            set
            {
                DateTimeOffset dt;
                // A null or unparsable string leaves ConfirmTime unchanged instead of throwing.
                if (DateTimeOffset.TryParse(value, out dt)) ConfirmTime = dt;
            }
        }
    }

    [Serializable]
    [XmlInclude(typeof(VerificationEccentricityReadingPoint))]
    public class ToleranceEccentricityReadingPoint : EccentricityReadingPoint
    {
        public IndicationResult ToleranceResult { get; set; }
    }

    [Serializable]
    public class VerificationEccentricityTest : ToleranceEccentricityTest, IVerificationTolerance
    {
        /// <summary>
        /// The verification limits start as empty NumberDisplay objects and the four results as Na,
        /// while AsFoundMaxDeviationFromLoad and AsLeftMaxDeviationFromLoad stay null.
        /// </summary>
        public VerificationEccentricityTest()
        {
            InitialVerification = new NumberDisplay();
            InService           = new NumberDisplay();
            AsFoundInitialVerificationResult = IndicationResult.Na;
            AsFoundInServiceResult           = IndicationResult.Na;
            AsLeftInitialVerificationResult  = IndicationResult.Na;
            AsLeftInServiceResult            = IndicationResult.Na;
        }

        public NumberDisplay InitialVerification { get; set; }
        public NumberDisplay InService           { get; set; }

        public IndicationResult AsFoundInitialVerificationResult { get; set; }
        public IndicationResult AsFoundInServiceResult           { get; set; }

        public IndicationResult AsLeftInitialVerificationResult { get; set; }
        public IndicationResult AsLeftInServiceResult           { get; set; }
        public NumberDisplay    AsFoundMaxDeviationFromLoad     { get; set; }
        public NumberDisplay    AsLeftMaxDeviationFromLoad      { get; set; }
        
    }

    [Serializable]
    [XmlInclude(typeof(VerificationEccentricityReadingPoint))]
    public class VerificationEccentricityReadingPoint : ToleranceEccentricityReadingPoint
    {
        public IndicationResult InitialVerificationResult { get; set; }
        public IndicationResult InServiceResult           { get; set; }
    }
}
