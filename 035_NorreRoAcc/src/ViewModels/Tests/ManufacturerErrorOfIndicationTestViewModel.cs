using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.ViewModels.Tests
{
    /// <summary>
    /// An error of indication test under the manufacturer's annex: each point is judged by the
    /// device's own limit, and the test keeps the mean of the points' deviations (the mean
    /// difference) with the method, absolute or differential, the device's linearity settings give.
    /// </summary>
    public class ManufacturerErrorOfIndicationTestViewModel : ErrorOfIndicationTestViewModel
    {
        /// <summary> A point of a manufacturer test: its deviation against the mean of the test's deviations. </summary>
        public class ManufacturerReadingItem : ReadingItem
        {
            public ManufacturerReadingItem(ManufacturerErrorOfIndicationTestViewModel testViewModel, int index, TestLoad load)
                : base(testViewModel, index, load)
            {
            }

            /// <summary> The deviation less the mean deviation of the points read. </summary>
            public double? Difference
            {
                get
                {
                    var mean = ((ManufacturerErrorOfIndicationTestViewModel)TestViewModel).MeanDifference;
                    return Deviation.HasValue && mean.HasValue ? Deviation - mean : null;
                }
            }
        }

        public ManufacturerErrorOfIndicationTestViewModel(AccBaseTestRunViewModel baseViewModel, int position, IList<TestLoad> loads)
            : base(baseViewModel, position, loads)
        {
        }

        /// <summary> The mean deviation of the points read. </summary>
        public double? MeanDifference
        {
            get
            {
                var deviations = Readings.Where(x => !x.NotPerformed && x.Deviation.HasValue).Select(x => x.Deviation.Value).ToList();
                return deviations.Count > 0 ? deviations.Average() : null;
            }
        }

        protected override ReadingItem CreateReading(int index, TestLoad load) => new ManufacturerReadingItem(this, index, load);

        protected override ErrorOfIndicationTest CreateTest() =>
            new ManufacturerErrorOfIndicationTest { IsAbsoluteMethod = CurrentCertificate.Device.LinearitySettings?.Absolute ?? false };

        protected override ErrorOfIndicationReading CreateReadingModel() => new ManufacturerErrorOfIndicationReading();

        protected override ErrorOfIndicationReadingPoint CreatePoint(ReadingItem reading) =>
            new ManufacturerErrorOfIndicationReadingPoint
            {
                ToleranceResult = reading.Result,
                Difference = ((ManufacturerReadingItem)reading).Difference,
                MeanDifference = MeanDifference,
            };

        public override void Save()
        {
            base.Save();
            if (CurrentCertificate.ErrorOfIndication.Tests.FirstOrDefault(x => x.Order == Position) is ManufacturerErrorOfIndicationTest test)
            {
                if (Option == Options.AsLeft) test.AsLeftMeanDifference = MeanDifference;
                else test.AsFoundMeanDifference = MeanDifference;
            }
        }
    }
}
