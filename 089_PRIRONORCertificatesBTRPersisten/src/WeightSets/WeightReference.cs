namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Adds gram-normalised values so weights in different units can be summed.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(WeightSetItemStorage))]
    public class WeightReference : WeightId
    {
        /// <summary>
        /// Nominal expressed in grams, e.g. a 1 kg weight stores 1000.
        /// </summary>
        public decimal NominalInGrams { get; set; }
        /// <summary>
        /// Null when no conventional mass value is known.
        /// </summary>
        public decimal? CmvInGrams { get; set; }

        /// <summary>
        /// Gets the Unit of Measure used when this object was created.
        /// Normally, this is the same as the UoM on the WeightSet/Equipment,
        /// but it can be different if the user changes the unit of measure of
        /// the certificate.
        /// </summary>
        public MassUnitOfMeasure UoM { get; set; }
    }
}
