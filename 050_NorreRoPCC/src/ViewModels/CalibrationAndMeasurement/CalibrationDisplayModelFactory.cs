/*
 * Chooses and builds the calibration display model for a certificate from the certificate's device
 * model. A static table maps each supported device model to one of six calibration kinds.
 * CreateDisplayModel looks the model up in that table and hands the certificate, screen name,
 * options and parent view model unchanged to the injected factory for that kind. A certificate
 * with no device, a None model or a model missing from the table yields null rather than an
 * exception, so callers must handle a null result.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc;
using System;
using System.Collections.Generic;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement
{
    /// <summary>
    /// Holds no state of its own beyond the six injected per-kind factories, so one instance can
    /// serve any number of certificates.
    /// </summary>
    public class CalibrationDisplayModelFactory : ICalibrationDisplayModelFactory
    {
        /// <summary>
        /// One factory per calibration kind; the switch in CreateDisplayModel decides which one is
        /// called, and the others are left untouched.
        /// </summary>
        private readonly IM300ISMM800CalibrationVmFactory _m300ISMM800CalibrationVmFactory;
        private readonly IResTempChannelCalibrationVmFactory _tempResChannelCalibrationVmFactory;
        private readonly ITocCalibrationVmFactory _tocCalibrationVmFactory;
        private readonly IM300CalibrationVmFactory _m300CalibrationVmFactory;
        private readonly ICRUCalibrationVmFactory _cruCalibrationVmFactory;
        private readonly IOzoneCalibrationVmFactory _ozoneCalibrationVmFactory;

        public CalibrationDisplayModelFactory(IM300ISMM800CalibrationVmFactory m300ISMM800CalibrationVmFactory, IResTempChannelCalibrationVmFactory tempResChannelCalibrationVmFactory, ITocCalibrationVmFactory tocCalibrationVmFactory, IM300CalibrationVmFactory m300CalibrationVmFactory, ICRUCalibrationVmFactory cruCalibrationVmFactory, IOzoneCalibrationVmFactory ozoneCalibrationVmFactory)
        {
            _m300ISMM800CalibrationVmFactory = m300ISMM800CalibrationVmFactory;
            _tempResChannelCalibrationVmFactory = tempResChannelCalibrationVmFactory;
            _tocCalibrationVmFactory = tocCalibrationVmFactory;
            _m300CalibrationVmFactory = m300CalibrationVmFactory;
            _cruCalibrationVmFactory = cruCalibrationVmFactory;
            _ozoneCalibrationVmFactory = ozoneCalibrationVmFactory;
        }

        /// <summary>
        /// Several device models share a kind: M220CT, M240CT and M300CLD all go to the CRU
        /// calibration, and the five M5xx variants all go to the TOC calibration. A device model
        /// that is not listed here gets no display model at all, so a new supported model needs an
        /// entry here to appear.
        /// </summary>
        private static readonly Dictionary<PCCSupportedDeviceModel, CalibrationViewModelType> ViewModelMaps =
            new Dictionary<PCCSupportedDeviceModel, CalibrationViewModelType>
            {
                {PCCSupportedDeviceModel.M500, CalibrationViewModelType.TocCalibration},
                {PCCSupportedDeviceModel.M510, CalibrationViewModelType.TocCalibration},
                {PCCSupportedDeviceModel.M500ISM, CalibrationViewModelType.TocCalibration},
                {PCCSupportedDeviceModel.M510ISM, CalibrationViewModelType.TocCalibration},
                {PCCSupportedDeviceModel.M500CS, CalibrationViewModelType.TocCalibration},
                {PCCSupportedDeviceModel.M100GC, CalibrationViewModelType.TempResChannelCalibration},
                {PCCSupportedDeviceModel.M300GC, CalibrationViewModelType.TempResChannelCalibration},
                {PCCSupportedDeviceModel.M220CT, CalibrationViewModelType.CRUCalibration },
                {PCCSupportedDeviceModel.M240CT, CalibrationViewModelType.CRUCalibration },
                {PCCSupportedDeviceModel.M300, CalibrationViewModelType.M300Calibration},
                {PCCSupportedDeviceModel.M300M800ISM, CalibrationViewModelType.M300ISMM800 },
                {PCCSupportedDeviceModel.M800M300ISM, CalibrationViewModelType.M300ISMM800 },
                {PCCSupportedDeviceModel.OZONE1, CalibrationViewModelType.OzoneCalibration},
                {PCCSupportedDeviceModel.M300CLD, CalibrationViewModelType.CRUCalibration },
            };

        /// <summary>
        /// Returns null when there is nothing to show, and otherwise whatever the selected per-kind
        /// factory returns.
        /// </summary>
        public ICalibrationDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName, Options showOptions, CalibrationVM parentVm)
        {
            // The null-conditional makes a certificate without a Device give a null model, which
            // the next check treats the same as None.
            var deviceModel = certificate.Device?.DeviceModel;

            if (deviceModel == null || deviceModel == PCCSupportedDeviceModel.None)
            {
                return null;
            }
            // A model that passed the None check but has no table entry also returns null here
            // instead of throwing.
            if (!ViewModelMaps.TryGetValue(deviceModel.Value, out CalibrationViewModelType mapValue))
            {
                //No implementation for this model
                return null;
            }

            // Each case forwards all four arguments as received; which factory runs depends only
            // on the kind found in the table.
            switch (mapValue)
            {
                case CalibrationViewModelType.TocCalibration:
                    return _tocCalibrationVmFactory.CreateAndSetupViewModel(certificate, screenName, showOptions, parentVm);
                case CalibrationViewModelType.TempResChannelCalibration:
                    return _tempResChannelCalibrationVmFactory.CreateAndSetupViewModel(certificate, screenName, showOptions, parentVm);
                case CalibrationViewModelType.OzoneCalibration:
                    return _ozoneCalibrationVmFactory.CreateAndSetupViewModel(certificate, screenName, showOptions, parentVm);
                case CalibrationViewModelType.M300ISMM800:
                    return _m300ISMM800CalibrationVmFactory.CreateAndSetupViewModel(certificate, screenName, showOptions, parentVm);
                case CalibrationViewModelType.M300Calibration:
                    return _m300CalibrationVmFactory.CreateAndSetupViewModel(certificate, screenName, showOptions, parentVm);
                case CalibrationViewModelType.CRUCalibration:
                    return _cruCalibrationVmFactory.CreateAndSetupViewModel(certificate, screenName, showOptions, parentVm);
                default:
                    // Reached only when the table holds a kind with no case above, so adding a
                    // table entry with a new kind also needs a case here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
