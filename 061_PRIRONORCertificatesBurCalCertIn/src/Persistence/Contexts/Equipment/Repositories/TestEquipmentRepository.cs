/*
 * Repository for the test equipment aggregate, which is persisted as an equipment set data model.
 * All loading and saving comes from the base class, which is built through the injected factory.
 * This type only fixes the two type arguments and exposes the domain repository interface.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Repositories
{
    public class TestEquipmentRepository : BurCalCertDataRepositoryBase<TestEquipmentAggregate, EquipmentSetDataModel>, ITestEquipmentRepository
    {
        /// <summary>
        /// The factory is handed to the base unchanged, so the base owns how aggregates and data
        /// models are resolved.
        /// </summary>
        public TestEquipmentRepository(IBurCalCertDataRepositoryFactory<TestEquipmentAggregate, EquipmentSetDataModel> repositoryFactory) : base(repositoryFactory)
        {
        }
    }
}
