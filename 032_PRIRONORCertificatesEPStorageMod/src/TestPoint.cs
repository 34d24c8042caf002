/*
 * Base for linearity, eccentricity and repeatability test points, holding the load, tolerance and
 * point result. The XmlInclude attributes let XmlSerializer write and read those derived types
 * wherever TestPoint is declared.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    [XmlInclude(typeof (LinearityTestPoint))]
    [XmlInclude(typeof (EccentricityTestPoint))]
    [XmlInclude(typeof (RepeatabilityTestPoint))]
    public class TestPoint
    {
        public TestLoad Load { get; set; }

        public DecimalDisplay Tolerance { get; set; }

        public TestResult PointResult { get; set; }
    }
}
