/*
 * Immutable calibration info value object built through Create. Create first runs the candidate
 * through the specification factory, then converts each device calibration candidate and combines
 * those results with ValidationStateBuilder.Aggregate. The object is built only when both stages
 * succeed. A top-level failure short-circuits through Bind, so device entries are then not
 * converted. Equality compares the dates, the remarks and each device entry in order.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using System;
using System.Collections.Generic;
using System.Linq;

using ValueObject = CSharpFunctionalExtensions.ValueObject;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects
{
    public sealed class CalibrationInfoObject : ValueObject
    {
        private CalibrationInfoObject(DateTimeOffset? nextTestDate, DateTimeOffset? issuedDate, string remarks,
            IReadOnlyCollection<DeviceCalibrationInfoObject> deviceCalibrationInfo)
        {
            NextCertificationDate = nextTestDate;
            IssuedDate = issuedDate;
            Remarks = remarks;
            // A null collection becomes an empty list, so DeviceCalibrationInfo and the equality
            // enumeration never hit null.
            DeviceCalibrationInfo = deviceCalibrationInfo ?? new List<DeviceCalibrationInfoObject>();
        }

        public DateTimeOffset? NextCertificationDate { get; }

        public DateTimeOffset? IssuedDate { get; }

        public string Remarks { get; }

        public IReadOnlyCollection<DeviceCalibrationInfoObject> DeviceCalibrationInfo { get; }

        internal static Result<Unit, IValidationState> ValidateSelf(CalibrationInfoCandidate candidate, ISpecificationFactory specificationFactory)
        {
            if (specificationFactory == null)
                throw new ArgumentNullException(nameof(specificationFactory));

            return specificationFactory.IsSatisfiedBy(candidate);
        }

        /// <summary>
        /// Validate runs only the top-level specification and does not convert device entries. It
        /// can therefore succeed where Create fails on a device component id.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(CalibrationInfoCandidate candidate, ISpecificationFactory specificationFactory)
        {
            return ValidateSelf(candidate, specificationFactory);
        }

        internal static Result<CalibrationInfoObject, IValidationState> Create(CalibrationInfoCandidate candidate,
            ISpecificationFactory specificationFactory)
        {
            return ValidateSelf(candidate, specificationFactory)
                .Bind(_ => ValidationStateBuilder.Aggregate((candidate.DeviceCalibrationInfo ?? Array.Empty<DeviceCalibrationInfoCandidate>())
                        .Select(deviceInfo => DeviceCalibrationInfoObject.Create(deviceInfo, specificationFactory)))
                    .Map(deviceCalibrationInfos => new CalibrationInfoObject(
                        candidate.NextCertificationDate,
                        candidate.IssuedDate,
                        candidate.Remarks,
                        deviceCalibrationInfos.ToReadOnlyCollection())));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return NextCertificationDate;
            yield return IssuedDate;
            yield return Remarks;
            // Device entries are yielded in collection order, so the same entries in a different
            // order make two objects unequal.
            foreach (var deviceCalibrationInfo in DeviceCalibrationInfo)
            {
                yield return deviceCalibrationInfo;
            }
        }
    }
}
