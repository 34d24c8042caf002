/*
 * Makes the truck eccentricity result use the directional accuracy-of-zero check when the data is
 * a directional test view model.
 */
using PRIRONOR.Certificates.Common.Models;
using NorreRo.FLV.ViewModels.Tests.EccentricityTruck;

namespace NorreRo.FLV.ViewModels.Tests
{ 
    public sealed class EccentricityTruckDirectionalViewModelCalculations : EccentricityTruckViewModelCalculations
    {
        public EccentricityTruckDirectionalViewModelCalculations(IEccentricityTruckTestViewModelData eccentricityNonTruckTestViewModel) : base(eccentricityNonTruckTestViewModel)
        {
        }

        /// <summary>
        /// Any other data type falls back to the single accuracy-of-zero result.
        /// </summary>
        protected override bool AccuracyOfZeroFailed => _data is EccentricityTruckDirectionalTestViewModel directionalData
            ? directionalData.AnyDirectionalAozFailed
            : base.AccuracyOfZeroFailed;
    }
}
