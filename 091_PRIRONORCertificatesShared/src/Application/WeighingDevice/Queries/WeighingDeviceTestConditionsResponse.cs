/*
 * A response record for the test-conditions query: the SkipAsFoundTesting and
 * ASensAdjPrioToAsFound flags, the adjustment weight type and a note, each a Required Lockable
 * value.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

using System.ComponentModel.DataAnnotations;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Types;

public record WeighingDeviceTestConditionsResponse
{
    [Required]
    public Lockable<bool> SkipAsFoundTesting { get; init; }

    [Required]
    public Lockable<bool> ASensAdjPrioToAsFound { get; init; }

    [Required]
    public Lockable<AdjustmentWeightType> WeightType { get; init; }

    [Required]
    public Lockable<string> Note { get; init; }
}
