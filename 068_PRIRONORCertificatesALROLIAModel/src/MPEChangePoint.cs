/*
 * Pairs a point value with a label; XML serialization writes only the value.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    [Serializable]
    public class MPEChangePoint
    {
        [XmlIgnore]
        public string PointLabel { set; get; }

        public double PointValue { set; get; }
    }
}
