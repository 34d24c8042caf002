/*
 * Pairs a position with an indication; XmlInclude lets an EccentricityReading appear wherever a
 * TestReading is declared.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [XmlInclude(typeof(EccentricityReading))]
    [Serializable]
    public class TestReading
    {
        public int Position { get; set; }

        public Indication Indication { get; set; }
    }
}
