/*
 * Builds and maintains a validated collection of additional equipment, along with a flag for
 * carrying it over to the next certificate. Create, Update and Validate each run every item
 * candidate through AdditionalEquipment's own Create or Validate and merge the per-item results
 * into one. Create and Update build items, while Validate only checks them. The other methods
 * change an existing set: the carry-over flag and the in-use marks of thermometers and
 * tachometers.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates
{
    public class AdditionalEquipmentSet : AggregateRoot
    {
        public bool StoreForNextCertificate { get; private set; }

        public IReadOnlyCollection<AdditionalEquipment> EquipmentSet
        {
            get => _equipmentSet;
            // ToList copies the incoming sequence into a new list, so later changes to the
            // caller's collection do not reach the aggregate.
            private set => _equipmentSet = value.ToList();
        }

        private List<AdditionalEquipment> _equipmentSet = new List<AdditionalEquipment>();

        private AdditionalEquipmentSet(IEnumerable<AdditionalEquipment> additionalEquipment,
            bool storeForNextCertificate) =>
            (_equipmentSet, StoreForNextCertificate) = (additionalEquipment.ToList(), storeForNextCertificate);

        private AdditionalEquipmentSet() { }

        public static Result<AdditionalEquipmentSet, IValidationState> Create(
            AdditionalEquipmentSetCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Bind(_ =>
                    candidate.EquipmentSet
                        .Select(eq => AdditionalEquipment.Create(eq))
                        .Aggregate())
                .Map(eq => new AdditionalEquipmentSet(eq, candidate.StoreForNextCertificate));

        public static Result<Unit, IValidationState> Validate(AdditionalEquipmentSetCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Check(_ =>
                    candidate.EquipmentSet
                        .Select(eq => AdditionalEquipment.Validate(eq))
                        .Aggregate())
                .AsUnit();

        public Result<Unit, IValidationState> Update(AdditionalEquipmentSetCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Bind(_ =>
                    candidate.EquipmentSet
                        .Select(eq => AdditionalEquipment.Create(eq))
                        .Aggregate()
                )
                .Tap(eq => _equipmentSet = eq.ToList())
                .Tap(_ => StoreForNextCertificate = candidate.StoreForNextCertificate)
                .AsUnit();

        public Result<Unit, IValidationState> SetStoreForNextCertificate(bool storeForNextCertificate) =>
            ValidationStateBuilder.Pure()
                .TapIf(_ => EquipmentSet.Any(),
                    _ => StoreForNextCertificate = storeForNextCertificate);

        public Result<Unit, IValidationState> SetThermometerIsInUse() =>
            EquipmentSet
                .Where(eq => eq.EquipmentType == AdditionalEquipmentType.AmbientThermometer)
                .Select(eq => eq.SetInUse())
                .Aggregate()
                .AsUnit();

        public Result<Unit, IValidationState> SetTachometerIsInUse() =>
            EquipmentSet
                .Where(eq => eq.EquipmentType == AdditionalEquipmentType.Tachometer)
                .Select(eq => eq.SetInUse())
                .Aggregate()
                .AsUnit();
    }
}
