/*
 * Declares a MediatR request that takes no input parameters and asks for article certificate
 * remarks.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetArticleCertificateRemarks;


/// <summary>
/// On success the result holds the remarks DTO; on failure it holds an IValidationState.
/// </summary>
public record GetArticleCertificateRemarksQuery : IRequest<Result<ArticleCertificateRemarksDto, IValidationState>>;
