/*
 * Produces an ITestLoadService for whichever AWICC context resolver the caller supplies.
 */
#region Using Directives

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;

#endregion

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
	public interface ITestLoadServiceFactory
	{
		ITestLoadService CreateService(IAWICCContextResolver ctxResolver);
	}
}
