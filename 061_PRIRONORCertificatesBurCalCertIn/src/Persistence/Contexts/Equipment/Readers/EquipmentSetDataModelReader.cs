/*
 * Returns the equipment set stored inside certificate data as it is, throwing when the certificate
 * itself is null and returning null when the certificate holds no equipment set.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Readers
{
    public class EquipmentSetDataModelReader : DataModelReader<CertificateDataModel, EquipmentSetDataModel>
    {
        public override EquipmentSetDataModel? Read(CertificateDataModel? source)
        {
            source.ThrowIfNull(nameof(source));
            return source!.EquipmentSet;
        }
    }
}
