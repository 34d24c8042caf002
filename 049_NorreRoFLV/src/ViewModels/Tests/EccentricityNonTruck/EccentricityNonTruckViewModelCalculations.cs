/*
 * Derives one overall verdict for an eccentricity test from the shared test data that the base
 * class also receives, yielding null while the test is still incomplete, Warning on any failed
 * reading or zero-accuracy warning, and Success otherwise.
 */
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Converters;

namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck
{
    public class EccentricityNonTruckViewModelCalculations : EccentricityViewModelBaseCalculations
    {
        /// <summary>
        /// Keeps the non-truck view of the data so Result can read the scale type, readings and
        /// zero accuracy.
        /// </summary>
        private readonly IEccentricityNonTruckTestViewModelData _nonTruckData;

        public EccentricityNonTruckViewModelCalculations(IEccentricityNonTruckTestViewModelData eccentricityNonTruckTestViewModel) : base(eccentricityNonTruckTestViewModel)
        {
            _nonTruckData = eccentricityNonTruckTestViewModel;
        }

        public EccentricityNonTruckViewModelCalculations(IEccentricityMpeCalculationData eccentricityMpeCalculationData) : base(
            eccentricityMpeCalculationData)
        {
        }

        public override IndicationResult? Result
        {
            get
            {
                if (_nonTruckData.ScaleType == null)
                {
                    return null;
                }

                if (!_nonTruckData.Readings.Any())
                {
                    return null;
                }

                // Unfilled readings hold back the verdict only when nothing has failed yet; one
                // failure already settles it.
                if (_nonTruckData.AnyReadingsWithEmptyResult && !_nonTruckData.AnyReadingsFailed)
                {
                    return null;
                }

                if (_nonTruckData.AnyReadingsFailed || _nonTruckData.AccuracyOfZero.ResultAoz == IndicationResult.Warning)
                {
                    return IndicationResult.Warning;
                }
                // Reached only when a scale type is set, readings exist and are all filled, none
                // failed, and zero accuracy is not Warning.
                return IndicationResult.Success;
            }
        }
    }
}
