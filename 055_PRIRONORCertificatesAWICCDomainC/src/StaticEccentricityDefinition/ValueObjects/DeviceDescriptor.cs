/*
 * Bundles a device's ranges, automatic weighing class and mass unit into one immutable value. Two
 * factories exist: one takes already-built values and cannot fail, the other parses the class and
 * unit names and returns a validation result. In the parsing factory the class name is checked
 * first, so when it is unknown the unit name is never parsed and only the class failure is
 * reported. Equality compares the three parts in order.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.ResultExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects
{
    public sealed class DeviceDescriptor : ValueObject
    {
        public RangeList Ranges { get; }
        public AutomaticWeighingClass AutomaticWeighingClass { get; }
        public MassUnitOfMeasure MassUnitOfMeasure { get; }

        private DeviceDescriptor(RangeList ranges, AutomaticWeighingClass automaticWeighingClass, MassUnitOfMeasure massUnitOfMeasure)
        {
            Ranges = ranges;
            AutomaticWeighingClass = automaticWeighingClass;
            MassUnitOfMeasure = massUnitOfMeasure;
        }

        /// <summary>
        /// Does no checks, so the caller must pass valid, already-created parts.
        /// </summary>
        public static DeviceDescriptor Create(RangeList ranges, AutomaticWeighingClass automaticWeighingClass, MassUnitOfMeasure massUnitOfMeasure) => 
            new DeviceDescriptor(ranges, automaticWeighingClass, massUnitOfMeasure);

        /// <summary>
        /// From the device settings' names of the weighing class and mass unit; an unknown name fails.
        /// </summary>
        public static Result<DeviceDescriptor, IValidationState> Create(RangeList ranges, string automaticWeighingClass, string massUnitOfMeasure) =>
            AutomaticWeighingClass.Create(automaticWeighingClass)
                .Bind(weighingClass => MassUnitOfMeasure.Create(massUnitOfMeasure)
                    .Map(unit => new DeviceDescriptor(ranges, weighingClass, unit)));

        /// <summary>
        /// Two descriptors are equal only when all three parts are equal; Ranges is compared by its
        /// own equality.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Ranges;
            yield return AutomaticWeighingClass;
            yield return MassUnitOfMeasure;
        }
    }
}
