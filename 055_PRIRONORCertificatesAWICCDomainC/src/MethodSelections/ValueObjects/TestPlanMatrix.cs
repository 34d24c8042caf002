using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// Which tests run on each conveyor of each lane.
    /// </summary>
    public sealed class TestPlanMatrix : ValueObject
    {
        private TestPlanMatrix() { }

        private TestPlanMatrix(IReadOnlyCollection<TestPlanLaneConfiguration> lanes) => LaneConfigurationList = lanes;

        public IReadOnlyCollection<TestPlanLaneConfiguration> LaneConfigurationList { get; private set; }

        private IEnumerable<TestPlanConveyorConfiguration> Conveyors => LaneConfigurationList.SelectMany(l => l.ConveyorConfigurationList);

        /// <summary>Every conveyor of every lane, no test chosen.</summary>
        public static TestPlanMatrix Create(DeviceDescriptor deviceDescriptor)
        {
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            return new TestPlanMatrix(deviceDescriptor.LaneNumbers
                .Select(lane => new TestPlanLaneConfiguration(lane, deviceDescriptor.Conveyors
                    .Select(c => new TestPlanConveyorConfiguration(c.Number, c.SumScale)).ToList()))
                .ToList());
        }

        /// <summary>
        /// The candidate's plan; its lanes and conveyors must be the device's.
        /// </summary>
        public static Result<TestPlanMatrix, IValidationState> Create(TestPlanMatrixCandidate candidate, DeviceDescriptor deviceDescriptor)
        {
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            if (candidate?.LaneConfigurationList == null)
                return Create(deviceDescriptor);

            var errors = new List<ValidationError>();
            var lanes = new List<TestPlanLaneConfiguration>();
            foreach (var lane in candidate.LaneConfigurationList)
            {
                if (!deviceDescriptor.LaneNumbers.Contains(lane.LaneNumber))
                {
                    errors.Add(GeneralErrors.ElementNotFound(lane.LaneNumber, nameof(TestPlanLaneConfiguration.LaneNumber)));
                    continue;
                }
                var conveyors = new List<TestPlanConveyorConfiguration>();
                foreach (var conveyor in lane.ConveyorConfigurationList ?? Array.Empty<TestPlanConveyorConfigurationCandidate>())
                {
                    var deviceConveyor = deviceDescriptor.Conveyors.GetConveyor(conveyor.ConveyorNumber);
                    if (deviceConveyor == null)
                        errors.Add(GeneralErrors.ElementNotFound(conveyor.ConveyorNumber, nameof(TestPlanConveyorConfiguration.ConveyorNumber)));
                    else
                        conveyors.Add(new TestPlanConveyorConfiguration(conveyor, deviceConveyor.SumScale));
                }
                lanes.Add(new TestPlanLaneConfiguration(lane.LaneNumber, conveyors));
            }

            return ValidationStateBuilder.Pure()
                .AppendErrors(errors)
                .Map(() => new TestPlanMatrix(lanes));
        }

        /// <summary>
        /// The plan the calibrations call for: the dynamic repeatability test on every conveyor,
        /// and the static tests on every conveyor but a sum scale with a static calibration, else
        /// on the conveyor the test loads are calibrated on.
        /// </summary>
        public void SetTestPlanMatrixDefaults(TestMethodsCandidate testMethods, CalibrationServicesCandidate services)
        {
            if (testMethods == null) throw new ArgumentNullException(nameof(testMethods));
            if (services == null) throw new ArgumentNullException(nameof(services));

            foreach (var lane in LaneConfigurationList)
                foreach (var conveyor in lane.ConveyorConfigurationList)
                {
                    var testLoadConveyor = lane.LaneNumber == testMethods.LaneTestLoad && conveyor.ConveyorNumber == testMethods.ConveyorTestLoad;
                    conveyor.SetStatic(!conveyor.SumScale && (services.StaticCalibration || testLoadConveyor));
                    conveyor.ConfigureDynamicRepeatability = services.DynamicCalibration;
                }
        }

        public void SetStaticConfiguration(int conveyorNumber, int laneNumber, bool value) =>
            LaneConfigurationList.Where(l => l.LaneNumber == laneNumber)
                .SelectMany(l => l.ConveyorConfigurationList)
                .Where(c => c.ConveyorNumber == conveyorNumber)
                .ToList()
                .ForEach(c => c.SetStatic(value));

        public void SetDynamicEccentricityConfiguration(bool value) =>
            Conveyors.ToList().ForEach(c => c.ConfigureDynamicEccentricity = value);

        public void SetDynamicReproducibilityConfiguration(bool value) =>
            Conveyors.ToList().ForEach(c => c.ConfigureDynamicReproducibility = value);

        protected override IEnumerable<object> GetEqualityComponents() => LaneConfigurationList;
    }

    public sealed class TestPlanLaneConfiguration : ValueObject
    {
        private TestPlanLaneConfiguration() { }

        internal TestPlanLaneConfiguration(int laneNumber, IReadOnlyCollection<TestPlanConveyorConfiguration> conveyors)
        {
            LaneNumber = laneNumber;
            ConveyorConfigurationList = conveyors;
        }

        public int LaneNumber { get; private set; }

        public IReadOnlyCollection<TestPlanConveyorConfiguration> ConveyorConfigurationList { get; private set; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LaneNumber;
            foreach (var conveyor in ConveyorConfigurationList)
                yield return conveyor;
        }
    }

    public sealed class TestPlanConveyorConfiguration : ValueObject
    {
        private TestPlanConveyorConfiguration() { }

        internal TestPlanConveyorConfiguration(int conveyorNumber, bool sumScale)
        {
            ConveyorNumber = conveyorNumber;
            SumScale = sumScale;
        }

        internal TestPlanConveyorConfiguration(TestPlanConveyorConfigurationCandidate candidate, bool sumScale)
            : this(candidate.ConveyorNumber, sumScale)
        {
            ConfigureStaticRepeatability = candidate.ConfigureStaticRepeatability;
            ConfigureStaticEccentricity = candidate.ConfigureStaticEccentricity;
            ConfigureStaticEOI = candidate.ConfigureStaticEOI;
            ConfigureDynamicRepeatability = candidate.ConfigureDynamicRepeatability;
            ConfigureDynamicEccentricity = candidate.ConfigureDynamicEccentricity;
            ConfigureDynamicReproducibility = candidate.ConfigureDynamicReproducibility;
        }

        public int ConveyorNumber { get; private set; }

        /// <summary>A sum scale conveyor (it totals the others).</summary>
        public bool SumScale { get; private set; }

        public bool ConfigureStaticRepeatability { get; internal set; }
        public bool ConfigureStaticEccentricity { get; internal set; }
        public bool ConfigureStaticEOI { get; internal set; }
        public bool ConfigureDynamicRepeatability { get; internal set; }
        public bool ConfigureDynamicEccentricity { get; internal set; }
        public bool ConfigureDynamicReproducibility { get; internal set; }

        internal void SetStatic(bool value)
        {
            ConfigureStaticRepeatability = value;
            ConfigureStaticEccentricity = value;
            ConfigureStaticEOI = value;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ConveyorNumber;
            yield return SumScale;
            yield return ConfigureStaticRepeatability;
            yield return ConfigureStaticEccentricity;
            yield return ConfigureStaticEOI;
            yield return ConfigureDynamicRepeatability;
            yield return ConfigureDynamicEccentricity;
            yield return ConfigureDynamicReproducibility;
        }
    }
}
