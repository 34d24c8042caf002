using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

/// <summary>
/// Fixed set of reasons for leaving out the dynamic reproducibility test (the remark options the
/// method selection's certificate remarks screen offers under its reproducibility title).
/// </summary>
public class NoReproducibilityTestReason : EnumTypeValueObject<NoReproducibilityTestReason>
{
    private NoReproducibilityTestReason()
    {
    }

    public NoReproducibilityTestReason(string name) : base(name, null)
    {
    }

    public static IEnumerable<NoReproducibilityTestReason> Reasons => GetAllEnumValues;

    public static readonly NoReproducibilityTestReason StartStopMode = new(nameof(StartStopMode));
    public static readonly NoReproducibilityTestReason OnlyContinuousOperation = new(nameof(OnlyContinuousOperation));
    public static readonly NoReproducibilityTestReason Other = new(nameof(Other));

    public static Result<NoReproducibilityTestReason, IValidationState> Create(string name) =>
        ValidateName(name).Map(_ => GetValueFromNameOrDisplayName(name));
}
