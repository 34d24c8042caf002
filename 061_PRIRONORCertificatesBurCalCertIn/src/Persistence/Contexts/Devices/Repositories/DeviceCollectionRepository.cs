/*
 * Repository for the list of devices, each either a DsmDevice or a ManuallyEnteredDevice held in a
 * OneOf, backed by the device collection data model. It exposes the base repository behaviour
 * through IDevicesRepository.
 */
using System.Collections.ObjectModel;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Repositories
{
   /// <summary>
   /// The aggregate type is the read-only OneOf collection itself rather than a dedicated aggregate
   /// class, matching the collection type that DevicesWriter maps into the data model.
   /// </summary>
   public sealed class DeviceCollectionRepository : BurCalCertDataRepositoryBase<ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>,
                                                                                 DeviceCollectionDataModel>, IDevicesRepository
   {
      /// <summary>
      /// Initializes a new INSTANCE of the <see cref="DeviceCollectionRepository"/>
      /// </summary>
      public DeviceCollectionRepository(
         IBurCalCertDataRepositoryFactory<ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>, DeviceCollectionDataModel> repositoryFactory) :
         base(repositoryFactory)
      {
      }
   }
}
