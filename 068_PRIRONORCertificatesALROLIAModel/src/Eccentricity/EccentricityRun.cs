/*
 * Carries the eccentricity run's layout settings (platform type, section counts, which positions
 * to use) and its test data; the constructor creates an empty EccentricityTest so Test starts
 * non-null.
 */
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{
    [System.Serializable()]
    public class EccentricityRun
    {
        public EccentricityRun()
        {
            Test = new EccentricityTest();
        }
        
        public PlatformType PlatformType { get; set; }
        public int NumberOfSections1 { get; set; }
        public int NumberOfSections2 { get; set; }
        public int NumberOfSections3 { get; set; }
        public bool UseIndividualLoadCells { get; set; }
        public bool UseSectionPositions { get; set; }
        public bool UseMidSpanPositions { get; set; }
        public bool UseSubstitutionMethod { get; set; }
        public SubstitutionMethodOptions? SubstitutionMethod { get; set; }
        [XmlElement("EccentricityTest")]
        public EccentricityTest Test { get; set; }

        /// <summary>
        /// Builds a translation key from the run's method, e.g. Full gives "Full_EccentricityTest";
        /// with UseSubstitutionMethod false the key is empty, with it true and no method set the
        /// key is "_EccentricityTest". The setter discards values.
        /// </summary>
        public GenericTranslatableItem<string> SubstitutionMethodEccentricityTranslatableItem
        {
            get
            {
                return GenericTranslatableItem<string>.Create(UseSubstitutionMethod ? SubstitutionMethod.ToString() + "_EccentricityTest" : string.Empty);
            }
            set
            {
            }
        }
    }
}
