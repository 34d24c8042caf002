/*
 * Validation for ModifyArticleCalibrationCommand: ArticleId must be non-empty, because the handler
 * loads the calibration by it. All other fields stay optional.
 */
using FluentValidation;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers.Validators
{
    public class ModifyArticleCalibrationCommandValidator : FluentRequestValidator<ModifyArticleCalibrationCommand>
    {
        public ModifyArticleCalibrationCommandValidator()
        {
            RuleFor(x => x.ArticleId).NotEmpty();
        }
    }
}
