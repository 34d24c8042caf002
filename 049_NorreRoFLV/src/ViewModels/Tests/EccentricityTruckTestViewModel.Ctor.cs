using System;
using System.Linq;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    public partial class EccentricityTruckTestViewModel
    {
        /// <summary>
        /// A truck scale's eccentricity test of the given kind (static or rolling), with the zero
        /// check the factory makes; the scale types are those that have eccentricity points.
        /// </summary>
        protected EccentricityTruckTestViewModel(FLVBaseTestRunViewModel baseViewModel, int position, TruckTestType testType,
            Func<EccentricityTestBaseViewModel, string, EccentricityAccuracyOfZeroViewModelBase> accuracyOfZeroFactory)
            : base(baseViewModel, position, accuracyOfZeroFactory)
        {
            TestType = testType;
            IsStaticTest = testType == TruckTestType.StaticTest;
            ScaleTypes = EnumListItems(Enum.GetValues(typeof(ScaleType)).Cast<ScaleType>()
                .Where(t => EccentricityDefaultPlatterPointsProvider.ScaleTypeDefinedPoints(t) > 0)).ToList();
            Calculations = new EccentricityTruckViewModelCalculations(this);
        }

        public TruckTestType TestType { get; }

        public override void SaveTestProperties()
        {
            base.SaveTestProperties();
            CurrentTest.ScaleType = SelectedScaleType?.Value;
        }
    }
}
