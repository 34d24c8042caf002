/*
 * Copies a test equipment aggregate's balance and reference burette into a new equipment set on
 * the certificate data model, replacing any set that was stored there.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Writers
{
    public class TestEquipmentWriter : DataModelWriter<CertificateDataModel, TestEquipmentAggregate>
    {
        public override void Write(CertificateDataModel certData, TestEquipmentAggregate aggregate)
        {
            // The certificate is required, since the writer has nowhere else to put the equipment
            // set.
            certData.ThrowIfNull(nameof(certData));

            // A null aggregate is not an error; the certificate is left untouched, so an existing
            // equipment set is kept rather than cleared.
            if (aggregate != null)
            {
                // A fresh set is built on each write, so no field of the previous set carries
                // over.
                certData.EquipmentSet = new EquipmentSetDataModel
                {
                    Balance = aggregate.Balance.ToDataModel(),
                    ReferenceBurette = aggregate.ReferenceBurette.ToDataModel()
                };
            }
        }
    }
}
