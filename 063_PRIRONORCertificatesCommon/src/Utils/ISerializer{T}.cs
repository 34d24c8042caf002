using System;
using System.IO;
using System.Xml;

namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Typed serializer that avoids casts; it is disposable, so callers own the instance and must
    /// dispose it.
    /// </summary>
    public interface ISerializer<T> : IDisposable {

        /// <summary>
        /// Deserializes the specified XML reader.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        T Deserialize(XmlReader xmlReader);

        /// <summary>
        /// Deserializes the specified text reader.
        /// </summary>
        /// <param name="textReader">The text reader.</param>
        T Deserialize(TextReader textReader);

        /// <summary>
        /// Deserializes the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        T Deserialize(Stream stream);
        /// <summary>
        /// Serializes the specified object to specified text writer
        /// </summary>
        /// <param name="textWriter">The text writer.</param>
        /// <param name="o">The o.</param>
        void Serialize(TextWriter textWriter, T o);
        /// <summary>
        /// Serializes the specified object to specified Stream
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="o">The o.</param>
        void Serialize(Stream stream, T o);

        /// <summary>
        /// Serializes into a caller-owned XmlWriter, so it can be embedded inside a larger XML
        /// document.
        /// </summary>
        void Serialize(XmlWriter xmlWriter, T o);
    }
}
