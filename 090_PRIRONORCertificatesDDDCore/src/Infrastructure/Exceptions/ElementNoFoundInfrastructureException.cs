using System;

namespace PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown by a repository when the element asked for is not in its store.
    /// </summary>
    [Serializable]
    public class ElementNoFoundInfrastructureException : Exception
    {
        public ElementNoFoundInfrastructureException()
        { }

        public ElementNoFoundInfrastructureException(string message)
            : base(message)
        { }
    }
}
