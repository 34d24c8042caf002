/*
 * Marks a certificate's device collection as having its information loaded whenever a devices
 * information aggregate is written. The aggregate's own content is not copied.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Writers
{
   /// <summary>
   /// The devices information data model mapper.
   /// </summary>
   public sealed class DevicesInformationAggregateWriter : DataModelWriter<CertificateDataModel, DevicesInformationAggregate>
   {
      /// <inheritdoc />
      public override void Write(CertificateDataModel certData, DevicesInformationAggregate aggregate)
      {
         certData.ThrowIfNull(nameof(certData));
         // Unlike DevicesWriter, this writer does not create the collection, so a device
         // collection must already exist on the certificate data or this call throws.
         certData.DeviceCollection.ThrowIfNull(nameof(certData.DeviceCollection));

         certData.DeviceCollection.IsInformationLoaded = true;
      }
   }
}
