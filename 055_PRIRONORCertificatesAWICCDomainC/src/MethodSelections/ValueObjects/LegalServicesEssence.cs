using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The legal services chosen for the certificate as entered, not yet checked against each
    /// other; LegalServices is the checked form.
    /// </summary>
    public class LegalServicesEssence : ValueObject
    {
        protected LegalServicesEssence()
        {
        }

        protected LegalServicesEssence(bool legalVerification, bool legalCertification)
        {
            LegalVerification = legalVerification;
            LegalCertification = legalCertification;
        }

        public bool LegalVerification { get; private set; }

        public bool LegalCertification { get; private set; }

        /// <summary>No legal service.</summary>
        public static LegalServicesEssence Create() => new LegalServicesEssence(false, false);

        public static LegalServicesEssence Create(LegalServicesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return new LegalServicesEssence(candidate.LegalVerification, candidate.LegalCertification);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LegalVerification;
            yield return LegalCertification;
        }
    }
}
