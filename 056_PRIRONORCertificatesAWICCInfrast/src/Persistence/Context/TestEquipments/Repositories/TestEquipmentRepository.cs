using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestEquipments.Repositories
{
    /// <summary>
    /// The certificate's test equipment (its weight sets), kept in the certificate file.
    /// </summary>
    internal sealed class TestEquipmentRepository :
        AwiccDataRepositoryBase<TestEquipment, TestEquipmentDataModel>,
        ITestEquipmentRepository
    {
        public TestEquipmentRepository(
            IAwiccRepositoryFactory<TestEquipment, TestEquipmentDataModel> repositoryFactory)
            : base(repositoryFactory)
        {
        }

        /// <summary>
        /// Null when no test equipment is stored yet.
        /// </summary>
        public async Task<Result<WeightSetsEquipment, IValidationState>> GetWeightSetsEquipmentAsync(CancellationToken cancellationToken = default) =>
            await GetPropertyValueAsync(equipment => equipment?.WeightSetsEquipment, cancellationToken).ConfigureAwait(false);
    }
}
