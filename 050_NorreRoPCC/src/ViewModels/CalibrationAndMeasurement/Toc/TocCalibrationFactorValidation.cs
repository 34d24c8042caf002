/*
 * Requires both Slope and Offset of each factor to have a value; a missing one yields a message
 * key that carries the factor's Index, such as RuleReq_Slope2 for Index 2.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public class TocCalibrationFactorValidation : MiraCalBaseValidator<TocCalibrationFactorVM>
    {
        public TocCalibrationFactorValidation()
        {
            RuleFor(x => x.Slope)
                .Must((vm, p) => p.HasValue).WithMessage("{0}", factor => $"RuleReq_Slope{factor.Index}");

            RuleFor(x => x.Offset)
                .Must((vm, p) => p.HasValue).WithMessage("{0}", factor => $"RuleReq_Offset{factor.Index}");
        }
    }
}
