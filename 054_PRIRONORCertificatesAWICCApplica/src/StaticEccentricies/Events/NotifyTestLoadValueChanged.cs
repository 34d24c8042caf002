using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Events;

/// <summary>
/// Represents an event triggered when the 'Test Load' value for a static Eccentricity test has been changed. 
/// </summary>
/// <param name="Value">The new value for the 'Test Load'</param>
/// <param name="Messages">Any validation messages from the change</param>
public sealed record NotifyTestLoadValueChanged(RangedNumeric Value, ValidationErrorCollection Messages) 
    : IApplicationEvent;
