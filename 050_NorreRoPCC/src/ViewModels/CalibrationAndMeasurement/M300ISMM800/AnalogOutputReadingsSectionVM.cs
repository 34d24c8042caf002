/*
 * Groups the three readings of one numbered analog output, built with expected currents 4, 12 and
 * 20 in that order. Validity and messages roll up from the readings. CreateOutput tags each
 * reading's measurement with the output index, and ReadOutput restores readings by position, so
 * this order links stored measurements to rows.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
	public class AnalogOutputReadingsSectionVM : BaseChildVM<IPCCCertificate, M300ISMM800CalibrationVM>
	{
		public AnalogOutputReadingsSectionVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, M300ISMM800CalibrationVM parentVm, int index) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			OutputIndex = index;

			// Readings are constructed directly and share this section's certificate, services and
			// screen name.
			Readings = new[]
			{
				new AnalogOutputReadingVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, this, 4m),
				new AnalogOutputReadingVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, this, 12m),
				new AnalogOutputReadingVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, this, 20m),
			};
		}

		public int OutputIndex { get; }

		public AnalogOutputReadingVM[] Readings { get; }

		public override bool IsValid
		{
			get
			{
				if (base.IsValid)
				{
					if (Readings != null)
					{
						return Readings.All(x => x.IsValid);
					}
					return true;
				}

				return false;
			}
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			return Readings.SelectMany(x => x.Messages);
		}

		public IEnumerable<M300ISMM800Measurement> CreateOutput()
		{
			// The Select is deferred: each enumeration calls CreateMeasurement again and reflects
			// the readings' values at that moment.
			return Readings.Select(x =>
			{
				var measurement = x.CreateMeasurement();
				measurement.Index = OutputIndex;

				return measurement;
			});
		}

		public void ReadOutput(IEnumerable<M300ISMM800Measurement> output)
		{
			if (output == null)
				return;

			// Stored measurements beyond three are ignored, and readings past the end of the
			// stored list keep their values.
			for (int i = 0; i < Readings.Length; i++)
			{
				if(i < output.Count())
				{
					Readings[i].ReadMeasurement(output.ElementAtOrDefault(i));
				}
			}
		}
	}
}
