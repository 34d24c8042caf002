/*
 * Base view model for one system part within a grouped section. It holds Name and Section together
 * with their translated descriptions, plus Mandatory and RowVisualization flags. Derived parts can
 * use a ToModel hook and a SetValue helper. The Name and Section setters and TranslationsUpdated
 * keep the descriptions in step by re-raising them.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core.Processes;
	using NorreRo.Core;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PCC.Contracts;
	using PRIRONOR.Certificates.PCC.Factories;
	using PRIRONOR.TypeMapping;

	public class SystemPartInfoBaseVM : BaseChildVM<IPCCCertificate, BaseVM<IPCCCertificate>>
	{
		/// <summary>
		/// Stored only for derived parts; this class does not use them.
		/// </summary>
		protected readonly ICertificateDataFactory _certificateDataFactory;
		protected readonly ITypeMapper _mapper;

		protected SystemPartInfoBaseVM()
		{
		}

		public SystemPartInfoBaseVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
			ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
			BaseVM<IPCCCertificate> parentVm
		)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
		}

		/// <summary>
		/// Returns null unless a derived part overrides it.
		/// </summary>
		public virtual object ToModel()
		{
			return null;
		}

		/// <summary>
		/// A part's property setter: the new value is stored and the property raised when it differs.
		/// </summary>
		protected void SetValue<T>(ref T field, T value, System.Linq.Expressions.Expression<System.Func<T>> property)
		{
			// Uses the type's default equality comparer, so an equal value leaves the field
			// untouched and raises nothing.
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			RaisePropertyChanged(property);
		}

		/// <summary>
		/// Both descriptions read Translations, so they are re-raised after a language change.
		/// </summary>
		protected override void TranslationsUpdated()
		{
			base.TranslationsUpdated();
			RaisePropertyChanged(() => NameDescription);
			RaisePropertyChanged(() => SectionDescription);
		}
		public bool Mandatory { get; set; }

		public bool RowVisualization { get; set; }

		public string NameDescription
		{
			get
			{
				// A missing "Label_" + Name key, including when Name is null, gives an empty
				// string.
				if (!Translations.ContainsKey("Label_" + Name))
					return string.Empty;

				return Translations["Label_" + Name];
			}
		}

		string _Name;
		public string Name
		{
			get { return _Name; }
			set
			{
				// NameDescription is raised too, because it is derived from Name.
				if (!Equals(value, _Name))
				{
					_Name = value;
					RaisePropertyChanged(() => Name);
					RaisePropertyChanged(() => NameDescription);
				}
			}
		}

		public string SectionDescription
		{
			get
			{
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
				// SectionDescription is raised too, because it is derived from Section.
				if (!Equals(value, _Section))
				{
					_Section = value;
					RaisePropertyChanged(() => Section);
					RaisePropertyChanged(() => SectionDescription);
				}
			}
		}
	}
}
