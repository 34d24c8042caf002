/*
 * A flat, mutable read model describing one article used as a test load. It holds nominal weights,
 * dimensions, throughput settings, the conveyors it is assigned to, an image and a test-load
 * identifier. It has no behaviour; every property can be set freely.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels
{
    public class ArticleReadModel
    {
        public string Name { get; set; }

        public decimal NominalNetWeight { get; set; }

        public decimal NominalGrossWeight { get; set; }

        /// <summary>
        /// Nullable here, unlike the net and gross weights, so "not given" is kept apart from zero.
        /// </summary>
        public decimal? NominalTareWeight { get; set; }

        public decimal? ReferenceWeightsTestLoad { get; set; }

        public int PercentOfDeviceCapacity { get; set; }

        public bool RequiresEccentricityCalibration { get; set; }

        public decimal? TargetThroughput { get; set; }

        public decimal? Speed { get; set; }

        public decimal? CorrectionFactor { get; set; }

        public decimal NominalLoad { get; set; }

        public decimal Length { get; set; }

        public decimal Width { get; set; }

        public decimal Height { get; set; }

        /// <summary>
        /// Holds integer conveyor numbers; the collection may be null if nothing assigns it.
        /// </summary>
        public IEnumerable<int> Conveyors { get; set; }

        /// <summary>
        /// A string identifier, the same kind of value that the reference-weight read model
        /// carries.
        /// </summary>
        public string TestLoadId { get; set; }

        public bool OnAWI { get; set; }

        public byte[] ImageBytes { get; set; }

        public string NonMeasurableSpeedUnit { get; set; }


    }
}
