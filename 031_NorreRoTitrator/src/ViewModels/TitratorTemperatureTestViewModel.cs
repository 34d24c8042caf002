using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// A temperature sensor input test (Pt1000, NTC): one reading row per test point of the pass.
    /// </summary>
    public abstract class TitratorTemperatureTestViewModel : BaseTestProcedureViewModel<TestProcedure<TestPoint>, TestPoint>
    {
        protected TitratorTemperatureTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, string testName, bool isAsLeftTest, TestProcedure<TestPoint> testProcedure)
            : base(baseViewModel, position, testName, isAsLeftTest, testProcedure)
        {
            Readings = new ObservableCollection<TitratorTemperatureReading>(
                testProcedure.TestPoints.OrderBy(x => x.TestPointOrder).Select(x => InitializeTemperatureReading(x, isAsLeftTest)));
        }

        public ObservableCollection<TitratorTemperatureReading> Readings { get; }

        public override List<BaseValidatingViewModel> Children => Readings.ToList<BaseValidatingViewModel>();

        /// <summary> The row of a test point for the pass. </summary>
        protected abstract TitratorTemperatureReading InitializeTemperatureReading(TestPoint testPoint, bool asLeft);

        public override void Save()
        {
            TestProcedureModel.StoreTestResult(Readings.Select(x => x.ToModel()).ToList(), IsAsLeftTest);
        }
    }

    /// <summary> A temperature reading row: the sensor's displayed temperature against the simulated one. </summary>
    public abstract class TitratorTemperatureReading : TitratorBaseReading
    {
        protected TitratorTemperatureReading(TitratorBaseTestViewModel parentListener, int orderNbr, double testValue, string testValueFormatString,
            double reading, string readingFormat, string unitOfMeasure, double tolerance, string toleranceFormatString)
            : base(parentListener, orderNbr, testValue, testValueFormatString, reading, tolerance, toleranceFormatString, readingFormat, unitOfMeasure)
        {
        }

        public TestPoint ToModel()
        {
            return new TestPoint(OrderNbr, TestValue, TestValueFormatString, UnitOfMeasure, ToReadingModel());
        }
    }
}
