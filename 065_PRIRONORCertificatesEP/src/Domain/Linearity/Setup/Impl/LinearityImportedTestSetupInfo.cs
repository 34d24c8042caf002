/*
 * Describes the setup of a linearity test imported for a certificate, always with Source Import
 * and Type Linearity. The constructor rejects null or empty inputs, requires 2 to 10 points, then
 * runs the points validator and the certificate id validator, blocking on each one until it
 * completes. Because the source is Import, the validator skips its ordering rule, which applies
 * only to Manual, but the load and capacity limits still apply. The id is checked last, after both
 * validators have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain.Validators;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl
{
    public class LinearityImportedTestSetupInfo : ILinearityImportedTestSetupInfo
    {
        public string CertificateId { get; }

        public Guid Id { get; }
        public TestType Type { get; }

        public TestSource Source => TestSource.Import;

        public IReadOnlyCollection<ILinearityTestSetupPointInfo> Points { get; }

        internal LinearityImportedTestSetupInfo(string certificateId,
            Guid id,
            IEnumerable<LinearityImportedTestSetupPointInfo> points,
            IImportedCertificateIdValidator certificateIdValidator,
            IModelValidator<(IEnumerable<ILinearityTestSetupPointInfo>, TestSource)> pointsValidator)
        {
            // An empty certificate id is reported with ArgumentNullException, the same as a null
            // one.
            if (string.IsNullOrEmpty(certificateId))
            {
                throw new ArgumentNullException(nameof(certificateId));
            }

            if (points == null)
            {
                throw new ArgumentNullException(nameof(points));
            }

            if (certificateIdValidator == null)
            {
                throw new ArgumentNullException(nameof(certificateIdValidator));
            }

            if (pointsValidator == null)
            {
                throw new ArgumentNullException(nameof(pointsValidator));
            }

            // The points are copied into an array once, so the count check, the validation and the
            // stored Points all work on the same snapshot.
            var pointsArray = points.RequireArgument(nameof(points))
                .MustHaveElementsInRange<IEnumerable<LinearityImportedTestSetupPointInfo>, LinearityImportedTestSetupPointInfo>(2, 10)
                .Value
                .ToArray();

            // task completion permormed synchronously
            pointsValidator.Validate((pointsArray, Source), CancellationToken.None).GetAwaiter().GetResult();
            // The certificate id is validated only after the points have passed.
            certificateIdValidator.Validate(certificateId, CancellationToken.None).GetAwaiter().GetResult();

            CertificateId = certificateId;
            Id = id.RequireArgument(nameof(Id))
                .MustNot(x => x == Guid.Empty, "Id of imported test cannot be empty");
            Type = TestType.Linearity;
            Points = Array.AsReadOnly(pointsArray);
        }
    }
}
