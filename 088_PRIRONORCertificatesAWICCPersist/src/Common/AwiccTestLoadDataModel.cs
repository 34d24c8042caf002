using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// A test load: its value and the weights that make it up.
    /// </summary>
    public sealed class AwiccTestLoadDataModel
    {
        public RangedNumericDataModel Value { get; set; }

        public IReadOnlyCollection<WeightIdDataModel> WeightIds { get; set; }
    }
}
