/*
 * Holds one eccentricity run: the platform layout settings and the list of tests, whose individual
 * Passed values decide whether the whole run passed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.VSC.Models.Eccentricity
{
    public class EccentricityRun
    {
        public EccentricityRun()
        {
            Tests = new List<EccentricityTest>();
        }

        public bool Passed
        {
            get
            {
                // All returns true on an empty list, so a run with no tests counts as passed.
                return Tests.All(test => test.Passed);
            }
        }


        public PlatformType PlatformType { get; set; }
        public int NumberOfSections1 { get; set; }
        public int NumberOfSections2 { get; set; }
        public int NumberOfSections3 { get; set; }
        public bool UseIndividualLoadCells { get; set; }
        public bool UseSectionPositions { get; set; }
        public bool UseMidSpanPositions { get; set; }

        public int NumberOfTests
        {
            get { return Tests.Count; }
            // XmlSerializer only writes read/write properties, so the empty setter keeps the count
            // in the XML, while any value read back is dropped.
            set { }
        }

        [XmlElement("EccentricityTest")]
        public List<EccentricityTest> Tests { get; set; }
    }
}
