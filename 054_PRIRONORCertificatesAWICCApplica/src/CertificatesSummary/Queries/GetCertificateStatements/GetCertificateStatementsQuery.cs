/*
 * Declares a MediatR query with two flags, answered by a certificate statement DTO or a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetCertificateStatements;

public record GetCertificateStatementsQuery(bool asFoundExists, bool asLeftExists) : IRequest<Result<CertificateStatementDto, IValidationState>>;
