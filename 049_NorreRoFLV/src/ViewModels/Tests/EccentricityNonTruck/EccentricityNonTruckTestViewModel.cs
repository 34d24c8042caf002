using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck
{
    /// <summary>
    /// The eccentricity test of a platform (non-truck) scale: the scale type gives the platter
    /// points and image; each point's reading is judged against the MPE of the load, and the test
    /// gives a warning as soon as a point fails or the zero warns (see its calculations).
    /// </summary>
    public class EccentricityNonTruckTestViewModel : EccentricityTestBaseViewModel, IEccentricityNonTruckTestViewModelData
    {
        private EnumListItem<ScaleType> _scaleType;

        public EccentricityNonTruckTestViewModel(FLVBaseTestRunViewModel baseViewModel, int position)
            : base(baseViewModel, position, (parent, title) => new EccentricityNonTruckAccuracyOfZeroViewModel(parent, title))
        {
            ScaleTypes = EnumListItems(Enum.GetValues(typeof(ScaleType)).Cast<ScaleType>()
                .Where(t => EccentricityDefaultPlatterPointsProvider.ScaleTypeDefinedPoints(t) > 0)).ToList();
            Calculations = new EccentricityNonTruckViewModelCalculations(this);
        }

        /// <summary>The scale types that have eccentricity points.</summary>
        public List<EnumListItem<ScaleType>> ScaleTypes { get; }

        public EnumListItem<ScaleType> ScaleType
        {
            get => _scaleType;
            set
            {
                _scaleType = value;
                RaisePropertyChanged(nameof(ScaleType));
                RaisePropertyChanged(nameof(PlatterPoints));
                RaisePropertyChanged(nameof(ScaleAndMethodSelected));
                UpdatePlatterImage();
                ResetReadings();
            }
        }

        public override int? PlatterPoints => EccentricityDefaultPlatterPointsProvider.ScaleTypeDefinedPoints(ScaleType?.Value);

        public override bool ScaleAndMethodSelected => Method != null && ScaleType != null;

        protected override string WeightAppliedMessage => string.Empty;

        protected override void UpdateLists()
        {
            base.UpdateLists();
            if (ScaleTypes != null) Retranslate(ScaleTypes);
        }

        protected override void UpdatePlatterImage()
        {
            if (ScaleType == null) return;
            var (image, height) = EccentricityDefaultPlatterImageProvider.ScaleTypeDefinedImage(ScaleType.Value, CurrentReading, PlatterPoints.GetValueOrDefault());
            PlatterImageHeight = height;
            PlatterImageUri = image;
        }

        protected override void RestoreTest()
        {
            _scaleType = ScaleTypes.FirstOrDefault(t => t.Value == CurrentTest.ScaleType);
            base.RestoreTest();
        }

        public override void SaveTestProperties()
        {
            base.SaveTestProperties();
            CurrentTest.ScaleType = ScaleType?.Value;
        }

        protected override EccentricityReadingItem CreateReading(int position) => new EccentricityReadingItem(this, position);
    }
}
