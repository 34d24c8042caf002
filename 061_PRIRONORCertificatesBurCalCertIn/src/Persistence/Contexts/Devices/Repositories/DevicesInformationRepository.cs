/*
 * Repository for the devices information aggregate over the device collection data model. It keeps
 * the base repository behaviour except for removal, which clears a flag instead of discarding
 * stored data.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Repositories
{
   /// <inheritdoc cref="IDevicesInformationRepository" />
   public sealed class DevicesInformationRepository : BurCalCertDataRepositoryBase<DevicesInformationAggregate, DeviceCollectionDataModel>, IDevicesInformationRepository
   {
      /// <inheritdoc />
      public DevicesInformationRepository(IBurCalCertDataRepositoryFactory<DevicesInformationAggregate, DeviceCollectionDataModel> repositoryFactory) :
         base(repositoryFactory)
      {
      }

      /// <inheritdoc />
      public override async Task RemoveAsync(CancellationToken cancellationToken)
      {
         // Reads the collection already on file and, only when one exists, sets
         // IsInformationLoaded to false. The devices list is left as it is, so removal undoes just
         // the flag that DevicesInformationAggregateWriter sets.
         await DataRepository
               .TryGetFromFile(cancellationToken)
               .TapIf(dataModel => ValidationStateBuilder.IsNotNull(dataModel), dataModel => dataModel.IsInformationLoaded = false)
               .ConfigureAwait(false);
      }
   }
}
