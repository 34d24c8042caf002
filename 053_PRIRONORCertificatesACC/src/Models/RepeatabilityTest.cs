using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.ISFS.Drawings.Contracts.Output;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// Every subtype that can appear in Tests must be listed here, or XmlSerializer cannot write or
    /// read it.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GwpToleranceRepeatabilityTest))]
    [XmlInclude(typeof(ManufacturerRepeatabilityTest))]
    [XmlInclude(typeof(ToleranceRepeatabilityTest))]
    [XmlInclude(typeof(VerificationRepeatabilityTest))]
    public class RepeatabilityTest
    {
        public RepeatabilityTest()
        {
            Readings = new List<RepeatabilityReading>();
            TestLoad = new NumberDisplay();
            Cmv = new NumberDisplay();
            // Each test gets a new graph identity from Guid.NewGuid, including when it is created
            // during deserialization, before its stored values are read in.
            RepeatabilityGraph = new RepeatabilityGraph(Guid.NewGuid());
        }

        /// <summary>
        /// The order the test have been captured 1 for the first test 2 for the second and so on.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Test Load with 1 figure after the decimal point and, optionally, a multiplier specified in parentheses, as appropriate
        /// </summary>
        public NumberDisplay TestLoad { get; set; }

        /// <summary>
        /// Value of CMVs  with 1 figure after the decimal point and, optionally, a multiplier specified in parentheses, as appropriate
        /// </summary>
        public NumberDisplay Cmv { get; set; }
        /// <summary>
        /// The mode the as found test was captured
        /// </summary>
        public MeasurementCaptureMethod AsFoundMeasurementCaptureMethod { get; set; }
        /// <summary>
        /// The mode the as left test was captured
        /// </summary>
        public MeasurementCaptureMethod AsLeftMeasurementCaptureMethod { get; set; }

        /// <summary>
        /// The Readings for each run of this test as found and as captured
        /// </summary>
        [XmlArray("RepeatabilityReadings")]
        public List<RepeatabilityReading> Readings { get; set; }

        /// <summary>
        /// The Asf Found SD value of the results of the test
        /// </summary>
        public NumberDisplay AsFoundSd { get; set; }

        /// <summary>
        /// The As Left SD value of the results of the test
        /// </summary>
        public NumberDisplay AsLeftSd { get; set; }

        /// <summary>
        /// The As Found Mean Vlue of the results of the test
        /// </summary>
        public NumberDisplay AsFoundMeanValue { get; set; }
        /// <summary>
        /// The As Left Mean Vlue of the results of the test
        /// </summary>
        public NumberDisplay AsLeftMeanValue { get; set; }

        ///<summary>
        /// If the EURAMENT rule of 50 Times the test load is 2.5 times the max capacity of the weighing machines has been broken
        /// This rule has been removed from the ACC forms as of 3.10.1
        /// </summary>
        public bool IsEuramet { get; set; }

        /// <summary>
        /// If the Annex  rule of 10 Times the test load is 1 times the max capacity of the weighing machines has been broken
        /// </summary>
        public bool OutsideEurametRange { get; set; }

        /// <summary>
        /// The annex rule  rule - this is the rule of 10 times the test load is 1 times the max cap of the machine 
        /// </summary>
        public bool IsAnnex { get; set; }

        /// <summary>
        /// If the Repeatability Tests are using weights from the calibrated weights or the weights that the customer has brought with them.
        ///Mapped to AreWeightsFrom
        /// </summary>
        [XmlArray("RepeatabilityWeightsSelected")]
        public List<WeightEquipment> WeightsSelectedForTest { get; set; }

        public RepeatabilityGraph RepeatabilityGraph { get; set; }

        /// <summary>
        /// If any Weights Used are not calibrted
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? NonCalibratedWeightsUsed { get; set; }

        /// <summary>
        /// This flag is used to tell the use that thew test load was not within the CMC. 
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? TestLoadOutsideCmcAccreditationScope { get; set; }

        /// <summary>
        /// A missing As Found or As Left SD is filled with a clone of the other, so the two stages
        /// never share one NumberDisplay instance. The As Found stage is filled first.
        /// </summary>
        public virtual void CopyAsFoundAndAsLeftTestResultsForGwp()
        {
            // When both SD values are null, the result depends on what BinaryClone does with null;
            // both stay null only if it returns null.
            if (AsFoundSd == null)
            {
                AsFoundSd = AsLeftSd.BinaryClone();
            }

            if (AsLeftSd == null)
            {
                AsLeftSd = AsFoundSd.BinaryClone();
            }
        }
    }
}
