using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// A reading of a test point; each kind of reading copies itself whole.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TestPointReading))]
    public abstract class BaseTestPointReading : ICloneable
    {
        public abstract object Clone();
    }
}
