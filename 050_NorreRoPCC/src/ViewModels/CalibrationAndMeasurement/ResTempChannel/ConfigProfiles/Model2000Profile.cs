/*
 * Fills both channels of a ResTempChannelCalibrationVM with six rows each: three ResHi parts, then
 * three ResLo parts. Rows come from the injected entry factory, which binds each one to the view
 * model's current certificate. The row label travels to the entry as its reading units label and
 * later becomes ResReadingUnit on output. AddRange appends, so applying the profile twice to the
 * same view model duplicates every row. Channels A and B receive separate entry instances that
 * read the same part models.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel.ConfigProfiles
{
    public class Model2000Profile : IViewModelConfigProfile<ResTempChannelCalibrationVM>
    {
        private readonly IResTempChannelEntryFactory _channelEntryFactory;

        public Model2000Profile(IResTempChannelEntryFactory channelEntryFactory)
        {
            _channelEntryFactory = channelEntryFactory;
        }
        /// <summary>
        /// Only the first row of each channel is labelled "M"; every later row gets "K".
        /// </summary>
        private const string FirstRowLabel = "M";
        private const string NonFirstRowLabel = "K";

        public void ApplyProfile(ResTempChannelCalibrationVM viewModel)
        {
            // The order of this array is the row order shown, and each part name also selects the
            // translation "Label_" + name.
            viewModel.ChannelA.AddRange(new[]
            {
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[0], FirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[1], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[2], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[0], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[1], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[2], NonFirstRowLabel, viewModel)
                                           });

            // Channel B gets new entries for the same parts, so edits in one channel do not change
            // the other.
            viewModel.ChannelB.AddRange(new[]
                                           {
                     _channelEntryFactory.CreateEntry(PartNames.ResHi[0], FirstRowLabel, viewModel),
                     _channelEntryFactory.CreateEntry(PartNames.ResHi[1], NonFirstRowLabel, viewModel),
                     _channelEntryFactory.CreateEntry(PartNames.ResHi[2], NonFirstRowLabel, viewModel),
                     _channelEntryFactory.CreateEntry(PartNames.ResLo[0], NonFirstRowLabel, viewModel),
                     _channelEntryFactory.CreateEntry(PartNames.ResLo[1], NonFirstRowLabel, viewModel),
                     _channelEntryFactory.CreateEntry(PartNames.ResLo[2], NonFirstRowLabel, viewModel)
                });
        }
    }
}
