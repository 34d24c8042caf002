namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
	/// <summary>
	/// Column lengths of the customer table.
	/// </summary>
	public static class CustomerConfig
	{
		public const int MaxCityLength = 100;
		public const int MaxPostalLength = 20;
		public const int MaxStateLength = 100;
		public const int MaxContactLength = 100;
		public const int MaxPhoneLength = 50;
		public const int MaxEmailLength = 100;
		public const int ServiseOrderSoMaxLength = 50;
	}
}
