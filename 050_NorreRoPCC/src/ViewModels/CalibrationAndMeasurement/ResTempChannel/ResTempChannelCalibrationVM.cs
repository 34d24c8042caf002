/*
 * View model for a two-channel calibration screen that moves data between its ChannelA and
 * ChannelB entry lists and a PCCCalibration_ResTempChannels record. Resume copies a stored record
 * into the existing entries by index, and GetCalibration builds a new record from them. IsValid
 * and GetChildMessages add the entries' validity and messages to those of the base view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel
{
  public class ResTempChannelCalibrationVM : BaseChildVM<IPCCCertificate, CalibrationVM>, ICalibrationDisplayModel
  {
    /// <summary>
    /// Starts empty, and nothing in this class adds entries, so the entry count is set from
    /// outside; Resume and GetCalibration both work on whatever entries are present.
    /// </summary>
    public ObservableCollection<ResTempChannelEntryVM> ChannelA { get; } = new ObservableCollection<ResTempChannelEntryVM>();

    public ObservableCollection<ResTempChannelEntryVM> ChannelB { get; } = new ObservableCollection<ResTempChannelEntryVM>();

    public ResTempChannelCalibrationVM(
      IPCCCertificate certificate,
      IProxy proxy,
      ICertificateNavigation navigation,
      ILanguageInstance language,
      string screenName,
      IDateTimeFormatProvider dateTimeFormatProvider,
      CalibrationVM parentVm)
      : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
    {
    }

    /// <summary>
    /// Empty channel lists pass, because All is true for an empty sequence; one invalid entry in
    /// either channel makes the whole screen invalid.
    /// </summary>
    public override bool IsValid => base.IsValid && this.ChannelA.All<ResTempChannelEntryVM>(x => x.IsValid) && this.ChannelB.All<ResTempChannelEntryVM>(x => x.IsValid);

    public void Resume(PCCCalibration calibration)
    {
      PCCCalibration_ResTempChannels calibrationResTempChannels = calibration as PCCCalibration_ResTempChannels;
      // Any other PCCCalibration subtype, or null, ends here in an ArgumentException before any
      // entry is touched.
      if (calibrationResTempChannels == null)
        throw new ArgumentException("Incorrect calibration type");
      // The loop follows the view-model count, not the stored array: with 3 entries and a stored
      // array of 2, entries 0 and 1 are overwritten, entry 2 keeps its values, and stored items
      // beyond the entry count are ignored.
      for (int index = 0; index < this.ChannelA.Count; ++index)
      {
        if (index < calibrationResTempChannels.ChannelA.Length)
          this.ChannelA[index].ReadChannelEntry(calibrationResTempChannels.ChannelA[index]);
      }
      for (int index = 0; index < this.ChannelB.Count; ++index)
      {
        if (index < calibrationResTempChannels.ChannelB.Length)
          this.ChannelB[index].ReadChannelEntry(calibrationResTempChannels.ChannelB[index]);
      }
    }

    public void OnEnter()
    {
    }

    public override IEnumerable<Message> GetChildMessages()
    {
      return ChannelA != null && ChannelB != null ? this.ChannelA.SelectMany<ResTempChannelEntryVM, Message>(x => x.Messages).Concat<Message>(this.ChannelB.SelectMany<ResTempChannelEntryVM, Message>(x => x.Messages)) : Enumerable.Empty<Message>();
    }

    public PCCCalibration GetCalibration()
    {
      // The arrays are rebuilt on every call in collection order, so their lengths match the entry
      // counts and line up with Resume index for index.
      return new PCCCalibration_ResTempChannels()
      {
        ChannelA = this.ChannelA.Select<ResTempChannelEntryVM, PCCResTempChannelEntry>(x => x.CreateChannelEntry()).ToArray<PCCResTempChannelEntry>(),
        ChannelB = this.ChannelB.Select<ResTempChannelEntryVM, PCCResTempChannelEntry>(x => x.CreateChannelEntry()).ToArray<PCCResTempChannelEntry>()
      };
    }

    /// <summary>
    /// Explicit interface member that gives ICalibrationDisplayModel callers the Messages
    /// collection inherited from the base view model.
    /// </summary>
    ObservableCollection<Message> ICalibrationDisplayModel.Messages => this.Messages;
  }
}
