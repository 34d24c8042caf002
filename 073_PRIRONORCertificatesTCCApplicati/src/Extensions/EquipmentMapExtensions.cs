/*
 * Converts equipment between application transfer objects and domain objects. ToCandidate
 * overloads build domain candidates from DTOs, and ToDto overloads build DTOs from domain
 * entities. Most overloads start from a generic helper that fills the shared fields, then use a
 * with expression to add the fields of that kind. Every public method throws ArgumentNullException
 * on null input. Some fields change names across the boundary: the DTO's VoltageValue is the
 * domain's Range, and its Tolerance is SpanOfError.
 */
namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    using System;
    using Domain.Equipment.Candidates;
    using NorreRo.Common.Domain.Titrators.Equipment.Candidates;
    using NorreRo.Common.Domain.Titrators.Equipment.Entities;
    using Shared.Application.Equipment.Dtos;
    using Domain = Domain;

    public static class EquipmentMapExtensions
    {
        /// <summary>
        /// The DTO's VoltageValue becomes the candidate's Range, and ToDto maps Range back to
        /// VoltageValue, so the two directions stay symmetric.
        /// </summary>
        public static DigitalMultimeterCandidate ToCandidate(this DigitalMultimeterEquipmentDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // The with expression copies the record built by CreateBaseCandidate and overrides
            // only the listed properties. Id, EquipmentNumber, CertificateNumber, Supplier and
            // DateOfIssue therefore come from the helper.
            return CreateBaseCandidate<DigitalMultimeterCandidate>(dto) with
                   {
                       ModelType = dto.ModelType,
                       DcVoltageAccuracy = dto.DcVoltageAccuracy,
                       Range = dto.VoltageValue,
                       ReadingPercent = dto.ReadingPercent,
                       RangePercent = dto.RangePercent,
                       DcCurrentAccuracy = dto.DcCurrentAccuracy,
                       RangeCurrentAt1A = dto.RangeCurrentAt1A,
                       RangeCurrentAt100mA = dto.RangeCurrentAt100mA,
                       ReadingCurrentPercentAt1A = dto.ReadingCurrentPercentAt1A,
                       ReadingCurrentPercentAt100mA = dto.ReadingCurrentPercentAt100mA,
                       RangeCurrentPercentAt1A = dto.RangeCurrentPercentAt1A,
                       RangeCurrentPercentAt100mA = dto.RangeCurrentPercentAt100mA,
                   };
        }

        public static MicrometerCandidate ToCandidate(this MicrometerEquipmentDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Tolerance on the DTO is stored as SpanOfError on the candidate. ToDto maps
            // SpanOfError back to Tolerance.
            return CreateBaseCandidate<MicrometerCandidate>(dto) with
                   {
                       ModelType = dto.ModelType,
                       Repeatability = dto.Repeatability,
                       SpanOfError = dto.Tolerance,
                       Resolution = dto.Resolution,
                       AdapterSerialNumber = dto.AdapterSerialNumber,
                       AdapterSupplier = dto.AdapterSupplier
                   };
        }

        public static ResistorBoxCandidate ToCandidate(this ResistorBoxEquipmentDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // A box without a stated uncertainty keeps none: the dSens calculation then takes the
            // domain's default.
            return CreateBaseCandidate<ResistorBoxCandidate>(dto) with
                   {
                       CertifiedValue = dto.CertifiedValue,
                       Uncertainty = dto.Uncertainty,
                       TemperatureCoefficient = dto.TemperatureCoefficient
                   };
        }

        public static GeneratorInterfaceTesterCandidate ToCandidate(this GeneratorInterfaceTesterEquipmentDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // This overload does not go through CreateBaseCandidate. CertificateNumber and
            // DateOfIssue are not set here, so they keep whatever defaults the candidate type
            // gives them.
            return new GeneratorInterfaceTesterCandidate
                   {
                       Id = dto.Id,
                       EquipmentNumber = dto.EquipmentNumber,
                       Supplier = dto.Supplier
                   };
        }

        /// <summary> Converts equipment entity to DTO. </summary>
        /// <exception cref="ArgumentNullException"> </exception>
        public static DigitalMultimeterEquipmentDto ToDto(this Domain.Equipment.Entities.DigitalMultimeterEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Range goes back out as VoltageValue, the reverse of the DigitalMultimeter
            // ToCandidate overload, so a DTO mapped in and out keeps its voltage value under the
            // same name.
            return CreateBaseEquipmentDto<DigitalMultimeterEquipmentDto>(entity) with
                   {
                       ModelType = entity.ModelType,
                       DcVoltageAccuracy = entity.DcVoltageAccuracy,
                       VoltageValue = entity.Range,
                       ReadingPercent = entity.ReadingPercent,
                       RangePercent = entity.RangePercent,
                       DcCurrentAccuracy = entity.DcCurrentAccuracy,
                       RangeCurrentAt1A = entity.RangeCurrentAt1A,
                       RangeCurrentAt100mA = entity.RangeCurrentAt100mA,
                       ReadingCurrentPercentAt1A = entity.ReadingCurrentPercentAt1A,
                       ReadingCurrentPercentAt100mA = entity.ReadingCurrentPercentAt100mA,
                       RangeCurrentPercentAt1A = entity.RangeCurrentPercentAt1A,
                       RangeCurrentPercentAt100mA = entity.RangeCurrentPercentAt100mA
                   };
        }

        /// <summary> Converts equipment entity to DTO. </summary>
        /// <exception cref="ArgumentNullException"> </exception>
        public static MicrometerEquipmentDto ToDto(this Domain.Equipment.Entities.MicrometerEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The micrometer transfer object takes its Resolution from the entity, which mirrors
            // ToCandidate.
            return CreateBaseEquipmentDto<MicrometerEquipmentDto>(entity) with
                   {
                       ModelType = entity.ModelType,
                       Tolerance = entity.SpanOfError,
                       Repeatability = entity.Repeatability,
                       Resolution = entity.Resolution,
                       AdapterSerialNumber = entity.AdapterSerialNumber,
                       AdapterSupplier = entity.AdapterSupplier
                   };
        }

        /// <summary> Converts equipment entity to DTO. </summary>
        /// <exception cref="ArgumentNullException"> </exception>
        public static ResistorBoxEquipmentDto ToDto(this Domain.Equipment.Entities.ResistorBoxEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The uncertainty is handed on as the nullable decimal the transfer object holds.
            return CreateBaseEquipmentDto<ResistorBoxEquipmentDto>(entity) with
                   {
                       CertifiedValue = entity.CertifiedValue,
                       Uncertainty = entity.Uncertainty,
                       TemperatureCoefficient = entity.TemperatureCoefficient
                   };
        }

        /// <summary> Converts equipment entity to DTO. </summary>
        /// <exception cref="ArgumentNullException"> </exception>
        public static GeneratorInterfaceTesterEquipmentDto ToDto(this Domain.Equipment.Entities.GeneratorInterfaceTesterEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Unlike its ToCandidate counterpart, this overload goes through the base helper. The
            // DTO therefore also gets CertificateNumber and DateOfIssue from the entity.
            return CreateBaseEquipmentDto<GeneratorInterfaceTesterEquipmentDto>(entity) with
                   {
                       Supplier = entity.Supplier
                   };
        }

        /// <summary>
        /// The new() constraint lets one helper create any candidate type derived from
        /// EquipmentCandidate. The helper repeats the null check, so it is guarded even when a
        /// caller skips its own.
        /// </summary>
        private static TCandidate CreateBaseCandidate<TCandidate>(EquipmentDto dto) where TCandidate : EquipmentCandidate, new()
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            return new TCandidate
                   {
                       Id = dto.Id,
                       EquipmentNumber = dto.EquipmentNumber,
                       CertificateNumber = dto.CertificateNumber,
                       Supplier = dto.Supplier,
                       DateOfIssue = dto.DateOfIssue
                   };
        }

        /// <summary>
        /// This helper has no null check of its own and relies on each public ToDto to reject null
        /// first. It reads entity.Id.Value, so the DTO carries the underlying value and not the Id
        /// object.
        /// </summary>
        private static TEquipmentDto CreateBaseEquipmentDto<TEquipmentDto>(EquipmentEntity entity) where TEquipmentDto : EquipmentDto, new()
            => new TEquipmentDto
               {
                   Id = entity.Id.Value,
                   EquipmentNumber = entity.EquipmentNumber,
                   CertificateNumber = entity.CertificateNumber,
                   Supplier = entity.Supplier,
                   DateOfIssue = entity.DateOfIssue
               };
    }
}
