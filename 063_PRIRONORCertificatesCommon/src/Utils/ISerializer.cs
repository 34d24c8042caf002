using System;
using System.IO;
using System.Xml;

namespace PRIRONOR.Certificates.Common.Utils {
    /// <summary>
    /// Untyped serializer; Deserialize returns object, so callers must cast to the type the
    /// serializer was created for.
    /// </summary>
    public interface ISerializer : IDisposable {
        /// <summary>
        /// Deserializes the specified XML reader.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        object Deserialize(XmlReader xmlReader);

        /// <summary>
        /// Deserializes the specified text reader.
        /// </summary>
        /// <param name="textReader">The text reader.</param>
        object Deserialize(TextReader textReader);

        /// <summary>
        /// Deserializes the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        object Deserialize(Stream stream);
        /// <summary>
        /// Serializes the specified object to specified text writer
        /// </summary>
        /// <param name="textWriter">The text writer.</param>
        /// <param name="o">The o.</param>
        void Serialize(TextWriter textWriter, object o);
        /// <summary>
        /// Serializes the specified object to specified Stream
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="o">The o.</param>
        void Serialize(Stream stream, object o);

        /// <summary>
        /// Writing to an XmlWriter leaves the writer's settings and lifetime with the caller.
        /// </summary>
        void Serialize(XmlWriter xmlWriter, object o);
    }
}
