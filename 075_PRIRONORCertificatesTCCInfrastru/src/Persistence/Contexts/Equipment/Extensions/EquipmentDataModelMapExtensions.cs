/*
 * Maps stored equipment data models into the domain's candidates and read models. The ToCandidate
 * and ToCalculationsCandidate methods accept a missing item and return null for it, which lets a
 * certificate be read back with some equipment not yet chosen. The ToReadModel methods instead
 * require an item. Measured values are passed on as their OriginalValue, so each required value
 * object must be present in the data model.
 */
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Extensions
{
    public static class EquipmentDataModelMapExtensions
    {
        /// <summary>
        /// Repeatability, SpanOfError and Resolution are dereferenced directly, so a stored
        /// micrometer lacking any of them fails here instead of yielding a partial candidate.
        /// </summary>
        public static MicrometerCandidate ToCandidate(this MicrometerDataModel dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new MicrometerCandidate
            {
                Id = dataModel.Id,
                EquipmentNumber = dataModel.EquipmentNumber,
                CertificateNumber = dataModel.CertificateNumber,
                Supplier = dataModel.Supplier,
                DateOfIssue = dataModel.DateOfIssue,
                ModelType = dataModel.ModelType,
                Repeatability = dataModel.Repeatability.OriginalValue,
                SpanOfError = dataModel.SpanOfError.OriginalValue,
                Resolution = dataModel.Resolution.OriginalValue,
                AdapterSerialNumber = dataModel.AdapterSerialNumber,
                AdapterSupplier = dataModel.AdapterSupplier
            };
        }

        /// <summary>
        /// Both the voltage and the current parameter groups must be present. The stored 1000mA
        /// values feed the candidate's 1A properties, since 1000 mA equals 1 A; the 100mA values
        /// keep their name.
        /// </summary>
        public static DigitalMultimeterCandidate ToCandidate(this DigitalMultimeterDataModel dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new DigitalMultimeterCandidate
            {
                Id = dataModel.Id,
                EquipmentNumber = dataModel.EquipmentNumber,
                CertificateNumber = dataModel.CertificateNumber,
                Supplier = dataModel.Supplier,
                DateOfIssue = dataModel.DateOfIssue,

                ModelType = dataModel.ModelType,
                DcVoltageAccuracy = dataModel.DcVoltageParameters.DcVoltageAccuracy,
                Range = dataModel.DcVoltageParameters.Range.OriginalValue,
                RangePercent = dataModel.DcVoltageParameters.RangePercent.OriginalValue,
                ReadingPercent = dataModel.DcVoltageParameters.ReadingPercent.OriginalValue,

                DcCurrentAccuracy = dataModel.DcCurrentParameters.DcCurrentAccuracy,
                RangeCurrentAt100mA = dataModel.DcCurrentParameters.RangeAt100mA.OriginalValue,
                RangeCurrentAt1A = dataModel.DcCurrentParameters.RangeAt1000mA.OriginalValue,
                RangeCurrentPercentAt100mA = dataModel.DcCurrentParameters.RangePercentAt100mA.OriginalValue,
                RangeCurrentPercentAt1A = dataModel.DcCurrentParameters.RangePercentAt1000mA.OriginalValue,
                ReadingCurrentPercentAt100mA = dataModel.DcCurrentParameters.ReadingPercentAt100mA.OriginalValue,
                ReadingCurrentPercentAt1A = dataModel.DcCurrentParameters.ReadingPercentAt1000mA.OriginalValue
            };
        }

        /// <summary>
        /// Only the three DC voltage values take part in the calculations candidate, passed as
        /// range percent, reading percent and range in that order. The current values and identity
        /// fields are not used.
        /// </summary>
        public static DigitalMultimeterCalculationsCandidate ToCalculationsCandidate(this DigitalMultimeterDataModel dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new DigitalMultimeterCalculationsCandidate(
                dataModel.DcVoltageParameters.RangePercent.OriginalValue,
                dataModel.DcVoltageParameters.ReadingPercent.OriginalValue,
                dataModel.DcVoltageParameters.Range.OriginalValue);
        }

        /// <summary>
        /// CertifiedValue is required while Uncertainty is optional: a stored box without an
        /// uncertainty gives a null Uncertainty instead of failing. TemperatureCoefficient is
        /// copied as stored.
        /// </summary>
        public static ResistorBoxCandidate ToCandidate(this ResistorBoxDataModel dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new ResistorBoxCandidate
            {
                Id = dataModel.Id,
                EquipmentNumber = dataModel.EquipmentNumber,
                CertificateNumber = dataModel.CertificateNumber,
                Supplier = dataModel.Supplier,
                DateOfIssue = dataModel.DateOfIssue,
                CertifiedValue = dataModel.CertifiedValue.OriginalValue,
                Uncertainty = dataModel.Uncertainty?.OriginalValue,
                TemperatureCoefficient = dataModel.TemperatureCoefficient
            };
        }

        public static ResistorBoxCalculationsCandidate ToCalculationsCandidate(this ResistorBoxDataModel dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            // Uncertainty is handled as optional here too, as in ToCandidate, so both candidates
            // for one box see the same value.
            return new ResistorBoxCalculationsCandidate(
                dataModel.Uncertainty?.OriginalValue,
                dataModel.TemperatureCoefficient);
        }

        /// <summary>
        /// The interface tester carries no certificate number, date of issue or measured values;
        /// only its identity and supplier are mapped.
        /// </summary>
        public static GeneratorInterfaceTesterCandidate ToCandidate(this GeneratorInterfaceTesterDataModel dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new GeneratorInterfaceTesterCandidate
            {
                Id = dataModel.Id,
                EquipmentNumber = dataModel.EquipmentNumber,
                Supplier = dataModel.Supplier
            };
        }

        /// <summary>
        /// The read model exposes just the equipment number. Unlike the candidate mappings, a null
        /// data model is rejected instead of giving null.
        /// </summary>
        public static EquipmentReadModel ToReadModel(this SingleEquipmentDataModel dataModel)
        {
            dataModel.ThrowIfNull(nameof(dataModel));
            return new EquipmentReadModel
            {
                EquipmentNumber = dataModel.EquipmentNumber
            };
        }

        /// <summary>
        /// Same mapping for the interface tester, which has its own data model type.
        /// </summary>
        public static EquipmentReadModel ToReadModel(this GeneratorInterfaceTesterDataModel dataModel)
        {
            dataModel.ThrowIfNull(nameof(dataModel));
            return new EquipmentReadModel
            {
                EquipmentNumber = dataModel.EquipmentNumber
            };
        }
    }
}
