using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates
{
    /// <summary>
    /// What the method selection needs of the device: its type, its lanes and its conveyors.
    /// </summary>
    public sealed class DeviceDescriptor : ValueObject
    {
        public AutomaticWeighingType AutomaticWeighingType { get; }

        public int NumberOfLanes { get; }

        public ConveyorsList Conveyors { get; }

        private DeviceDescriptor(AutomaticWeighingType automaticWeighingType, int numberOfLanes, ConveyorsList conveyors)
        {
            AutomaticWeighingType = automaticWeighingType;
            NumberOfLanes = numberOfLanes;
            Conveyors = conveyors ?? throw new ArgumentNullException(nameof(conveyors));
        }

        public static DeviceDescriptor Create(AutomaticWeighingType automaticWeighingType, int numberOfLanes, ConveyorsList conveyors) =>
            new(automaticWeighingType, numberOfLanes, conveyors);

        /// <summary>
        /// No range of any conveyor has a verification interval e: the legal services and the
        /// OIML tolerances, which are stated in e, cannot be applied.
        /// </summary>
        public bool HasNoEValue => Conveyors.SelectMany(c => c.Ranges).All(r => !r.E.HasValue);

        public IEnumerable<int> LaneNumbers => Enumerable.Range(1, NumberOfLanes);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return AutomaticWeighingType;
            yield return NumberOfLanes;
            yield return Conveyors;
        }
    }
}
