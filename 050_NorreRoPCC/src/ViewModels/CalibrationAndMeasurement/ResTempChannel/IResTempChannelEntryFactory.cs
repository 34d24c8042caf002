/*
 * Contract that creates a channel entry from a part name, a unit label and the parent view model.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel
{
    public interface IResTempChannelEntryFactory
    {
        ResTempChannelEntryVM CreateEntry(string partName, string readingUnitLabel,
            ResTempChannelCalibrationVM parentVm);
    }
}
