/*
 * Adapts ElectricalComponent.Validate to the ISpecification contract so a whole
 * ElectricalComponentCandidate can be checked without building a component. Success carries Unit;
 * failure carries the validation state with its errors.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Specifications
{
    public class ElectricalComponentsSpecification : ISpecification<ElectricalComponentCandidate>
    {

        /// <summary>
        /// Determines whether the specified candidate is valid
        /// </summary>
        /// <param name="candidate">The candidate to check</param>
        public Result<Unit, IValidationState> IsSatisfiedBy(ElectricalComponentCandidate candidate)
        {
            // Delegates entirely; every rule, including how a null candidate is treated, lives in
            // ElectricalComponent.Validate.
            return ElectricalComponent.Validate(candidate);
        }
    }
}
