/*
 * Holds the chosen legal services, the tolerance and the MID flag as one immutable value, compared
 * by all three parts.
 */
using CSharpFunctionalExtensions;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects
{
    public sealed class MethodDescriptor : ValueObject
    {
        public LegalServices Services { get; }
        public AwiccTolerance Tolerance { get; }
        public bool MID { get; }

        private MethodDescriptor(LegalServices services, AwiccTolerance tolerance, bool mID)
        {
            Services = services;
            Tolerance = tolerance;
            MID = mID;
        }

        /// <summary>
        /// MID is false unless the caller passes true.
        /// </summary>
        public static MethodDescriptor Create(LegalServices services, AwiccTolerance tolerance, bool mid = false) => new MethodDescriptor(services, tolerance, mid);

        /// <summary>
        /// A change to MID alone makes two descriptors unequal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Services;
            yield return Tolerance;
            yield return MID;
        }
    }
}
