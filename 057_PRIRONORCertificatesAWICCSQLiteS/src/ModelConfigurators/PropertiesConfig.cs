namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
	/// <summary>
	/// Column lengths of the property table (flag and value rows stored by type and number).
	/// </summary>
	public static class PropertiesConfig
	{
		public const int PropertyTypeMaxLength = 50;
		public const int PropertyValueMaxLength = 100;
	}
}
