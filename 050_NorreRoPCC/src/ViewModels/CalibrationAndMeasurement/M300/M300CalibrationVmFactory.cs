/*
 * Creates M300 calibration view models. The constructor takes five shared services once. Each
 * CreateAndSetupViewModel call passes those same services, plus the certificate, screen name and
 * parent calibration view model, to a new M300CalibrationVM.
 */
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Contracts;

// ReSharper disable once CheckNamespace

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
    public class M300CalibrationVmFactory : IM300CalibrationVmFactory
    {
        private readonly ICertificateNavigation _certificateNavigation;
        private readonly IM300ChannelEntryVmFactory _channelEntryVmFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _languageInstance;
        private readonly IProxy _proxy;

        public M300CalibrationVmFactory(IProxy proxy, ICertificateNavigation certificateNavigation, ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider, IM300ChannelEntryVmFactory channelEntryVmFactory)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _languageInstance = languageInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _channelEntryVmFactory = channelEntryVmFactory;
        }

        /// <summary>
        /// Returns a new view model on every call, but every view model this factory creates shares
        /// the same service instances. The caller receives it only through the
        /// ICalibrationDisplayModel interface.
        /// </summary>
        public ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName, Options displayOptions, CalibrationVM parentVm)
        {
            return new M300CalibrationVM(certificate, _proxy, _certificateNavigation, _languageInstance, screenName, _dateTimeFormatProvider, parentVm, _channelEntryVmFactory);
        }
    }
}
