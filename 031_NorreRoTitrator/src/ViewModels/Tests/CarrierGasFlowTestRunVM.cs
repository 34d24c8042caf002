/*
 * Builds the carrier gas flow test screen, which holds a single test made from the procedure whose
 * order matches the screen order. The screen appears only when the selected equipment includes an
 * air flow meter and the option check passes, and it never offers an as-left pass. The outgoing
 * test is saved whenever the current test changes, and saving the screen stores the procedure's
 * result before the base save.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.CarrierGasFlow;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.ViewModels.CarrierGasFlow;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.Tests
{
    public class CarrierGasFlowTestRunVM : TitratorBaseTestRunViewModel
    {
        public CarrierGasFlowTestRunVM(ITitratorCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions) : base(certificate, screenName, screenOrder, availableOptions)
        {
            Header = new TitratorCertificateHeaderViewModel(this, screenName, AvailableForOptions.FirstOrDefault());
            Footer = new TitratorGenericFooterViewModel(this);

            // Saves the outgoing test before another becomes current.
            OnCurrentTestChanging += (oldTest, newTest) =>
                {
                    if (oldTest != null)
                        oldTest.Save();
                };
        }

        public CarrierGasFlowTestProcedure TestProcedure { get; private set; }

        public override string TestName
        {
            get { return "CarrierGasFlowTest"; }
        }

        protected override bool IsAsLeftEnabled()
        {
            // As-left is always off here, so only the as-found pass is run.
            return false;
        }

        /// <summary>
        /// This and the next three overrides only call the base implementation and add no behaviour
        /// of their own.
        /// </summary>
        public override void UpdateErrors(List<BaseValidatingViewModel> validatingViews)
        {
            base.UpdateErrors(validatingViews);
        }

        public override void UpdateMessages(List<BaseValidatingViewModel> validatingViews)
        {
            base.UpdateMessages(validatingViews);
        }

        public override void UpdateParentMessages()
        {
            base.UpdateParentMessages();
        }

        public override void UpdateParentErrors()
        {
            base.UpdateParentErrors();
        }

        public override bool ShouldDisplay()
        {
            // Looks through the equipment entries of the selected certification case for any entry
            // of the AirFlowMeterEquipment type.
            return
                CurrentCertificate.SelectedCertificationCaseEquipment.Equipments.Select(
                    eq => eq.Equipment).OfType<AirFlowMeterEquipment>().Any() && PerformForOption();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            TestProcedure =
                CurrentCertificate.TestProcedures.CarrierGasFlowTestProcedures.FirstOrDefault(
                    x => x.TestProcedureOrder == ScreenOrder);
            // The procedure, which is null when no order matches, is passed straight to the single
            // test, with 0 as the second argument.
            AddTest(new CarrierGasFlowTestVM(this, 0, IsAsLeftTest, TestProcedure));
        }

        protected override void Save()
        {
            // Stores the procedure's result for the as-found pass before the base save.
            TestProcedure.StoreTestResult(IsAsLeftTest);
            base.Save();
        }
    }
}
