/*
 * Reply for a value change on one indication: the base change result, the recomputed values, and
 * the validation messages collected along the way.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed record StaticEccentricityIndicationValuesChangeResultDto(IndicationValueChangeResultDto Base, StaticEccentricityIndicationValuesDto Values, DDD.Core.Domain.Validation.ValidationErrorCollection Messages) : IndicationValueChangeResultDto(Base);
}
