using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Readers
{
    /// <summary>
    /// Reads the accepted test equipment back from the stored equipment set (the test equipment
    /// repository reads the set), as the certificate's test equipment reader does; a certificate
    /// stored before its equipment was accepted has none.
    /// </summary>
    public class TestEquipmentSetAggregateReader : DataModelReader<EquipmentSetDataModel, TestEquipmentAggregate>
    {
        private readonly TestEquipmentReader _reader = new TestEquipmentReader();

        public override TestEquipmentAggregate? Read(EquipmentSetDataModel? source) =>
            source?.Balance == null || source.ReferenceBurette == null
                ? null
                : _reader.Read(new CertificateDataModel { EquipmentSet = source });
    }
}
