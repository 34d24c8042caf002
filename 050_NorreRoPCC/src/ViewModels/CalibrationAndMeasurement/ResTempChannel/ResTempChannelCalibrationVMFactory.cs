/*
 * Creates the two-channel calibration view model and sets it up according to the certificate's
 * device model. CreateAndSetupViewModel builds the view model from the injected services plus the
 * caller's certificate, screen name and parent. It then reads the device model, and
 * InitializeViewModel picks and applies the matching config profile, so the caller gets a view
 * model that is already configured. The displayOptions argument is not read.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel
{
  public class ResTempChannelCalibrationVmFactory : IResTempChannelCalibrationVmFactory
  {
    private readonly ICertificateNavigation _certificateNavigation;
    private readonly IViewModelConfigProfileFactory _configProfileFactory;
    private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
    private readonly ILanguageInstance _languageInstance;
    private readonly IProxy _proxy;

    public ResTempChannelCalibrationVmFactory(
      IViewModelConfigProfileFactory configProfileFactory,
      IProxy proxy,
      ICertificateNavigation certificateNavigation,
      ILanguageInstance languageInstance,
      IDateTimeFormatProvider dateTimeFormatProvider)
    {
      this._configProfileFactory = configProfileFactory;
      this._proxy = proxy;
      this._certificateNavigation = certificateNavigation;
      this._languageInstance = languageInstance;
      this._dateTimeFormatProvider = dateTimeFormatProvider;
    }

    public ICalibrationDisplayModel CreateAndSetupViewModel(
      IPCCCertificate certificate,
      string screenName,
      Options displayOptions,
      CalibrationVM parentVm)
    {
      // The view model is constructed before the device model is checked, so a certificate without
      // a model still throws after construction, and the instance is discarded.
      ResTempChannelCalibrationVM vm = new ResTempChannelCalibrationVM(certificate, this._proxy, this._certificateNavigation, this._languageInstance, screenName, this._dateTimeFormatProvider, parentVm);
      var deviceModel = certificate.Device;
      // A certificate without a Device yields an empty model, which the check below turns into a
      // NotSupportedException.
      PCCSupportedDeviceModel? model = deviceModel == null ? new PCCSupportedDeviceModel?() : deviceModel.DeviceModel;

      if (!model.HasValue)
        throw new NotSupportedException("Device model not set");
      this.InitializeViewModel(vm, model.Value);
      return vm;
    }

    private void InitializeViewModel(ResTempChannelCalibrationVM vm, PCCSupportedDeviceModel model)
    {
      // Each supported model maps to its own profile type, resolved through the config profile
      // factory; for example, On2000 gets Model2000Profile. Any other enum value throws with the
      // model named in the message, so a newly supported device model needs a case here.
      switch (model)
      {
        case PCCSupportedDeviceModel.On200CR:
          this._configProfileFactory.CreateConfigProfile<ConfigProfiles.Model200CRProfile, ResTempChannelCalibrationVM>().ApplyProfile(vm);
          break;
        case PCCSupportedDeviceModel.On2000:
          this._configProfileFactory.CreateConfigProfile<ConfigProfiles.Model2000Profile, ResTempChannelCalibrationVM>().ApplyProfile(vm);
          break;
        default:
          throw new NotSupportedException(string.Format("Not supported model '{0}'", model));
      }
    }
  }
}
