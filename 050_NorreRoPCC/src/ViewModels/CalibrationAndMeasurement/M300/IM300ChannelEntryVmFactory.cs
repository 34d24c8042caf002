/*
 * Contract that creates M300 channel-entry view models from an entry type, a calibration point
 * value and a decimal limit.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
    public interface IM300ChannelEntryVmFactory
    {
        M300ChannelEntryVM CreateEntryVm(M300CalibrationVM parentVm, M300ChannelEntryVM.ChannelEntryType entryType,
            string calibrationPointValue, decimal limit);
    }
}
