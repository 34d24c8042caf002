/*
 * Drives the measured oven temperature test run screen, which is shown only when the device
 * enables the test and the option check passes, and which has no as-left pass. InitializeViewModel
 * picks the measured-temperature and temperature-stability procedures whose order equals
 * ScreenOrder and adds a single test view model for them. Save stores both results for the current
 * pass and then runs the base save. Switching away from a test saves it first.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;

namespace NorreRo.Titrator.ViewModels.Tests 
{
    public class MeasuredOvenTemperatureTestRunVM : TitratorBaseTestRunViewModel
    {
        public MeasuredOvenTemperatureTestRunVM(ITitratorCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions) : base(certificate, screenName, screenOrder, availableOptions)
        {
            Header = new TitratorCertificateHeaderViewModel(this, screenName, AvailableForOptions.FirstOrDefault());
            Footer = new TitratorGenericFooterViewModel(this);
            // Saves the test being left before the switch; oldTest is null when no test was
            // current.
            OnCurrentTestChanging += delegate (BaseTestViewModel<ITitratorCertificate> oldTest, BaseTestViewModel<ITitratorCertificate> newTest)
            {
                oldTest?.Save();
            };
        }

        public MeasuredOvenTemperaturesTestProcedure TestProcedure { get; private set; }
        public TemperatureStabilityTestProcedure StabilityTestProcedure { get; private set; }

        public override string TestName
        {
            get { return "MeasuredOvenTemperatureTest"; }
        }

        protected override bool IsAsLeftEnabled()
        {
            return false;
        }

        /// <summary>
        /// This and the other Update overrides only forward to the base class.
        /// </summary>
        public override void UpdateErrors(List<BaseValidatingViewModel> validatingViews)
        {
            base.UpdateErrors(validatingViews);
        }

        public override void UpdateMessages(List<BaseValidatingViewModel> validatingViews)
        {
            base.UpdateMessages(validatingViews);
        }

        public override bool ShouldDisplay()
        {
            return CurrentCertificate.Device.IsMeasuredOvenTemperatureTestEnabled && PerformForOption();
        }
        public override void UpdateParentMessages()
        {
            base.UpdateParentMessages();
        }

        public override void UpdateParentErrors()
        {
            base.UpdateParentErrors();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            TestProcedure = CurrentCertificate.TestProcedures.MeasuredOvenTemperaturesTestProcedures.FirstOrDefault(x => x.TestProcedureOrder == ScreenOrder);
            // May be null; the test view model gets it as is, and Save skips it through the
            // null-conditional call.
            StabilityTestProcedure = CurrentCertificate.TestProcedures.TemperatureStabilityTestProcedures.FirstOrDefault(x => x.TestProcedureOrder == ScreenOrder);
            AddTest(new MeasuredOvenTemperature.MeasuredOvenTemperaturesTestVM(this, TestProcedure, StabilityTestProcedure, IsAsLeftTest));
        }
        protected override void Save()
        {
            // TestProcedure is only set in InitializeViewModel, so that must run before Save.
            TestProcedure.StoreTestResult(IsAsLeftTest);
            StabilityTestProcedure?.StoreTestResult(IsAsLeftTest);
            base.Save();
        }
    }
}
