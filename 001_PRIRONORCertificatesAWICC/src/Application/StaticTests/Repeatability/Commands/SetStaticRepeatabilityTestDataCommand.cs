using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands;

/// <summary>
/// Set static repeatability test data.
/// </summary>
public class SetStaticRepeatabilityTestDataCommand
    : IRequest
    {
    /// <summary>
    /// Init-only properties, so the command cannot change after it is built.
    /// </summary>
    public StaticTestId TestId { get; init; }

    /// <summary>
    /// Describes test load used for the test.
    /// </summary>
    public TestLoadDto TestLoad { get; init; }

    /// <summary>
    /// Tare weight.
    /// </summary>
    public RangedNumeric? Tare { get; init; }
    }
