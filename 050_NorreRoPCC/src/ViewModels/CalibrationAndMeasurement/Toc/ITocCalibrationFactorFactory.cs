/*
 * Contract that creates TOC calibration factor view models from an index and a mark count.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public interface ITocCalibrationFactorFactory
    {
        TocCalibrationFactorVM CreateFactor(TocCalibrationVM parentVm, int index, int markCount);
    }
}
