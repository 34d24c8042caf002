using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities
{
    /// <summary>
    /// One package (test load) of the dynamic test load definition, keyed by its test load id.
    /// </summary>
    public class Article : DomainEntity<string>
    {
        private Article()
        {
        }

        private Article(ArticleCandidate candidate)
        {
            Id = candidate.TestLoadId;
            SetValues(candidate);
        }

        public string Name { get; private set; }
        public decimal NominalNetWeight { get; private set; }
        public decimal NominalGrossweight { get; private set; }
        public decimal? NominalTareWeight { get; private set; }
        public bool RequiresEccentricityCalibration { get; private set; }
        public decimal? TargetThroughput { get; private set; }
        public decimal? Speed { get; private set; }
        public decimal? CorrectionFactor { get; private set; }
        public decimal? Length { get; private set; }
        public decimal? Width { get; private set; }
        public decimal? Height { get; private set; }
        public byte[] ImageBytes { get; private set; }
        public int PercentOfDeviceCapacity { get; private set; }
        public IReadOnlyCollection<int> Conveyors { get; private set; } = Array.Empty<int>();
        public string NonMeasurableSpeedUnit { get; private set; }

        /// <summary> The reference weights the package's test load was built from. </summary>
        public IReadOnlyCollection<WeightId> WeightIds { get; private set; }

        /// <summary> The reference weights test load suggested for the package's calibration. </summary>
        public decimal? ReferenceWeightsTestLoad { get; private set; }

        /// <summary> The package is the one the NAWI control instrument's pre-test was run with. </summary>
        public bool UsedInNAWIPreTest { get; private set; }

        /// <summary> The gross weight the package had when the pre-test was run with it. </summary>
        public decimal? UsedInNAWIPreTestWithGrossWeight { get; private set; }

        /// <summary> The package's reference weights were calibrated (its net and tare weights are fixed). </summary>
        public bool Calibrated { get; private set; }

        /// <summary> A dynamic test ran with the package (its speed, throughput, dimensions and factor are fixed). </summary>
        public bool DynamicallyTested { get; private set; }

        internal static Article Create(ArticleCandidate candidate) => new(candidate);

        /// <summary>
        /// The values that a calibration of the package fixes have changed.
        /// </summary>
        internal bool ChangesCalibratedValues(ArticleCandidate candidate) =>
            NominalNetWeight != (candidate.NominalNetWeight ?? 0m) || NominalTareWeight != candidate.NominalTareWeight;

        /// <summary>
        /// The values that a dynamic test with the package fixes have changed.
        /// </summary>
        internal bool ChangesDynamicallyTestedValues(ArticleCandidate candidate) =>
            Speed != candidate.Speed || TargetThroughput != candidate.TargetThroughput
            || RequiresEccentricityCalibration != candidate.RequiresEccentricityCalibration
            || CorrectionFactor != candidate.CorrectionFactor || Length != candidate.Length
            || Width != candidate.Width || Height != candidate.Height
            || NonMeasurableSpeedUnit != candidate.NonMeasurableSpeedUnit;

        internal void Update(ArticleCandidate candidate)
        {
            Id = candidate.TestLoadId;
            SetValues(candidate);
        }

        internal void SetState(bool calibrated, bool dynamicallyTested)
        {
            Calibrated = calibrated;
            DynamicallyTested = dynamicallyTested;
        }

        internal void SetReferenceTestLoad(decimal? referenceWeightsTestLoad, IReadOnlyCollection<WeightId> weightIds)
        {
            ReferenceWeightsTestLoad = referenceWeightsTestLoad;
            WeightIds = weightIds;
        }

        internal void SetUsedInNAWIPreTest(decimal? grossWeight)
        {
            UsedInNAWIPreTest = grossWeight.HasValue;
            UsedInNAWIPreTestWithGrossWeight = grossWeight;
        }

        /// <summary>
        /// A speed not given in speed units has no measurable value, only its unit's name; in speed units it has
        /// no such name.
        /// </summary>
        internal void SetConfiguredSpeedUnits(bool configuredSpeedNotInSpeedUnits)
        {
            if (configuredSpeedNotInSpeedUnits) Speed = null;
            else NonMeasurableSpeedUnit = null;
        }

        private void SetValues(ArticleCandidate candidate)
        {
            Name = candidate.Name;
            NominalNetWeight = candidate.NominalNetWeight ?? 0m;
            NominalGrossweight = candidate.NominalGrossweight ?? 0m;
            NominalTareWeight = candidate.NominalTareWeight;
            RequiresEccentricityCalibration = candidate.RequiresEccentricityCalibration;
            TargetThroughput = candidate.TargetThroughput;
            Speed = candidate.Speed;
            CorrectionFactor = candidate.CorrectionFactor;
            Length = candidate.Length;
            Width = candidate.Width;
            Height = candidate.Height;
            ImageBytes = candidate.ImageBytes;
            PercentOfDeviceCapacity = Convert.ToInt32(candidate.PercentOfDeviceCapacity ?? 0m);
            Conveyors = (candidate.Conveyors ?? Enumerable.Empty<int>()).ToList();
            NonMeasurableSpeedUnit = candidate.NonMeasurableSpeedUnit;
        }
    }
}
