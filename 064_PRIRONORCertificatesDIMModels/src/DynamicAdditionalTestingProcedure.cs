/*
 * Adds three dynamic-only checks to the additional testing procedure and folds them into its
 * status. Each check counts as Fail only when marked Fail; Pass and Na both count as Pass. The
 * status is the one with the largest underlying value among the three checks and the base status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class DynamicAdditionalTestingProcedure : AdditionalTestingProcedure
    {
        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmPackageSplitting", "Confirm Package Splitting")]
        public PassFailNaOption ConfirmPackageSplitting { get; set; }

        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmSideBySide", "Confirm Side By Side")]
        public PassFailNaOption ConfirmSideBySide { get; set; }

        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "SortingOutput", "Sorting Output")]
        public PassFailNaOption SortingOutput { get; set; }

        /// <summary>
        /// The setter stores into the base status, which the getter includes in the maximum, so the
        /// computed result is never lower than a stored value.
        /// </summary>
        public override IndicationResult TestProcedureStatus
        {
            get
            {
                return (IndicationResult)new List<IndicationResult>() { (ConfirmPackageSplitting == PassFailNaOption.Fail) ? IndicationResult.Fail : IndicationResult.Pass,
                    (ConfirmSideBySide == PassFailNaOption.Fail) ? IndicationResult.Fail : IndicationResult.Pass,
                    (SortingOutput == PassFailNaOption.Fail) ? IndicationResult.Fail : IndicationResult.Pass,
                    base.TestProcedureStatus}.Max(x => (int)x);
            }
            set { base.TestProcedureStatus = value; }
        }
    }
}
