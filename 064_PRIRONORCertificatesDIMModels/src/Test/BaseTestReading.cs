/*
 * Abstract reading type whose subclasses report a status, copy through Clone and take another
 * reading through Update. XmlInclude registers both subtypes for XmlSerializer.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
	[Serializable]
	[XmlInclude(typeof(DimensionReading))]
	[XmlInclude(typeof(ClippingZoneReading))]
	public abstract class BaseTestReading : ICloneable
	{
		public abstract IndicationResult StatusOfCollectedReadings { get; set; }

		public abstract object Clone();
		public abstract void Update(BaseTestReading reading);
	}
}
