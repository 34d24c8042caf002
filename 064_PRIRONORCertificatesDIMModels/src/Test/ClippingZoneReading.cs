/*
 * Wraps one ReadingStatus as a test reading, cloning it so construction does not share the
 * source's ReadingStatus.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
	[Serializable]
	public class ClippingZoneReading : BaseTestReading
	{
		public ClippingZoneReading(ReadingStatus reading)
		{
			// The argument must be non-null, since Clone is called on it directly.
			Reading = reading.Clone() as ReadingStatus;
		}

		public ClippingZoneReading(ClippingZoneReading other)
		{
			Reading = other.Reading.Clone() as ReadingStatus;
		}

		public ClippingZoneReading()
		{
		}

		public ReadingStatus Reading { get; set; }

		/// <summary>
		/// A null Reading, as the parameterless constructor leaves it, reports NotApplicable; the
		/// empty setter ignores assignments.
		/// </summary>
		public override IndicationResult StatusOfCollectedReadings { get { return Reading?.Status ?? IndicationResult.NotApplicable; } set { } }

		public static ClippingZoneReading InitializeDefaultClippingZoneReading()
		{
			return new ClippingZoneReading(ReadingStatus.InitializeDefaultReading());
		}

		public static ClippingZoneReading InitializeClippingZoneReading(IndicationResult result)
		{
			return new ClippingZoneReading(ReadingStatus.InitializeReading(result));
		}

		public override object Clone()
		{
			return new ClippingZoneReading(this);
		}

		public override void Update(BaseTestReading reading)
		{
			// A reading of another type, or null, is ignored; a match requires this Reading to be
			// set before ReadingStatus.Update is called.
			var val = reading as ClippingZoneReading;
			if (val != null)
			{
				Reading.Update(val.Reading);
			}
		}
	}
}
