/*
 * Derives the overall truck eccentricity result from the readings and the accuracy-of-zero check,
 * which is virtual so that a subclass can supply its own.
 */
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    public class EccentricityTruckViewModelCalculations : EccentricityViewModelBaseCalculations
    {
        public EccentricityTruckViewModelCalculations(IEccentricityTruckTestViewModelData eccentricityNonTruckTestViewModel) : base(eccentricityNonTruckTestViewModel)
        {
            
        }

        public override IndicationResult? Result
        {
            get
            {
                if(!_data.Readings.Any()) return null;

                // A failure wins even while other readings are still unset; only when nothing has
                // failed does a pending reading keep the result null.
                if (_data.Readings.Any(x => x.Result == IndicationResult.Fail) || AccuracyOfZeroFailed) 
                    return IndicationResult.Fail;

                if(_data.Readings.Any(r => r.Result == null)) return null;

                return IndicationResult.Pass;
            }
        }

        protected virtual bool AccuracyOfZeroFailed => _data.AccuracyOfZero.ResultAoz == IndicationResult.Fail;
    }
}
