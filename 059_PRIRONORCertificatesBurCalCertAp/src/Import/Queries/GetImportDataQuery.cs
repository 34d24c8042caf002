/*
 * Parameterless MediatR request that is answered with an ImportDataDto on success or an
 * IValidationState error.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Queries;

public record GetImportDataQuery : IRequest<Result<ImportDataDto, IValidationState>>;
