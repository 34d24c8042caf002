/*
 * Holds one weighing performance run: increasing and decreasing point counts, substitution
 * settings, as-found and as-left make-up load descriptions, and the test itself. The constructor
 * creates the test and empty lists. WeighingPerformanceScreenIds is marked XmlIgnore, so it is
 * left out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance
{
    [Serializable]
    public class WeighingPerformanceRun
    {
        public WeighingPerformanceRun()
        {
            Test = new WeighingPerformanceTest();
            SubstitutionMakeupPoints = new List<SubstitutionMakeupSpec>();
            SubstitutionMakeupPointsAsLeft = new List<SubstitutionMakeupSpec>();
            WeighingPerformanceScreenIds = new List<int>();
        }

        [XmlIgnore]
        public List<int> WeighingPerformanceScreenIds { get; set; }

        public int IncreasingTestPoints { get; set; }

        public bool PerformDecreasing { get; set; }

        public int DecreasingTestPoints { get; set; }

        public int NumberOfSubPoints { get; set; }

        [XmlElement("WeighingPerformanceTest")]
        public WeighingPerformanceTest Test { get; set; }

        public bool UseSubstitutionMethod { get; set; }

        public SubstitutionMethodOptions? SubstitutionMethod { get; set; }

        public List<SubstitutionMakeupSpec> SubstitutionMakeupPoints { get; set; }

        /// <summary>
        /// Only the as-left list's items get a custom element name; the as-found list keeps the
        /// default item names.
        /// </summary>
        [XmlArrayItem("SubstitutionMakeupSpecAsLeft")]
        public List<SubstitutionMakeupSpec> SubstitutionMakeupPointsAsLeft { get; set; }

        /// <summary>
        /// Builds a translatable item from the method name plus "_WeighingPerformanceTest" when
        /// UseSubstitutionMethod is true, and from an empty string otherwise. A null
        /// SubstitutionMethod prints as empty text, giving just "_WeighingPerformanceTest". The
        /// empty setter keeps the property serializable.
        /// </summary>
        public GenericTranslatableItem<string> SubstitutionMethodWeighingPerformanceTranslatable
        {
            get
            {
                return
                    GenericTranslatableItem<string>.Create(UseSubstitutionMethod
                        ? SubstitutionMethod.ToString() + "_WeighingPerformanceTest"
                        : string.Empty);
            }

            set { }
        }
    }
}
