/*
 * Gives eccentricity tests their own restarting-state query, inheriting every member of
 * GetTestRestartingStateQuery without adding any.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using Newtonsoft.Json;
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries
{
    public record GetEccentricityTestRestartingStateQuery : GetTestRestartingStateQuery
    {
    }
}
