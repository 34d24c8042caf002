/*
 * Gives eccentricity tests their own reading preview query by closing over GetReadingPreviewQuery,
 * adding no members of its own.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using Newtonsoft.Json;
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries
{
    /// <summary>
    /// TCandidate must derive from TestReadingCandidate and have a public parameterless
    /// constructor, so only such candidate types can close this query.
    /// </summary>
    public record GetEccentricityReadingPreviewQuery<TCandidate> : GetReadingPreviewQuery<TCandidate> where TCandidate : TestReadingCandidate, new()
    {
    }
}
