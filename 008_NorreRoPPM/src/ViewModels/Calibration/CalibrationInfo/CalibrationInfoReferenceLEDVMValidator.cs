/*
 * Checks a reference LED calibration row before it is accepted. The calibration value, referenced
 * value and LED count must each be filled in. All three rules are skipped when the row's Section
 * and Name meet any of the relaxed-section conditions.
 */
using System.Linq;
using FluentValidation;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    public class CalibrationInfoReferenceLEDVMValidator : MiraCalBaseValidator<CalibrationInfoReferenceLEDVM>
    {
        /// <summary>
        /// Rows that meet any of these section conditions skip every required-value rule in this
        /// validator.
        /// </summary>
        private static readonly SectionCondition[] LooseScreenParts = {
            new SectionCondition("FlowSensorVerification","*"),
        };

        private static bool LooseScreenPartValidation(CalibrationInfoReferenceLEDVM x)
        {
            return !LooseScreenParts.Any(p => p.IsConditionMet(x.Section, x.Name));
        }

        public CalibrationInfoReferenceLEDVMValidator()
        {
            // NotEmpty rejects null and also the type's default value, so zero fails as well. The
            // message is the key text built from the row's Name; for example, Name "P1" gives
            // "RuleReq_Value_P1".
            RuleFor(x => x.CalibrationValue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("{0}", vm => "RuleReq_Value_" + vm.Name);

            RuleFor(x => x.ReferencedValue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("{0}", vm => "RuleReq_ReferenceValue_" + vm.Name);

            RuleFor(x => x.LEDCount)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("{0}", vm => "RuleReq_LED_" + vm.Name);
        }
    }
}
