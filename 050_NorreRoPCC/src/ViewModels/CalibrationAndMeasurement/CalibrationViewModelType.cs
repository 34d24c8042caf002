/*
 * Kinds of calibration view model, numbered 0 to 6 in declared order.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement
{
    public enum CalibrationViewModelType
    {
        TocCalibration,
        TempResChannelCalibration,
        CRUCalibration,
        M300Calibration,
        ChannelCalibration,
        OzoneCalibration,
        M300ISMM800
    }
}
