/*
 * Builds the pH sensor input test pass from a PhSensorInputTestProcedure and saves it back. Each
 * PhSensorInputTestPoint becomes a PhSensorInputReadingItem row, ordered by TestPointOrder, with
 * as-left or as-found readings picked by IsAsLeftTest. The procedure's impedance test, if present,
 * becomes a separate row without a second sensor. Children exposes these rows for validation, and
 * Save converts them back to models and hands them to the procedure.
 */
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using PRIRONOR.Certificates.Titrator.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.PhSensorInput
{
    public class PhSensorInputTestViewModel
        : BaseTestProcedureViewModel<PhSensorInputTestProcedure, TestPoint>
    {
        public ObservableCollection<PhSensorInputReadingItem> Readings { get; set; }
        public PhSensorInputReadingItem ImpedanceInput { get; set; }

        /// <summary>
        /// A row per test point of the pass (with the second sensor where the procedure has one) and
        /// the impedance input.
        /// </summary>
        public PhSensorInputTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest, PhSensorInputTestProcedure testProcedure)
            : base(baseViewModel, position, TitratorSettingName.phSensorInput.ToString(), isAsLeftTest, testProcedure)
        {
            // OfType skips test points of any other type, and the second sensor is requested only
            // when the procedure enables it.
            Readings = new ObservableCollection<PhSensorInputReadingItem>(testProcedure.TestPoints.OfType<PhSensorInputTestPoint>()
                .OrderBy(x => x.TestPointOrder).Select(x => InitializeReadingViewModel(x.TestPointOrder, x, testProcedure.Sensor2InputEnabled)));
            if (testProcedure.ImpedancePhSensorInputTest != null)
                ImpedanceInput = InitializeReadingViewModel(testProcedure.ImpedancePhSensorInputTest.TestPointOrder, testProcedure.ImpedancePhSensorInputTest, false);
        }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var result = new List<BaseValidatingViewModel>();
                // The impedance row, when present, is listed before the ordered test point rows.
                if (ImpedanceInput != null)
                    result.Add(ImpedanceInput);
                result.AddRange(Readings.ToList());
                return result;
            }
        }

        public override void Save()
        {
            // The readings sequence is deferred, so each row's ToModel runs only when it is
            // enumerated. A missing impedance row passes null.
            TestProcedureModel.StoreTestResult(GetReadingsModel(), IsAsLeftTest, ImpedanceInput?.ToModel());
        }

        #region Methods

        private IEnumerable<PhSensorInputTestPoint> GetReadingsModel()
        {
            // Each row converts itself, including sensor 2 only when that row has it enabled.
            return Readings.Select(phSensorInputReadingItem => phSensorInputReadingItem.ToModel());
        }



        private PhSensorInputReadingItem InitializeReadingViewModel(int testPosition, PhSensorInputTestPoint model, bool sensor2Enabled)
        {
            var sensorInput1Reading = (IsAsLeftTest ? model.AsLeftReading : model.AsFoundReading) as PhSensorInputPointReading;
            PhSensorInputPointReading sensorInput2Reading = null;
            // Sensor 2 readings are read only when enabled. A null sensor 2 reading in the model
            // also leaves the row without sensor 2.
            if (sensor2Enabled)
            {
                sensorInput2Reading = IsAsLeftTest ? model.Sensor2AsLeftReading : model.Sensor2AsFoundReading;
            }
            // Both sensors get order number 1, so their tab indexes are 1 and 100 whatever test
            // position the row holds.
            var sensorInputModelOne = InitializeSensorInputViewModel(1, model.TestPointValue.ActualValue, model.TestPointValue.Format, model.UnitOfMeasure, sensorInput1Reading, false);
            PhSensorInputReading sensorInputModelTwo = null;
            if (sensorInput2Reading != null)
            {
                sensorInputModelTwo = InitializeSensorInputViewModel(1, model.TestPointValue.ActualValue, model.TestPointValue.Format, model.UnitOfMeasure, sensorInput2Reading, true);
            }
            return new PhSensorInputReadingItem(testPosition, sensorInputModelOne, sensorInputModelTwo);
        }


        private PhSensorInputReading InitializeSensorInputViewModel(int testOrderNumber,
            double testValue, string testValueFormatString, string unitOfMeasure,
            PhSensorInputPointReading reading, bool isSensor2)
        {
            // The tolerance and reading format strings come from the reading model's own values.
            // SecondVoltageReading becomes Voltage2.
            return new PhSensorInputReading(this, testOrderNumber, testValue, testValueFormatString,
                reading.ReadingValue, reading.SecondVoltageReading, reading.Tolerance, reading.Tolerance.Format,
                reading.ReadingValue.Format, unitOfMeasure, isSensor2);
        }

        #endregion Methods
    }
}
