/*
 * A string-keyed dictionary that writes itself to XML as one child element per entry. The element
 * name is the encoded key, a type attribute names a simple value kind, and the value is the
 * element's text. WriteXml picks the kind through GetType and produces the text through
 * SerializeValue, and ReadXml parses both back through DeserializeValue. Any value whose kind
 * cannot be named is stored as the escaped XML output of an XmlSerializer for TValue.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [Serializable]
    public class SerializableDictionary<TValue> : Dictionary<string, TValue?>, IXmlSerializable
    {
        protected const string TypeTag = "type";

        public SerializableDictionary() : base() { }
        /// <summary>
        /// Lets the Dictionary base restore itself under runtime serialization.
        /// </summary>
        protected SerializableDictionary(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public virtual XmlSchema? GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reverses XmlConvert.EncodeName, so an element named Service_x0020_Tool yields the key
        /// "Service Tool".
        /// </summary>
        protected string DeserializeKey(string key) => XmlConvert.DecodeName(key);

        // This enum helps us to avoid storing type names in the xml, so we can simplify
        // storing things like bool -> true/false and so on.
        protected enum DictionaryValueType
        {
            Boolean,
            Byte,
            Base64,
            Char,
            DateTime,
            DateTimeOffset,
            Decimal,
            Double,
            Guid,
            /// <summary>
            /// Some members are aliases for one type, such as Short and Int16. GetType writes only
            /// Short, Int, Long, Float, UShort, UInt and ULong, while both methods that convert
            /// values accept either spelling. Members are written by name, so renaming one stops
            /// older XML from parsing.
            /// </summary>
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
        /// Parses the text back into a boxed value with XmlConvert, which reads culture-independent
        /// XML formats. For example, kind Int with text 42 gives a boxed int 42, while malformed
        /// text throws a FormatException. A null kind goes to the XmlSerializer fallback.
        /// </summary>
        protected object? DeserializeValue(DictionaryValueType? type, string value)
        {
            // Empty text reads as null, except for a string value, which reads back as empty text.
            if (String.IsNullOrEmpty(value) && type != DictionaryValueType.String) return null;

            return type switch
            {
                DictionaryValueType.Boolean => XmlConvert.ToBoolean(value),
                DictionaryValueType.Byte => XmlConvert.ToByte(value),
                DictionaryValueType.Base64 => Convert.FromBase64String(value),
                DictionaryValueType.Char => XmlConvert.ToChar(value),
                DictionaryValueType.DateTime => XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Unspecified),
                DictionaryValueType.DateTimeOffset => XmlConvert.ToDateTimeOffset(value),
                DictionaryValueType.Decimal => XmlConvert.ToDecimal(value),
                DictionaryValueType.Double => XmlConvert.ToDouble(value),
                DictionaryValueType.Guid => XmlConvert.ToGuid(value),
                DictionaryValueType.Short or DictionaryValueType.Int16 => XmlConvert.ToInt16(value),
                DictionaryValueType.Int or DictionaryValueType.Int32 => XmlConvert.ToInt32(value),
                DictionaryValueType.Long or DictionaryValueType.Int64 => XmlConvert.ToInt64(value),
                DictionaryValueType.SByte => XmlConvert.ToSByte(value),
                DictionaryValueType.Float or DictionaryValueType.Single => XmlConvert.ToSingle(value),
                DictionaryValueType.String => value,
                DictionaryValueType.Timespan => XmlConvert.ToTimeSpan(value),
                DictionaryValueType.UInt16 or DictionaryValueType.UShort => XmlConvert.ToUInt16(value),
                DictionaryValueType.UInt or DictionaryValueType.UInt32 => XmlConvert.ToUInt32(value),
                DictionaryValueType.ULong or DictionaryValueType.UInt64 => XmlConvert.ToUInt64(value),
                _ => DeserializeValue(value)
            };
        }

        /// <summary>
        /// Treats the text as a whole XML document and deserializes it with the TValue serializer,
        /// ignoring any DTD in it.
        /// </summary>
        protected object DeserializeValue(string value)
        {
            using var stream = new StringReader(value);
            var xmlReaderSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
            using var reader = XmlReader.Create(stream, xmlReaderSettings);
            return ValueSerializer.Deserialize(reader);
        }

        protected XmlSerializer ValueSerializer => new XmlSerializer(typeof(TValue));

        /// <summary>
        /// byte[] maps to Base64. DateTimeOffset, Guid and TimeSpan are tested first because
        /// Type.GetTypeCode reports them as Object. After that, a non-null value's runtime type
        /// decides, so with TValue as object a boxed 3.5m gives Decimal. For a null value, the
        /// declared TValue decides, and object yields a null kind.
        /// </summary>
        protected DictionaryValueType? GetType(TValue? value)
        {
            // Serialize the type to something more simple / friendly to avoid apparent
            // bugs in .NET serialization:
            // https://connect.microsoft.com/VisualStudio/feedback/details/343100/xmlserializer-serializing-booleans-as-lower-case-true-or-false
            if (value is byte[]) return DictionaryValueType.Base64;

            var underlying = typeof(TValue);

            if (value is DateTimeOffset) return DictionaryValueType.DateTimeOffset;
            if (value is Guid) return DictionaryValueType.Guid;
            if (value is TimeSpan) return DictionaryValueType.Timespan;

            if (value is not null) underlying = value.GetType();

            // An enum value gets the kind of its underlying integer type, so it reads back as that
            // integer rather than as the enum.
            return Type.GetTypeCode(underlying) switch
            {
                TypeCode.Boolean => DictionaryValueType.Boolean,
                TypeCode.Byte => DictionaryValueType.Byte,
                TypeCode.Char => DictionaryValueType.Char,
                TypeCode.DateTime => DictionaryValueType.DateTime,
                TypeCode.Decimal => DictionaryValueType.Decimal,
                TypeCode.Double => DictionaryValueType.Double,
                TypeCode.Int16 => DictionaryValueType.Short,
                TypeCode.Int32 => DictionaryValueType.Int,
                TypeCode.Int64 => DictionaryValueType.Long,
                TypeCode.SByte => DictionaryValueType.SByte,
                TypeCode.Single => DictionaryValueType.Float,
                TypeCode.String => DictionaryValueType.String,
                TypeCode.UInt16 => DictionaryValueType.UShort,
                TypeCode.UInt32 => DictionaryValueType.UInt,
                TypeCode.UInt64 => DictionaryValueType.ULong,
                _ => null
            };
        }

        /// <summary>
        /// New entries are added to whatever the dictionary already holds, and Dictionary.Add
        /// throws on a key that is already present.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            if (reader is null) throw new ArgumentNullException(nameof(reader));

            // This must be captured before Read moves past the start tag. An empty wrapper such as
            // <Settings /> has no end tag to consume, so the method returns at once.
            var isEmpty = reader.IsEmptyElement;

            reader.Read();
            if (isEmpty) return;

            // Move to whatever our first element is
            reader.MoveToContent();

            // Each pass reads one entry, and the loop ends on the wrapper's end tag. MoveToContent
            // skips whitespace and comments between entries.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                var key = DeserializeKey(reader.Name);

                var typeAttribute = reader.GetAttribute(TypeTag);

                object? value = null;

                // An entry written as an empty element has no text, so its value stays null
                // whatever its type attribute says.
                if (reader.IsEmptyElement)
                {
                    reader.ReadStartElement(); // move to the end element
                }
                else
                {
                    reader.ReadStartElement();

                    // The attribute is parsed ignoring case. An empty or unknown attribute gives a
                    // null kind. For example, <ShowStateProvince
                    // type="Boolean">true</ShowStateProvince> adds a boxed true under
                    // ShowStateProvince.
                    value = DeserializeValue(Enum.TryParse(typeAttribute, true, out DictionaryValueType type) ? type : null, reader.ReadContentAsString());

                    reader.ReadEndElement();
                }

                // The cast throws InvalidCastException when the parsed value does not match
                // TValue. With TValue as object, every value fits.
                Add(key, (TValue?)value);

                // Move to whatever element is next
                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Escapes characters that are not allowed in XML names, so any key string can serve as an
        /// element name.
        /// </summary>
        protected string SerializeKey(string key) => XmlConvert.EncodeName(key);

        /// <summary>
        /// Produces text in the form DeserializeValue reads back. Simple kinds go through
        /// XmlConvert, so a bool becomes true or false, and DateTime is written in Unspecified mode
        /// without an offset. A null value gives null text.
        /// </summary>
        protected string? SerializeValue(DictionaryValueType? type, object? value)
        {
            if (value is null) return null;

            var result =
                type switch
                {
                    DictionaryValueType.Boolean => XmlConvert.ToString((Boolean)value),
                    DictionaryValueType.Byte => XmlConvert.ToString((Byte)value),
                    DictionaryValueType.Base64 => Convert.ToBase64String((Byte[])value),
                    DictionaryValueType.Char => XmlConvert.ToString((Char)value),
                    DictionaryValueType.DateTime => XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Unspecified),
                    DictionaryValueType.DateTimeOffset => XmlConvert.ToString((DateTimeOffset)value),
                    DictionaryValueType.Decimal => XmlConvert.ToString((Decimal)value),
                    DictionaryValueType.Double => XmlConvert.ToString((Double)value),
                    DictionaryValueType.Guid => XmlConvert.ToString((Guid)value),
                    DictionaryValueType.Short or DictionaryValueType.Int16 => XmlConvert.ToString((Int16)value),
                    DictionaryValueType.Int or DictionaryValueType.Int32 => XmlConvert.ToString((Int32)value),
                    DictionaryValueType.Long or DictionaryValueType.Int64 => XmlConvert.ToString((Int64)value),
                    DictionaryValueType.SByte => XmlConvert.ToString((SByte)value),
                    DictionaryValueType.Float or DictionaryValueType.Single => XmlConvert.ToString((Single)value),
                    DictionaryValueType.String => (String)value,
                    DictionaryValueType.Timespan => XmlConvert.ToString((TimeSpan)value),
                    DictionaryValueType.UInt16 or DictionaryValueType.UShort => XmlConvert.ToString((UInt16)value),
                    DictionaryValueType.UInt or DictionaryValueType.UInt32 => XmlConvert.ToString((UInt32)value),
                    DictionaryValueType.ULong or DictionaryValueType.UInt64 => XmlConvert.ToString((UInt64)value),
                    _ => SerializeValue(value)
                };

            return result;
        }

        /// <summary>
        /// Writes the value with the TValue serializer into a string, which WriteXml then stores as
        /// escaped element text.
        /// </summary>
        protected string SerializeValue(object value)
        {
            using var stringWriter = new StringWriter();
            ValueSerializer.Serialize(stringWriter, value);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Writes one element per entry, in the dictionary's enumeration order.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException(nameof(writer));

            foreach (var key in this.Keys)
            {
                writer.WriteStartElement(this.SerializeKey(key));

                var type = this.GetType(this[key]);

                // A null kind writes an empty attribute, which ReadXml cannot parse and so reads
                // back as a null kind.
                writer.WriteAttributeString(TypeTag, type.ToString());

                // WriteString escapes markup, so fallback XML and strings containing angle
                // brackets are kept as plain text.
                writer.WriteString(this.SerializeValue(type, this[key]));

                writer.WriteEndElement();
            }
        }
    }
}
