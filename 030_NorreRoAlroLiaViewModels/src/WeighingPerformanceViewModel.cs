/*
 * Drives the weighing performance test screen: it builds one test from the certificate's settings
 * and moves data between that test and the certificate as the screen is entered and left. Moving
 * forward may be intercepted by a customer repair popup after an As Found failure, until
 * WeighingPerformanceCompleted is called. ShouldDisplay records each screen's id in a shared list
 * on the certificate, which lets a skipped As Found run hand over to the second registered screen.
 */
using System.Linq;
using ISFS.WPF.Core;
using PRIRONOR.Certificates.ALROLIA.Models;
using NorreRo.AlroLia.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.AlroLia.ViewModels
{
    public class WeighingPerformanceViewModel : AlroLiaBaseTestRunViewModel
    {
        /// <summary>
        /// Set by WeighingPerformanceCompleted; once true, MoveNext advances without the As Found
        /// failure check.
        /// </summary>
        private bool __weighingPerformanceCompleted;

        public WeighingPerformanceViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new OVsCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);

            OnLeaving += Leaving;
            OnEntering += Entering;
        }

        /// <summary>
        /// Restores a stored substitution choice into the test only when the test has none
        /// selected, matching options by Value. If no option matches, FirstOrDefault leaves the
        /// selection null.
        /// </summary>
        private void Entering()
        {
            var testModel = CurrentTest as WeighingPerformanceTestViewModel;
            if (CurrentCertificate.WeighingPerformance.Test.SubstitutionMethod != null && testModel != null &&
                testModel.SubstitutionMethod == null)
            {
                testModel.SubstitutionMethod =
                    testModel.SubstitutionOptions.FirstOrDefault(
                        y => y.Value == CurrentCertificate.WeighingPerformance.Test.SubstitutionMethod.Value);
            }
        }

        /// <summary>
        /// Writes the test's point counts and substitution flag back to the certificate. A selected
        /// method is kept only while substitution is on, and turning substitution off clears the
        /// certificate's method. If substitution is on with nothing selected, the stored method is
        /// left unchanged.
        /// </summary>
        private void Leaving()
        {
            var test = CurrentTest as WeighingPerformanceTestViewModel;
            if (test != null && test.IncreasingTestPoints != CurrentCertificate.WeighingPerformance.IncreasingTestPoints)
            {
                CurrentCertificate.WeighingPerformance.IncreasingTestPoints = test.IncreasingTestPoints;
            }

            if (test != null && test.DecreasingTestPoints != CurrentCertificate.WeighingPerformance.DecreasingTestPoints)
            {
                CurrentCertificate.WeighingPerformance.DecreasingTestPoints = test.DecreasingTestPoints;
            }

            if (test != null && test.UseSubstitutionMethod != CurrentCertificate.WeighingPerformance.UseSubstitutionMethod)
            {
                CurrentCertificate.WeighingPerformance.UseSubstitutionMethod = test.UseSubstitutionMethod;
            }

            if (test != null && test.UseSubstitutionMethod && test.SubstitutionMethod != null)
            {
                CurrentCertificate.WeighingPerformance.Test.SubstitutionMethod = test.SubstitutionMethod.Value;
            }
            else if (test != null && !test.UseSubstitutionMethod)
            {
                CurrentCertificate.WeighingPerformance.SubstitutionMethod = null;
            }
        }

		/// <summary>
		/// Any option other than exactly AsFound, including AsFound combined with AsLeft, marks the
		/// As Left run as performed. Tests are cleared before one test, numbered 1, is built from
		/// the certificate's point counts and decreasing setting.
		/// </summary>
		public override void InitializeViewModel()
		{
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.AsFoundPerformed = true;
            }
            else
            {
                CurrentCertificate.AsLeftPerformed = true;
            }
			base.InitializeViewModel();

			ClearTests();

            AddTest(new WeighingPerformanceTestViewModel(this, 1, CurrentCertificate.WeighingPerformance.IncreasingTestPoints, 
                CurrentCertificate.WeighingPerformance.PerformDecreasing, CurrentCertificate.WeighingPerformance.DecreasingTestPoints));
		}

        public void WeighingPerformanceCompleted()
        {
            __weighingPerformanceCompleted = true;
        }

        public override void MoveNext(object obj)
        {
            if (__weighingPerformanceCompleted)
            {
                base.MoveNext(this);
                return;
            }

            var test = CurrentTest as WeighingPerformanceTestViewModel;
            // A failed result during an As Found run opens the customer repair popup instead of
            // advancing. As Left failures and all passes advance directly.
            if (test != null && test.Result == IndicationResult.Fail && CurrentCertificate.CurrentOption == Options.AsFound)
            {
                ShowPopup(new CustomerRepairViewModel(this));
            }
            else
            {
                base.MoveNext(this);
            }
        }

        public override bool ShouldDisplay()
        {
            // Each screen instance adds its id once, in the order ShouldDisplay is first called.
            // This builds the list that the skip case below indexes.
            if (CurrentCertificate.WeighingPerformance != null &&
                !CurrentCertificate.WeighingPerformance.WeighingPerformanceScreenIds.Contains(ScreenId))
            {
                CurrentCertificate.WeighingPerformance.WeighingPerformanceScreenIds.Add(ScreenId);
            }

            // When the As Found run was skipped and at least two screens have registered, only the
            // second registered id is shown, still subject to the base check. For example, with
            // ids A then B, screen A returns false and screen B returns the base result.
            if (CurrentCertificate.PerformWeighingPerformance && CurrentCertificate.SkipAsFoundWeighingPerformance &&
                !CurrentCertificate.SkipToServiceRecommendations &&
                CurrentCertificate.WeighingPerformance.WeighingPerformanceScreenIds.Count > 1)
            {
                if (base.ShouldDisplay()) return ScreenId.Equals(CurrentCertificate.WeighingPerformance.WeighingPerformanceScreenIds[1]);
                return false;
            }

            if (CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft))
            {
                return base.ShouldDisplay() && CurrentCertificate.PerformWeighingPerformance && !CurrentCertificate.SkipToServiceRecommendations && !CurrentCertificate.SkipAsFoundWeighingPerformance;
            }
            else
            {
                return base.ShouldDisplay() && CurrentCertificate.PerformWeighingPerformance && !CurrentCertificate.SkipToServiceRecommendations;
            }
        }
    }
}
