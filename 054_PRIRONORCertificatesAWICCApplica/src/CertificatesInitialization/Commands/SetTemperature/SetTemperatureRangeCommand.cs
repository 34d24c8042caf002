/*
 * Carries a temperature range DTO as a MediatR request whose handler answers with either Unit or a
 * validation state.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;

public record SetTemperatureRangeCommand(TemperatureRangeDto Temperature) : IRequest<Result<Unit, IValidationState>>;
