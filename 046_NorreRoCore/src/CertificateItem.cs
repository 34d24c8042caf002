/*
 * Describes one certificate definition read from XML attributes, with its screens and settings as
 * nested elements. It also exposes its comma-separated code and model-type strings as lists that
 * are built once and then cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using static System.Diagnostics.DebuggerBrowsableState;

namespace NorreRo.Core
{
	[Serializable][XmlType(AnonymousType = true), DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class CertificateItem
	{
		// Constants & Fields
		List<String> _accectableCodes, _accectableModelTypes;

		// Properties
		[XmlIgnore]
		private String DebuggerDisplay => Name + "(" + Code + "), Codes:" + AcceptedCodes;

		[XmlAttribute]
        public String Name { get; set; }

		[XmlAttribute]
        public String Code { get; set; }

		[XmlAttribute]
        public String AcceptedCodes { get; set; }

		/// <summary>
		/// Splits AcceptedCodes on commas on first read and caches the list, so later changes to
		/// AcceptedCodes are not seen. "A,B" gives [A, B], an empty string gives one empty entry,
		/// and null throws on first access.
		/// </summary>
		[XmlIgnore]
		public List<string> AccectableCodes => _accectableCodes ?? (_accectableCodes = AcceptedCodes.Split(',').ToList());

		[XmlAttribute]
        public String ModelTypes { get; set; }

		/// <summary>
		/// Uses the same lazy, cached split as AccectableCodes, applied to ModelTypes.
		/// </summary>
		[XmlIgnore]
		public List<string> AccectableModelTypes => _accectableModelTypes ?? (_accectableModelTypes = ModelTypes.Split(',').ToList());

		[XmlAttribute]
        public String ViewMapPath { get; set; }

		[XmlAttribute]
        public String CertificateAssembly { get; set; }

		[XmlAttribute]
        public String CertificateClassAssembly { get; set; }

		[XmlAttribute]
        public String CertificateClass { get; set; }

		[XmlElement("screens")]
        public Screens Screens { get; set; }

		[XmlElement("settings")]
        public Settings Settings { get; set; }
	}
}
