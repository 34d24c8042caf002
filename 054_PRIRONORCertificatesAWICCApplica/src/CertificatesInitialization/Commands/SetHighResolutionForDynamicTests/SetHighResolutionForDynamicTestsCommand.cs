/*
 * Carries the high-resolution flag for dynamic tests as a MediatR request; its Result reply holds
 * data-less Unit or an IValidationState.
 */
#nullable enable annotations
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForDynamicTests;

public record SetHighResolutionForDynamicTestsCommand(bool HighResolutionForDynamicTests) : IRequest<Result<Unit, IValidationState>>;
