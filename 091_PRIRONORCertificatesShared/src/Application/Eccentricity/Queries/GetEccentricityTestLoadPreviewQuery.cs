/*
 * Gives eccentricity tests their own test load preview query, inheriting all members of
 * GetTestLoadPreviewQuery unchanged.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using Newtonsoft.Json;
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries
{
    public record GetEccentricityTestLoadPreviewQuery : GetTestLoadPreviewQuery
    {
    }
}
