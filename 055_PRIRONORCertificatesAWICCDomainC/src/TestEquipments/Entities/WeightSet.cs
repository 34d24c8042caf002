using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities
{
    /// <summary>
    /// A weight set used for the tests, identified by its number, with its calibration data and
    /// its weights.
    /// </summary>
    public sealed class WeightSet : DomainEntity<string>
    {
        private WeightSet()
        {
        }

        public WeightSetType Type { get; private set; }
        public WeightSetClass Class { get; private set; }
        public WeightSystem WeightSystem { get; private set; }
        public string CertificateNumber { get; private set; }
        public DateTime IssueDate { get; private set; }
        public DateTime CalibrationDueDate { get; private set; }
        public string CalibrationLab { get; private set; }
        public string Description1 { get; private set; }
        public string Description2 { get; private set; }
        public bool IsPrimary { get; private set; }
        public bool IsImported { get; private set; }
        public decimal TotalNominalInGrams { get; private set; }
        public decimal TotalCmvInGrams { get; private set; }
        public int? Order { get; private set; }
        public bool InUse { get; private set; }
        public IReadOnlyCollection<WeightSetItem> Items { get; private set; } = Array.Empty<WeightSetItem>();

        /// <summary>
        /// Type, class and weight system must be known names; every weight must be valid.
        /// </summary>
        internal void SetInUse(bool inUse) => InUse = inUse;

        public static Result<WeightSet, IValidationState> Create(WeightSetCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Combine(WeightSetType.Create(candidate.Type), (_, type) => type)
                .Combine(WeightSetClass.Create(candidate.Class), ValidationStateBuilder.Flatten)
                .Combine(WeightSystem.Create(candidate.WeightSystem), ValidationStateBuilder.Flatten)
                .Combine((candidate.Items ?? Array.Empty<WeightSetItemCandidate>()).Select(WeightSetItem.Create).Aggregate(),
                    ValidationStateBuilder.Flatten)
                .Map(x => new WeightSet
                {
                    Id = candidate.Number,
                    Type = x.Item1,
                    Class = x.Item2,
                    WeightSystem = x.Item3,
                    CertificateNumber = candidate.CertificateNumber,
                    IssueDate = candidate.IssueDate,
                    CalibrationDueDate = candidate.CalibrationDueDate,
                    CalibrationLab = candidate.CalibrationLab,
                    Description1 = candidate.Description1,
                    Description2 = candidate.Description2,
                    IsPrimary = candidate.IsPrimary,
                    IsImported = candidate.IsImported,
                    TotalNominalInGrams = candidate.TotalNominalInGrams,
                    TotalCmvInGrams = candidate.TotalCmvInGrams,
                    Order = candidate.Order,
                    InUse = candidate.InUse,
                    Items = x.Item4.ToList().AsReadOnly(),
                });
    }
}
