/*
 * Repository for the TestEquipment aggregate that also returns the WeightSetsEquipment entity
 * inside a Result with an IValidationState failure. Its cancellation token is optional and
 * defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts
{
    public interface ITestEquipmentRepository : IDataRepositoryBase<TestEquipment>
    {
        Task<Result<WeightSetsEquipment, IValidationState>> GetWeightSetsEquipmentAsync(CancellationToken cancellationToken = default);
    }
}
