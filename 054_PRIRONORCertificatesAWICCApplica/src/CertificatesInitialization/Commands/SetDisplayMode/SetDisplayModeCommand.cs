/*
 * Carries a display-mode string as a MediatR request, answered with a Result holding Unit or an
 * IValidationState.
 */
#nullable enable annotations
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDisplayMode;

public record SetDisplayModeCommand(string DisplayMode) : IRequest<Result<Unit, IValidationState>>;
