/*
 * Holds shared column length limits for the model configuration.
 */
#region Using Directives


using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;

#endregion

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
	public static class ConfigurationConstants
	{
		/// <summary>
		/// Thirty-two matches a GUID written as hex digits without hyphens.
		/// </summary>
		public const int GuidStringLength = 32;
		public const int WsNumberLength = 60;
	}
}
