/*
 * String constants for the left, right and center band sides.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common
{
	public static class LMDCBandSideNames
	{
		public const string Left = "Left";
		public const string Right = "Right";
		public const string Center = "Center";
	}
}
