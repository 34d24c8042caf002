/*
 * MediatR request that carries a device test-loads configuration and expects either an
 * articles-proposed import result or a validation-state failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetProposedArticlesImport
{
    public sealed record GetProposedArticlesImportQuery(DeviceTestLoadsConfigurationDto Inventory) :
        IRequest<Result<ArticlesProposedImportResult, IValidationState>>;
}
