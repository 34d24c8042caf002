using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Entities
{
    public class DynamicReproducibilityTestIndication : AwiccTestIndication
    {
        /// <summary>
        /// Private, so code outside the class cannot build an empty indication; new instances come
        /// from Create.
        /// </summary>
        private DynamicReproducibilityTestIndication() { }

        /// <summary>
        /// Wraps an indication the base has already built and validated. Protected so derived types
        /// can do the same.
        /// </summary>
        protected DynamicReproducibilityTestIndication(AwiccTestIndication indication) : base(indication)
        {
        }

        /// <summary>
        /// Creates a new instance of a dynamic reproducibility test indication from a candidate, 
        /// conveyor number, and indication service.
        /// </summary>
        /// <param name="candidate">The dynamic reproducibility test indication candidate.</param>
        /// <param name="conveyorNumber">The conveyor number where the indication belongs.</param>
        /// <param name="indicationService">The service used to calculate the indication values.</param>
        /// <returns>A result containing the newly created dynamic reproducibility test indication or validation errors.</returns>
        public static Result<DynamicReproducibilityTestIndication, IValidationState> Create(DynamicReproducibilityTestIndicationCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService)
        {
            // The base does all creation and validation, fixed to the Dynamic test type. Map runs
            // only on success, so a failed validation state is passed through and no instance is
            // built.
            return AwiccTestIndication.Create(candidate, conveyorNumber, indicationService, AwiccTestType.Dynamic, false)
                                      .Map(indication => new DynamicReproducibilityTestIndication(indication));
        }
    }
}
