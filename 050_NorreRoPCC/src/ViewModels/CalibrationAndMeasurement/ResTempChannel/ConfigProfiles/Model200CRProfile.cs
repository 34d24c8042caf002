/*
 * Fills both channels of a ResTempChannelCalibrationVM with four rows each: the first two ResHi
 * parts, then the first two ResLo parts. The third entry in each PartNames array is not used by
 * this profile. As in the other profiles, only the first row is labelled "M" and the rest "K".
 * Rows are appended, so applying the profile twice adds duplicates.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel.ConfigProfiles
{
    public class Model200CRProfile : IViewModelConfigProfile<ResTempChannelCalibrationVM>
    {
        private readonly IResTempChannelEntryFactory _channelEntryFactory;

        public Model200CRProfile(IResTempChannelEntryFactory channelEntryFactory)
        {
            _channelEntryFactory = channelEntryFactory;
        }
        /// <summary>
        /// Passed to each entry as its reading units label.
        /// </summary>
        private const string FirstRowLabel = "M";
        private const string NonFirstRowLabel = "K";

        public void ApplyProfile(ResTempChannelCalibrationVM viewModel)
        {
            // Indices 0 and 1 only, so ResHi3_Part and ResLo3_Part get no rows here.
            viewModel.ChannelA.AddRange(new[]
                                           {
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[0], FirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[1], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[0], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[1], NonFirstRowLabel, viewModel),
                                           });

            // Separate instances for channel B, backed by the same part names.
            viewModel.ChannelB.AddRange(new[]
                                           {
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[0], FirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResHi[1], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[0], NonFirstRowLabel, viewModel),
                                               _channelEntryFactory.CreateEntry(PartNames.ResLo[1], NonFirstRowLabel, viewModel),
                                           });
        }
    }
}
