/*
 * Runs the clipping-zone test procedure screen, with one reading view model for each test point of
 * the procedure. The test type string ("Static" or "Dynamic"), the test name and the focused
 * point's order number fill in the illustration path, so the image follows the reading that has
 * focus. Save converts every reading back to a model and hands them to the procedure.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel.ClippingZone
{
    public class ClippingZoneViewModel : BaseReadingBasedTestProcedureViewModel<ClippingZoneOption>
    {
        public static ClippingZoneViewModel InitializeClippingZoneViewModel(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            bool isAsLeft, TestProcedure<ClippingZoneOption> testProcedure, bool isStaticProcedure)
        {
            // The screen name comes from the ClippingZone test value, and the static flag becomes
            // the "Static" or "Dynamic" text that the image path uses.
            return new ClippingZoneViewModel(baseViewModel, DimensioningTest.ClippingZone.ToString(),
                isAsLeft, testProcedure, isStaticProcedure ? StaticDynamicOption.Static.ToString() : StaticDynamicOption.Dynamic.ToString());
        }

        private ClippingZoneViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, string screenName,
            bool isAsLeft, TestProcedure<ClippingZoneOption> testProcedure, string testType)
            : base(baseViewModel, screenName, isAsLeft, testProcedure, false)
        {
            // TestType has to be set before the image URIs are formatted, because
            // GetFormatedImageUri reads it.
            TestType = testType;
            Readings = new ObservableCollection<BaseTestReadingItemViewModel>(InitializeReadings(testProcedure, isAsLeft));
            ImageUri = GetFormatedImageUri();
            BeltOrientationImageUri = GetFormatedBeltOrientationUri();
        }

        public override string TestName => "Clipping";

        public override string OrientationSymbol => "RightArrow";

        public override string TestType { get; }

        public override void Save()
        {
            // The cast is valid because InitializeReadings creates only
            // ClippingZoneReadingViewModel items.
            TestProcedure.UpdateValues(null, Readings.Cast<ClippingZoneReadingViewModel>().Select(x => x.ToModel()), !IsAsLeft);
        }

        protected override void FocusedPointChanged(BaseTestReadingItemViewModel reading)
        {
            // A null reading, when no point has focus, leaves the order segment empty and gives
            // the general image for the test type.
            ImageUri = GetFormatedImageUri(reading?.TestPointOrder);
        }

        private string GetFormatedImageUri(int? testPointOrderNumber = null)
        {
            // The arguments are test type, order and test name. With order 3 they are "Dynamic",
            // "3" and "Clipping", and with no order the middle one is "".
            return string.Format(ImageResourcePath, TestType, testPointOrderNumber?.ToString() ?? "", TestName);
        }

        private string GetFormatedBeltOrientationUri()
        {
            return string.Format(BeltOrientationResourcePath, OrientationSymbol, TestName);
        }

        private IEnumerable<ClippingZoneReadingViewModel> InitializeReadings(TestProcedure<ClippingZoneOption> testProcedure, bool isAsLeft)
        {
            // The Select is deferred and runs once, when the ObservableCollection constructor
            // enumerates it, so each reading is created and hooked to GotFocus only once.
            return
                testProcedure.TestPoints.Select(x =>
                {
                    var item = ClippingZoneReadingViewModel.InitializeClippingZoneReadingViewModel(this, isAsLeft, x);
                    item.GotFocus += FocusedPointChanged;
                    return item;
                });
        }
    }

    public class ClippingZoneViewModelValidator : DimensioningBaseTestValidator<ClippingZoneViewModel>
    {
        public ClippingZoneViewModelValidator()
        {
        }
    }
}
