/*
 * Creates the M300ISMM800 calibration view model behind the ICalibrationDisplayModel interface. It
 * supplies the proxy, navigation, language and date-time format services received at construction,
 * so callers pass only the certificate, screen name and parent.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using NorreRo.Core.Processes;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
	public class M300ISMM800CalibrationVmFactory : IM300ISMM800CalibrationVmFactory
	{
		private readonly ICertificateNavigation _certificateNavigation;
		private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
		private readonly ILanguageInstance _languageInstance;
		private readonly IProxy _proxy;

		public M300ISMM800CalibrationVmFactory(IProxy proxy, ICertificateNavigation certificateNavigation, IDateTimeFormatProvider dateTimeFormatProvider, ILanguageInstance languageInstance)
		{
			_proxy = proxy;
			_certificateNavigation = certificateNavigation;
			_dateTimeFormatProvider = dateTimeFormatProvider;
			_languageInstance = languageInstance;
		}

		public ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName, Options displayOptions, CalibrationVM parentVm)
		{
			// The services go to the view model in the order proxy, navigation, language, screen
			// name, date-time provider, parent, which differs from this factory's own constructor
			// order.
			return new M300ISMM800CalibrationVM(certificate, _proxy, _certificateNavigation, _languageInstance, screenName, _dateTimeFormatProvider, parentVm);
		}
	}
}
