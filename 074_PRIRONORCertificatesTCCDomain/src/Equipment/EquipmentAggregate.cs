/*
 * Keeps the test equipment chosen for a certificate, with one holder each for micrometer, digital
 * multimeter, resistor box and generator interface tester, all built by an injected factory.
 * Create builds the aggregate, switches each holder on or off from an availability candidate, then
 * applies any default equipment. Set, Remove and Get calls are passed straight to the matching
 * holder, which owns validation and storage. GetAvailableEquipment walks only the holders marked
 * available and combines their results, and IsAllEquipmentSet then checks those results for
 * missing values. The coulometric flag captured with availability later shapes the multimeter's
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Extensions;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Factories;
using static NorreRo.Common.Domain.Titrators.Extensions.ResultExtensions;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment
{
    /// <summary>
    /// Aggregate for all types of test equipment.
    /// </summary>
    public class EquipmentAggregate : TccAggregateRoot<CertificateId>
    {
        /// <summary>
        /// Copied from the availability candidate in SetEquipmentAvailability and read only by
        /// GetAllEquipment; it stays false until availability has been set.
        /// </summary>
        private bool _isCoulometric;

        /// <summary>
        /// Store settings into database for next certificate.
        /// </summary>
        public bool StoreForNextCertificate { get; private set; }

        /// <summary>
        /// Each holder pairs an equipment's candidate type with its entity type and tracks
        /// availability; the four are created once in the constructor and, being readonly, are
        /// never swapped.
        /// </summary>
        private readonly EquipmentHolder<MicrometerCandidate, MicrometerEntity> _micrometer;
        private readonly EquipmentHolder<DigitalMultimeterCandidate, DigitalMultimeterEntity> _digitalMultimeter;
        private readonly EquipmentHolder<ResistorBoxCandidate, ResistorBoxEntity> _resistorBox;
        private readonly EquipmentHolder<GeneratorInterfaceTesterCandidate, GeneratorInterfaceTesterEntity> _generatorInterfaceTester;

        /// <summary>
        /// Protected, so outside code obtains an instance through Create; a null factory throws
        /// before any holder is built.
        /// </summary>
        protected EquipmentAggregate(IEquipmentHolderFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            _micrometer = factory.CreateMicrometerHolder();
            _digitalMultimeter = factory.CreateDigitalMultimeterHolder();
            _resistorBox = factory.CreateResistorBoxHolder();
            _generatorInterfaceTester = factory.CreateGeneratorInterfaceTester();
        }

        /// <summary>
        /// Factory method for <see cref="EquipmentAggregate"/> creation.
        /// </summary>
        public static Result<EquipmentAggregate, IValidationState> Create(
            CreateEquipmentCandidate candidate,
            IEquipmentHolderFactory holderFactory)
        {
            // A null candidate throws instead of returning a failed result; a null holder factory
            // throws from the constructor.
            candidate.ThrowIfNull(nameof(candidate));

            // Availability is applied before defaults, so each holder already knows whether it is
            // in use when default equipment is set; the result carries the aggregate itself, with
            // a failure state if either step fails.
            return ValidationStateBuilder.Pure(
                // default state to provide factory for children
                new EquipmentAggregate(holderFactory))

                // first step: equipment availability
                .Check(eq => eq.SetEquipmentAvailability(candidate.EquipmentAvaibility))

                // second step : default parameters
                .Check(eq => eq.SetDefaultEquipment(candidate.DefaultEquipment));
        }

        /// <summary>
        /// Gets is all test equipment set.
        /// </summary>
        public virtual bool IsAllEquipmentSet =>
            GetAvailableEquipment()
                .Check(items => items.All(eq => eq.Value != null)
                    .ToUnit())
                .IsSuccess;
        
        // ------ Micrometer ------ //
        /// <summary>
        /// Checks the micrometer availability.
        /// </summary>
        public virtual Result<Unit, IValidationState> HasMicrometer() =>
            _micrometer.GetEquipment()
                .EnsureNotNull(TestEquipmentErrors.MicrometerMustBeSelected().ToValidationState())
                .AsUnit();
        
        /// <summary>
        /// Sets micrometer equipment.
        /// </summary>
        public virtual Result<Unit, IValidationState> SetMicrometer(MicrometerCandidate candidate)
        {
            // The aggregate adds no checks of its own here; whatever the holder decides about the
            // candidate is returned as is.
            return _micrometer.SetEquipment(candidate);
        }

        /// <summary>
        /// Removes micrometer from aggregate.
        /// </summary>
        public virtual Result<Unit, IValidationState> RemoveMicrometer()
        {
            return _micrometer.RemoveEquipment();
        }

        /// <summary>
        /// Provides <see cref="MicrometerEntity"/>.
        /// </summary>
        public virtual Result<MicrometerEntity, IValidationState> GetMicrometer()
        {
            return _micrometer.GetEquipment();
        }

        // ------ DigitalMultimeter ------ //
        /// <summary>
        /// Provides <see cref="DigitalMultimeterEntity"/>.
        /// </summary>
        public virtual Result<DigitalMultimeterEntity, IValidationState> GetDigitalMultimeter()
        {
            return _digitalMultimeter.GetEquipment();
        }

        /// <summary>
        /// Sets digital multimeter equipment.
        /// </summary>
        public virtual Result<Unit, IValidationState> SetDigitalMultimeter(DigitalMultimeterCandidate candidate)
        {
            return _digitalMultimeter.SetEquipment(candidate);
        }

        /// <summary>
        /// Removes digital multimeter from aggregate.
        /// </summary>
        public virtual Result<Unit, IValidationState> RemoveDigitalMultimeter()
        {
            return _digitalMultimeter.RemoveEquipment();
        }

        // ------ ResistorBox ------ //
        /// <summary>
        /// Sets resistor box equipment.
        /// </summary>
        public virtual Result<Unit, IValidationState> SetResistorBox(ResistorBoxCandidate candidate)
        {
            return _resistorBox.SetEquipment(candidate);
        }

        /// <summary>
        /// Removes resistor box from aggregate.
        /// </summary>
        public virtual Result<Unit, IValidationState> RemoveResistorBox()
        {
            return _resistorBox.RemoveEquipment();
        }

        /// <summary>
        /// Provides <see cref="ResistorBoxEntity"/>.
        /// </summary>
        public virtual Result<ResistorBoxEntity, IValidationState> GetResistorBox()
        {
            return _resistorBox.GetEquipment();
        }

        // ------ GeneratorInterfaceTester ------ //
        /// <summary>
        /// Provides <see cref="GeneratorInterfaceTesterEntity"/>.
        /// </summary>
        public virtual Result<GeneratorInterfaceTesterEntity, IValidationState> GetGeneratorInterfaceTester()
        {
            return _generatorInterfaceTester.GetEquipment();
        }

        /// <summary>
        /// Sets generator interface tester equipment.
        /// </summary>
        public virtual Result<Unit, IValidationState> SetGeneratorInterfaceTester(GeneratorInterfaceTesterCandidate candidate)
        {
            return _generatorInterfaceTester.SetEquipment(candidate);
        }

        /// <summary>
        /// Removes GeneratorInterfaceTester from aggregate.
        /// </summary>
        public virtual Result<Unit, IValidationState> RemoveGeneratorInterfaceTester()
        {
            return _generatorInterfaceTester.RemoveEquipment();
        }

        // ------ Other ------ //
        /// <summary>
        /// Gets available equipment.
        /// </summary>
        public virtual Result<ReadOnlyCollection<EquipmentValue>, IValidationState> GetAvailableEquipment()
        {
            // Combines the per-equipment results produced by GetAllEquipment and, on success,
            // freezes the values into a read-only list in the order multimeter, generator
            // interface tester, micrometer, resistor box. IsAllEquipmentSet reuses this; since All
            // is true for an empty list, having no available equipment does not by itself make
            // that property false.
            return ValidationStateBuilder.Aggregate(GetAllEquipment())
                .Map(
                    eq => eq.ToList().AsReadOnly())
                ;
        }

        /// <summary>
        /// Sets equipment availability.
        /// </summary>
        public virtual Result<Unit, IValidationState> SetEquipmentAvailability(
            EquipmentAvaibilityCandidate candidate)
        {
            // Null throws rather than producing a failed result.
            candidate.ThrowIfNull(nameof(candidate));

            _isCoulometric = candidate.IsCoulometericCertificate;
            
            // Each flag switches holders on or off: the burette drive flag governs the micrometer,
            // the DSens flag governs both the digital multimeter and the resistor box, and the
            // coulometric flag governs the generator interface tester. An unavailable holder is
            // skipped by GetAllEquipment, so it neither appears in GetAvailableEquipment nor
            // counts for IsAllEquipmentSet.
            _micrometer.ChangeAvailability(candidate.IsBuretteDriveAvailable);
            _digitalMultimeter.ChangeAvailability(candidate.IsDSensAvailable);
            _resistorBox.ChangeAvailability(candidate.IsDSensAvailable);
            _generatorInterfaceTester.ChangeAvailability(candidate.IsCoulometericCertificate);

            // Always succeeds once the candidate is non-null.
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Only records the flag and always returns success, so it can be chained like the other
        /// setters.
        /// </summary>
        public Result<Unit, IValidationState> SetStoreForNextCertificate(bool storeForNextCertificate)
        {
            StoreForNextCertificate = storeForNextCertificate;

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Sets default equipment.
        /// </summary>
        private Result<Unit, IValidationState> SetDefaultEquipment(
            DefaultEquipmentCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // Null entries in the defaults are skipped, leaving that holder untouched; present
            // ones go through the same public setters as later edits, in the order micrometer,
            // multimeter, resistor box, generator interface tester, and a setter's failure becomes
            // the outcome.
            return ValidationStateBuilder.Pure()
                .CheckIf(candidate.Micrometer != null, _ => SetMicrometer(candidate.Micrometer))
                .CheckIf(candidate.DigitalMultimeter != null, _ => SetDigitalMultimeter(candidate.DigitalMultimeter))
                .CheckIf(candidate.ResistorBox != null, _ => SetResistorBox(candidate.ResistorBox))
                .CheckIf(candidate.GeneratorInterfaceTester != null, _ => SetGeneratorInterfaceTester(candidate.GeneratorInterfaceTester))
                ;
        }

        /// <summary>
        /// Gets all equipment.
        /// </summary>
        private IEnumerable<Result<EquipmentValue, IValidationState>> GetAllEquipment()
        {
            // An iterator, so availability is read each time the sequence is enumerated, not when
            // it is created; the multimeter is the only entry whose descriptor depends on the
            // coulometric flag.
            if (_digitalMultimeter.IsAvailable)
                yield return GetDigitalMultimeter()
                    .WithDescriptor(_isCoulometric);

            if (_generatorInterfaceTester.IsAvailable)
                yield return GetGeneratorInterfaceTester()
                    .WithDescriptor();

            if (_micrometer.IsAvailable)
                yield return GetMicrometer()
                    .WithDescriptor();

            if (_resistorBox.IsAvailable)
                yield return GetResistorBox()
                    .WithDescriptor();
        }
    }
}
