using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ReadModels;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Services
{
    /// <summary>
    /// Domain service for calculating <see cref="ComponentTestSummaryReadModel"/> from
    /// a <see cref="CreateComponentTestSummaryCandidate"/>  
    /// </summary>
    public sealed class ComponentTestSummaryService : IComponentTestSummaryService, IService
    {

        /// <summary>
        /// Calculates a <see cref="ComponentTestSummaryReadModel"/> from the specified
        /// candidate
        /// </summary>
        /// <param name="candidate">Candidate with which to calculate the read model</param>
        /// <param name="specFactory">Specification factory for running validation</param>
        /// <returns>
        /// On success, a <see cref="ComponentTestSummaryReadModel"/>. On failure, it returns
        /// an <see cref="IValidationState"/> describing the error(s) that occurred.
        /// </returns>
        public Result<ComponentTestSummaryReadModel, IValidationState> GetSummary(
            CreateComponentTestSummaryCandidate candidate,
            ISpecificationFactory specFactory)
        {
            // The candidate is validated before any dates are read, and the dates it yields are
            // checked again as a pair. A failure at either step short-circuits the chain, so no
            // read model is built from unchecked dates. Both dates are stored locked.
            return specFactory.IsSatisfiedBy(candidate)
                .Map(_ => GetDeviceCertificationDates(candidate.DeviceTests))
                .Check(certDates => specFactory.IsSatisfiedBy(
                            new CalibrationDatesCandidate(certDates.AsFound, certDates.AsLeft)))
                .Map(certDates => new ComponentTestSummaryReadModel()
                {
                    ComponentId = candidate.ComponentId,
                    ComponentType = candidate.ComponentType,
                    AsFoundCertificationDate = new Shared.Types.Lockable<DateTimeOffset?>(certDates.AsFound, true),
                    AsLeftCertificationDate = new Shared.Types.Lockable<DateTimeOffset?>(certDates.AsLeft, true)
                });

        }

        /// <summary>
        /// Processes a collection of <see cref="DeviceTestEntity"/> to retrieve the as
        /// found certification date and as left certification date
        /// </summary>
        /// <param name="tests">Device tests to process</param>
        /// <returns>A tuple which contains (AsFoundDate, AsLeftDate)</returns>
        private static (DateTimeOffset? AsFound, DateTimeOffset? AsLeft) GetDeviceCertificationDates(
            IReadOnlyCollection<DeviceTestEntity> tests)
        {
            // An empty collection is allowed and yields (null, null). Only a null reference
            // throws, and it throws rather than returning a validation failure.
            if (tests == null)
            {
                throw new ArgumentNullException(nameof(tests));
            }

            // If there are several as found tests, the earliest in collection order is used, not
            // the one with the earliest date. A stage with no tests gives null for that date.
            var asFoundTest = tests.FirstOrDefault(t => t.Stage == TestStage.AsFound);
            // If there are several as left tests, the latest in collection order is used. This
            // follows the order of the input, not FinishTestDate.
            var asLeftTest = tests.LastOrDefault(t => t.Stage == TestStage.AsLeft);

            return (asFoundTest?.FinishTestDate, asLeftTest?.FinishTestDate);
        }
    }
}
