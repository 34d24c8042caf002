using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

/// <summary>
/// Fixed set of reasons for not calibrating every conveyor statically (the remark options the
/// method selection's certificate remarks screen offers under its static calibration title).
/// </summary>
public class NotAllConveyorsSelectedReason : EnumTypeValueObject<NotAllConveyorsSelectedReason>
{
    private NotAllConveyorsSelectedReason()
    {
    }

    public NotAllConveyorsSelectedReason(string name) : base(name, null)
    {
    }

    public static IEnumerable<NotAllConveyorsSelectedReason> Reasons => GetAllEnumValues;

    public static readonly NotAllConveyorsSelectedReason ConveyorsInaccessible = new(nameof(ConveyorsInaccessible));
    public static readonly NotAllConveyorsSelectedReason Other = new(nameof(Other));

    public static Result<NotAllConveyorsSelectedReason, IValidationState> Create(string name) =>
        ValidateName(name).Map(_ => GetValueFromNameOrDisplayName(name));
}
