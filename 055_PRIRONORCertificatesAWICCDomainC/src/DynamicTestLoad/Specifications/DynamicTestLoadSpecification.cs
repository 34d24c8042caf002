/*
 * Validates a dynamic test load candidate. It reads the current method selection, extracts the
 * conveyor test-load setting, and runs DynamicTestLoadDefinition.Validate with the tolerance
 * validator. A failure in either the method-selection load or the validation becomes the returned
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Specifications
{
    public class DynamicTestLoadSpecification : ISpecification<DynamicTestLoadCandidate>
    {
        private readonly IToleranceValidator _toleranceValidator;
        private readonly IMethodSelectionRepository _methodSelection;

        public DynamicTestLoadSpecification(IToleranceValidator toleranceValidator, IMethodSelectionRepository methodSelection)
        {
            _toleranceValidator = toleranceValidator ?? throw new ArgumentNullException(nameof(toleranceValidator));
            _methodSelection = methodSelection ?? throw new ArgumentNullException(nameof(methodSelection));
        }

        /// <summary>
        /// The pipeline runs in order. Pure wraps the non-null candidate. Bind fetches the method
        /// selection synchronously with an uncancellable token. Map takes ConveyorTestLoad.Value.
        /// Check runs Validate but keeps that value on success. AsUnit then discards it. If the
        /// setting is null, GetValueOrDefault passes the underlying type's default value into
        /// Validate.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(DynamicTestLoadCandidate candidate)
        => ValidationStateBuilder.AsUnit(
                            Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                        .Bind(_ => _methodSelection.GetAsync(System.Threading.CancellationToken.None)
                        .GetAwaiter()
                        .GetResult()
                        .Map(res => res.TestMethods.ConveyorTestLoad.Value))
                        .Check(calConveyor => Aggregate.DynamicTestLoadDefinition.Validate(candidate, _toleranceValidator, calConveyor.GetValueOrDefault())));
    }
}
