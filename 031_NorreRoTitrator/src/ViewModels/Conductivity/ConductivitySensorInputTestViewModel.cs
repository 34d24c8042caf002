/*
 * Shows the conductivity sensor input procedure as one ConductivitySensorInputReading per test
 * point and writes edits back on Save. The constructor picks the as-left or as-found reading of
 * each point. Save rebuilds ConductivityTestPoint models from the current readings and stores them
 * under the same as-left or as-found flag.
 */
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.Conductivity
{
    public class ConductivitySensorInputTestViewModel : BaseTestProcedureViewModel<TestProcedure<TestPoint>, TestPoint>
    {
        public ConductivitySensorInputTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest, TestProcedure<TestPoint> testProcedure) : base(baseViewModel, position, TitratorSettingName.ConductivitySensorInput.ToString(), isAsLeftTest, testProcedure)
        {
            Readings = new ObservableCollection<ConductivitySensorInputReading>();
            var readings = TestProcedureModel.TestPoints.Cast<ConductivityTestPoint>().Select(x =>
            {
                var reading = (IsAsLeftTest ? x.AsLeftReading : x.AsFoundReading) as TestPointReading;
                // The unit is always the MicroOhm name, whatever the stored point carried. Nominal
                // and real values are taken from their ActualValue.
                return new ConductivitySensorInputReading(this, x.TestPointOrder, x.TestPointValue.ActualValue, x.TestPointValue.Format, x.RealValue.ActualValue, reading.ReadingValue ,reading.ReadingValue.Format, ElectricResistanceUnit.MicroOhm.ToString(), reading.Tolerance, reading.Tolerance.Format);
            });
            // The lazy Select runs here, once, as the collection copies its results.
            Readings = new ObservableCollection<ConductivitySensorInputReading>(readings);
        }
		
        public ObservableCollection<ConductivitySensorInputReading> Readings { get; set; }

        public override List<BaseValidatingViewModel> Children => Readings.ToList<BaseValidatingViewModel>();

        public override void Save()
        {
            TestProcedureModel.StoreTestResult(GetReadingsModel(), IsAsLeftTest);
        }

        private IEnumerable<TestPoint> GetReadingsModel()
        {
            // Each reading becomes a new ConductivityTestPoint that carries its order, test value,
            // real value, format, unit and the model from ToReadingModel. The sequence is lazy and
            // is only built when it is enumerated.
            return Readings.Select(conductivitySensorInputReading => new ConductivityTestPoint(conductivitySensorInputReading.OrderNbr, conductivitySensorInputReading.TestValue, conductivitySensorInputReading.TestValueFormatString, conductivitySensorInputReading.RealValue, conductivitySensorInputReading.ReadingFormatString, conductivitySensorInputReading.UnitOfMeasure, conductivitySensorInputReading.ToReadingModel()));
        }
    }
}
