/*
 * Drives the repeatability screen of a certificate run by building one repeatability test per
 * device range, or a single test for a truck. OnCurrentTestChanged updates the header title, while
 * MoveNext, CanMoveNext and CanDecide all act on whichever test is current.
 */
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public class RepeatabilityViewModel :FLVBaseTestRunViewModel
    {
        public RepeatabilityViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            OnCurrentTestChanged += TestChanged;
        }

        public override FLVScreen ScreenType => FLVScreen.Repeatability;

        public override bool IsSkippable =>
            base.IsSkippable || CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.FILL;
 
        private void TestChanged(BaseTestViewModel<IFLVCertificate> currentTest)
        {
            var certHeader = Header as FLVCertificateHeaderViewModel;
            // Other header types and non-repeatability tests leave the title unchanged.
            if (certHeader != null && currentTest is RepeatabilityTestViewModel)
            {
                var repeatabilityPart = currentTest as RepeatabilityTestViewModel;
                // A truck has a single test, so the range label is hidden; otherwise the minor
                // title is the translated Range text followed by the test position.
                if (CurrentCertificate.IsTruck)
                {
                    certHeader.IsMinorTitleVisible = false;
                    certHeader.Title = string.Empty;
                }
                else
                {
                    certHeader.IsMinorTitleVisible = true;
                    certHeader.MinorTitle = $"{Translations["Range"]} {repeatabilityPart.Position}";
                }
            }
        }

        
        
        #region public methods
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            if (!CurrentCertificate.ImportedFromOtherCert)
                ClearTests();

            // Positions start at 1 with one test per range: a device with three ranges gets tests
            // 1, 2 and 3, while a truck gets only test 1.
            int partsCount = CurrentCertificate.Device.Ranges.Count;
            if (CurrentCertificate.IsTruck)
                partsCount = 1;
            for (int i = 1; i <= partsCount; i++)
            {
                var tp = new RepeatabilityTestViewModel(this, i);
                AddTest(tp);
            }
        }

        public void SetMethodInNextTests(EnumListItem<FlvTestMethod> method)
        {
            // Only a method chosen on the first of several tests is copied to every test with a
            // higher position; a choice made on a later test stays on that test.
            if (HasMultipleTests && CurrentTestPosition == 1)
            {
                Tests.Where(t => t.Position > 1).Cast<RepeatabilityTestViewModel>()
                    .ForEach(t => t.Method = method);
            }
        }
        #endregion

        public override void FailScreen()
        {
            (CurrentTest as IFailingCert).FailScreen();
        }

        public override bool ShouldDisplay()
        {
            // A null InspectionData counts as not REJ, so the screen still displays.
            return base.ShouldDisplay() &&
                   CurrentCertificate.InspectionData?.InspectionType != TypeOfInspection.REJ;
        }

        public override void MoveNext(object obj)
        {
            // The reset runs after the base move, so it applies to the test that has just become
            // current.
            base.MoveNext(obj);
            if (CurrentTest is RepeatabilityTestViewModel testRPT)
            {
                testRPT.ValuesEntered = false;
            }
        }

        #region dispose

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            // Header and tests are disposed only on an explicit Dispose, after the base class has
            // done its own cleanup.
            if (!isDisposing) return;
            (Header as System.IDisposable)?.Dispose();
            foreach (var test in Tests)
                test.Dispose();
        }

        #endregion

        #region override validation
        public override bool CanDecide
        {
            get
            {
                if (CurrentTest is RepeatabilityTestViewModel testRPT)
                {
                    // A decision is offered only once the current repeatability test has failed;
                    // other tests always allow it.
                    return testRPT.IsFailed;
                }

                return true;
            }
        }


        public override bool CanMoveNext(object obj)
        {
            if (CurrentTest is RepeatabilityTestViewModel testRPT)
            {
                if (!CurrentCertificate.DecisionButtonUsed)
                {
                    // Before the decision button is used, an invalid test that has not failed
                    // returns false, a failed test returns true, and a valid passing test falls
                    // through to true.
                    if (!testRPT.IsValid || testRPT.IsFailed)
                    {
                        return testRPT.IsFailed;
                    }
                }

                return true;
            }

            return true;
        }
        #endregion
    }
}
