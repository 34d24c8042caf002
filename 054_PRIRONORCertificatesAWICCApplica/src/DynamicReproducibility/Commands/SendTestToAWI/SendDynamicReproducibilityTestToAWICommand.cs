/*
 * MediatR request that carries only a certificate test ID. Its handler returns either an empty
 * success or a validation state describing the failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SendTestToAWI;

public record SendDynamicReproducibilityTestToAWICommand(
    CertificateTestIdDto TestId) : IRequest<Result<Unit, IValidationState>>;
