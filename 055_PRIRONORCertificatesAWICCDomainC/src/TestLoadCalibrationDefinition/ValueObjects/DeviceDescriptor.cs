using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects
{
    /// <summary>
    /// The device descriptor provides a description of the devices
    /// unit of measure, resolution limit enabled state, and the complete
    /// listing of ranges that the device can support.
    /// </summary>
    public sealed class DeviceDescriptor : ValueObject
    {
        /// <summary>
        /// No null checks are made here. Equality depends on the unit of measure, the ranges and
        /// the NAWI flag, so a change to any of them gives a different descriptor.
        /// </summary>
        private DeviceDescriptor(MassUnitOfMeasure unitOfMeasure, RangeList ranges, bool useNAWI)
        {
            UnitOfMeasure = unitOfMeasure;
            Ranges = ranges;
            UseNAWI = useNAWI;
        }

        public static DeviceDescriptor Create(MassUnitOfMeasure unitOfMeasure, RangeList ranges, bool useNAWI) =>
            new DeviceDescriptor(unitOfMeasure, ranges, useNAWI);

        public MassUnitOfMeasure UnitOfMeasure { get; }

        public bool UseNAWI { get; }

        public RangeList Ranges { get; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return UnitOfMeasure;
            yield return Ranges;
            yield return UseNAWI;
        }
    }
}
