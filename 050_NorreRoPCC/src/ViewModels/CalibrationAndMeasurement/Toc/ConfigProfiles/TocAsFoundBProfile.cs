/*
 * Config profile for a TOC calibration view model that sets the data header key, three flags
 * including the extended-calibration label, one measurement entry and three calibration factors.
 * Unlike TocAsFoundAProfile it never reads the device model, so every device gets the same layout.
 * The new collections replace whatever the view model held.
 */
using System.Collections.ObjectModel;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc.ConfigProfiles
{
  public class TocAsFoundBProfile : IViewModelConfigProfile<TocCalibrationVM>
  {
    private readonly ITocMeasurementCalibrationEntryVMFactory _calibrationEntryVmFactory;
    private readonly ITocCalibrationFactorFactory _calibrationFactorFactory;

    public TocAsFoundBProfile(
      ITocMeasurementCalibrationEntryVMFactory calibrationEntryVmFactory,
      ITocCalibrationFactorFactory calibrationFactorFactory)
    {
      this._calibrationEntryVmFactory = calibrationEntryVmFactory;
      this._calibrationFactorFactory = calibrationFactorFactory;
    }

    public void ApplyProfile(TocCalibrationVM viewModel)
    {
      viewModel.MeasurementSectionHeaderKey = "Header_TOCMeasurementCalibrationData";
      viewModel.AvailableProperties = TocCalibrationProperties.LampHoursRemaining | TocCalibrationProperties.RequiredForExtendedCalibrationLabel | TocCalibrationProperties.RequiredForStandardCalibrationLabel;
      viewModel.TocMeasurementCalibrations = new ObservableCollection<TocMeasurementCalibrationEntryVM>()
      {
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 500 ppb", 50M)
      };
      // The third factor, (3, 2), is the only factor difference from TocAsFoundAProfile.
      viewModel.CalibrationFactors = new ObservableCollection<TocCalibrationFactorVM>()
      {
        this._calibrationFactorFactory.CreateFactor(viewModel, 1, 0),
        this._calibrationFactorFactory.CreateFactor(viewModel, 2, 1),
        this._calibrationFactorFactory.CreateFactor(viewModel, 3, 2)
      };
    }
  }
}
