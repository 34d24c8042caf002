/*
 * Runs one error-of-indication strain test for devices that are not vehicle devices.
 * InitializeViewModel marks the current option as performed and builds a single test.
 * ShouldDisplay decides whether this screen instance is shown. As a side effect, it records each
 * instance's ScreenId in a list on the certificate. Later checks use that list's order, treating
 * the first id as the as-found screen and the second as the as-left screen in combined and skip
 * cases.
 */
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Linq;
namespace NorreRo.CLV.ViewModels
{
	public class ErrorOfIndicationStrainViewModel : CLVBaseTestRunViewModel
	{
		/// <summary>
		/// This constant and the next two are passed to the test in that order, with decreasing
		/// enabled.
		/// </summary>
		private const int IncreasingPointsCount = 6;
		private const int DecreasingPointsCount = 4;
		private const int StrainLoadTestPoints = 6;
		public ErrorOfIndicationStrainViewModel(ICLVCertificate certificate, string screenName) : base(certificate, screenName)
		{
			base.Header = new CLVCertificateHeaderViewModel(this, screenName);
			base.Footer = new FooterViewModel(this);
		}
		public override void InitializeViewModel()
		{
			// Only exactly AsFound sets AsFoundPerformed; the combined AsFound|AsLeft value falls
			// to the else branch and sets AsLeftPerformed.
			if (base.CurrentCertificate.CurrentOption == Options.AsFound)
			{
				base.CurrentCertificate.AsFoundPerformed = true;
			}
			else
			{
				base.CurrentCertificate.AsLeftPerformed = true;
			}
			base.InitializeViewModel();
			// Clearing first ensures that re-initializing leaves exactly one test, numbered 1, and
			// never adds duplicates.
			base.ClearTests();
			base.AddTest(new ErrorOfIndicationStrainTestViewModel(this, 1, IncreasingPointsCount, true, DecreasingPointsCount, StrainLoadTestPoints));
		}
		public override bool ShouldDisplay()
		{
			if (base.CurrentCertificate.Device.IsVehicleDevice || base.CurrentCertificate.IsCertificateFailed || base.CurrentCertificate.SkipTestSelection)
			{
				return false;
			}
			// Registration happens on the first call for each screen, so the list order follows
			// the order in which screens are first asked, and repeat calls add nothing.
			if (base.CurrentCertificate.ErrorOfIndicationStrain != null && !base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.Contains(base.ScreenId))
			{
				base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.Add(base.ScreenId);
			}
			// When as-found is skipped, the screen hides in as-found-only mode, or in combined
			// mode if it is the first registered screen.
			if (base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain && (base.CurrentCertificate.CurrentOption == Options.AsFound || (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.First<int>() == base.ScreenId)))
			{
				return false;
			}
			// When as-left is skipped and some option has already been performed, every screen
			// except the first registered one hides in combined or as-left mode.
			if (base.CurrentCertificate.SkipAsLeftErrorOfIndicationStrain && (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) || base.CurrentCertificate.CurrentOption == Options.AsLeft) && base.CurrentCertificate.OptionsPerformed != UniqueOption.None && base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.First<int>() != base.ScreenId)
			{
				return false;
			}
			// In combined mode with at least two registered screens and as-found not skipped, each
			// registered screen shows if the base check allows it.
			if (base.CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.Count > 1 && !base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain)
			{
				return base.ShouldDisplay() && base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.Contains(base.ScreenId);
			}
			// Any option value other than exactly AsFound or exactly AsLeft goes to the base check
			// alone.
			if (base.CurrentCertificate.CurrentOption != Options.AsFound && base.CurrentCertificate.CurrentOption != Options.AsLeft)
			{
				return base.ShouldDisplay();
			}
			if (base.ShouldDisplay() && base.CurrentCertificate.SkipAsFoundErrorOfIndicationStrain)
			{
				// When as-found is skipped, only the second registered screen shows; with fewer
				// than two registered ids, no screen matches.
				return base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.Count > 1 && base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds[1] == base.ScreenId;
			}
			// The end is reached when as-found is not skipped or the base check declined, and here
			// only list membership decides.
			return base.CurrentCertificate.ErrorOfIndicationStrain.ErrorOfIndicationStrainScreenIds.Contains(base.ScreenId);
		}
		/// <summary>
		/// Failing is passed to the current test, which must implement IFailingCert.
		/// </summary>
		public override void FailScreen()
		{
			(base.CurrentTest as IFailingCert).FailScreen();
		}
	}
}
