/*
 * Validation for the final recommendations screen: the report date must be set, otherwise the
 * RuleReq_ReportDate message key is reported.
 */
using FluentValidation;
using PRIRONOR.Certificates.GALRITIA.Models;
using NorreRo.Core.Common;

namespace NorreRo.GALRITIA.ViewModels.ServiceRecommendations
{
    public class ServiceRecommendationsVMValidation : MiraCalBaseValidator<ServiceRecommendationsVM>
    {
        public ServiceRecommendationsVMValidation()
        {
            RuleFor(x => x.ReportDate).Must((vm, val) => val.HasValue)
                .WithMessage("RuleReq_ReportDate");
        }
    }
}
