/*
 * Drives the repeatability screen of a certificate: it decides whether this screen appears, seeds
 * it with one repeatability test and writes that test's points back to the certificate on leaving.
 * ShouldDisplay registers each screen's ScreenId in Repeatability.RepeatabilityScreenIds, and an
 * id's position in that list decides which screen is hidden when as-found or as-left repeatability
 * is skipped. Points saved by Leaving are read again by InitializeViewModel, so they carry over
 * between visits.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
// ReSharper disable LoopCanBeConvertedToQuery
// ReSharper disable ForCanBeConvertedToForeach
// ReSharper disable RedundantNameQualifier

namespace NorreRo.CLV.ViewModels
{
    public class RepeatabilityViewModel : CLVBaseTestRunViewModel
    {
        public RepeatabilityViewModel(ICLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            OnLeaving += Leaving;
        }

        /// <summary>
        /// Runs on OnLeaving and copies the current test's points to the certificate when they
        /// differ from the stored value. It does nothing when the current test is not a
        /// repeatability test.
        /// </summary>
        private void Leaving()
        {
            var repeatabilityTest = CurrentTest as RepeatabilityTestViewModel;

            if (repeatabilityTest == null)
                return;

            if (repeatabilityTest.TestPoints != CurrentCertificate.Repeatability.TestPoints)
            {
                CurrentCertificate.Repeatability.TestPoints = repeatabilityTest.TestPoints;
            }
        }

        public override void InitializeViewModel()
        {
            // Any option other than pure AsFound, including the combined one, marks the as-left
            // pass as performed.
            if (CurrentCertificate.CurrentOption == Options.AsFound)
            {
                CurrentCertificate.AsFoundPerformed = true;
            }
            else
            {
                CurrentCertificate.AsLeftPerformed = true;
            }

            base.InitializeViewModel();

            // Clearing first leaves exactly one test after each initialization.
            ClearTests();

            AddTest(new RepeatabilityTestViewModel(this, 1, CurrentCertificate.Repeatability.TestPoints));
        }

        public override void FailScreen()
        {
            ((CurrentTest) as IFailingCert).FailScreen();
        }

        public override bool ShouldDisplay()
        {
            if(CurrentCertificate.IsCertificateFailed || CurrentCertificate.Repeatability == null || CurrentCertificate.SkipTestSelection)
                return false;

            // Each screen adds its id once, in the order screens first ask, so First() is the
            // earliest screen and index 1 the second.
            if(CurrentCertificate.Repeatability != null && !CurrentCertificate.Repeatability.RepeatabilityScreenIds.Contains(ScreenId))
            {
                CurrentCertificate.Repeatability.RepeatabilityScreenIds.Add(ScreenId);
            }

            if(CurrentCertificate.SkipAsFoundRepeatability)
            {
                // Because && binds tighter than ||, pure AsFound hides the screen wherever it is
                // registered, while the combined option hides only the first registered screen.
                if (CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.Repeatability.RepeatabilityScreenIds.First() == ScreenId) //We don't care if there are two NTORvm in both mode on selection, we only want to skip the case when it's the first one
                    return false;
            }

            if (CurrentCertificate.SkipAsLeftRepeatability)
            {
                if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) || CurrentCertificate.CurrentOption == Options.AsLeft)
                {
                    // Once any option has been performed, every screen other than the first
                    // registered one is hidden.
                    if (CurrentCertificate.OptionsPerformed != UniqueOption.None && CurrentCertificate.Repeatability.RepeatabilityScreenIds.First() != ScreenId)
                        return false;
                }
            }

            if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.Repeatability.RepeatabilityScreenIds.Count > 1 && !CurrentCertificate.SkipAsFoundRepeatability)
            {
                return base.ShouldDisplay() && CurrentCertificate.Repeatability.RepeatabilityScreenIds.Contains(ScreenId);
            }

            if(CurrentCertificate.CurrentOption == Options.AsFound || CurrentCertificate.CurrentOption == Options.AsLeft)
            {
                // With as-found skipped, only the second registered screen shows. For ids [A, B],
                // B displays and A does not, and with one id registered neither does.
                if (base.ShouldDisplay() && CurrentCertificate.SkipAsFoundRepeatability)
                {
                    return CurrentCertificate.Repeatability.RepeatabilityScreenIds.Count > 1 && CurrentCertificate.Repeatability.RepeatabilityScreenIds[1] == ScreenId;
                }
                else
                {
                    return CurrentCertificate.Repeatability.RepeatabilityScreenIds.Contains(ScreenId);
                }
            }

            // Any other option falls back to the base decision.
            return base.ShouldDisplay();
        }
    }
}
