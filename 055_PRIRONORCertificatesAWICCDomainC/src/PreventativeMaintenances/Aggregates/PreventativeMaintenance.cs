/*
 * Models a preventative maintenance form as an aggregate of thirteen section value objects, plus a
 * completion flag and timestamp. Create builds each section from the matching part of a candidate
 * through that section's own Create method and combines the validation results. It constructs the
 * aggregate only when the whole chain succeeds. UpdateAnswers rebuilds every section from a new
 * candidate, compares each one with the current value and holds back the assignments so they are
 * applied together at the end. When any section changed, UpdateAnswers then calls SetCompleted,
 * which sets the flag and stamps the current time.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates
{
    /// <summary>
    /// All section setters are private, so after construction a section changes only through
    /// UpdateAnswers, and the completion state changes only through SetCompleted.
    /// </summary>
    public class PreventativeMaintenance : AggregateRoot<string>
    {
        /// <summary>
        ///     Preventative Maintenance - Covers/Guards
        /// </summary>
        public CoversGuards CoversGuards { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Electrical System
        /// </summary>
        public ElectricalSystem ElectricalSystem { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Equipment Safety
        /// </summary>
        public EquipmentSafety EquipmentSafety { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Pneumatics
        /// </summary>
        public Pneumatics Pneumatics { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Product Handling
        /// </summary>
        public ProductHandling ProductHandling { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Recommendations
        /// </summary>
        public Recommendations Recommendations { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Safety
        /// </summary>
        public Safety Safety { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Sensors / Alarms
        /// </summary>
        public SensorsAlarms SensorsAlarms { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Service Recommendation
        /// </summary>
        public ServiceRecommendation ServiceRecommendation { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Software
        /// </summary>
        public Software Software { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Sorting Device
        /// </summary>
        public SortingDevice SortingDevice { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Support Frame
        /// </summary>
        public SupportFrame SupportFrame { get; private set; }

        /// <summary>
        ///     Preventative Maintenance - Weighing Components
        /// </summary>
        public WeighingComponents WeighingComponents { get; private set; }
        
        /// <summary>
        ///     Timestamp of when the AWICC form was completed.
        /// </summary>
        public DateTimeOffset? CompletedTimestamp { get; private set; }

        /// <summary>
        ///     Flag denoting if form has been completed.
        /// </summary>
        public bool IsCompleted { get; private set; }
        
        /// <summary>
        /// Private, so instances come only from Create. IsCompleted starts false and
        /// CompletedTimestamp starts null, because neither is set here.
        /// </summary>
        private PreventativeMaintenance(CoversGuards coversGuards,
            ElectricalSystem electricalSystem,
            EquipmentSafety equipmentSafety,
            Pneumatics pneumatics,
            ProductHandling productHandling,
            Recommendations recommendations,
            Safety safety,
            SensorsAlarms sensorsAlarms,
            ServiceRecommendation serviceRecommendation,
            Software software,
            SortingDevice sortingDevice,
            SupportFrame supportFrame,
            WeighingComponents weighingComponents)
        {
            // Stores the sections exactly as passed, with no checks of its own. Validation happens
            // in the section Create calls before this constructor is reached.
            CoversGuards = coversGuards;
            ElectricalSystem = electricalSystem;
            EquipmentSafety = equipmentSafety;
            Pneumatics = pneumatics;
            ProductHandling = productHandling;
            Recommendations = recommendations;
            Safety = safety;
            SensorsAlarms = sensorsAlarms;
            ServiceRecommendation = serviceRecommendation;
            Software = software;
            SortingDevice = sortingDevice;
            SupportFrame = supportFrame;
            WeighingComponents = weighingComponents;
        }
        
        /// <summary>
        /// Marks the form completed and stamps the current time. Calling it again keeps the flag
        /// true but overwrites the timestamp with the newer time. It cannot fail: the returned
        /// result is always the success value from Pure.
        /// </summary>
        public Result<Unit, IValidationState> SetCompleted()
        {
            IsCompleted = true;
            // DateTimeOffset.Now records the machine's local time together with its UTC offset, so
            // the stored instant is unambiguous regardless of the host's time zone.
            CompletedTimestamp = DateTimeOffset.Now;

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        ///     Creates a new Preventative Maintenance.
        /// </summary>
        /// <param name="candidate">The candidate Preventative Maintenance.</param>
        /// <returns>The new Preventative Maintenance.</returns>
        public static Result<PreventativeMaintenance, IValidationState> Create(PreventativeMaintenanceCandidate candidate)
        {
            // A null candidate throws, unlike invalid section data, which comes back as a failed
            // result instead.
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            // Pure(candidate) seeds the chain with the candidate as Item1, so the next five
            // Combine calls fill Item2 to Item6. The first Map drops the candidate and packs those
            // five sections into an anonymous object. The next five sections then sit at Item2 to
            // Item6 beside that object, and the last three sit at Item3 to Item5 beside two
            // objects, so each flattened tuple stays at six items or fewer. The final Map unpacks
            // the three groups into the constructor in declaration order and runs only if every
            // step before it succeeded.
            return ValidationStateBuilder
                .Pure(candidate)
                .Combine(CoversGuards.Create(candidate.CoversGuards), ValidationStateBuilder.Flatten)
                .Combine(ElectricalSystem.Create(candidate.ElectricalSystem), ValidationStateBuilder.Flatten)
                .Combine(EquipmentSafety.Create(candidate.EquipmentSafety), ValidationStateBuilder.Flatten)
                .Combine(Pneumatics.Create(candidate.Pneumatics), ValidationStateBuilder.Flatten)
                .Combine(ProductHandling.Create(candidate.ProductHandling), ValidationStateBuilder.Flatten)
                .Map(x => new
                {
                    CoversGuards = x.Item2,
                    ElectricalSystem = x.Item3,
                    EquipmentSafety = x.Item4,
                    Pneumatics = x.Item5,
                    ProductHandling = x.Item6
                })
                .Combine(Recommendations.Create(candidate.Recommendations), ValidationStateBuilder.Flatten)
                .Combine(Safety.Create(candidate.Safety), ValidationStateBuilder.Flatten)
                .Combine(SensorsAlarms.Create(candidate.SensorsAlarms), ValidationStateBuilder.Flatten)
                .Combine(ServiceRecommendation.Create(candidate.ServiceRecommendation), ValidationStateBuilder.Flatten)
                .Combine(Software.Create(candidate.Software), ValidationStateBuilder.Flatten)
                .Map(x => (x.Item1, new
                {
                    Recommendations = x.Item2,
                    Safety = x.Item3,
                    SensorsAlarms = x.Item4,
                    ServiceRecommendation = x.Item5,
                    Software = x.Item6
                }))
                .Combine(SortingDevice.Create(candidate.SortingDevice), ValidationStateBuilder.Flatten)
                .Combine(SupportFrame.Create(candidate.SupportFrame), ValidationStateBuilder.Flatten)
                .Combine(WeighingComponents.Create(candidate.WeighingComponents), ValidationStateBuilder.Flatten)
                .Map(x => (x.Item1, x.Item2, new
                {
                    SortingDevice = x.Item3,
                    SupportFrame = x.Item4,
                    WeighingComponents = x.Item5
                }))
                .Map(x => new PreventativeMaintenance(
                    x.Item1.CoversGuards,
                    x.Item1.ElectricalSystem,
                    x.Item1.EquipmentSafety,
                    x.Item1.Pneumatics,
                    x.Item1.ProductHandling,
                    x.Item2.Recommendations,
                    x.Item2.Safety,
                    x.Item2.SensorsAlarms,
                    x.Item2.ServiceRecommendation,
                    x.Item2.Software,
                    x.Item3.SortingDevice,
                    x.Item3.SupportFrame,
                    x.Item3.WeighingComponents
                ));
        }

        public Result<Unit, IValidationState> UpdateAnswers(PreventativeMaintenanceCandidate candidate)
        {
            // As in Create, a null candidate throws rather than producing a validation failure.
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            // Collects the setters for sections whose new value differs from the current one. It
            // stays null when no section differs, which the null-conditional call at the end
            // handles.
            System.Action pendingSets = null;
            // The chain carries a single changed flag seeded with false. Each section is rebuilt
            // from the candidate and compared with its current value using that type's !=
            // operator, and the result is ORed into the running flag. For example, if only
            // Software differs, the flags fold as false || ... || true, giving true, and
            // pendingSets holds only the Software setter.
            return ValidationStateBuilder.Pure(false)
                .Combine(
                    CoversGuards.Create(candidate.CoversGuards)
                        .Map(x => ChangeIfChanged(CoversGuards != x, () => CoversGuards = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    ElectricalSystem.Create(candidate.ElectricalSystem)
                        .Map(x => ChangeIfChanged(ElectricalSystem != x, () => ElectricalSystem = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    EquipmentSafety.Create(candidate.EquipmentSafety)
                        .Map(x => ChangeIfChanged(EquipmentSafety != x, () => EquipmentSafety = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    Pneumatics.Create(candidate.Pneumatics)
                        .Map(x => ChangeIfChanged(Pneumatics != x, () => Pneumatics = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    ProductHandling.Create(candidate.ProductHandling)
                        .Map(x => ChangeIfChanged(ProductHandling != x, () => ProductHandling = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    Recommendations.Create(candidate.Recommendations)
                        .Map(x => ChangeIfChanged(Recommendations != x, () => Recommendations = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    Safety.Create(candidate.Safety)
                        .Map(x => ChangeIfChanged(Safety != x, () => Safety = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    SensorsAlarms.Create(candidate.SensorsAlarms)
                        .Map(x => ChangeIfChanged(SensorsAlarms != x, () => SensorsAlarms = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    ServiceRecommendation.Create(candidate.ServiceRecommendation)
                        .Map(x => ChangeIfChanged(ServiceRecommendation != x, () => ServiceRecommendation = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    Software.Create(candidate.Software)
                        .Map(x => ChangeIfChanged(Software != x, () => Software = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    SortingDevice.Create(candidate.SortingDevice)
                        .Map(x =>ChangeIfChanged(SortingDevice != x, () => SortingDevice = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    SupportFrame.Create(candidate.SupportFrame)
                        .Map(x => ChangeIfChanged(SupportFrame != x, () => SupportFrame = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Combine(
                    WeighingComponents.Create(candidate.WeighingComponents)
                        .Map(x => ChangeIfChanged(WeighingComponents != x, () => WeighingComponents = x)),
                    (changedFirst, changedSecond) => changedFirst || changedSecond)
                .Map(changed =>
                {
                    // Invokes the multicast delegate, which runs the queued setters in the order
                    // the sections were compared. The ?. covers the case where nothing changed and
                    // no setter was queued.
                    pendingSets?.Invoke();
                    // The flag passes on to CheckIf, which calls SetCompleted only when the flag
                    // is true; AsUnit then discards the flag. With no changes, IsCompleted and
                    // CompletedTimestamp keep whatever values they had, so an unchanged
                    // resubmission neither completes the form nor refreshes its timestamp.
                    return changed;
                })
                .CheckIf(changed => changed, _ => SetCompleted())
                .AsUnit();

            // Queues the setter only when the value differs, then reports whether it did. Queued
            // assignments run only once the whole chain has succeeded.
            bool ChangeIfChanged(bool changed, System.Action setAction)
            {
                // Using += on a null delegate yields just the added delegate, so the first queued
                // setter needs no special case. Later ones are appended, which keeps the
                // comparison order when they are invoked.
                if (changed) pendingSets += setAction;
                return changed;
            }
        }
    }
}
