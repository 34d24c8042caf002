/*
 * A MediatR query with no parameters, answered by a response that carries one boolean project
 * setting, ItrFunctionality.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Queries
{
    public record GetProjectSettingsQuery : IRequest<GetProjectSettingsResponse>;

    public record GetProjectSettingsResponse(bool ItrFunctionality);
}
