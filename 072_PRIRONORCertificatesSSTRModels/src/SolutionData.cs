using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.SSTR.Models
{
    /// <summary>
    /// The standard solutions used for the test, with the screen's comments.
    /// </summary>
    [Serializable]
    public class SolutionData
    {
        public List<SolutionItem> Solutions { get; set; } = new List<SolutionItem>();

        public string Comments { get; set; }
    }

    /// <summary>
    /// One standard solution: material, lot, use-by date and concentration.
    /// </summary>
    [Serializable]
    public class SolutionItem
    {
        public string Material { get; set; }

        public DateTime? UseByDate { get; set; }

        public string LotNo { get; set; }

        public DecimalNumberDisplay ConcentrationValue { get; set; } = new DecimalNumberDisplay();
    }

    /// <summary>
    /// One TOC reading of a measurement item, by its position.
    /// </summary>
    [Serializable]
    public class ReadingItem
    {
        public int Ordinal { get; set; }

        public DecimalNumberDisplay ReadingValue { get; set; } = new DecimalNumberDisplay();
    }

    /// <summary>
    /// Response efficiency result with the limit and system suitability responses it is based on.
    /// </summary>
    [Serializable]
    public class ResponseEfficiencyData
    {
        public DecimalNumberDisplay LimitResponseValue { get; set; } = new DecimalNumberDisplay();

        public DecimalNumberDisplay SystemSuitabilityResponseValue { get; set; } = new DecimalNumberDisplay();

        public DecimalNumberDisplay ResponseEfficiencyValue { get; set; } = new DecimalNumberDisplay();

        public string Comments { get; set; }
    }

    /// <summary>
    /// Acceptance of the test: reagent water and response efficiency assessments and the overall result.
    /// </summary>
    [Serializable]
    public class AcceptanceData
    {
        public DateTime? ReportDate { get; set; }

        public DecimalNumberDisplay ReagentAssessmentValue { get; set; } = new DecimalNumberDisplay();

        public IndicationResult ReagentAssessmentResult { get; set; }

        public DecimalNumberDisplay ResponseEfficiencyAssessmentValue { get; set; } = new DecimalNumberDisplay();

        public IndicationResult ResponseEfficiencyAssessmentResult { get; set; }

        public string ResponseEfficiencyRangeDescription { get; set; }

        public IndicationResult OverallAssessmentResult { get; set; }

        public string Comments { get; set; }
    }
}
