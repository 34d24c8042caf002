/*
 * Repository for the completed-devices aggregate, stored in the same device collection data model
 * as the other device repositories. Every operation comes from BurCalCertDataRepositoryBase,
 * working over the factory it is given.
 */
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Repositories
{
   /// <summary>
   /// Adds no members of its own, so loading, saving and removal behave exactly as the base class
   /// defines them for this aggregate and data model pair.
   /// </summary>
   public sealed class CompletedDevicesRepository : BurCalCertDataRepositoryBase<CompletedDevicesAggregate, DeviceCollectionDataModel>,
                                                    ICompletedDevicesRepository
   {
      /// <summary>
      /// Initializes a new INSTANCE of the <see cref="CompletedDevicesRepository"/>
      /// </summary>
      public CompletedDevicesRepository(IBurCalCertDataRepositoryFactory<CompletedDevicesAggregate, DeviceCollectionDataModel> repositoryFactory) :
         base(repositoryFactory)
      {
      }
   }
}
