/*
 * Chooses the platter picture and its number of reading points for the selected scale type and
 * reading position. A change to either input, through ChangePlatterData or OnReadingPointChanged,
 * reruns UpdateData. UpdateData asks the configuration for the scale type's data and rebuilds both
 * values.
 */
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.FLV.Models;

// ReSharper disable CheckNamespace
namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
    public class EccentricityPlatterImageViewModel : BaseViewModel, IEccentricityPlatterImageViewModel
    {
        private int? _numberOfPoints;
        private string _platterImageUri;
        private IPlatterImageConfiguration _configuration;

        public EccentricityPlatterImageViewModel()
        {
            // Each instance creates its own configuration source, which UpdateData queries on
            // every change.
            _configuration = new PlatterImageConfiguration();
        }

        public int? NumberOfPoints
        {
            get => _numberOfPoints;
            private set
            {
                _numberOfPoints = value;
                RaisePropertyChanged(nameof(NumberOfPoints));
            }
        }

        public string PlatterImageUri
        {
            get => _platterImageUri;
            private set
            {
                _platterImageUri = value;
                RaisePropertyChanged(nameof(PlatterImageUri));
            }
        }

        private int? ReadingPosition { get; set; }
        private ScaleType? ScaleType { get; set; }

        public void ChangePlatterData(ScaleType? scaleType)
        {
            ScaleType = scaleType;
            UpdateData();
        }

        public void OnReadingPointChanged(IReadingPoint point)
        {
            ReadingPosition = point.Position;
            UpdateData();
        }

        private void UpdateData()
        {
            // Without a scale type both outputs are cleared, whatever position is held.
            if(ScaleType != null)
            {
                var data = _configuration.GetConfigurationData(ScaleType.Value);
                NumberOfPoints = data.NumberOfPlatterPoints;
                // The position is appended to the configured base, so position 2 gives the base
                // followed by "2.png". Before any reading point arrives, the number is left out.
                PlatterImageUri = $"{data.PlatterImageMainUri}{ReadingPosition}.png";
            }
            else
            {
                NumberOfPoints = null;
                PlatterImageUri = null;
            }
        }
    }
}
