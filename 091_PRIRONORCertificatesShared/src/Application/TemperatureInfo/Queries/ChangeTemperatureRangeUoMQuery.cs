/*
 * MediatR request to switch the units of measure for an optional on-site temperature range. It
 * resolves to either a change response or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
public record ChangeTemperatureRangeUoMQuery
  : IRequest<Result<ChangeTemperatureRangeUoMResponse, IValidationState>>
{
  public TemperatureUnitsOfMeasure UnitsOfMeasure { get; init; }
  public decimal? TemperatureRangeOnSite { get; init; }
}
