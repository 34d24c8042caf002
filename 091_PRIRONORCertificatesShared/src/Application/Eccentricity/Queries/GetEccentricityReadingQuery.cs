using PRIRONOR.Certificates.DDD.Core.Domain.Repository;
using PRIRONOR.Certificates.DDD.Core.Errors;
using PRIRONOR.Certificates.DDD.Core.Errors.Interfaces;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Repository;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.SingleRangeNumeric;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Models;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Formulae;
using Newtonsoft.Json;
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries
{
    /// <summary>
    /// Adds no members; every field comes from GetReadingQuery. Record equality includes the
    /// runtime type, so this never equals a plain GetReadingQuery with the same values.
    /// </summary>
    public record GetEccentricityReadingQuery : GetReadingQuery
    {
    }
}
