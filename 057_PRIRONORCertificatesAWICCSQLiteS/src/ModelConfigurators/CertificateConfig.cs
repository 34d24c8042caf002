namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
	/// <summary>
	/// Column lengths of the certificate table.
	/// </summary>
	public static class CertificateConfig
	{
		public const int CertNoMaxLen = 50;
		public const int TechIdMaxLen = 50;
		public const int CertCodeMaxLen = 50;
		public const int ServiceProviderMaxLen = 50;
	}
}
