/*
 * MediatR request with no parameters that resolves to the default temperature response or a
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
public record GetDefaultTemperatureInfoQuery
  : IRequest<Result<DefaultTemperatureInfoResponse, IValidationState>>;
