/*
 * Holds the burette drive and DSens device IDs for a certificate. Instances are built only through
 * Create, which checks the candidate with the specification factory and copies its two collections
 * into a new aggregate only when that check succeeds.
 */
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates
{
    public sealed class SystemAggregate : 
        TccAggregateRoot<CertificateId>
    {
        private SystemAggregate()
        {
        }

        public IReadOnlyCollection<DeviceId> BuretteDrives { get; init; }

        public IReadOnlyCollection<DeviceId> DSenses { get; init; }

        /// <summary>
        /// Recomputed on every read: DSenses first, then BuretteDrives. LINQ Union drops
        /// duplicates, so an ID that appears in both lists, by DeviceId equality, is listed once.
        /// </summary>
        public IReadOnlyCollection<DeviceId> Devices => DSenses.Union(BuretteDrives).ToReadOnlyCollection();

        public bool HasBuretteDrives => BuretteDrives.Any();

        public bool HasDSenses => DSenses.Any();

        public static Result<SystemAggregate, IValidationState> Create(
            CreateSystemCandidate candidate,
            ISpecificationFactory specFactory)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // When the specification fails, its validation state is returned and no aggregate is
            // built.
            return specFactory
                .IsSatisfiedBy(candidate)
                .Map(
                    _ => new SystemAggregate
                    {
                        BuretteDrives = candidate.BuretteDrives,
                        DSenses = candidate.DSenses
                    });
        }
    }
}
