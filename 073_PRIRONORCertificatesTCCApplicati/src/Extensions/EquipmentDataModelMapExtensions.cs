/*
 * Turns a mixed collection of shared-library equipment entities into persistence data models, with
 * one public method for each equipment kind. Each public method uses OfType and FirstOrDefault to
 * pick the first entity of its concrete type. Later entities of that kind are ignored, and null is
 * returned when there is none. The chosen entity goes to a private ToDataModel overload. That
 * overload copies the common identity fields, sets Type from the EquipmentType enum where it has
 * one, and converts measured values through ToDataModel extensions like those in
 * NumericExtensions.
 */
namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using Domain.Equipment.Entities;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using Persistence.Models;
    using Persistence.Models.Equipment;
    using Shared.Types;
    using PRIRONOR.Certificates.Common.Models;

    public static class EquipmentDataModelMapExtensions
    {
        public static MicrometerDataModel ToMicrometerDataModel(this IEnumerable<NorreRo.Common.Domain.Titrators.Equipment.Entities.EquipmentEntity> equipment)
        {
            // OfType both filters and casts, so entities of other kinds and null elements are
            // skipped rather than causing an error.
            var micrometerEntity = equipment.OfType<MicrometerEntity>().FirstOrDefault();
            return micrometerEntity == null ? null : micrometerEntity.ToDataModel();
        }

        /// <summary>
        /// A collection with no multimeter gives null here, not an empty model, so callers must
        /// handle a missing instrument.
        /// </summary>
        public static DigitalMultimeterDataModel ToDigitalMultimeterDataModel(this IEnumerable<NorreRo.Common.Domain.Titrators.Equipment.Entities.EquipmentEntity> equipment)
        {
            var digitalMultimeterEntity = equipment.OfType<DigitalMultimeterEntity>().FirstOrDefault();
            return digitalMultimeterEntity == null ? null : digitalMultimeterEntity.ToDataModel();
        }

        public static ResistorBoxDataModel ToResitorBoxDataModel(this IEnumerable<NorreRo.Common.Domain.Titrators.Equipment.Entities.EquipmentEntity> equipment)
        {
            var resistorBoxEntity = equipment.OfType<ResistorBoxEntity>().FirstOrDefault();
            return resistorBoxEntity == null ? null : resistorBoxEntity.ToDataModel();
        }

        public static GeneratorInterfaceTesterDataModel ToGeneratorInterfaceDataModel(this IEnumerable<NorreRo.Common.Domain.Titrators.Equipment.Entities.EquipmentEntity> equipment)
        {
            var generatorInterfaceTesterEntity = equipment.OfType<GeneratorInterfaceTesterEntity>().FirstOrDefault();
            return generatorInterfaceTesterEntity == null ? null : generatorInterfaceTesterEntity.ToDataModel();
        }

        /// <summary>
        /// The private ToDataModel overloads differ only in their entity type, so the compile-time
        /// type of the entity decides which mapping runs. Each entity is checked with ThrowIfNull
        /// before any field is read.
        /// </summary>
        private static DigitalMultimeterDataModel ToDataModel(this DigitalMultimeterEntity entity)
        {
            entity.ThrowIfNull(nameof(entity));

            // Type stores the enum member name, for example "DigitalMultimeter". Flat entity
            // fields are split into a voltage group and a current group. The entity's At1A fields
            // fill the data model's At1000mA fields, which name the same range because 1 A equals
            // 1000 mA.
            return new DigitalMultimeterDataModel
                   {
                       Id = entity.Id.Value,
                       Type = EquipmentType.DigitalMultimeter.ToString(),
                       EquipmentNumber = entity.EquipmentNumber,
                       CertificateNumber = entity.CertificateNumber,
                       Supplier = entity.Supplier,
                       DateOfIssue = entity.DateOfIssue,
                       ModelType = entity.ModelType,
                       DcVoltageParameters = new DcVoltageParametersDataModel
                                             {
                                                 DcVoltageAccuracy = entity.DcVoltageAccuracy,
                                                 Range = entity.Range.ToDataModel(),
                                                 RangePercent = entity.RangePercent.ToDataModel(),
                                                 ReadingPercent = entity.ReadingPercent.ToDataModel()
                                             },
                       DcCurrentParameters = new DcCurrentParametersDataModel
                                             {
                                                 DcCurrentAccuracy = entity.DcCurrentAccuracy,
                                                 RangeAt100mA = entity.RangeCurrentAt100mA.ToDataModel(),
                                                 RangeAt1000mA = entity.RangeCurrentAt1A.ToDataModel(),
                                                 RangePercentAt100mA = entity.RangeCurrentPercentAt100mA.ToDataModel(),
                                                 RangePercentAt1000mA = entity.RangeCurrentPercentAt1A.ToDataModel(),
                                                 ReadingPercentAt100mA = entity.ReadingCurrentPercentAt100mA.ToDataModel(),
                                                 ReadingPercentAt1000mA = entity.ReadingCurrentPercentAt1A.ToDataModel()
                                             }
                   };
        }

        private static MicrometerDataModel ToDataModel(this MicrometerEntity entity)
        {
            entity.ThrowIfNull(nameof(entity));
            // SpanOfError, Resolution and Repeatability use the place overload with 6. Their
            // RoundedValue is therefore rounded to six decimals, while OriginalValue keeps the
            // entity's value.
            return new MicrometerDataModel
                   {
                       Id = entity.Id.Value,
                       Type = EquipmentType.Micrometer.ToString(),
                       EquipmentNumber = entity.EquipmentNumber,
                       CertificateNumber = entity.CertificateNumber,
                       Supplier = entity.Supplier,
                       DateOfIssue = entity.DateOfIssue,
                       ModelType = entity.ModelType,
                       SpanOfError = entity.SpanOfError.ToDataModel(6),
                       Resolution = entity.Resolution.ToDataModel(6),
                       Repeatability = entity.Repeatability.ToDataModel(6),
                       AdapterSerialNumber = entity.AdapterSerialNumber,
                       AdapterSupplier = entity.AdapterSupplier
                   };
        }

        /// <summary>
        /// Uncertainty goes through the null-conditional operator, so a box without one is stored
        /// with a null Uncertainty. CertifiedValue is always converted. No ModelType is copied for
        /// this kind.
        /// </summary>
        private static ResistorBoxDataModel ToDataModel(this ResistorBoxEntity e) => new ResistorBoxDataModel
        {
            Id = e.Id.Value,
            Type = EquipmentType.ResistorBox.ToString(),
            EquipmentNumber = e.EquipmentNumber,
            CertificateNumber = e.CertificateNumber,
            Supplier = e.Supplier,
            DateOfIssue = e.DateOfIssue,
            CertifiedValue = e.CertifiedValue.ToDataModel(),
            Uncertainty = e.Uncertainty?.ToDataModel(),
            TemperatureCoefficient = e.TemperatureCoefficient
        };

        /// <summary>
        /// Only Id, EquipmentNumber and Supplier are copied, and no Type string is set for this
        /// equipment kind.
        /// </summary>
        private static GeneratorInterfaceTesterDataModel ToDataModel(this GeneratorInterfaceTesterEntity e) => new GeneratorInterfaceTesterDataModel
        {
            Id = e.Id.Value,
            EquipmentNumber = e.EquipmentNumber,
            Supplier = e.Supplier
        };
    }
}
