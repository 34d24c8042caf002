/*
 * Config profile that sets up a TOC calibration view model with the data header key and lamp-hours
 * and standard-calibration flags, plus a software-version flag for one device model. It replaces
 * the measurement entries and calibration factors with new collections built through the two
 * injected factories, so applying it discards any entries the view model already held.
 */
using System.Collections.ObjectModel;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc.ConfigProfiles
{
  public class TocAsFoundAProfile : IViewModelConfigProfile<TocCalibrationVM>
  {
    private readonly ITocMeasurementCalibrationEntryVMFactory _calibrationEntryVmFactory;
    private readonly ITocCalibrationFactorFactory _calibrationFactorFactory;

    public TocAsFoundAProfile(
      ITocMeasurementCalibrationEntryVMFactory calibrationEntryVmFactory,
      ITocCalibrationFactorFactory calibrationFactorFactory)
    {
      this._calibrationEntryVmFactory = calibrationEntryVmFactory;
      this._calibrationFactorFactory = calibrationFactorFactory;
    }

    public void ApplyProfile(TocCalibrationVM viewModel)
    {
      viewModel.MeasurementSectionHeaderKey = "Header_TOCMeasurementCalibrationData";
      viewModel.AvailableProperties = TocCalibrationProperties.LampHoursRemaining | TocCalibrationProperties.RequiredForStandardCalibrationLabel;
      var certificateDisplayModel = viewModel.CurrentCertificate;
      var deviceModel = certificateDisplayModel == null ? null : certificateDisplayModel.Device;
      var modelNum = deviceModel == null ? null : deviceModel.Model;
      // This is an ordinal, case-sensitive string match. A missing certificate or device leaves
      // modelNum null, so only an exact "5000TOCe" adds SoftwareVersionLabel to the two base
      // flags.
      if (modelNum == "5000TOCe")
        viewModel.AvailableProperties |= TocCalibrationProperties.SoftwareVersionLabel;
      // A single entry with limit 50: readings of 480 and 525 differ by 45 and pass, while 480 and
      // 535 differ by 55 and fail.
      viewModel.TocMeasurementCalibrations = new ObservableCollection<TocMeasurementCalibrationEntryVM>()
      {
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 500 ppb", 50M)
      };
      viewModel.CalibrationFactors = new ObservableCollection<TocCalibrationFactorVM>()
      {
        this._calibrationFactorFactory.CreateFactor(viewModel, 1, 0),
        this._calibrationFactorFactory.CreateFactor(viewModel, 2, 1)
      };
    }
  }
}
