/*
 * Holds contact and delivery details for the inspected establishment.
 */
using System.Xml.Serialization;

namespace NorreRo.CLV.Models
{
	public class EstablishmentInformation
	{
		public LanguagePreference? LanguagePreference { get; set; }

		public CertDelivery? CertDeliveryMethod { get; set; }

		public string ORAWorkOrderNumber { get; set; }

		public string EstablishmentNumber { get; set; }

		public string SiteContact { get; set; }

		public string ContactTitle { get; set; }

		public string ContactEmail { get; set; }

		public string ContactFax { get; set; }

		/// <summary>
		/// XmlIgnore keeps XmlSerializer from writing or reading this property, so it is false
		/// after loading.
		/// </summary>
		[XmlIgnore]
		public bool RetainFieldsForNextInspection { get; set; }
	}
}
