/*
 * Abstract base for test readings: each subclass reports a combined status, copies itself through
 * Clone and merges another reading through Update; XmlInclude lets XmlSerializer handle
 * DimensionReading and ClippingZoneReading through this base type.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Xml.Serialization;

    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    [XmlInclude(typeof(DimensionReading))]
    [XmlInclude(typeof(ClippingZoneReading))]
    public abstract class BaseTestReading : ICloneable
    {
        #region Properties

        public abstract IndicationResult StatusOfCollectedReadings { get; set; }
        #endregion Properties

        #region Public Methods

        public abstract object Clone();

        public abstract void Update(BaseTestReading reading);

        #endregion
    }
}
