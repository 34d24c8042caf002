/*
 * Builds the test screen for one interchangeable board position, using the screen order as that
 * position. InitializeViewModel picks the board test procedure for this position and adds one
 * child test for each test the procedure enables. ShouldDisplay decides visibility from the
 * device's board details and from whether such a procedure exists. On entering the screen, the
 * header is refreshed from the procedure's tested board, so InitializeViewModel must have set the
 * procedure first or the refresh is skipped.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.ViewModels.Conductivity;
using NorreRo.Titrator.ViewModels.GeneratorCurrent;
using NorreRo.Titrator.ViewModels.NtcTemperature;
using NorreRo.Titrator.ViewModels.PhSensorInput;
using NorreRo.Titrator.ViewModels.PT1000Temperature;
using NorreRo.Titrator.ViewModels.PolarizedAmperometricSensor;
using NorreRo.Titrator.ViewModels.PolarizedVoltametricSensor;

namespace NorreRo.Titrator.ViewModels.Tests
{
    public class BoardTestRunViewModel : TitratorBaseTestRunViewModel
    {
        /// <summary>
        /// Cached result of the slot lookup. _boardInitialized marks it as computed, so a null
        /// result is cached too and is not searched for again.
        /// </summary>
        private InterchangeableBoardDetail _boardDetail;
        private bool _boardInitialized;
        public BoardTestRunViewModel(ITitratorCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions) : base(certificate, screenName, screenOrder, availableOptions)
        {
            Header = new TitratorCertificateHeaderViewModel(this, screenName, AvailableForOptions.FirstOrDefault());
            Footer = new TitratorGenericFooterViewModel(this);
            OnEntering += OnScreenEntering;
        }

        public override string TestName
        {
            get { return "BoardTest"; }
        }
        public BoardTestProcedure BoardTestProcedure { get; private set; }

        public InterchangeableBoardDetail BoardDetail
        {
            get
            {
                // Lazily finds the board detail whose Slot equals the screen order, reading a
                // missing order as 0, and keeps that answer for the life of the view model.
                if (_boardInitialized) return _boardDetail;
                _boardInitialized = true;
                _boardDetail =
                    CurrentCertificate.Device.InterchangeableBoardDetails.FirstOrDefault(
                        x => x.Slot == ScreenOrder.GetValueOrDefault());
                return _boardDetail;
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Matched on BoardPosition against the nullable screen order. With no match the
            // property stays null and no tests are added.
            BoardTestProcedure =
                CurrentCertificate.TestProcedures.BoardTestProcedures.FirstOrDefault(
                    x => x.BoardPosition == ScreenOrder);
            if (BoardTestProcedure == null) return;
            var screenOrder = ScreenOrder.GetValueOrDefault();
            // A procedure matched this position here, as the no-match case returned above.
            if (BoardTestProcedure.ConductivitySensorInputTestEnabled)
                AddTest(new ConductivitySensorInputTestViewModel(this, screenOrder, IsAsLeftTest,
                    BoardTestProcedure.ConductivityTest));

            // The order of these checks fixes the order of the child tests. A flag that is off
            // adds nothing, so a procedure with every flag off gives a screen with no tests.
            if (BoardTestProcedure.PhSensorInputTestEnabled)
                AddTest(new PhSensorInputTestViewModel(this, screenOrder, IsAsLeftTest, BoardTestProcedure.PhSensorTest)
                    );

            if (BoardTestProcedure.PolarizedVoltameterSensorTestEnabled)
                AddTest(new VoltametricSensorTestViewModel(this, screenOrder, IsAsLeftTest,
                    BoardTestProcedure.PolarizedVoltametricSensorInputTest));

            if (BoardTestProcedure.PolarizedAmperometricSensorTestEnabled)
                AddTest(new AmperometricSensorTestViewModel(this, screenOrder, IsAsLeftTest,
                    BoardTestProcedure.PolarizedAmperometricSensorInputTest));

            if (BoardTestProcedure.Pt1000TemperatureTestEnabled)
                AddTest(new Pt1000TemperatureSensorTestViewModel(this, screenOrder, IsAsLeftTest,
                    BoardTestProcedure.Pt1000TemperatureTest));
            if (BoardTestProcedure.NtcTemperatureTestEnabled)
                AddTest(new NtcTemperatureSensorTestViewModel(this, screenOrder, IsAsLeftTest,
                    BoardTestProcedure.NtcTemperatureTest));

            if (BoardTestProcedure.GeneratorCurrentTestEnabled)
                AddTest(new GeneratorCurrentTestViewModel(this, screenOrder, IsAsLeftTest,
                    BoardTestProcedure.GeneratorCurrentTest));
        }

        public override bool ShouldDisplay()
        {
            if (PerformForOption())
            {
                // The screen is shown without checking procedures in two cases: the device has
                // board details, none of them has a board type and this is screen 1; or the detail
                // in this slot has a board type. In every other case it is shown only if a
                // procedure exists for this position. Example: on screen 2, a device with two
                // untyped board details needs a matching procedure.
                if ((CurrentCertificate.Device.InterchangeableBoardDetails.Count <= 0 ||
                     CurrentCertificate.Device.InterchangeableBoardDetails.Any(x => x.InterchangeableBoardType.HasValue)
                      || ScreenOrder.GetValueOrDefault() != 1) && (BoardDetail == null || !BoardDetail.InterchangeableBoardType.HasValue))
                {
                    return CurrentCertificate.TestProcedures.BoardTestProcedures.Any(x => x.BoardPosition == ScreenOrder);
                }

                return true;
            }

            return false;
        }

        private void OnScreenEntering()
        {
            var headerVm = Header as TitratorCertificateHeaderViewModel;
            // Returns early when the header is another type or no procedure matched, since the
            // board type is read from the procedure.
            if (headerVm == null || BoardTestProcedure == null) return;

            string deviceName = BoardTestProcedure.TestedBoardDetails.GetBoardType();

            headerVm.RefreshBoardDetails(deviceName, BoardTestProcedure.TestedBoardDetails);
        }
    }
}
