/*
 * A MediatR query that asks for the range of a test's repeatability readings, answered by unsigned
 * bounds or a validation state.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries
{
    public record GetRepeatabilityReadingsRangeQuery : IRequest<Result<RangeResponse<uint>, IValidationState>>
    {
        public TestId TestId { get; init; }
    }

    /// <summary>
    /// Because T must implement IComparable&lt;T&gt;, callers can compare Minimum and Maximum with
    /// CompareTo.
    /// </summary>
    public record RangeResponse<T>
        where T : IComparable<T>
    {
        public T Minimum { get; init; }
        public T Maximum { get; init; }
    }
}
