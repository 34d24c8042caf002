using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// How the tests are run: how readings are collected, whether a control instrument other than
    /// the AWI is used, and the lane and conveyor the test loads are calibrated on. A device of one
    /// lane or one usable conveyor has that one chosen and locked; choices are locked once a
    /// calibration or test is performed.
    /// </summary>
    public class TestMethodsEssence : ValueObject
    {
        public static readonly IReadOnlyCollection<IndicationCollectMethod> AvailableIndicationCollectMethods =
            new[] { ValueObjects.IndicationCollectMethod.Manual, ValueObjects.IndicationCollectMethod.LMDC, ValueObjects.IndicationCollectMethod.USB };

        protected TestMethodsEssence() { }

        protected TestMethodsEssence(Lockable<IndicationCollectMethod> indicationCollectMethod,
            Lockable<bool> useNonAWIControlInstrument, Lockable<int?> laneTestLoad, Lockable<int?> conveyorTestLoad,
            IReadOnlyCollection<int?> laneOptions, IReadOnlyCollection<Lockable<int?>> conveyorOptions)
        {
            IndicationCollectMethod = indicationCollectMethod;
            UseNonAWIControlInstrument = useNonAWIControlInstrument;
            LaneTestLoad = laneTestLoad;
            ConveyorTestLoad = conveyorTestLoad;
            AvailableLaneTestLoadOptions = laneOptions;
            AvailableConveyorTestLoadOptions = conveyorOptions;
        }

        protected TestMethodsEssence(TestMethodsEssence other)
            : this(other.IndicationCollectMethod, other.UseNonAWIControlInstrument, other.LaneTestLoad,
                other.ConveyorTestLoad, other.AvailableLaneTestLoadOptions, other.AvailableConveyorTestLoadOptions) { }

        public Lockable<IndicationCollectMethod> IndicationCollectMethod { get; private set; }
        public Lockable<bool> UseNonAWIControlInstrument { get; private set; }
        public Lockable<int?> LaneTestLoad { get; private set; }
        public Lockable<int?> ConveyorTestLoad { get; private set; }

        /// <summary>The device's lanes.</summary>
        public IReadOnlyCollection<int?> AvailableLaneTestLoadOptions { get; private set; }

        /// <summary>The device's conveyors; a sum scale (it weighs no test load) is locked.</summary>
        public IReadOnlyCollection<Lockable<int?>> AvailableConveyorTestLoadOptions { get; private set; }

        /// <summary>Manual readings, the AWI as control instrument, the only lane and usable conveyor.</summary>
        public static TestMethodsEssence Create(DeviceDescriptor deviceDescriptor)
        {
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            var (lanes, conveyors) = Options(deviceDescriptor);
            return new TestMethodsEssence(new Lockable<IndicationCollectMethod>(ValueObjects.IndicationCollectMethod.Manual, false),
                new Lockable<bool>(false, false), Only(lanes), Only(conveyors.Where(c => !c.Locked).Select(c => c.Value).ToList()),
                lanes, conveyors);
        }

        /// <summary>
        /// The candidate's choices: a known collect method, a lane and a usable conveyor of the
        /// device. A choice locked in the previous methods keeps its value; a candidate that
        /// changes it is refused, as the method selection refuses it.
        /// </summary>
        public static Result<TestMethodsEssence, IValidationState> Create(TestMethodsCandidate candidate,
            DeviceDescriptor deviceDescriptor, TestMethodsEssence previous)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            previous ??= Create(deviceDescriptor);
            var (lanes, conveyors) = Options(deviceDescriptor);

            return ValueObjects.IndicationCollectMethod.Create(candidate.IndicationCollectMethod)
                .AppendErrors(ValidateChoice(candidate.LaneTestLoad, lanes, nameof(LaneTestLoad),
                    MethodSelectionErrors.LaneTestLoadSelectionRequired, MethodSelectionErrors.InvalidLaneTestLoadSelection))
                .AppendErrors(ValidateChoice(candidate.ConveyorTestLoad,
                    conveyors.Where(c => !c.Locked).Select(c => c.Value).ToList(), nameof(ConveyorTestLoad),
                    MethodSelectionErrors.ConveyorTestLoadSelectionRequired, MethodSelectionErrors.InvalidConveyorTestLoadSelection))
                .AppendErrors(new[]
                    {
                        Changed(previous.IndicationCollectMethod, method => method?.Name, candidate.IndicationCollectMethod, nameof(IndicationCollectMethod)),
                        Changed(previous.UseNonAWIControlInstrument, x => x, candidate.UseNonAWIControlInstrument, nameof(UseNonAWIControlInstrument)),
                        Changed(previous.LaneTestLoad, x => x, candidate.LaneTestLoad, nameof(LaneTestLoad)),
                        Changed(previous.ConveyorTestLoad, x => x, candidate.ConveyorTestLoad, nameof(ConveyorTestLoad))
                    }.Where(error => error != null))
                .Map(method => new TestMethodsEssence(
                    Keep(previous.IndicationCollectMethod, method),
                    Keep(previous.UseNonAWIControlInstrument, candidate.UseNonAWIControlInstrument),
                    Keep(previous.LaneTestLoad, candidate.LaneTestLoad),
                    Keep(previous.ConveyorTestLoad, candidate.ConveyorTestLoad),
                    lanes, conveyors));
        }

        /// <summary>
        /// A test load is calibrated: its lane and conveyor are fixed.
        /// </summary>
        public TestMethodsEssence WithCalibrationPerformed() =>
            With(IndicationCollectMethod, UseNonAWIControlInstrument, Lock(LaneTestLoad), Lock(ConveyorTestLoad));

        /// <summary>
        /// A test is performed: every choice is fixed.
        /// </summary>
        public TestMethodsEssence WithTestsPerformed() =>
            With(Lock(IndicationCollectMethod), Lock(UseNonAWIControlInstrument), Lock(LaneTestLoad), Lock(ConveyorTestLoad));

        protected virtual TestMethodsEssence With(Lockable<IndicationCollectMethod> method, Lockable<bool> nonAwi,
            Lockable<int?> lane, Lockable<int?> conveyor) =>
            new(method, nonAwi, lane, conveyor, AvailableLaneTestLoadOptions, AvailableConveyorTestLoadOptions);

        private static Lockable<T> Lock<T>(Lockable<T> value) => new(value.Value, true);

        private static Lockable<T> Keep<T>(Lockable<T> previous, T value) => previous.Locked ? previous : new Lockable<T>(value, false);

        private static ValidationError Changed<T, TValue>(Lockable<T> previous, Func<T, TValue> value, TValue candidate, string propertyName) =>
            previous.Locked && !Equals(value(previous.Value), candidate) ? MethodSelectionErrors.TestMethodsModificationNotAllowed(propertyName) : null;

        private static Lockable<int?> Only(IReadOnlyCollection<int?> options) =>
            options.Count == 1 ? new Lockable<int?>(options.First(), true) : new Lockable<int?>(null, false);

        private static IEnumerable<ValidationError> ValidateChoice(int? choice, IReadOnlyCollection<int?> options,
            string propertyName, Func<string, ValidationError> required, Func<string, ValidationError> invalid)
        {
            if (!choice.HasValue)
                yield return required(propertyName);
            else if (!options.Contains(choice))
                yield return invalid(propertyName);
        }

        private static (IReadOnlyCollection<int?> lanes, IReadOnlyCollection<Lockable<int?>> conveyors) Options(DeviceDescriptor device) =>
            (device.LaneNumbers.Select(n => (int?)n).ToList(),
             device.Conveyors.Select(c => new Lockable<int?>(c.Number, c.SumScale)).ToList());

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return IndicationCollectMethod.Value;
            yield return UseNonAWIControlInstrument.Value;
            yield return LaneTestLoad.Value;
            yield return ConveyorTestLoad.Value;
        }
    }
}
