/*
 * Holds the M300 calibration screen state as two parallel channels, A and B, each filled with the
 * same nine calibration-point entries, plus a free-text comment. Validity and messages roll up
 * from every entry in both channels. GetCalibration copies the entries into a PCCCalibration_M300,
 * and Resume writes a stored one back into the existing entries by position. The entry order built
 * in GetChannelEntries is therefore what ties saved data to rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using System.Linq.Expressions;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using System.ComponentModel.Design;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
	public class M300CalibrationVM : BaseChildVM<IPCCCertificate, CalibrationVM>, ICalibrationDisplayModel
	{
		private readonly IM300ChannelEntryVmFactory _channelEntryVmFactory;
		private string _comments;

		public M300CalibrationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
				string screenName, IDateTimeFormatProvider dateTimeFormatProvider, CalibrationVM parentVm, IM300ChannelEntryVmFactory channelEntryVmFactory)
				: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			// The factory must be stored before the two AddRange calls, because GetChannelEntries
			// reads it. Each call builds new instances, so channels A and B never share an entry
			// view model.
			_channelEntryVmFactory = channelEntryVmFactory;
			ChannelA.AddRange(GetChannelEntries());
			ChannelB.AddRange(GetChannelEntries());
		}

		public ObservableCollection<M300ChannelEntryVM> ChannelA { get; } = new ObservableCollection<M300ChannelEntryVM>();

		public ObservableCollection<M300ChannelEntryVM> ChannelB { get; } = new ObservableCollection<M300ChannelEntryVM>();

		public string Comments
		{
			get { return _comments; }
			set
			{
				if (_comments == value)
					return;

				_comments = value;
				RaisePropertyChanged(() => Comments);
			}
		}

		public override bool IsValid
		{
			// Valid only when the base rules pass and every entry in both channels is valid.
			get { return base.IsValid && ChannelA.All(x => x.IsValid) && ChannelB.All(x => x.IsValid); }
		}

		private M300ChannelEntryVM[] GetChannelEntries()
		{
			// Six resistance points share a 0.5 limit, and three temperature points use 0.1, 1.3
			// and 1.3. This order fixes the row order in both channels and the index Resume relies
			// on.
			return new []
			{
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Res, "10.0 M", 0.5m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Res, "1.0 M", 0.5m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Res, "100.0 K", 0.5m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Res, "10.0 K", 0.5m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Res, "1.0 K", 0.5m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Res, "100.0", 0.5m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Temp, "1.0 K", 0.1m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Temp, "3.0 K", 1.3m),
				_channelEntryVmFactory.CreateEntryVm(this, M300ChannelEntryVM.ChannelEntryType.Temp, "66 K", 1.3m),
			};
		}

		public void OnEnter()
		{
		}

		#region Overrides of MiraCalBaseViewModel

		public override IEnumerable<Message> GetChildMessages()
		{
			// Messages are flattened with all of channel A before channel B.
			if (ChannelA != null && ChannelB != null)
				return ChannelA.SelectMany(x => x.Messages).Concat(ChannelB.SelectMany(x => x.Messages));

			return Enumerable.Empty<Message>();
		}

		public PCCCalibration GetCalibration()
		{
			// Each entry produces a new PointChannelEntry holding its current values.
			return new PCCCalibration_M300
			{
				ChannelA = ChannelA.Select(x => x.GetChannelEntry()).ToArray(),
				ChannelB = ChannelB.Select(x => x.GetChannelEntry()).ToArray(),
				Comments = Comments
			};
		}

		#endregion

		public void Resume(PCCCalibration calibration)
		{
			// A null or differently typed calibration fails the cast and raises ArgumentException.
			var val = calibration as PCCCalibration_M300;
			if (val == null)
				throw new ArgumentException("Incorrect calibration type");

			if (val.ChannelA != null)
			{
				// Entries are matched by index. Extra stored entries are ignored, rows beyond the
				// stored array keep their values, and a null channel array leaves that channel
				// untouched.
				for (int i = 0; i < ChannelA.Count; i++)
				{
					if (i < val.ChannelA.Length)
					{
						ChannelA[i].ReadChannelEntry(val.ChannelA[i]);
					}
				}
			}

			if (val.ChannelB != null)
			{
				for (int i = 0; i < ChannelB.Count; i++)
				{
					if (i < val.ChannelB.Length)
					{
						ChannelB[i].ReadChannelEntry(val.ChannelB[i]);
					}
				}
			}

			Comments = val.Comments;
		}

		/// <summary>
		/// Exposes the base Messages collection through the display-model interface.
		/// </summary>
		ObservableCollection<Message> ICalibrationDisplayModel.Messages
		{
			get { return Messages; }
		}
	}
}
