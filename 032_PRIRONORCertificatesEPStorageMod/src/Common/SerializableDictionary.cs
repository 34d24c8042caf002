using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Storage.Models.Common
{
    /// <summary>
    ///     This class extends the Dictionary object by making it serializable.
    ///     This is often necessary when passing complex types to Web-Services
    ///     and by making a dictionary serializable it makes it easier to do
    ///     specialized caching tasks, such as saving a dictionary to file, etc.
    /// </summary>
    /// <remarks>
    ///     Any Type that will be a member of this dictionary must be serializable
    ///     for things to work as expected.  You should avoid trying to use an
    ///     object based serialization for your value otherwise it will bloat
    ///     the size of the serialized data tremendously.  Also, make sure that
    ///     any arrays are not created as fixed-length arrays as they will fail
    ///     as well - this format was developed based on variable length structures.
    /// </remarks>
    [Serializable]
    public class SerializableDictionary<TValue>
        : Dictionary<string, TValue>, IXmlSerializable
    {
        #region Constructor(s) and Serialization

        /// <summary>
        ///     Default constructor which implicitly calls the base class constructor.
        /// </summary>
        public SerializableDictionary()
        {

        }

        /// <summary>
        ///     Deserialization constructor used by runtime serialization.
        /// </summary>
        protected SerializableDictionary(System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion

        #region IXmlSerializable Implementation

        /// <summary>
        /// No schema is provided. The structure is handled entirely by ReadXml and WriteXml.
        /// </summary>
        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads items written by WriteXml. Each child element is one entry: its name is the
        /// encoded key and its type attribute picks the parser.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // An empty container such as <Settings /> has no children and no end tag, so it must
            // be seen before the reader moves on.
            bool isNewFormat = reader.IsEmptyElement;

            // Move past container
            reader.Read();
            // Nothing else to read. The reader already sits past the empty element.
            if (isNewFormat)
                return;

            // Move to Dictionary content
            reader.MoveToContent();

            // Loop through items
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Deserialize key
                string key = DeserializeKey(reader.Name);

                // Gets the type of the value (if supplied and determines the 
                // type for the value based on that
                string strType = reader.GetAttribute(TypeTag);

                // An item with no content is added with a null value.
                object value = null;
                if (reader.IsEmptyElement)
                    reader.ReadStartElement(); // No data e.g. <item />
                else
                {
                    // Steps inside the item so its text content can be read.
                    reader.ReadStartElement();
                    DictionaryValueType type;

                    // Convert
                    value = DeserializeValue(!Enum.TryParse<DictionaryValueType>(strType, true, out type) ? null : type, reader.ReadContentAsString());
                    // Leaves the reader at the next sibling item, or at the container end tag that
                    // ends the loop.
                    reader.ReadEndElement();
                }

                // Add new item
                Add(key, (TValue)value);

                // Move to next item to read
                reader.MoveToContent();
            }

            // Consumes the container end tag so the outer serializer goes on from the next
            // element.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the items. The surrounding element is written by the caller. Keys become
        /// element names, as in &lt;FormNumber type="Int"&gt;5&lt;/FormNumber&gt;.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Write all dictionary items
            foreach (string key in Keys)
            {
                // Write out key
                writer.WriteStartElement(SerializeKey(key));

                // The type is taken from each value, not from TValue, so an object dictionary
                // keeps each value's own type.
                DictionaryValueType? type = GetType(this[key]);

                // write type attribute
                writer.WriteAttributeString(TypeTag, type.ToString());

                // Write out value
                if (this[key] != null)
                    writer.WriteString(SerializeValue(type, this[key]));

                // Closes the item even when no text was written.
                writer.WriteEndElement();
            }
        }

        #endregion

        #region Protected Helper Methods
        /// <summary>
        /// This is to check the type of the value
        /// The type is stored in the xml and trying to infer it from value only
        /// will produce wrong results!
        /// </summary>
        protected DictionaryValueType? GetType(TValue value)
        {
            // A byte array is tested first so it is stored as base64, since its type code gives no
            // specific tag.
            if (value is byte[])
                return DictionaryValueType.Base64;

            // TValue is used when the value is null. For TValue of object this gives
            // TypeCode.Object and a null tag.
            Type t = typeof(TValue);

            // Must handle these underlying types manually as GetTypeCode returns Object for both
            if (value is DateTimeOffset)
                return DictionaryValueType.DateTimeOffset;

            if (value is Guid)
                return DictionaryValueType.Guid;

            if (value is TimeSpan)
                return DictionaryValueType.Timespan;

            if (value != null)
                t = value.GetType();

            // Normal processing
            TypeCode tc = Type.GetTypeCode(t);
            // Each tag here is a name from the enum below. Renaming a member changes the stored
            // text and stops older files from parsing.
            switch (tc)
            {
                case TypeCode.Boolean:
                    return DictionaryValueType.Boolean;

                case TypeCode.Byte:
                    return DictionaryValueType.Byte;

                case TypeCode.Char:
                    return DictionaryValueType.Char;

                case TypeCode.DateTime:
                    return DictionaryValueType.DateTime;

                case TypeCode.Decimal:
                    return DictionaryValueType.Decimal;

                case TypeCode.Double:
                    return DictionaryValueType.Double;

                case TypeCode.Int16:
                    // Short is written, but Int16 is also accepted on read, and the same holds for
                    // the other paired aliases.
                    return DictionaryValueType.Short;

                case TypeCode.Int32:
                    return DictionaryValueType.Int;

                case TypeCode.Int64:
                    return DictionaryValueType.Long;

                case TypeCode.SByte:
                    return DictionaryValueType.SByte;

                case TypeCode.Single:
                    return DictionaryValueType.Float;

                case TypeCode.String:
                    return DictionaryValueType.String;

                case TypeCode.UInt16:
                    return DictionaryValueType.UShort;

                case TypeCode.UInt32:
                    return DictionaryValueType.UInt;

                case TypeCode.UInt64:
                    return DictionaryValueType.ULong;

                default:
                    // Other types, enums included, get no tag and go through XmlSerializer for
                    // TValue.
                    return null;
            }
        }

        /// <summary>
        /// Converts back to the actual value from the string representation
        /// based on its strongly typed type id.
        /// </summary>
        protected object DeserializeValue(DictionaryValueType? type, string value)
        {
            // Handle empty values on string types
            if (string.IsNullOrEmpty(value) && type != DictionaryValueType.String)
                return null;

            // A null tag means the value is read with XmlSerializer for TValue.
            if (type != null)
            {
                switch (type)
                {
                    case DictionaryValueType.Boolean:
                        return XmlConvert.ToBoolean(value);

                    case DictionaryValueType.Byte:
                        return XmlConvert.ToByte(value);

                    case DictionaryValueType.Base64:
                        return Convert.FromBase64String(value);

                    case DictionaryValueType.Char:
                        return XmlConvert.ToChar(value);

                    case DictionaryValueType.DateTime:
                        // Unspecified mode keeps the date and time as written, without shifting it
                        // to local time or UTC.
                        return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Unspecified);

                    case DictionaryValueType.DateTimeOffset:
                        return XmlConvert.ToDateTimeOffset(value);

                    case DictionaryValueType.Decimal:
                        return XmlConvert.ToDecimal(value);

                    case DictionaryValueType.Double:
                        return XmlConvert.ToDouble(value);

                    case DictionaryValueType.Guid:
                        return XmlConvert.ToGuid(value);

                    case DictionaryValueType.Short:
                    case DictionaryValueType.Int16:
                        return XmlConvert.ToInt16(value);

                    case DictionaryValueType.Int:
                    case DictionaryValueType.Int32:
                        return XmlConvert.ToInt32(value);

                    case DictionaryValueType.Long:
                    case DictionaryValueType.Int64:
                        return XmlConvert.ToInt64(value);

                    case DictionaryValueType.SByte:
                        return XmlConvert.ToSByte(value);

                    case DictionaryValueType.Float:
                    case DictionaryValueType.Single:
                        return XmlConvert.ToSingle(value);

                    case DictionaryValueType.String:
                        return value;

                    case DictionaryValueType.Timespan:
                        return XmlConvert.ToTimeSpan(value);

                    case DictionaryValueType.UInt16:
                    case DictionaryValueType.UShort:
                        return XmlConvert.ToUInt16(value);

                    case DictionaryValueType.UInt:
                    case DictionaryValueType.UInt32:
                        return XmlConvert.ToUInt32(value);

                    case DictionaryValueType.ULong:
                    case DictionaryValueType.UInt64:
                        return XmlConvert.ToUInt64(value);
                }
            }

            // Reached for a null tag, or for a tag with no case above.
            return DeserializeValue(value);
        }

        protected object DeserializeValue(string value)
        {
            // DTDs are ignored while value text is parsed.
            using (var stringReader = new StringReader(value))
            using (var reader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                return ValueSerializer.Deserialize(reader);
        }

        /// <summary>
        /// Serializes value to a string value based on its native type.
        /// </summary>
        protected string SerializeValue(DictionaryValueType? type, object value)
        {
            // Null gives no text, matching the empty-text rule on read.
            if (value == null)
                return null;

            if (type != null)
            {
                switch (type)
                {
                    case DictionaryValueType.Boolean:
                        return XmlConvert.ToString((bool)value);

                    case DictionaryValueType.Byte:
                        return XmlConvert.ToString((byte)value);

                    case DictionaryValueType.Base64:
                        return Convert.ToBase64String((byte[])value);

                    case DictionaryValueType.Char:
                        return XmlConvert.ToString((char)value);

                    case DictionaryValueType.DateTime:
                        // Unspecified mode matches the read side, so the date and time round-trip
                        // unchanged.
                        return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Unspecified);

                    case DictionaryValueType.DateTimeOffset:
                        return XmlConvert.ToString((DateTimeOffset)value);

                    case DictionaryValueType.Decimal:
                        return XmlConvert.ToString((decimal)value);

                    case DictionaryValueType.Double:
                        return XmlConvert.ToString((double)value);

                    case DictionaryValueType.Guid:
                        return XmlConvert.ToString((Guid)value);

                    case DictionaryValueType.Short:
                    case DictionaryValueType.Int16:
                        return XmlConvert.ToString((Int16)value);

                    case DictionaryValueType.Int:
                    case DictionaryValueType.Int32:
                        return XmlConvert.ToString((Int32)value);

                    case DictionaryValueType.Long:
                    case DictionaryValueType.Int64:
                        return XmlConvert.ToString((Int64)value);

                    case DictionaryValueType.SByte:
                        return XmlConvert.ToString((sbyte)value);

                    case DictionaryValueType.Float:
                    case DictionaryValueType.Single:
                        return XmlConvert.ToString((float)value);

                    case DictionaryValueType.String:
                        return (string)value;

                    case DictionaryValueType.Timespan:
                        return XmlConvert.ToString((TimeSpan)value);

                    case DictionaryValueType.UInt16:
                    case DictionaryValueType.UShort:
                        return XmlConvert.ToString((UInt16)value);

                    case DictionaryValueType.UInt:
                    case DictionaryValueType.UInt32:
                        return XmlConvert.ToString((UInt32)value);

                    case DictionaryValueType.ULong:
                    case DictionaryValueType.UInt64:
                        return XmlConvert.ToString((UInt64)value);
                }
            }
            // Fallback for values without a tag. The text is a full XML document made by
            // XmlSerializer for TValue.
            return SerializeValue(value);
        }

        protected string SerializeValue(object value)
        {
            using (var sw = new StringWriter())
            {
                // The text is escaped by WriteString in WriteXml and read back as content.
                ValueSerializer.Serialize(sw, value);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Serializes the key into a form that is Xml element compliant.
        /// Characters that are invalid in element names are encoded.
        /// Keys are actually used as element names in the XmlOutput.
        /// </summary>
        protected string SerializeKey(string key)
        {
            // Characters not allowed in element names are escaped, so "Form Number" is written as
            // "Form_x0020_Number".
            return XmlConvert.EncodeName(key);
        }

        /// <summary>
        /// Deserialize a string key back to its original value by decoding
        /// the encoded characters. Keys are used as element names.
        /// </summary>
        protected string DeserializeKey(string key)
        {
            // Reverses EncodeName, so "Form_x0020_Number" reads back as "Form Number".
            return XmlConvert.DecodeName(key);
        }

        /// <summary>
        /// Returns the XmlSerializer that is used for the values of the dictionary.
        /// This method mainly exists for overriding purposes.
        /// </summary>
        protected XmlSerializer ValueSerializer
        {
            // A new serializer is built on each access.
            get { return new XmlSerializer(typeof(TValue)); }
        }

        #endregion

        #region Private/Protected Members

        /// <summary>
        /// Underlying type of the value. Needed to convert 
        /// from the string value stored in XML to the actual
        /// value.
        /// </summary>
        protected enum DictionaryValueType
        {
            /// <summary>
            /// Stored by name in the type attribute, so member order does not affect files. Paired
            /// names such as Int and Int32 are read alike.
            /// </summary>
            Boolean,
            Byte,
            Base64,
            Char,
            DateTime,
            DateTimeOffset,
            Decimal,
            Double,
            Guid,
            Short,
            Int16,
            Int,
            Int32,
            Long,
            Int64,
            SByte,
            Float,
            Single,
            String,
            Timespan,
            UInt16,
            UShort,
            UInt,
            UInt32,
            ULong,
            UInt64
        }

        /// <summary>
        /// Style name for the type attribute
        /// </summary>
        protected const string TypeTag = "type";

        #endregion
    }
}
