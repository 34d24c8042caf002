/*
 * A closed set of reasons, held as an enum-like value object with three predefined instances.
 * Create first validates the raw name, and only if that succeeds does it resolve the instance
 * whose name or display name matches.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;

public class NoEccentricityTestReason : EnumTypeValueObject<NoEccentricityTestReason>
{
    private NoEccentricityTestReason()
    {
    }

    /// <summary>
    /// The display name is passed as null, so each instance is identified by its name alone.
    /// </summary>
    public NoEccentricityTestReason(string name) : base(name, null)
    {
    }

    public static IEnumerable<NoEccentricityTestReason> Reasons => GetAllEnumValues;

    public static readonly NoEccentricityTestReason PhysicalGuides = new(nameof(PhysicalGuides));
    public static readonly NoEccentricityTestReason PackageWideEnough = new(nameof(PackageWideEnough));
    public static readonly NoEccentricityTestReason Other = new(nameof(Other));

    public static Result<NoEccentricityTestReason, IValidationState> Create(string name)
    {
        return ValidateName(name)
            .Map(_ => GetValueFromNameOrDisplayName(name));
    }
}
