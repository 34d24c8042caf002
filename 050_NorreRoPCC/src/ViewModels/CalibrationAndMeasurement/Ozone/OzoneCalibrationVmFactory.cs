/*
 * Creates an OzoneCalibrationVM for each call. The navigation, language, proxy and date-format
 * services are injected once and shared by every view model it builds. The certificate, screen
 * name, display options and parent come from the caller.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone
{
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PCC.Contracts;
    using PRIRONOR.Certificates.PCC.Models.Calibration;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Models;
    using NorreRo.Core.Processes;
    using NorreRo.Core.ViewModels;
    using FluentValidation;

    public class OzoneCalibrationVmFactory : IOzoneCalibrationVmFactory
    {
        private readonly ICertificateNavigation _certificateNavigation;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _languageInstance;
        private readonly IProxy _proxy;

        public OzoneCalibrationVmFactory(IProxy proxy,
            ICertificateNavigation certificateNavigation,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ILanguageInstance languageInstance)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _languageInstance = languageInstance;
        }

        /// <summary>
        /// Each call returns a new instance typed as ICalibrationDisplayModel. The constructor
        /// takes the screen name before the date-format provider and the display options last, so
        /// arguments must be passed in that order.
        /// </summary>
        public ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName, Options displayOptions, CalibrationVM parentVm)
        {
            return new OzoneCalibrationVM(certificate, _proxy, _certificateNavigation, _languageInstance, screenName, _dateTimeFormatProvider, parentVm, displayOptions);
        }
    }
}
