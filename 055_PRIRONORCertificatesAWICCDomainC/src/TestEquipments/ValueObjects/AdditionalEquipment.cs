using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects
{
    /// <summary>
    /// A piece of additional test equipment (thermometer, tachometer) with its calibration data;
    /// a test that uses it marks it in use.
    /// </summary>
    public sealed class AdditionalEquipment : DomainEntity<long>
    {
        private AdditionalEquipment()
        {
        }

        public string EquipmentNumber { get; private set; }
        public string CertificateNumber { get; private set; }
        public string Supplier { get; private set; }
        public DateTime? DateOfIssue { get; private set; }
        public DateTime? CalibrationDueDate { get; private set; }
        public string CalibrationLab { get; private set; }
        public string Description1 { get; private set; }
        public string Description2 { get; private set; }
        public AdditionalEquipmentType EquipmentType { get; private set; }
        public bool IsInUse { get; private set; }

        public static Result<Unit, IValidationState> Validate(AdditionalEquipmentCandidate candidate) =>
            AdditionalEquipmentType.Validate((candidate ?? throw new ArgumentNullException(nameof(candidate))).EquipmentType)
                .Map(_ => Unit.Value);

        public static Result<AdditionalEquipment, IValidationState> Create(AdditionalEquipmentCandidate candidate) =>
            Validate(candidate)
                .Map(() => new AdditionalEquipment
                {
                    Id = candidate.Id,
                    EquipmentNumber = candidate.EquipmentNumber,
                    CertificateNumber = candidate.CertificateNumber,
                    Supplier = candidate.Supplier,
                    DateOfIssue = candidate.DateOfIssue,
                    CalibrationDueDate = candidate.CalibrationDueDate,
                    CalibrationLab = candidate.CalibrationLab,
                    Description1 = candidate.Description1,
                    Description2 = candidate.Description2,
                    EquipmentType = AdditionalEquipmentType.Create(candidate.EquipmentType).Value,
                    IsInUse = candidate.IsInUse,
                });

        public Result<Unit, IValidationState> SetInUse()
        {
            IsInUse = true;
            return ValidationStateBuilder.Pure();
        }
    }
}
