using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects
{
    /// <summary>
    /// The reference net and gross weights of a calibrated article and their measurement uncertainty.
    /// </summary>
    public sealed class TestLoadCalibrationResults : ValueObject
    {
        private TestLoadCalibrationResults(decimal referenceNetWeight, decimal referenceGrossWeight, decimal measurementUncertainty)
        {
            ReferenceNetWeight = referenceNetWeight;
            ReferenceGrossWeight = referenceGrossWeight;
            MeasurementUncertainty = measurementUncertainty;
        }

        public static TestLoadCalibrationResults Create(decimal referenceNetWeight, decimal referenceGrossWeight, decimal measurementUncertainty) =>
            new(referenceNetWeight, referenceGrossWeight, measurementUncertainty);

        public decimal ReferenceNetWeight { get; }

        public decimal ReferenceGrossWeight { get; }

        public decimal MeasurementUncertainty { get; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ReferenceNetWeight;
            yield return ReferenceGrossWeight;
            yield return MeasurementUncertainty;
        }
    }
}
