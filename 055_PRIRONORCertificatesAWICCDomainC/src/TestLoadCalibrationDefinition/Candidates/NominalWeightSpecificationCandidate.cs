/*
 * Record extending the inherited test load candidate with a suggested ranged test load and
 * conveyor number.
 */
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

public record NominalWeightSpecificationCandidate : TestLoadCandidate
{
	public RangedNumeric SuggestedTestLoad { get; set; }

	/// <summary>
	/// Unset, this int stays zero.
	/// </summary>
	public int ConveyorNumber { get; set; }
}
