/*
 * Contract that creates a TOC measurement entry from a nominal string and a decimal limit.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public interface ITocMeasurementCalibrationEntryVMFactory
    {
        TocMeasurementCalibrationEntryVM CreateEntryVm(TocCalibrationVM parentVm, string nominal, decimal limit);
    }
}
