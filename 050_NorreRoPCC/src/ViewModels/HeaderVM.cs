/*
 * Header for PCC screens showing customer, device model, serial number and an as-found or as-left
 * label. These values are read from the owning view model when it is a BaseVM<IPCCCertificate>.
 * When it is not, or its StoredOption is null, the option label is empty and the default
 * visibility is false.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.Models;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PCC.Contracts;
	using System;

	public class HeaderVM : GenericHeaderViewModel<IPCCCertificate>
	{
		#region Constructor
		public HeaderVM(MiraCalBaseViewModel<IPCCCertificate> viewModel, string screenName) : base(viewModel, screenName)
		{
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Option reads its text from Translations, so it must be re-raised after a language
		/// change.
		/// </summary>
		protected override void TranslationsUpdated(object sender, EventArgs e)
		{
			base.TranslationsUpdated(sender, e);

			// Notify the option change as well
			RaisePropertyChanged(() => Option);
		}

		#endregion

		#region Properties        
		/// <summary>
		/// Null means no explicit value, so visibility follows StoredOption. Once set, the explicit
		/// value wins, and the bool setter cannot return it to null.
		/// </summary>
		bool? _isOptionVisible;
		public bool IsOptionVisible
		{
			get
			{
				if (_isOptionVisible == null)
				{
					return ((ViewModel as BaseVM<IPCCCertificate>)?.StoredOption?.HasFlag(Options.AsFound) ?? false) ||
						   ((ViewModel as BaseVM<IPCCCertificate>)?.StoredOption?.HasFlag(Options.AsLeft) ?? false);
				}
				return _isOptionVisible.GetValueOrDefault();
			}
			set
			{
				_isOptionVisible = value;
				RaisePropertyChanged(() => IsOptionVisible);
			}
		}


		public string Option
		{
			get
			{
				// AsFound is checked first, so a StoredOption carrying both flags shows the
				// as-found label.
				if ((ViewModel as BaseVM<IPCCCertificate>)?.StoredOption?.HasFlag(Options.AsFound) ?? false)
					return Translations["Label_AsFound"];
				if ((ViewModel as BaseVM<IPCCCertificate>)?.StoredOption?.HasFlag(Options.AsLeft) ?? false)
					return Translations["Label_AsLeft"];

				return string.Empty;
			}
		}

		/// <summary>
		/// Only the cast and Customer are null-checked here; CurrentCertificate itself is
		/// dereferenced directly.
		/// </summary>
		public string CustomerName { get => (ViewModel as BaseVM<IPCCCertificate>)?.CurrentCertificate.Customer?.Name; }
		public string DeviceModelName { get => (ViewModel as BaseVM<IPCCCertificate>)?.CurrentCertificate.Device?.Model; }
		public string DeviceSerialNo { get => (ViewModel as BaseVM<IPCCCertificate>)?.CurrentCertificate.Device?.SerialNumber; }
		#endregion
	}
}
