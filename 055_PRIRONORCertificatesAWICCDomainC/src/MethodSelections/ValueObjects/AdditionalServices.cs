using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The services done beside the calibration.
    /// </summary>
    public sealed class AdditionalServices : ValueObject
    {
        private AdditionalServices() { }

        private AdditionalServices(bool performanceVerification, bool preventiveMaintenance)
        {
            PerformanceVerification = performanceVerification;
            PreventiveMaintenance = preventiveMaintenance;
        }

        public bool PerformanceVerification { get; private set; }

        public bool PreventiveMaintenance { get; private set; }

        /// <summary>None.</summary>
        public static AdditionalServices Create() => new(false, false);

        public static AdditionalServices Create(AdditionalServicesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            return new AdditionalServices(candidate.PerformanceVerification, candidate.PreventiveMaintenance);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return PerformanceVerification;
            yield return PreventiveMaintenance;
        }
    }
}
