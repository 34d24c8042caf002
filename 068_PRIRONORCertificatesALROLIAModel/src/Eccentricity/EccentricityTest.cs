/*
 * Holds one eccentricity test: layout flags, test loads, per-position readings, the as-found and
 * as-left analysis, and the substitution point readings. Passed reads only the analysis, while
 * AssignSubstitutionValues copies the MassMax and SUB readings of one pass into the two summary
 * loads of SubstitutionPointsAnalysis, so screens can show them per load instead of per row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models.Eccentricity
{
    [System.Serializable()]
    public class EccentricityTest
    {
        /// <summary>
        /// Passed and AssignSubstitutionValues dereference Analysis and SubstitutionPointsAnalysis
        /// without null checks, so both start as empty objects here.
        /// </summary>
        public EccentricityTest()
        {
            Positions = new List<EccentricityPosition>();
            Analysis = new TestResultAnalysis();
            SubstitutionPointsAnalysis = new SubstitutionPointsAnalysis();
        }

        /// <summary>
        /// The as left result wins when present. Only Fail counts as failed, so NotDefined passes.
        /// A missing as-found result counts as not failed.
        /// </summary>
        public bool Passed
        {
            get
            {
                if (Analysis.AsLeft != null)
                    return Analysis.AsLeft.Result != IndicationResult.Fail;
                return Analysis.AsFound?.Result != IndicationResult.Fail;
            }
        }

        public bool UseIndividualLoadCells { get; set; }
        public bool UseSectionPositions { get; set; }
        public bool UseMidSpanPositions { get; set; }
        public byte[] PlatformImage { get; set; }
        public int Position { get; set; }
        /// <summary> The eccentricity screen's own method; the run's SubstitutionMethod is the test selection's. </summary>
        public SubstitutionMethodOptions? SubstitutionMethod { get; set; }
        public NumberDisplay TestLoadAsFound { get; set; }
        public NumberDisplay TestLoadAsLeft { get; set; }
        public NumberDisplay Tolerance { get; set; }
        [XmlArray("EccentricityPositions")]
        public List<EccentricityPosition> Positions { get; set; }
        [XmlElement("EccentricityAnalysis")]
        public TestResultAnalysis Analysis { get; set; }
        [XmlElement("SubstitutionPoints")]
        public SubstitutionPointsAnalysis SubstitutionPointsAnalysis { get; set; }

        public bool DisplayNITPStatementAsFound { get; set; }
        public bool DisplayNITPStatementAsLeft { get; set; }

        /// <summary>
        /// option must have a value, as option.Value throws InvalidOperationException on null;
        /// every value other than AsFound takes the as-left branch.
        /// </summary>
        public void AssignSubstitutionValues(Options? option)
        {
            if (option.Value == Options.AsFound)
            {
                // FirstOrDefault takes the first matching reading, ignoring any later duplicates,
                // and yields null when none exists; the list must hold both a MassMax and a SUB
                // reading, since the assign methods dereference their argument.
                var massLoad = SubstitutionPointsAnalysis.AsFound.FirstOrDefault(z => z.SubstitutionLoadType == SubstitutionLoadTypes.MassMax);
                var subLoad = SubstitutionPointsAnalysis.AsFound.FirstOrDefault(z => z.SubstitutionLoadType == SubstitutionLoadTypes.SUB);

                SubstitutionPointsAnalysis.MassLoad.AssignAsFoundValues(massLoad);
                SubstitutionPointsAnalysis.SubLoad.AssignAsFoundValues(subLoad);
            }
            else
            {
                var massLoad = SubstitutionPointsAnalysis.AsLeft.FirstOrDefault(z => z.SubstitutionLoadType == SubstitutionLoadTypes.MassMax);
                var subLoad = SubstitutionPointsAnalysis.AsLeft.FirstOrDefault(z => z.SubstitutionLoadType == SubstitutionLoadTypes.SUB);

                SubstitutionPointsAnalysis.MassLoad.AssignAsLeftValues(massLoad);
                SubstitutionPointsAnalysis.SubLoad.AssignAsLeftValues(subLoad);
            }
        }
    }
}
