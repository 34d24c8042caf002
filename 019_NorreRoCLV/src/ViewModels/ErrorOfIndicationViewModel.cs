/*
 * Runs one error-of-indication test, shown only when the certificate requests it and the device is
 * a vehicle device. This is the reverse of the strain screen's device check, so at most one of the
 * two applies to a certificate. The test's point counts and decreasing flag come from the
 * certificate's ErrorOfIndication settings. ShouldDisplay records each instance's ScreenId and
 * applies the same as-found and as-left skip rules, using the flags whose names say Strain.
 */
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Linq;
namespace NorreRo.CLV.ViewModels
{
	public class ErrorOfIndicationViewModel : CLVBaseTestRunViewModel
	{
		public ErrorOfIndicationViewModel(ICLVCertificate certificate, string screenName) : base(certificate, screenName)
		{
			base.Header = new CLVCertificateHeaderViewModel(this, screenName);
			base.Footer = new FooterViewModel(this);
		}
		public override void InitializeViewModel()
		{
			// Only exactly AsFound sets AsFoundPerformed; the combined value counts as as-left.
			if (base.CurrentCertificate.CurrentOption == Options.AsFound)
			{
				base.CurrentCertificate.AsFoundPerformed = true;
			}
			else
			{
				base.CurrentCertificate.AsLeftPerformed = true;
			}
			base.InitializeViewModel();
			// Tests are cleared before the single test is added, so repeated initialization keeps
			// one test numbered 1.
			base.ClearTests();
			base.AddTest(new ErrorOfIndicationTestViewModel(this, 1, base.CurrentCertificate.ErrorOfIndication.IncreasingTestPoints, base.CurrentCertificate.ErrorOfIndication.PerformDecreasing, base.CurrentCertificate.ErrorOfIndication.DecreasingTestPoints));
		}
		public override bool ShouldDisplay()
		{
			if (!base.CurrentCertificate.PerformErrorOfIndication || base.CurrentCertificate.IsCertificateFailed || !base.CurrentCertificate.Device.IsVehicleDevice || base.CurrentCertificate.SkipTestSelection)
			{
				return false;
			}
			// Each screen's id is added on the first call only, so the list order decides which
			// screen counts as first or second below.
			if (base.CurrentCertificate.ErrorOfIndication != null && !base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.Contains(base.ScreenId))
			{
				base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.Add(base.ScreenId);
			}
			// With as-found skipped, the screen hides in as-found-only mode, or in combined mode
			// when it is the first registered screen.
			if (base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain && (base.CurrentCertificate.CurrentOption == Options.AsFound || (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.First<int>() == base.ScreenId)))
			{
				return false;
			}
			// With as-left skipped, once any option is performed, screens other than the first
			// registered one hide in combined or as-left mode.
			if (base.CurrentCertificate.SkipAsLeftErrorOfIndicationStrain && (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) || base.CurrentCertificate.CurrentOption == Options.AsLeft) && base.CurrentCertificate.OptionsPerformed != UniqueOption.None && base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.First<int>() != base.ScreenId)
			{
				return false;
			}
			// In combined mode with two or more registered screens and as-found not skipped, each
			// registered screen shows if the base check agrees.
			if (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.Count > 1 && !base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain)
			{
				return base.ShouldDisplay() && base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.Contains(base.ScreenId);
			}
			// Option values other than exactly AsFound or AsLeft rely on the base check alone.
			if (base.CurrentCertificate.CurrentOption != Options.AsFound && base.CurrentCertificate.CurrentOption != Options.AsLeft)
			{
				return base.ShouldDisplay();
			}
			if (base.ShouldDisplay() && base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain)
			{
				// With as-found skipped, only the second registered id shows; with fewer than two
				// registered screens, none matches.
				return base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.Count > 1 && base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds[1] == base.ScreenId;
			}
			// Reached when as-found is not skipped or the base check declined, and here
			// registration alone decides.
			return base.CurrentCertificate.ErrorOfIndication.ErrorOfIndicationScreenIds.Contains(base.ScreenId);
		}
		/// <summary>
		/// The current test must implement IFailingCert, because the cast result is called
		/// directly.
		/// </summary>
		public override void FailScreen()
		{
			(base.CurrentTest as IFailingCert).FailScreen();
		}
	}
}
