/*
 * Describes the setup of a linearity test for any source other than Import, which has its own
 * setup type, and Manual, which has no setup. It needs a non-empty id and at least two points. It
 * runs the points validator synchronously on the copied array, so the ordering rule the validator
 * applies only to Manual never applies here. The stored Points are a read-only view of that same
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl
{
    public class LinearityTestSetupInfo : ILinearityTestSetupInfo
    {
        public Guid Id { get; }
        public TestType Type { get; }
        public TestSource Source { get; }
        public IReadOnlyCollection<ILinearityTestSetupPointInfo> Points { get; }

        internal LinearityTestSetupInfo(Guid id, TestSource source, IEnumerable<LinearityTestSetupPointInfo> points,
            IModelValidator<(IEnumerable<ILinearityTestSetupPointInfo>, TestSource)> pointsValidator)
        {
            // An empty id throws DomainModelException before any of the null checks run.
            if (id == Guid.Empty)
            {
                throw new DomainModelException($"Id cannot be empty");
            }

            if (points == null)
            {
                throw new ArgumentNullException(nameof(points));
            }

            if (pointsValidator == null)
            {
                throw new ArgumentNullException(nameof(pointsValidator));
            }

            if (source == TestSource.Import)
            {
                throw new DomainModelException($"Incorrect type used for import source");
            }

            if (source == TestSource.Manual)
            {
                throw new DomainModelException($"Manual source does not have setup");
            }

            // There is no upper bound on the point count here, unlike the imported setup's limit
            // of ten.
            var pointsArray = points.RequireArgument(nameof(points))
                .MustHaveAtLeastElements<IEnumerable<LinearityTestSetupPointInfo>, LinearityTestSetupPointInfo>(2)
                .Value
                .ToArray();

            // task completion permormed synchronously
            pointsValidator.Validate((pointsArray, source), CancellationToken.None).GetAwaiter().GetResult();

            Id = id;
            Type = TestType.Linearity;
            Source = source;
            Points = Array.AsReadOnly(pointsArray);
        }
    }
}
