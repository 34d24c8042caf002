/*
 * Gives eccentricity tests their own reading query type, inheriting every member of
 * GetReadingQuery unchanged.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using Newtonsoft.Json;
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries
{
    public record GetEccentricityReadingQuery : GetReadingQuery
    {
    }
}
