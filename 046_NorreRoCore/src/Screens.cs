/*
 * Maps the screens element of a certificate definition to an array of screen entries and decides
 * whether each screen is shown. A screen passes when its unique option is blank, cannot be parsed,
 * or equals the option currently performed. It must also list no options of its own, or share at
 * least one option with the certificate's display options.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using static System.Diagnostics.DebuggerBrowsableState;


namespace NorreRo.Core
{
	[Serializable]
	[XmlType(AnonymousType = true)]
	[XmlRoot("screens", Namespace = "", IsNullable = false)]
	public class Screens
	{
		[XmlElement("screen", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Screen[] Items {get; set;}
	}

	[Serializable]
	[XmlType(AnonymousType = true)]
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class Screen
	{
		// Properties
		string DebuggerDisplay => this.GetDebuggerDisplay();

		[XmlAttribute]
        public String Name { get; set; }

		[XmlAttribute]
        public String ViewModel { get; set; }

		[XmlAttribute]
        public String ViewModelAssembly { get; set; }

		/// <summary>
		/// Order is read from a child element rather than an attribute, and stays null when that
		/// element is absent.
		/// </summary>
		[XmlElement(IsNullable = true)]
        public Int32? Order { get; set; }

		[XmlAttribute]
        public String Options { get; set; }

		[XmlAttribute]
        public Boolean ChangeResetsTests { get; set; }

		[XmlAttribute]
		public ScreenType Type { get; set; }

		[XmlAttribute]
        public String UniqueOption { get; set; }

		[XmlAttribute]
        public String QuestionType { get; set; }

		// Methods
		public Boolean ShouldDisplay(IEnumerable<Options> certificateDisplayOptions, UniqueOption currentlyPerformedOption)
		{
			var screenOptions = this.GetOptions();

			if (ShouldDisplayForSpecificUniqueOption(currentlyPerformedOption))
				return screenOptions.Any() == false || screenOptions.Join(certificateDisplayOptions, screen => screen, cert => cert, (screen, cert) => cert).Any();

			return false;
		}

		Boolean ShouldDisplayForSpecificUniqueOption(UniqueOption currentlyPerformedOption)
		{
			// no specific unique configured, always display
			if (String.IsNullOrWhiteSpace(UniqueOption))
				return true;

			// Parsing ignores case, so "optiona" in configuration still matches the OptionA
			// member.
			if (Enum.TryParse(UniqueOption, true, out UniqueOption configuredOption) == false)
				return true; // invalid option configured, display anyway

			return configuredOption == currentlyPerformedOption; // unique option specific to this screen
		}
	}
}
