/*
 * Holds short string codes used as property type keys for customer, certificate option, service
 * and tolerance properties.
 */
#region Using Directives


using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;

#endregion

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
	public static class PropertyTypes
	{
		public const string CustomerAddress = "CADDR";
		public const string CustomerName = "CNAME";
		public const string CertificateOptions = "CERTOPT";
		public const string Services = "SERVICE";
		public const string StandardTolerances = "STOLERANCE";
	}
}
