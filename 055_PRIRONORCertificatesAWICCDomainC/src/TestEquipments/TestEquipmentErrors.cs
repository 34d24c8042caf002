using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments
{
    public static class TestEquipmentErrors
    {
        public const string SufficientWeightsNotSelectedErrorCode = "SufficientWeightsNotSelected";

        /// <summary>
        /// The selected weight sets do not reach the weight the device's largest range needs.
        /// </summary>
        public static ValidationError SufficientWeightsNotSelected() =>
            ValidationError.Create("WeightSets", null, SufficientWeightsNotSelectedErrorCode, null, ErrorSeverity.Error);
    }
}
