/*
 * Defines two constant sets for test types: short codes and their readable descriptions. Members
 * have the same names in both classes, so a code and its description pair up by member name, for
 * example DREP with "Dynamic Repeatability".
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common
{
	public static class LMDCTestTypeNames
	{
		public const string Abba = "Abba";
		public const string SECC = "SECC";
		public const string SREP = "SREP";
		public const string SEOI = "SEOI";
		public const string DREP = "DREP";
		public const string DECC = "DECC";
		public const string DRPR = "DRPR";
	}

	public static class LMDCTestTypeDesctiptionNames
	{
		public const string Abba = "Dynamic Test Load Calibration";
		public const string SECC = "Static Eccentricity";
		public const string SREP = "Static Repeatability";
		public const string SEOI = "Static Error Of Indication";
		public const string DREP = "Dynamic Repeatability";
		public const string DECC = "Dynamic Eccentricity";
		public const string DRPR = "Dynamic Reproducibility";
	}
}
