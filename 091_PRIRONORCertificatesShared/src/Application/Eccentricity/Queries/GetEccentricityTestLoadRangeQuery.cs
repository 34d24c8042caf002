/*
 * Declares a parameterless MediatR request for the eccentricity test load range, answered with
 * either a TestLoadRangeDto or an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Types;
using Newtonsoft.Json;
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries
{
    /// <summary>
    /// The response is a CSharpFunctionalExtensions result, so a handler's success holds the range
    /// and its failure holds the validation state.
    /// </summary>
    public record GetEccentricityTestLoadRangeQuery : IRequest<Result<TestLoadRangeDto, IValidationState>>
    {
    }
}
