/*
 * Validates a pre-test candidate for a control instrument by handing it to the static Validate of
 * the pre-test aggregate. The indication service and specification factory given at construction
 * are passed along. The candidate is wrapped in a validation result and combined with the
 * aggregate's result, then collapsed to Unit. What is left is either success or the collected
 * validation state.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Specifications;

public class NAWIControlInstrumentSpecification : ISpecification<NAWIControlInstrumentPreTestCandidate>
{
    private readonly INAWIIndicationService _nAWIIndicationService;

    private readonly ISpecificationFactory _specificationFactory;

    /// <summary>
    /// Both dependencies are required, so a missing one fails when the object is constructed rather
    /// than later during validation.
    /// </summary>
    public NAWIControlInstrumentSpecification(INAWIIndicationService nAWIIndicationService, ISpecificationFactory specificationFactory)
    {
        _nAWIIndicationService = nAWIIndicationService ??
                     throw new ArgumentNullException(nameof(nAWIIndicationService));
        _specificationFactory = specificationFactory ??
                          throw new ArgumentNullException(nameof(specificationFactory));
    }

    /// <summary>
    /// A null candidate throws instead of becoming a validation error. Errors from Validate come
    /// out through Combine, and on success the values are dropped by AsUnit.
    /// </summary>
    public Result<Unit, IValidationState> IsSatisfiedBy(NAWIControlInstrumentPreTestCandidate candidate) =>
        ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
            .Combine(
                NAWIControlInstrumentPreTest.Validate(candidate, _nAWIIndicationService, _specificationFactory),
                ValidationStateBuilder.Ignore)
            .AsUnit();
}
