/*
 * Screen view model where the user picks one of three decisions for a PCC certificate and the
 * choice takes effect only when moving forward. The constructor wires forward navigation to
 * Save(true) and backward navigation to Save(false), and Save returns at once when not proceeding.
 * A forward save records Proceeded and adjusts OptionsPerformed. It also sets CurrentOption for
 * as-left, disables editing for as-left and suspend, and suspends the certificate for suspend.
 * InitializeViewModel fills AllDecisionTypes with the three choices shown on screen.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core;
	using NorreRo.Core.Common;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PCC.Contracts;
	using System.Collections.ObjectModel;
	using NorreRo.Core.Processes;
	using PRIRONOR.Certificates.Common.Models;

	public class DecisionVM : BaseVM<IPCCCertificate>
	{
		/// <summary>
		/// OptionsPerformed as it stood before an as-left save switched it to Calibration; a later
		/// save with another decision writes it back, and before any as-left save it holds the
		/// enum's default.
		/// </summary>
		UniqueOption previousCertificateOption;

		public DecisionVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			// Backward navigation calls Save(false), which returns immediately, so going back
			// never applies the decision.
			OnMovingNext += delegate { Save(true); };
			OnMovingPrevious += delegate { Save(false); };

			Header = new HeaderVM(this, ScreenName) { IsOptionVisible = false };
			Footer = new FooterVM(this);
		}

		#region Private Methods
		/// <summary>
		/// AsLeft stashes the current value and forces Calibration; any other decision restores the
		/// stashed value.
		/// </summary>
		private void SetCertificateOptionPerformed(DecisionType value)
		{
			if (value == DecisionType.AsLeft)
			{
				previousCertificateOption = CurrentCertificate.OptionsPerformed;
				CurrentCertificate.OptionsPerformed = UniqueOption.Calibration;
			}
			else
			{
				if (value != DecisionType.AsLeft)
				{
					CurrentCertificate.OptionsPerformed = previousCertificateOption;
				}
			}
		}

		private void Save(bool proceed)
		{
			if (!proceed)
				return;

			// Set before the decision branches, so ShouldDisplay sees it for every forward save.
			Proceeded = true;

			SetCertificateOptionPerformed((DecisionType)Decision);

			if ((DecisionType)Decision == DecisionType.AsLeft)
			{
				CurrentCertificate.CurrentOption = Options.AsLeft;
			}

			if ((DecisionType)Decision == DecisionType.AsLeft ||
			   (DecisionType)Decision == DecisionType.Suspend)
			{
				// Complete leaves editing enabled.
				CertificateNavigation.Current.DisableEditing();
			}

			if ((DecisionType)Decision == DecisionType.Suspend)
				SuspendCertificate();
		}
		#endregion

		#region Public Methods
		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			AllDecisionTypes = new ObservableCollection<OptionItem<DecisionType>>
			{
				new OptionItem<DecisionType>(DecisionType.AsLeft, this, "Label_DecisionAsLeft"),
				new OptionItem<DecisionType>(DecisionType.Complete, this, "Label_DecisionComplete"),
				new OptionItem<DecisionType>(DecisionType.Suspend, this, "Label_DecisionSuspend")
			};
		}

		public override bool ShouldDisplay()
		{
			// Hidden only when the certificate is completed and this screen was already proceeded
			// past; if either is false the screen shows.
			return IsCompleted == false || Proceeded == false;
		}
		#endregion

		#region Public properties
		bool Proceeded { get; set; }

		OptionItem<DecisionType> _Decision;
		public OptionItem<DecisionType> Decision
		{
			get { return _Decision; }
			set
			{
				if (!Equals(value, _Decision))
				{
					_Decision = value;
					RaisePropertyChanged(() => Decision);
				}
			}
		}

		/// <summary>
		/// Explicit values 0, 1, 2.
		/// </summary>
		public enum DecisionType
		{
			AsLeft = 0,
			Complete = 1,
			Suspend = 2,
		}

		public ObservableCollection<OptionItem<DecisionType>> AllDecisionTypes { get; set; } = new ObservableCollection<OptionItem<DecisionType>>();
		#endregion
	}
}
