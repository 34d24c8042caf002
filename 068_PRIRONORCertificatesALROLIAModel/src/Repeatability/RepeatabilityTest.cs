/*
 * Summarises a repeatability test: as-found and as-left test loads, maximum errors, tolerances and
 * pass flags, plus the per-point readings, which are serialized under RepeatabilityTestPoints. The
 * constructor starts TestPoints as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.Repeatability
{
    [Serializable]
    public class RepeatabilityTest
    {
        #region Constructors

        public RepeatabilityTest()
        {
            TestPoints = new List<RepeatabilityReadingPosition>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns AsLeftPassed when ToleranceAsLeft is set, and AsFoundPassed otherwise. For
        /// example, a null ToleranceAsLeft with AsFoundPassed true gives true whatever AsLeftPassed
        /// holds. The empty setter keeps the property serializable, and values read back are
        /// ignored.
        /// </summary>
        public bool Passed
        {
            get { return ToleranceAsLeft != null ? AsLeftPassed : AsFoundPassed; }

            set { }
        }

        public bool AsFoundPassed { get; set; }

        public bool AsLeftPassed { get; set; }

        public NumberDisplay TestLoadAsFound { get; set; }

        public NumberDisplay TestLoadAsLeft { get; set; }

        public NumberDisplay MaximumErrorAsFound { get; set; }

        public NumberDisplay MaximumErrorAsLeft { get; set; }

        public NumberDisplay ToleranceAsFound { get; set; }

        public NumberDisplay ToleranceAsLeft { get; set; }

        public bool DisplayNITPStatementAsFound { get; set; }

        public bool DisplayNITPStatementAsLeft { get; set; }

        [XmlArray("RepeatabilityTestPoints")]
        public List<RepeatabilityReadingPosition> TestPoints { get; set; }

        #region Uncertainty

        public NumberDisplay Uncertainty { get; set; }

        #endregion

        #endregion Properties
    }
}
