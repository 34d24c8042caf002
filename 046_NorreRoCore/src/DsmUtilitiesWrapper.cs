/*
 * Implements IDsmUtilitiesWrapper by forwarding each call to an injected utilities service, so
 * callers depend only on the interface.
 */
using System.IO;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core
{
	public class DsmUtilitiesWrapper : IDsmUtilitiesWrapper
	{
		private readonly IUtilitiesService _utilitiesService;

		public DsmUtilitiesWrapper(IUtilitiesService utilitiesService)
		{
			_utilitiesService = utilitiesService;
		}

		public string GetDsmUserName()
		{
			return _utilitiesService.GetDsmUserName();
		}

		public string GetUserAttributeFromDrm(string technicianNumber, string attributeName)
		{
			return _utilitiesService.GetUserAttributeFromDrm(technicianNumber, attributeName);
		}

		/// <summary>
		/// Each path property asks the service again on every read, and none of them is cached.
		/// </summary>
		public string LocalUserAppDataPath => _utilitiesService.GetLocalUserAppDataPath();
		public string LocalUserAppDataConfigPath => _utilitiesService.GetLocalUserAppDataConfigPath();
		public string LocalUserAppDataSetupPath => _utilitiesService.GetLocalUserAppDataSetupPath();
		public string LocalDataRootPath => _utilitiesService.GetLocalDataRootPath();
		/// <summary>
		/// Unlike the other paths, this one comes from the process's current working directory,
		/// which can differ from the executable's folder.
		/// </summary>
		public string ApplicationRootPath => Directory.GetCurrentDirectory();
	}
}
