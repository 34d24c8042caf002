/*
 * Describes a static eccentricity test for the application layer, grouping its setup, execution
 * and results parts with the progress state that identifies it. Flags track sending to the AWI,
 * completion, result collection, manual entry and custom tolerance, alongside the tolerance name
 * and device settings. It derives from ValidatableStatefulObject over StaticEccentricityState.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

public class StaticEccentricityDto : ValidatableStatefulObject<StaticEccentricityState>
{
    public StaticEccentricityTestSetupDto Setup { get; set; } = null!;
    public StaticEccentricityTestExecutionDto Execution { get; set; } = null!;
    public StaticEccentricityTestResultsDto Results { get; set; } = null!;

    /// <summary>
    /// This is the same progress-state type that the set-test-load command turns into a test id.
    /// </summary>
    public StaticTestProgressStateDto TestId { get; set; } = null!;
    public bool TestSentToAWI { get; set; }
    public bool Completed { get; set; }
    public bool TestResultsCollected { get; set; }
    public bool IsManualEntry { get; set; }
    public string Tolerance { get; set; } = null!;
    public bool IsCustomTolerance { get; set; }
    public DeviceSettingsDto DeviceInfo { get; set; } = null!;
}
