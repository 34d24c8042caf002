/*
 * MediatR request carrying an article certificate remarks DTO, whose handler answers with a Result
 * holding Unit on success or a validation state on failure.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateArticleCertificateRemarks;
public record AddOrUpdateArticleCertificateRemarksCommand(ArticleCertificateRemarksDto Dto) : IRequest<Result<Unit, IValidationState>> { }
