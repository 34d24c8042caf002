using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// The sensitivity adjustment of every stage the certificate performs.
    /// </summary>
    public sealed class SensitivityAdjustingDataModel
    {
        public IReadOnlyCollection<SensitivityAdjustmentDataModel> Adjustments { get; set; }
    }
}
