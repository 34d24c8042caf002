/*
 * Read-side contract that loads the conditions read model for one certificate stage as a Maybe, so
 * callers must handle the empty case.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts
{
    public interface IConditionsReadModelRepository
    {
        Task<Maybe<ConditionsReadModel>> GetConditionReadModel(
            CertificateStage stage, CancellationToken cancellationToken);
    }
}
