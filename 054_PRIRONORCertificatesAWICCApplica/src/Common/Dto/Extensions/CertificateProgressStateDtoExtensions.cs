/*
 * Converts progress-state DTOs into domain test identifiers through each identifier's Create
 * factory, returning a Result with a validation state instead of throwing. The certificate
 * identifier includes the article id, while the static identifiers omit it.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions
{
    internal static class CertificateProgressStateDtoExtensions
    {
        public static Result<CertificateTestId, IValidationState> ToTestId(this CertificateProgressStateDto dto)
        {
            return CertificateTestId.Create(dto.Stage, dto.ArticleId, dto.LaneNumber, dto.ConveyorNumber);
        }

        public static Result<StaticTestId, IValidationState> ToTestId(this StaticTestProgressStateDto dto)
        {
            return StaticTestId.Create(dto.Stage, dto.LaneNumber, dto.ConveyorNumber);
        }

        /// <summary>
        /// The range number is not on the DTO, so the caller supplies the range being tested.
        /// </summary>
        public static Result<StaticRepeatabilityTestId, IValidationState> ToStaticRepeatabilityTestId(this StaticTestProgressStateDto dto, int rangeNo)
        { 
            return StaticRepeatabilityTestId.Create(dto.Stage, dto.LaneNumber, dto.ConveyorNumber, rangeNo);
        }
    }
}
