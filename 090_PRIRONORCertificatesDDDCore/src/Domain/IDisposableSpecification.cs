using System;

namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    /// <summary> A specification that is handed back to its factory when disposed. </summary>
    public interface IDisposableSpecification<in T> : ISpecification<T>, IDisposable
    {
    }

    /// <summary> Two-argument form of <see cref="IDisposableSpecification{T}"/>. </summary>
    public interface IDisposableSpecification<in TTarget, in TCandidate> : ISpecification<TTarget, TCandidate>, IDisposable
    {
    }
}
