/*
 * MediatR query asking for certificate import summaries, with validation failures carried as
 * IValidationState in the Result.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace NorreRo.Common.Application.CertificatesImport.Queries;

/// <summary>
/// A positional record, so two queries with the same ModifiedFrom compare equal.
/// </summary>
public record GetImportableCertificatesQuery(DateTime ModifiedFrom)
    : IRequest<Result<IReadOnlyCollection<CertificateImportSummary>,
        IValidationState>>;
