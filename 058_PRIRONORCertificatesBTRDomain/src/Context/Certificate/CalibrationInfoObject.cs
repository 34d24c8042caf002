using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Certificate
{
    /// <summary>
    /// The test date, the next test date and the remarks of the certificate.
    /// </summary>
    public sealed class CalibrationInfoObject : ValueObject
    {
        private CalibrationInfoObject(CalibrationInfoCandidate candidate)
        {
            CurrentTestDate = candidate.CurrentTestDate;
            NextTestDate = candidate.NextTestDate;
            Remarks = candidate.Remarks;
        }

        public DateTime CurrentTestDate { get; }
        public DateTime? NextTestDate { get; }
        public string Remarks { get; }

        internal static Result<CalibrationInfoObject, IValidationState> Create(CalibrationInfoCandidate candidate, ISpecificationFactory specificationFactory)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (specificationFactory == null) throw new ArgumentNullException(nameof(specificationFactory));

            return specificationFactory.IsSatisfiedBy(candidate).Map(_ => new CalibrationInfoObject(candidate));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return CurrentTestDate;
            yield return NextTestDate;
            yield return Remarks;
        }
    }
}
