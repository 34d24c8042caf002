/*
 * Child view model that groups a list of system-part view models under one section of a PCC
 * certificate. InitializeViewModel runs the base first, then each part. GetChildMessages flattens
 * the parts' messages, and the group counts as valid only when the base and all parts are. Tag,
 * section and TOC-solution texts are derived from the device model and Section. The Section setter
 * and TranslationsUpdated re-raise the dependent descriptions.
 */
namespace NorreRo.PCC.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using NorreRo.PCC.ViewModels.SystemDefinition.SystemParts;
	using NorreRo.Core;
	using NorreRo.Core.Models;
	using NorreRo.Core.Processes;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PCC.Contracts;
	using PRIRONOR.Certificates.PCC.Factories;
	using PRIRONOR.TypeMapping;

	[System.Serializable]
	public class GroupedSystemPartInfoBaseVM : BaseChildVM<IPCCCertificate,BaseVM<IPCCCertificate>>
	{
		/// <summary>
		/// Kept only for derived types; this class does not use either.
		/// </summary>
		protected readonly ICertificateDataFactory _certificateDataFactory;
		protected readonly ITypeMapper _mapper;

		/// <summary>
		/// Getter-only list that callers fill; parts added after InitializeViewModel are not
		/// initialized by it.
		/// </summary>
		public List<SystemPartInfoBaseVM> SystemParts { get; } = new List<SystemPartInfoBaseVM>();

		protected GroupedSystemPartInfoBaseVM()
		{
		}

		public GroupedSystemPartInfoBaseVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
			ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
			BaseVM<IPCCCertificate> parentVm
		)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
		}

		protected override void TranslationsUpdated()
		{
			base.TranslationsUpdated();
			RaisePropertyChanged(() => SectionDescription);
			RaisePropertyChanged(() => TagDescription);
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			// Concatenates each part's Messages in list order.
			return SystemParts.SelectMany(sp => sp.Messages);
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			foreach (var systemPartInfo in SystemParts)
			{
				systemPartInfo.InitializeViewModel();
			}
		}

		/// <summary>
		/// Gets whether of not at least one System part is a sensor location
		/// </summary>
		public bool IsSensorLocation => SystemParts.OfType<SystemPartSensorVM>().Any();

		/// <summary>
		/// True only when the model contains "TOC" anywhere and Section contains "TOCSOLUTION",
		/// both compared uppercased. A null Section gives false.
		/// </summary>
		public bool IsTOCSolution
		{
			get
			{
				if (CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC"))
				{
					return (Section?.ToUpperInvariant().Contains("TOCSOLUTION")) ?? false;
				}

				return false;
			}
		}

		public string TagDescription
		{
			get
			{
				// Substring tests: "5000TOC" gives Label_Tag, a model containing "UNICOND" but not
				// "TOC" gives Label_Tag3, and any other model gives Label_Tag2.
				if (!CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC"))
				{
					if (CurrentCertificate.Device.Model.ToUpperInvariant().Contains("UNICOND"))
					{
						return Translations["Label_Tag3"];
					}

					return Translations["Label_Tag2"];
				}
				return Translations["Label_Tag"];
			}
		}

		public string SectionDescription
		{
			get
			{
				// Falls back to an empty string when no "Label_" + Section translation exists,
				// including when Section is null.
				if (!Translations.ContainsKey("Label_" + Section))
					return string.Empty;

				return Translations["Label_" + Section];
			}
		}

		string _Section;
		public string Section
		{
			get { return _Section; }
			set
			{
				if (!Equals(value, _Section))
				{
					_Section = value;
					RaisePropertyChanged(() => Section);
					RaisePropertyChanged(() => SectionDescription);
				}
			}
		}
		/// <summary>
		/// An empty SystemParts list passes the All check, so validity then rests on the base
		/// alone.
		/// </summary>
		public override bool IsValid => base.IsValid && SystemParts.All(i => i.IsValid);

	}
}
