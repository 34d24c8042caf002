/*
 * Extends the additional testing procedure with three dynamic-only checks, each recorded as pass,
 * fail or not applicable, and folds them into the procedure status.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Reporting;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.Model
{
    public class DynamicAdditionalTestingProcedure : AdditionalTestingProcedure
    {
        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmPackageSplitting",
            "Confirm Package Splitting")]
        public PassFailNaOption ConfirmPackageSplitting { get; set; }

        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmSideBySide", "Confirm Side By Side")]
        public PassFailNaOption ConfirmSideBySide { get; set; }

        public override IndicationResult TestProcedureStatus
        {
            get
            {
                // Each check counts as Fail only when marked Fail; NA and Pass both count as Pass.
                // The result is whichever of these and the base status has the largest underlying
                // value.
                return (IndicationResult) new List<IndicationResult>
                {
                    ConfirmPackageSplitting == PassFailNaOption.Fail ? IndicationResult.Fail : IndicationResult.Pass,
                    ConfirmSideBySide == PassFailNaOption.Fail ? IndicationResult.Fail : IndicationResult.Pass,
                    SortingOutput == PassFailNaOption.Fail ? IndicationResult.Fail : IndicationResult.Pass,
                    base.TestProcedureStatus
                }.Select(x => (int) x).Max();
            }

            // Writes go straight to the base status; the getter still recomputes from the three
            // checks.
            set { base.TestProcedureStatus = value; }
        }

        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "SortingOutput", "Sorting Output")]
        public PassFailNaOption SortingOutput { get; set; }
    }
}
