using System;

namespace PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown by infrastructure code (repositories, storage) when its store is not in the state a call needs.
    /// </summary>
    [Serializable]
    public class InfrastructureException : Exception
    {
        public InfrastructureException(string message)
            : base(message)
        { }
    }
}
