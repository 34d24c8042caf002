using System;

namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Two ways to get a serializer: generic when the type is known at compile time, and by Type at
    /// run time.
    /// </summary>
    public interface ISerializerFactory {
        /// <summary>
        /// Creates the serializer for a specific Type T.
        /// </summary>
        ISerializer<T> CreateSerializerFor<T>();

        ISerializer CreateSerializer(Type type);
    }
}
