/*
 * Adds a Remarks text to the grouped system-part view model, chosen by the certificate's device
 * model. Remarks uppercases the model and checks three fixed lists in order, returning the
 * matching label or null when none match. TranslationsUpdated re-raises Remarks so the text
 * follows a language change.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core;
	using NorreRo.Core.Processes;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PCC.Contracts;
	using PRIRONOR.Certificates.PCC.Factories;
	using PRIRONOR.TypeMapping;
	using System.Linq;

	public class GroupedRowSystemPartInfoBaseVM : GroupedSystemPartInfoBaseVM
	{
		protected GroupedRowSystemPartInfoBaseVM()
		{
		}

		public GroupedRowSystemPartInfoBaseVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
			ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
			BaseVM<IPCCCertificate> parentVm
		)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
		{
		}
		#region Constants
		/// <summary>
		/// Whole-model matches, not substrings: "5000TOC" appears only in the second list, and
		/// "5000TOCI" appears only in the first.
		/// </summary>
		private static readonly string[] TOC_Remarks = { "450TOC", "5000TOCI" };
		private static readonly string[] TOC_Remarks2 = { "4000TOC", "5000TOC" };
		private static readonly string[] TOC_Remarks3 = { "5000TOCE" };
		#endregion

		#region Protected Methods
		protected override void TranslationsUpdated()
		{
			base.TranslationsUpdated();

			RaisePropertyChanged(() => Remarks);
		}

		#endregion

		#region Public Properties

		public string Remarks
		{
			get
			{
				// For example, model "5000toci" uppercases to "5000TOCI", is found in the first
				// list, and yields Label_Remark. A model such as "4000TOCX" is in no list and
				// yields null.
				if (TOC_Remarks.Contains(CurrentCertificate.Device.Model.ToUpperInvariant()))
				{
					return Translations["Label_Remark"];
				}
				else
				{
					if (TOC_Remarks2.Contains(CurrentCertificate.Device.Model.ToUpperInvariant()))
					{
						return Translations["Label_Remark2"];
					}
					else
					{
						if (TOC_Remarks3.Contains(CurrentCertificate.Device.Model.ToUpperInvariant()))
						{
							return Translations["Label_Remark3"];
						}
					}
				}

				return null;
			}
		}

		#endregion
	}
}
