/*
 * Creates the TOC calibration display model and configures it from the certificate's device model
 * and the display option. CreateAndSetupViewModel builds the view model, then InitializeViewModel
 * picks one of four config profiles from the model family and the as-found/as-left option and
 * applies it to the new instance. Certificates without a device model, and unsupported models, end
 * in exceptions, so no view model is returned in those cases.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc.ConfigProfiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public class TocCalibrationVmFactory : ITocCalibrationVmFactory
    {
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _certificateNavigation;
        private readonly ILanguageInstance _langInstance;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly IViewModelConfigProfileFactory _modelConfigProfileFactory;

        public TocCalibrationVmFactory(IProxy proxy, ICertificateNavigation certificateNavigation, ILanguageInstance langInstance, IDateTimeFormatProvider dateTimeFormatProvider, IViewModelConfigProfileFactory modelConfigProfileFactory)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _langInstance = langInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _modelConfigProfileFactory = modelConfigProfileFactory;
        }

        public ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName, Options displayOptions, CalibrationVM parentVm)
        {
            var vm = new TocCalibrationVM(certificate, _proxy, _certificateNavigation, _langInstance, screenName, _dateTimeFormatProvider, parentVm);

            // A missing device and a device without a model both give null here and stop with
            // InvalidOperationException.
            var config = certificate.Device?.DeviceModel;
            if (config == null) throw new System.InvalidOperationException("Model is not set");

            InitializeViewModel(vm, config.Value, displayOptions);

            return vm;
        }

        private void InitializeViewModel(TocCalibrationVM vm, PCCSupportedDeviceModel model, Options displayOptions)
        {
            // The four TOC126 variants share the A profiles, TOC126AT uses the B profiles, and any
            // other model throws NotSupportedException.
            switch (model)
            {
                case PCCSupportedDeviceModel.TOC126:
                case PCCSupportedDeviceModel.TOC126PCC:
                case PCCSupportedDeviceModel.TOC126PS:
                case PCCSupportedDeviceModel.TOC126PST:
                    InitializeTOC126(vm, displayOptions);
                    break;
                case PCCSupportedDeviceModel.TOC126AT:
                    InitializeTOC126AT(vm, displayOptions);
                    break;
                default:
                    throw new System.NotSupportedException($"Unsupported model {model}");
            }
        }

        private void InitializeTOC126(TocCalibrationVM vm, Options displayOptions)
        {
            // Any option other than AsFound selects the as-left profile.
            if (displayOptions == Options.AsFound)
            {
                // For example, a TOC126PS certificate shown AsFound ends here with
                // TocAsFoundAProfile.
                _modelConfigProfileFactory.CreateConfigProfile<TocAsFoundAProfile, TocCalibrationVM>().ApplyProfile(vm);
            }
            else //OptionB
            {
                _modelConfigProfileFactory.CreateConfigProfile<TocAsLeftAProfile, TocCalibrationVM>().ApplyProfile(vm);
            }

        }

        private void InitializeTOC126AT(TocCalibrationVM vm, Options displayOptions)
        {
            if (displayOptions == Options.AsFound)
            {
                // A TOC126AT certificate shown AsFound gets TocAsFoundBProfile; any other option
                // falls through to TocAsLeftBProfile below.
                _modelConfigProfileFactory.CreateConfigProfile<TocAsFoundBProfile, TocCalibrationVM>().ApplyProfile(vm);
            }
            else //OptionB
            {
                _modelConfigProfileFactory.CreateConfigProfile<TocAsLeftBProfile, TocCalibrationVM>().ApplyProfile(vm);
            }
        }
    }
}
