/*
 * Value object that pairs a validated component id with as-found and as-left certification dates.
 * Create throws on a null candidate and then maps a successful ComponentId.Create result into the
 * object. An invalid component id returns that failure, and no object is built.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;

using ValueObject = CSharpFunctionalExtensions.ValueObject;


namespace PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects
{
    public sealed class DeviceCalibrationInfoObject : ValueObject
    {
        private DeviceCalibrationInfoObject(ComponentId componentId,
            DateTimeOffset? asFoundCertificationDate, DateTimeOffset? asLeftCertificationDate)
        {
            ComponentId = componentId;
            AsFoundCertificationDate = asFoundCertificationDate;
            AsLeftCertificationDate = asLeftCertificationDate;
        }

        public ComponentId ComponentId { get; }

        public DateTimeOffset? AsFoundCertificationDate { get; }

        public DateTimeOffset? AsLeftCertificationDate { get; }

        internal static Result<DeviceCalibrationInfoObject, IValidationState> Create(DeviceCalibrationInfoCandidate candidate,
            ISpecificationFactory specificationFactory)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            // The dates are copied as given, null included. Only the component id can cause a
            // failure here.
            return ComponentId.Create(candidate.ComponentId)
                    .Map(compId => new DeviceCalibrationInfoObject(
                        compId,
                        candidate.AsFoundCertificationDate,
                        candidate.AsLeftCertificationDate));
        }

        /// <summary>
        /// Equality covers all three properties, so two entries that differ in only one date
        /// compare unequal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ComponentId;
            yield return AsFoundCertificationDate;
            yield return AsLeftCertificationDate;
        }
    }
}
