/*
 * Builds the calibration view model for a certificate's conductivity/resistivity device. A
 * CRUCalibrationVM is constructed from the injected services and the call's certificate, screen
 * name and parent. The profile factory then creates a configuration profile chosen by the
 * certificate's device model, and that profile is applied to the view model.
 * ConductivityResitivityCompUncomp_1_10 and _11_99 share ConductivityResistivityProfile, and
 * UniCond gets UniCondProfile. A certificate with no device or model, or any other model, ends in
 * an exception instead of a view model.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU
{
    public class CRUCalibrationVmFactory : ICRUCalibrationVmFactory
    {
        /// <summary>
        /// Services held for the factory's lifetime; the first four are passed into every view
        /// model it builds.
        /// </summary>
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _certificateNavigation;
        private readonly ILanguageInstance _languageInstance;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly IViewModelConfigProfileFactory _configProfileFactory;

        public CRUCalibrationVmFactory(IProxy proxy, ICertificateNavigation certificateNavigation,
            ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider, IViewModelConfigProfileFactory configProfileFactory)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _languageInstance = languageInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _configProfileFactory = configProfileFactory;
        }

        public ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName, Options displayOptions, CalibrationVM parentVm)
        {
            // The view model is built before the device model is checked, so an invalid
            // certificate still constructs one, which is dropped when an exception below is
            // thrown.
            CRUCalibrationVM vm = new CRUCalibrationVM(certificate, _proxy, _certificateNavigation,
                _languageInstance, screenName, _dateTimeFormatProvider, parentVm);

            var deviceModel = certificate.Device?.DeviceModel;

            if(deviceModel == null)
                throw new ArgumentException("Device model is empty");
            
            switch (deviceModel.Value)
            {
                case PCCSupportedDeviceModel.ConductivityResitivityCompUncomp_1_10:
                case PCCSupportedDeviceModel.ConductivityResitivityCompUncomp_11_99:
                    _configProfileFactory.CreateConfigProfile<ConfigProfiles.ConductivityResistivityProfile, CRUCalibrationVM>().ApplyProfile(vm);
                    break;
                case PCCSupportedDeviceModel.UniCond:
                    _configProfileFactory.CreateConfigProfile<ConfigProfiles.UniCondProfile, CRUCalibrationVM>().ApplyProfile(vm);
                    break;
                default:
                    // Reached for any model without a CRU profile; the message carries the enum
                    // value's name.
                    throw new NotSupportedException(string.Format("Unsupported model: {0}", deviceModel));
            }

            return vm;
        }
    }
}
