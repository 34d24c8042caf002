/*
 * MediatR request pairing an article DTO with device settings; its handler answers with Unit on
 * success or an IValidationState as the error value of the Result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle
{
    public class AddOrUpdateArticleCommand
        : IRequest<Result<Unit, IValidationState>>
    {
        /* -- Properties ---------------------------------------------------------------------- */
        public ArticleDto Article { get; set; }
        public DeviceSettingsDto DeviceSettings { get; set; }
    }
}
