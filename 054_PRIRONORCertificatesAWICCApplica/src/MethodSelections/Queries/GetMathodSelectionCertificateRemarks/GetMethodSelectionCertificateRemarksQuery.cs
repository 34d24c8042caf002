/*
 * Declares a MediatR request with no fields, so any two instances are equal; its Result holds
 * either the remarks DTO or an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetMathodSelectionCertificateRemarks;

public record GetMethodSelectionCertificateRemarksQuery : IRequest<Result<MethodSelectionCertificateRemarksDto, IValidationState>>;
