/*
 * Builds a copy of an indication summary that hides the base IsEnabled with its own property. The
 * backing field defaults to true, so copies report enabled unless an initializer sets it.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State.Indications;

public record StaticEccentricityTestIndicationStateDto : StaticEccentricityIndicationSummaryDto
{
    public new bool IsEnabled
    {
        get => _isEnabled;
        init => _isEnabled = value;
    }

    private readonly bool _isEnabled = true;

    public StaticEccentricityTestIndicationStateDto(StaticEccentricityIndicationSummaryDto original) : base(original) { }
}
