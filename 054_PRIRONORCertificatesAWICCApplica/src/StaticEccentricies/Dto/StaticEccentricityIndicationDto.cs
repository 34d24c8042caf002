/*
 * An indication record built from a base IndicationDto instance that adds computed values, a
 * confirmation flag and the confirmation time.
 */
using System;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed record StaticEccentricityIndicationDto(IndicationDto Base, StaticEccentricityIndicationValuesDto Values, bool Confirmed, DateTimeOffset ConfirmTimestamp) : IndicationDto(Base);
}
