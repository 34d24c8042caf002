/*
 * Immutable parameter naming a conveyor number and test type for high-resolution rounding.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding.Parameters;

public record HighResolutionRoundingConveyorParameter(int ConveyorNumber, AwiccTestType TestType);
