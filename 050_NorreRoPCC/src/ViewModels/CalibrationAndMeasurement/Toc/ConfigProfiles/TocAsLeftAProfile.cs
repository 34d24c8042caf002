/*
 * Config profile for a TOC calibration view model that uses the calibration-and-verification
 * header and sets no optional property flags. It installs two measurement entries and two
 * calibration factors built by the injected factories, replacing any collections already on the
 * view model.
 */
using System.Collections.ObjectModel;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc.ConfigProfiles
{
  public class TocAsLeftAProfile : IViewModelConfigProfile<TocCalibrationVM>
  {
    private readonly ITocMeasurementCalibrationEntryVMFactory _calibrationEntryVmFactory;
    private readonly ITocCalibrationFactorFactory _calibrationFactorFactory;

    public TocAsLeftAProfile(
      ITocMeasurementCalibrationEntryVMFactory calibrationEntryVmFactory,
      ITocCalibrationFactorFactory calibrationFactorFactory)
    {
      this._calibrationEntryVmFactory = calibrationEntryVmFactory;
      this._calibrationFactorFactory = calibrationFactorFactory;
    }

    public void ApplyProfile(TocCalibrationVM viewModel)
    {
      viewModel.MeasurementSectionHeaderKey = "Header_TOCMeasurementCalibrationAndVerification";
      viewModel.AvailableProperties = TocCalibrationProperties.None;
      // Each entry has its own pass limit: the "TOC, 250 ppb" row passes a TOC1/TOC2 gap of at
      // most 25, and the "TOC, 500 ppb" row a gap of at most 50.
      viewModel.TocMeasurementCalibrations = new ObservableCollection<TocMeasurementCalibrationEntryVM>()
      {
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 250 ppb", 25M),
        this._calibrationEntryVmFactory.CreateEntryVm(viewModel, "TOC, 500 ppb", 50M)
      };
      // Unlike the other TOC profiles, both factors here are created with a second argument of 0.
      viewModel.CalibrationFactors = new ObservableCollection<TocCalibrationFactorVM>()
      {
        this._calibrationFactorFactory.CreateFactor(viewModel, 1, 0),
        this._calibrationFactorFactory.CreateFactor(viewModel, 2, 0)
      };
    }
  }
}
