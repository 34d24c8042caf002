/*
 * Turns a stored certificate into the read model of the test equipment that the query side uses.
 * Read substitutes an empty equipment record when none was stored, so the result is never null and
 * its four instruments each stay null unless they were stored.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Mappings
{
    using NorreRo.Common.Domain.Titrators.Extensions;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
    using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
    using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Extensions;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;

    /// <summary>
    /// This mapper maps the certificate data model read from persistence contexts to test equipment
    /// read model, to be used in the query use cases.
    /// </summary>
    public sealed class CertificateDataModelToTestEquipmentReadModelMapper : DataModelReader<CertificateDataModel, TestEquipmentReadModel>
    {
        /// <inheritdoc/>
        public override TestEquipmentReadModel Read(CertificateDataModel source)
        {
            // A null certificate is rejected here, before any property is read.
            source.ThrowIfNull(nameof(source));

            // Substituting an empty record lets a certificate saved without equipment still
            // produce a read model whose instruments are all null.
            var equipmentDataModel = source.Equipment ?? new EquipmentDataModel();

            // The `?.` calls convert only the instruments that exist; a missing one stays null
            // instead of throwing.
            return new TestEquipmentReadModel
            {
                EquipmentSet = new EquipmentSetReadModel
                {
                    Micrometer = equipmentDataModel.Micrometer?.ToReadModel(),
                    DigitalMultimeter = equipmentDataModel.DigitalMultimeter?.ToReadModel(),
                    ResistorBox = equipmentDataModel.ResistorBox?.ToReadModel(),
                    GeneratorInterfaceTester = equipmentDataModel.GeneratorInterfaceTester?.ToReadModel()
                },
                StoreForNextCertificate = equipmentDataModel.StoreForNextCertificate,
            };
        }
    }
}
