/*
 * Models one burette calibration as six measurement groups: reference burette then series burette,
 * each weighed at categories 10, 50 and 100. Create builds the groups, hands them to a coordinator
 * and calls MoveToNextState once, and later weighings and restarts also go through that
 * coordinator. When every group has succeeded, the aggregate runs the calculations, keeps the
 * weighing inputs and raises a changed event; a restart removes the calculations again. Events
 * from the aggregate and from the coordinator are read and cleared together.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;

using MediatR;

using static NorreRo.Common.Domain.Extensions.IEnumerableExtensions;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates
{
    public sealed class BuretteCalibrationAggregate : BurCalCertAggregateRoot<DeviceTestId>
    {
        /// <summary>
        /// The coordinator owns the groups and their progress; the aggregate reads the groups
        /// through it and merges in its events.
        /// </summary>
        private readonly BuretteMeasurementGroupsCoordinator _coordinator;
        private BuretteCalibrationAggregate(BuretteMeasurementGroupsCoordinator coordinator, BuretteVolume deviceVolume)
        {
            _coordinator = coordinator.ThrowIfNull();
            DeviceVolume = deviceVolume;
        }

        public BuretteVolume DeviceVolume { get; private set; }
        public IReadOnlyCollection<BuretteMeasurementsGroup> MeasurementGroups
            => _coordinator.Groups;
        public Maybe<BuretteCalibrationCalculations> Calculations { get; private set; }

        /// <summary>
        /// The reference burette's uncertainties and certified volumes the last weighings were set
        /// with (the calculations take them), kept so that a stored calibration can be read back.
        /// </summary>
        public UncertaintyValuePerVolume UncertaintyValuePerVolume { get; private set; }
        public CertifiedVolumes CertifiedVolumes { get; private set; }

        /// <summary>
        /// Union drops duplicates by equality, so an event found in both lists is returned once;
        /// the collection is rebuilt on each read.
        /// </summary>
        public override IReadOnlyCollection<DomainEvent> DomainEvents
        => base.DomainEvents
            .Union(_coordinator.DomainEvents).ToReadOnlyCollection();

        /// <summary>
        /// Both lists must be cleared, or the coordinator's events would be returned again on the
        /// next read.
        /// </summary>
        public override void ClearDomainEvents()
        {
            base.ClearDomainEvents();
            _coordinator.ClearDomainEvents();
        }

        /// <summary>
        /// Any failing step turns the whole chain into that failure, so no aggregate is returned;
        /// Check keeps the aggregate as the value once MoveToNextState succeeds.
        /// </summary>
        public static Result<BuretteCalibrationAggregate, IValidationState> Create(BuretteVolume deviceVolume)
            => CreateMeasurementsGroups()
            .Bind(BuretteMeasurementGroupsCoordinator.Create)
            .Map(coordinator => new BuretteCalibrationAggregate(coordinator, deviceVolume))
            .Check(buretteCalibration => buretteCalibration.MoveToNextState());

        public Result<Unit, IValidationState> MoveToNextState()
            => _coordinator.MoveToNextState();

        /// <summary>
        /// The inputs are stored only after the coordinator accepts the weighing. Calculations run
        /// only when every group is succeeded: with five of six done they are skipped, and the
        /// sixth success triggers them. A calculation failure is returned as this call's failure.
        /// </summary>
        public Result<Unit, IValidationState> SetMeasurementsGroup(SetBuretteMeasurementsCandidate candidate)
            => _coordinator.HandleSetMeasurements(candidate)
            .Tap(_ =>
            {
                UncertaintyValuePerVolume = candidate.UncertaintyValuePerVolume;
                CertifiedVolumes = candidate.CertifiedVolumes;
            })
            .CheckIf(_ => MeasurementGroups.All(group => group.IsSucceeded),
                _ => RunCalculations(candidate.UncertaintyValuePerVolume, candidate.CertifiedVolumes));

        /// <summary>
        /// Only after a successful restart, and only when calculations exist, are they removed and
        /// an event with null calculations raised; otherwise no event is added.
        /// </summary>
        public Result<Unit, IValidationState> RestartLastCalibration()
        => _coordinator.RestartLastCalibration()
            .TapIf(_ => Calculations.HasValue,
                _ =>
                {
                    Calculations = Maybe<BuretteCalibrationCalculations>.None;
                    AddDomainEvent(new BuretteCalculationsChangedEvent { Calculations = null });
                });

        /// <summary>
        /// The candidate takes the current groups and device volume; Calculations is replaced and
        /// the event added only when Create succeeds.
        /// </summary>
        private Result<BuretteCalibrationCalculations, IValidationState> RunCalculations(
            UncertaintyValuePerVolume uncertaintyValuePerVolume,
            CertifiedVolumes certifiedVolumes)
            => ValidationStateBuilder.Pure(new BuretteCalibrationCalculationsCandidate(uncertaintyValuePerVolume, certifiedVolumes, DeviceVolume, MeasurementGroups))
             .Bind(BuretteCalibrationCalculations.Create)
             .Tap(calculations =>
             {
                 Calculations = calculations;
                 AddDomainEvent(new BuretteCalculationsChangedEvent { Calculations = calculations });
             });

        /// <summary>
        /// Each id candidate becomes one group, and the six results are passed together to
        /// ValidationStateBuilder.Aggregate.
        /// </summary>
        private static Result<IReadOnlyCollection<BuretteMeasurementsGroup>, IValidationState> CreateMeasurementsGroups()
           => GetOrderedGroupCandidates()
           .Bind(groupCandidates => ValidationStateBuilder.Aggregate(
                groupCandidates.Select(candidate => BuretteMeasurementsGroup.Create(new BuretteMeasurementsGroupCandidate(candidate)))
                .ToArray()))
           .Map(groups => groups.AsReadOnlyCollection());

        /// <summary>
        /// The coordinator receives the groups in this fixed order: all reference burette
        /// categories first, then the series burette ones.
        /// </summary>
        private static Result<IReadOnlyCollection<BuretteMeasurementsGroupIdCandidate>, IValidationState> GetOrderedGroupCandidates()
            => ValidationStateBuilder.Pure<IReadOnlyCollection<BuretteMeasurementsGroupIdCandidate>>(
                new BuretteMeasurementsGroupIdCandidate[] {
                    new (BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt10),
                    new (BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt50),
                    new (BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt100),
                    new (BuretteCalibrationType.SeriesBurette, BuretteCalibrationCategory.WeightAt10),
                    new (BuretteCalibrationType.SeriesBurette, BuretteCalibrationCategory.WeightAt50),
                    new (BuretteCalibrationType.SeriesBurette, BuretteCalibrationCategory.WeightAt100) });
    }
}
