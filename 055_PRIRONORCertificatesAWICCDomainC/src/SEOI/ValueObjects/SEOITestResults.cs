/*
 * Holds the overall pass or fail outcome of an SEOI test. It starts as Passed through Create, and
 * CalculateResult sets it from a set of indications.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects
{
    public class SEOITestResults : ValueObject
    {
        public TestResult Result { get; private set; }

        /// <summary>
        /// For entity framework.
        /// </summary>
        public SEOITestResults(TestResult result) => this.Result = result;

        internal static Result<SEOITestResults, IValidationState> Create() => ValidationStateBuilder.Pure().Map(x => new SEOITestResults(TestResult.Passed));

        /// <summary>
        /// Fails as soon as any indication failed, otherwise passes; for example, three indications
        /// with one Failed give Failed, and an empty collection gives Passed.
        /// </summary>
        public Result<Unit, IValidationState> CalculateResult(IReadOnlyCollection<SEOITestIndication> indications) =>
            ValidationStateBuilder.Pure().Tap(()=>this.Result = indications.Any(ind=> ind.Result == TestResult.Failed)? TestResult.Failed: TestResult.Passed).AsUnit();

        /// <summary>
        /// Equality depends on the Result value alone.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents() => new object[] { this.Result };

    }
}
