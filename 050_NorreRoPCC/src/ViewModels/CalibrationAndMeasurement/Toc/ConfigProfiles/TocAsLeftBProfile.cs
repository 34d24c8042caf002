/*
 * Config profile for a TOC calibration view model with the calibration-and-verification header and
 * the extended and standard calibration label flags. It installs three measurement entries and
 * three calibration factors, and each new collection replaces whatever the view model held.
 */
using System.Collections.ObjectModel;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc.ConfigProfiles
{
  public class TocAsLeftBProfile : IViewModelConfigProfile<TocCalibrationVM>
  {
    private readonly ITocMeasurementCalibrationEntryVMFactory _calibrationEntryVmFactory;
    private readonly ITocCalibrationFactorFactory _calibrationFactorFactory;

    public TocAsLeftBProfile(
      ITocMeasurementCalibrationEntryVMFactory calibrationEntryVmFactory,
      ITocCalibrationFactorFactory calibrationFactorFactory)
    {
      this._calibrationEntryVmFactory = calibrationEntryVmFactory;
      this._calibrationFactorFactory = calibrationFactorFactory;
    }

    public void ApplyProfile(TocCalibrationVM viewModel)
    {
      viewModel.MeasurementSectionHeaderKey = "Header_TOCMeasurementCalibrationAndVerification";
      viewModel.AvailableProperties = TocCalibrationProperties.RequiredForExtendedCalibrationLabel | TocCalibrationProperties.RequiredForStandardCalibrationLabel;
      // The limits rise with the nominal: 25, 50 and 200. For the 2000 ppb row, readings of 1900
      // and 2080 differ by 180 and pass, while 1900 and 2150 differ by 250 and fail.
      viewModel.TocMeasurementCalibrations = new ObservableCollection<TocMeasurementCalibrationEntryVM>()
      {
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 250 ppb", 25M),
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 500 ppb", 50M),
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 2000 ppb", 200M)
      };
      viewModel.CalibrationFactors = new ObservableCollection<TocCalibrationFactorVM>()
      {
        this._calibrationFactorFactory.CreateFactor(viewModel, 1, 0),
        this._calibrationFactorFactory.CreateFactor(viewModel, 2, 1),
        this._calibrationFactorFactory.CreateFactor(viewModel, 3, 2)
      };
    }
  }
}
