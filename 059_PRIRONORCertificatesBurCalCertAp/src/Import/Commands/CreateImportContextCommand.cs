/*
 * Declares the MediatR request for creating an import context; it carries no data and is answered
 * with Unit on success or an IValidationState describing the failure.
 */
using PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Import;
using PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Commands;

public sealed record CreateImportContextCommand : IRequest<Result<Unit, IValidationState>>;
