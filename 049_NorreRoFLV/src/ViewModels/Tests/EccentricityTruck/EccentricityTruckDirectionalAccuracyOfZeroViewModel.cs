/*
 * Adds a fixed direction number, set once in the constructor, to the truck eccentricity
 * zero-setting view model. It copies its zero-setting values and that direction into a new
 * DirectionalAccuracyOfZero model for saving. Its nested validator adds no rules of its own and
 * includes the base validator's rules.
 */
using FluentValidation;
using FluentValidation.Validators;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests.EccentricityTruck
{
    public sealed class EccentricityTruckDirectionalAccuracyOfZeroViewModel : EccentricityTruckAccuracyOfZeroViewModel
    {
        public EccentricityTruckDirectionalAccuracyOfZeroViewModel(EccentricityTestBaseViewModel parent, int direction, string title) : base(parent, title)
        {
            // Directions are 1-based; the owning test uses this number minus one as the entry's
            // index in its list.
            Direction = direction;
        }

        public int Direction { get; }

        internal DirectionalAccuracyOfZero GetAccuracyOfZeroModel()
        {
            var result = new DirectionalAccuracyOfZero()
            {
                WeightAppliedAoz = WeightAppliedAoz,
                MpeAoz = MpeAoz,
                IndicationAoz = IndicationAoz,
                DeltaAoz = DeltaAoz,
                ErrorAoz = ErrorAoz,
                ResultAoz = ResultAoz,
                Direction = Direction
            };
            return result;
        }

        public class EccentricityTruckDirectionalAccuracyOfZeroViewModelValidator : BaseValidator<EccentricityTruckDirectionalAccuracyOfZeroViewModel>
        {
            public EccentricityTruckDirectionalAccuracyOfZeroViewModelValidator()
            {
                Include(new EccentricityTruckAccuracyOfZeroViewModelValidator());
            }
        }
    }
}
