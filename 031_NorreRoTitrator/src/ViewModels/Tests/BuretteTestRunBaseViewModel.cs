/*
 * Builds a burette test screen, where screen 1 stands for the carrier gas integrated board and
 * each later screen for a dosing unit. Initialization takes the burette procedure whose order
 * matches the screen, adds one test per test point by ascending stroke, and adds a summary test
 * last. Moving between tests saves the outgoing test, and saving the screen stores the procedure's
 * result before the base save.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.Tests
{
    public class BuretteTestRunBaseViewModel : TitratorBaseTestRunViewModel
    {
        private BaseBoardDetails _boardDetail;
        private bool _boardInitialized;
        public BuretteTestRunBaseViewModel(ITitratorCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions) : base(certificate, screenName, screenOrder, availableOptions)
        {
            Header = new TitratorCertificateHeaderViewModel(this, screenName, AvailableForOptions.FirstOrDefault());
            Footer = new TitratorGenericFooterViewModel(this);
            OnEntering += OnScreenEntering;

            // Saves the test being left each time the current test changes, so entries are kept
            // when moving between test points.
            OnCurrentTestChanging += (oldTest, newTest) =>
                {
                    if (oldTest != null)
                        oldTest.Save();
                };
        }

        public BuretteTestProcedure BuretteTestProcedures { get; private set; }
        public BaseBoardDetails BoardDetail
        {
            get
            {
                // Computed once through GetBoard; a null result is cached as well.
                if (_boardInitialized) return _boardDetail;
                _boardInitialized = true;
                _boardDetail = GetBoard();
                return _boardDetail;
            }
        }

        public override string TestName
        {
            get { return "BuretteTest"; }
        }

        public override bool ShouldDisplay()
        {
            // Shown for screens up to one more than the dosing unit count, because screen 1 is the
            // carrier gas board: with two dosing units, screens 1 to 3 qualify. A null screen
            // order makes the comparison false.
            return CurrentCertificate.Device.BuretteTestEnabled && PerformForOption() &&
                   CurrentCertificate.Device.DosingUnits.Count + 1 >= ScreenOrder;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            BuretteTestProcedures =
                CurrentCertificate.TestProcedures.BuretteTestProcedures.FirstOrDefault(
                    x => x.TestProcedureOrder == ScreenOrder);
            
            // Sorting by stroke runs the test points from the smallest stroke up, and the summary
            // is added after them so it comes last.
            foreach (var testPoint in BuretteTestProcedures.TestPoints.OrderBy(x => x.Stroke))
                AddTest(new BuretteTestViewModel(this, IsAsLeftTest, testPoint));

            AddTest(new BuretteSummaryTestViewModel(this, 0, IsAsLeftTest, BuretteTestProcedures));
        }
        
        protected override bool IsAsLeftEnabled()
        {
            return TitratorSettings.IsSettingEnabled(TitratorSettingName.StrokeOfBuretteAsLeft,
                CurrentCertificate.Device.Model, null, SettingType.General);
        }

        protected override void Save()
        {
            // The procedure stores its result for the current as-left or as-found pass before the
            // base save runs.
            BuretteTestProcedures.StoreTestResult(IsAsLeftTest);
            base.Save();
        }

        private void OnScreenEntering()
        {
            var headerVm = Header as TitratorCertificateHeaderViewModel;
            if (headerVm == null || BoardDetail == null) return;

            string deviceName = BuretteTestProcedures.BuretteBoardDetails.GetBoardType();

            // The header's test option is hidden for the device models Burette Drive and dDrive,
            // compared ignoring case.
            headerVm.IsTestOptionAvailable =
                !string.Equals(CurrentCertificate.Device.Model, "Burette Drive",
                               System.StringComparison.InvariantCultureIgnoreCase) &&
                !string.Equals(CurrentCertificate.Device.Model, "dDrive",
                               System.StringComparison.InvariantCultureIgnoreCase);
            headerVm.RefreshBoardDetails(deviceName, BoardDetail);
        }

        private BaseBoardDetails GetBoard()
        {
            var screenOrder = ScreenOrder.GetValueOrDefault();
            // Screen 1 is the integrated board of the carrier gas type, or null if the device has
            // none.
            if (screenOrder == 1)
            {
                return
                    CurrentCertificate.Device.IntegratedBoardDetails.FirstOrDefault(
                        x => x.IntegratedBoardType == IntegratedBoardType.CarrierGas);
            }

            // Dosing unit N sits on screen N+1, so screen 3 reads DosingUnits[1]. A screen past
            // the last dosing unit, such as screen 4 with two units, returns null instead of
            // indexing out of range.
            if (CurrentCertificate.Device.DosingUnits.Count < screenOrder - 1)
                return null;

            return
                CurrentCertificate.Device.DosingUnits[ScreenOrder.GetValueOrDefault()-2];
                        
        }
    }
}
