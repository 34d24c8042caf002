/*
 * Carries one boolean high-resolution flag as a MediatR request, answered with a Result holding
 * Unit or an IValidationState.
 */
#nullable enable annotations
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRange;

public record SetHighResolutionValueByRangeCommand(bool HighResolution): IRequest<Result<Unit, IValidationState>>;
