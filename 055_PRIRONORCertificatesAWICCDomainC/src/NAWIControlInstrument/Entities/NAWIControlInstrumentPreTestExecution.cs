/*
 * Builds a pre-test execution holding a fixed number of indications, all created with the same
 * suggested value through the indication service, and can later set all of them to a test load's
 * rounded value. Create runs Validate, then CreateIndications, then wraps the indications in a
 * read-only collection. Because Bind and Map only run after a success, a failure in either step
 * ends the chain with no entity built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities;

public class NAWIControlInstrumentPreTestExecution : Entity
{
    /// <summary>
    /// Sets how many indications CreateIndications builds for each pre-test.
    /// </summary>
    internal const int NumberOfIndications = 6;

    public IReadOnlyCollection<NAWIIndication> Indications { get; private set; }

    private NAWIControlInstrumentPreTestExecution() { }

    private NAWIControlInstrumentPreTestExecution(IEnumerable<NAWIIndication> indications)
    {
        // ToList copies the indications, so later changes to the source sequence do not reach this
        // collection.
        Indications = new ReadOnlyCollection<NAWIIndication>(indications.ToList());
    }

    private static Result<IEnumerable<NAWIIndication>, IValidationState> CreateIndications(decimal suggestedValue,
        INAWIIndicationService nAWIIndicationService)
    {
        return
            NumberOfIndications
                .EnumeratedFromOne<int>()
                .Select(position => NAWIIndication.Create(new NAWIIndicationCandidate
                {
                    Id = Guid.NewGuid(),
                    Position = position,
                    Value = suggestedValue
                }, nAWIIndicationService))
                .Aggregate();
    }

    public static Result<NAWIControlInstrumentPreTestExecution, IValidationState> Create(decimal suggestedValue,
        INAWIIndicationService nAWIIndicationService)
    {
        return
            Validate(suggestedValue)
                .Bind(_ => CreateIndications(suggestedValue, nAWIIndicationService))
                .Map(indications => new NAWIControlInstrumentPreTestExecution(indications));
    }

    /// <summary>
    /// Returns ValidationStateBuilder.Pure() without reading suggestedValue.
    /// </summary>
    public static Result<Unit, IValidationState> Validate(decimal suggestedValue) => ValidationStateBuilder.Pure();

    internal Result<Unit, IValidationState> SetIndicationsValue(RangedNumeric testLoad,
        INAWIIndicationService nAWIIndicationService)
    {
        // Passes testLoad.RoundedValue, with null as the second argument, to SetValue on every
        // indication. Aggregate enumerates the lazy Select and merges the results, and AsUnit
        // drops the payload so callers only see success or failure.
        return Indications
            .Select(c => c.SetValue(testLoad.RoundedValue, null, nAWIIndicationService))
            .Aggregate()
            .AsUnit();
    }
}
