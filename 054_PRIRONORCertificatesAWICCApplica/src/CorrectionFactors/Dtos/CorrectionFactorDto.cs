/*
 * Carries the correction factor data of one conveyor. This covers its per-indication rows, the
 * global factors as found, as left and recommended, the factor type and the verification code. Its
 * state handling comes from ValidatableStatefulObject.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.State;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.StateManager;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos
{
    public class CorrectionFactorDto : ValidatableStatefulObject<CorrectionFactorState>
    {
        /// <summary>
        /// The list is read-only, but the setter can still replace it as a whole.
        /// </summary>
        public ReadOnlyCollection<CorrectionFactorIndicationDto> CorrectionFactorListItems { get; set; }
        public Numeric? GlobalCorrectionFactorAsFound { get; set; }
        public Numeric? GlobalCorrectionFactorAsLeft { get; set; }
        public Numeric? RecommendedGlobalCorrectionFactor { get; set; }
        public string CorrectionFactorType { get; set; }
        public int ConveyorNumber { get; set; }
        public bool SkipAsFound { get; set; }
        /// <summary>
        /// Nullable, so having no code differs from any number.
        /// </summary>
        public int? VerificationCode { get; set; }
        public CorrectionFactorDto()
        {
        }
    }
}
