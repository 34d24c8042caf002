/*
 * String constants naming the two test load types in upper case.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common
{
	public static class LMDCTestLoadTypeNames
	{
		public const string ReferenceWeights = "REFERENCEWEIGHTS";
		public const string Package = "PACKAGE";
	}
}
