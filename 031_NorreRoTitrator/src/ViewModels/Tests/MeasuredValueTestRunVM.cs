/*
 * Drives the measured value test run screen, which is shown only when the device enables the test
 * and the option check passes, and which never offers an as-left pass. InitializeViewModel finds
 * the measured value procedure whose order equals ScreenOrder and adds one test view model for it.
 * Save stores that procedure's result before the base save, and switching away from a test saves
 * it first.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;

namespace NorreRo.Titrator.ViewModels.Tests 
{
    public class MeasuredValueTestRunVM : TitratorBaseTestRunViewModel
    {
        public MeasuredValueTestRunVM(ITitratorCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions) : base(certificate, screenName, screenOrder, availableOptions)
        {
            Header = new TitratorCertificateHeaderViewModel(this, screenName, AvailableForOptions.FirstOrDefault());
            Footer = new TitratorGenericFooterViewModel(this);
            OnCurrentTestChanging += delegate (BaseTestViewModel<ITitratorCertificate> oldTest, BaseTestViewModel<ITitratorCertificate> newTest)
            {
                // oldTest is null when no test was current, so the call is skipped.
                oldTest?.Save();
            };
        }

        public MeasuredValueTestProcedure TestProcedure { get; private set; }

        public override string TestName
        {
            get { return "MeasuredValueTest"; }
        }

        protected override bool IsAsLeftEnabled()
        {
            return false;
        }

        /// <summary>
        /// This and the other Update overrides only call the base implementation.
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
            return CurrentCertificate.Device.IsMeasuredValueTestEnabled && PerformForOption();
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
            // FirstOrDefault yields null when no procedure has this order; the value is passed on
            // unchanged.
            TestProcedure = CurrentCertificate.TestProcedures.MeasuredValueTestProcedures.FirstOrDefault(x => x.TestProcedureOrder == ScreenOrder);

            AddTest(new MeasuredValue.MeasuredValueTestVM(this, TestProcedure, IsAsLeftTest));
        }

        protected override void Save()
        {
            // Relies on InitializeViewModel having set TestProcedure.
            TestProcedure.StoreTestResult(IsAsLeftTest);
            base.Save();
        }
    }
}
