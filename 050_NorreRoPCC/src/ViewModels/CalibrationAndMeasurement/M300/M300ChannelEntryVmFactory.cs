/*
 * Builds channel entry view models for the M300 calibration. It holds the shared services injected
 * once, so the parent supplies only the per-row type, point label and limit.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
	public class M300ChannelEntryVmFactory : IM300ChannelEntryVmFactory
	{
		private readonly ICertificateNavigation _certificateNavigation;
		private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
		private readonly ILanguageInstance _languageInstance;
		private readonly IProxy _proxy;

		public M300ChannelEntryVmFactory(IProxy proxy, ICertificateNavigation certificateNavigation, ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider)
		{
			_proxy = proxy;
			_certificateNavigation = certificateNavigation;
			_languageInstance = languageInstance;
			_dateTimeFormatProvider = dateTimeFormatProvider;
		}

		public M300ChannelEntryVM CreateEntryVm(M300CalibrationVM parentVm, M300ChannelEntryVM.ChannelEntryType entryType, string calibrationPointValue, decimal limit)
		{
			// The certificate comes from the parent's CurrentCertificate and the screen name is
			// passed as null. Each entry therefore uses whatever certificate the parent holds at
			// the moment the entry is created.
			return new M300ChannelEntryVM(parentVm.CurrentCertificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, parentVm, entryType, calibrationPointValue, limit);
		}
	}
}
