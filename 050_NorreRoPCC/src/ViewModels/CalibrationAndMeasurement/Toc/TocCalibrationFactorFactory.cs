/*
 * Builds TocCalibrationFactorVM children for a TOC calibration view model. It supplies the proxy,
 * navigation, language and date-format services held since construction, so callers pass only the
 * parent, the factor's position and its mark count.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public class TocCalibrationFactorFactory : ITocCalibrationFactorFactory
    {
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _certificateNavigation;
        private readonly ILanguageInstance _languageInstance;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;

        public TocCalibrationFactorFactory(IProxy proxy, ICertificateNavigation certificateNavigation, ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _languageInstance = languageInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
        }

        public TocCalibrationFactorVM CreateFactor(TocCalibrationVM parentVm, int index, int markCount)
        {
            // The screen name is passed as null, and the certificate is taken from parentVm inside
            // the child's constructor.
            var vm = new TocCalibrationFactorVM(_proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, parentVm, index, markCount);
            return vm;
        }
    }
}
