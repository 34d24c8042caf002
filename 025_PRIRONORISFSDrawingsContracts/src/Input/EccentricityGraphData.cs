/*
 * Holds the eccentricity test input for one graph: a list of test records plus the load receptor
 * front, platter shape and certificate type, all serializable to XML. Cloning the container clones
 * each record through EccentricityTestData.Clone. That call rebuilds the record through its public
 * constructor, so the copy gets its own list and its own record objects. Each record works out
 * whether it lies outside tolerance from its rounded deviation and its optional tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    [Serializable]
    public class EccentricityGraphData : ICloneable
    {
        /// <summary>
        /// Starts with an empty record list, so callers and the XML deserializer can add records
        /// without a null check. The load receptor front starts unset.
        /// </summary>
        public EccentricityGraphData()
        {
            EccentricityData = new List<EccentricityTestData>();
            FrontOfLoadReceptor = null;
        }

        /// <summary>
        /// Chains to the parameterless constructor to get the empty list, copies the scalar
        /// settings, then appends a clone of each source record. A null source list would throw in
        /// Select.
        /// </summary>
        private EccentricityGraphData(EccentricityGraphData other) : this()
        {
            FrontOfLoadReceptor = other.FrontOfLoadReceptor;
            PlatterShape = other.PlatterShape;
            CertificateType = other.CertificateType;

            EccentricityData.AddRange(other.EccentricityData.Select(x => x.Clone() as EccentricityTestData));
        }

        public List<EccentricityTestData> EccentricityData { get; set; }

        [XmlElement(elementName: "FrontOfLoadReceptor")]
        public FrontOfLoadReceptor? FrontOfLoadReceptor { get; set; }

        /// <summary>
        /// The XML element is named DevicePlatterShape, so renaming it changes the serialized
        /// format.
        /// </summary>
        [XmlElement(elementName: "DevicePlatterShape")]
        public PlatterShape PlatterShape { get; set; }

        public CertificateType CertificateType { get; set; }

        public object Clone()
        {
            return new EccentricityGraphData(this);
        }
    }

    [Serializable]
    public class EccentricityTestData : TestData
    {
        public EccentricityTestData()
        {
        }

        public EccentricityTestData(Guid testId, string option, TranslatableItem translatedOption, int roundedDeviationInReadability, int? roundedToleranceInReadability, int scaleRangeReadabilityPrecisionInGrams, bool? hideCenterReading) : base(testId, option, translatedOption, scaleRangeReadabilityPrecisionInGrams)
        {
            RoundedToleranceInReadability = roundedToleranceInReadability;
            RoundedDeviationInReadability = roundedDeviationInReadability;
            HideCenterReading = hideCenterReading;
        }

        private EccentricityTestData(EccentricityTestData other) : this(testId: other.TestId, option: other.Option, translatedOption: other.TranslatedOption, roundedDeviationInReadability: other.RoundedDeviationInReadability, roundedToleranceInReadability: other.RoundedToleranceInReadability, scaleRangeReadabilityPrecisionInGrams: other.ScaleRangeReadabilityPrecisionInGrams, hideCenterReading: other.HideCenterReading) { }

        /// <summary>
        /// When null, this is written as an explicit nil element instead of being left out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? HideCenterReading { get; set; }

        /// <summary>
        /// Gets or sets the tolerance in grams rounded to readability.
        /// </summary>
        /// <value>
        /// The tolerance in grams rounded to readability.
        /// </value>
        [XmlElement(IsNullable = true)]
        public int? RoundedToleranceInReadability { get; set; }

        /// <summary>
        /// Gets or sets the deviation in grams rounded to readability.
        /// </summary>
        /// <value>
        /// The deviation in grams rounded to readability.
        /// </value>
        public int RoundedDeviationInReadability { get; set; }


        /// <summary>
        /// True only when a tolerance is set and the deviation exceeds it, compared as signed
        /// values. Tolerance 3 with deviation 5 is outside, deviation 3 is inside, and a missing
        /// tolerance always gives false.
        /// </summary>
        [XmlIgnore]
        public override bool IsOutsideTolerance => RoundedToleranceInReadability != null && RoundedToleranceInReadability < RoundedDeviationInReadability;

        public override object Clone()
        {
            return new EccentricityTestData(this);
        }
    }
}
