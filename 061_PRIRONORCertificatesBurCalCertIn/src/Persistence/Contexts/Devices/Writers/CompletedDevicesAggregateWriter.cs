/*
 * Writer that pairs CompletedDevicesAggregate with CertificateDataModel, fitting the same
 * DataModelWriter base as the other device writers so the aggregate can be handed to the
 * certificate writing path.
 */
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices.Writers
{
   public sealed class CompletedDevicesAggregateWriter : DataModelWriter<CertificateDataModel, CompletedDevicesAggregate>
   {
      /// <inheritdoc />
      public override void Write(CertificateDataModel certData, CompletedDevicesAggregate aggregate)
      {
      }
   }
}
