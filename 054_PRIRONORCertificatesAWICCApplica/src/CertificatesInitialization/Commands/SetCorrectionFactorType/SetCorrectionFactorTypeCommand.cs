/*
 * Defines a MediatR request carrying a correction factor type as a string, answered by a
 * unit-or-validation result; it sets the type on the certificate aggregate being initialised.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetCorrectionFactorType;

/// <summary>
/// The type arrives as raw text, so any check of its value has to happen wherever the command is
/// handled.
/// </summary>
public record SetCorrectionFactorTypeCommand(
    string CorrectionFactorType) 
    : IRequest<Result<Unit, IValidationState>>;
