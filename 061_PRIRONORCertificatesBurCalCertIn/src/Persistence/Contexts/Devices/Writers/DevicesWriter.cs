/*
 * Maps a list of devices into the certificate's device collection. Each DsmDevice or
 * ManuallyEnteredDevice becomes a DeviceDataModel through the DevicesDataModelExtensions methods,
 * and the result replaces whatever list was stored before.
 */
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Writers
{
   public sealed class DevicesWriter : DataModelWriter<CertificateDataModel, ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>>
   {
      /// <inheritdoc />
      public override void Write(CertificateDataModel certData, ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>> devices)
      {
         certData.ThrowIfNull(nameof(certData));
         devices.ThrowIfNull(nameof(devices));

         // Creates the collection on first write, so later writers such as
         // DevicesInformationAggregateWriter find it present.
         certData.DeviceCollection ??= new DeviceCollectionDataModel();

         // Order follows the input list and an empty input stores an empty list. Manually entered
         // devices get no id, location or software version.
         certData.DeviceCollection.Devices =
            devices.Select(device =>
                              device.Match(dsmDevice => dsmDevice.ToDataModel(),
                                           customDevice => customDevice.ToDataModel()))
                   .ToReadOnlyCollection();
      }
   }
}
