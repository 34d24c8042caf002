/*
 * Stores string-keyed values and round-trips them through XML as an IXmlSerializable Dictionary.
 * WriteXml writes one child element per entry, named by the XML-encoded key, with a type attribute
 * from GetType and text from SerializeValue. ReadXml walks the same children, decodes each name,
 * parses the attribute and passes the text to DeserializeValue. Known primitives use XmlConvert or
 * Base64 text, and any other value falls back to an XmlSerializer for TValue whose output is
 * stored as escaped text. For example, key "my key" with int 5 becomes <my_x0020_key
 * type="Int">5</my_x0020_key>.
 */
namespace PRIRONOR.Certificates.Shared.Types;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

[Serializable]
public class SerializableDictionary<TValue> 
    : Dictionary<string, TValue>, IXmlSerializable
{
    /// <summary>
    /// Attribute name holding the DictionaryValueType name on each entry element; the reader and
    /// the writer must use the same name.
    /// </summary>
    protected const string TypeTag = "type";

    /// <summary>
    /// Several names are aliases (Short/Int16, Int/Int32, Long/Int64, Float/Single, UShort/UInt16,
    /// UInt/UInt32, ULong/UInt64), so either spelling reads back. GetType writes only Short, Int,
    /// Long, Float, UShort, UInt and ULong.
    /// </summary>
    protected enum DictionaryValueType
    {
        Boolean, Byte, Base64, Char, DateTime, DateTimeOffset,
        Decimal, Double, Guid, Short, Int16, Int, Int32,
        Long, Int64, SByte, Float, Single, String,
        Timespan, UInt16, UShort, UInt, UInt32, ULong, UInt64
    }

    /// <summary>
    /// Builds a new XmlSerializer on every access; only values with no case in the type switches
    /// reach it.
    /// </summary>
    protected XmlSerializer ValueSerializer => new XmlSerializer(typeof(TValue));

    public SerializableDictionary()
    {
    }
#pragma warning disable CS8625 
    /// <summary>
    /// Constructor used by runtime serialization because of the Serializable attribute; it hands
    /// the stored state to Dictionary.
    /// </summary>
    protected SerializableDictionary(SerializationInfo serializationInfo, StreamingContext streamingContext)
        : base(serializationInfo, streamingContext) { }
    #pragma warning restore CS8625
    public virtual XmlSchema? GetSchema() => null;

    protected string DeserializeKey(string key) => XmlConvert.DecodeName(key);

    /// <summary>
    /// Turns element text back into a typed object. A null type, from a missing, empty or unknown
    /// attribute, reaches the default arm and goes through the XmlSerializer overload.
    /// </summary>
    protected object? DeserializeValue(DictionaryValueType? type, string? value)
    {
        // Missing or empty text yields null, except for a string value, which reads back as "".
        return string.IsNullOrEmpty(value) && type != DictionaryValueType.String ? null :
            type switch {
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
                _ => this.DeserializeValue(value)
            };
    }
    /// <summary>
    /// Parses text from SerializeValue(object) as an XML document of TValue; any DTD in that text
    /// is ignored rather than processed.
    /// </summary>
    protected object? DeserializeValue(string value)
    {
        using StringReader stringReader = new StringReader(value);
        using XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
        
        return this.ValueSerializer.Deserialize(xmlReader);
    }

    /// <summary>
    /// byte[], DateTimeOffset, Guid and TimeSpan are tested first because their TypeCode is Object,
    /// which the switch cannot tell apart. A null value falls back to TValue's type code. A type
    /// with no case, such as a class, gets null, which selects the XmlSerializer on both sides.
    /// </summary>
    protected DictionaryValueType? GetType(TValue? value)
    {
        return value is byte[] ? DictionaryValueType.Base64 :
            (value is DateTimeOffset ? DictionaryValueType.DateTimeOffset :
            (value is Guid ? DictionaryValueType.Guid :
            (value is TimeSpan ? DictionaryValueType.Timespan :
            Type.GetTypeCode(value?.GetType() ?? typeof(TValue)) switch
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
                TypeCode.UInt64 => DictionaryValueType.ULong, _ => default(DictionaryValueType?)
            })))!;
    }

    public virtual void ReadXml(XmlReader reader)
    {
        if (reader == null)
            throw new ArgumentNullException(nameof(reader));

        // An empty wrapper such as <items/> has no end tag, so after stepping past it there is
        // nothing left to read.
        var wasEmpty = reader.IsEmptyElement;
        reader.Read();

        if (wasEmpty)
            return;

        // Skips whitespace so the loop starts on the first entry or on the wrapper's end tag.
        reader.MoveToContent();

        while (reader.NodeType != XmlNodeType.EndElement)
        {
            // The name and the attribute are read while the reader is still on the start tag,
            // before ReadStartElement moves past it.
            var key = this.DeserializeKey(reader.Name);
            var type = reader.GetAttribute(TypeTag);
            object? value = null;
            
            // An empty entry element has no text and no end tag, so its value stays null whatever
            // the type attribute says.
            if (reader.IsEmptyElement)
                reader.ReadStartElement();
            else
            {
                reader.ReadStartElement();
                // The attribute is matched case-insensitively; an unknown or missing name gives a
                // null type and so the XmlSerializer fallback.
                value = this.DeserializeValue(Enum.TryParse<DictionaryValueType>(type, ignoreCase: true, out var vt) ? vt : null, reader.ReadContentAsString());
                reader.ReadEndElement();
            }

            // Add throws if the same key appears twice.
            this.Add(key, (TValue)value!);
            reader.MoveToContent();
        }

        reader.ReadEndElement();
    }

    /// <summary>
    /// Keys may hold characters not allowed in XML names, so they are escaped: a space becomes
    /// _x0020_, and "1abc" becomes _x0031_abc.
    /// </summary>
    protected string SerializeKey(string key) => XmlConvert.EncodeName(key);
    /// <summary>
    /// Uses the same formats that DeserializeValue reads. A null value gives null text, so nothing
    /// is written inside the element.
    /// </summary>
    protected string? SerializeValue(DictionaryValueType? type, object? value)
    {
        return value == null ? null :
            type switch
            {
                DictionaryValueType.Boolean => XmlConvert.ToString((bool)value),
                DictionaryValueType.Byte => XmlConvert.ToString((byte)value),
                DictionaryValueType.Base64 => Convert.ToBase64String((byte[])value),
                DictionaryValueType.Char => XmlConvert.ToString((char)value),
                DictionaryValueType.DateTime => XmlConvert.ToString((DateTime)value,
                    XmlDateTimeSerializationMode.Unspecified),
                DictionaryValueType.DateTimeOffset => XmlConvert.ToString((DateTimeOffset)value),
                DictionaryValueType.Decimal => XmlConvert.ToString((decimal)value),
                DictionaryValueType.Double => XmlConvert.ToString((double)value),
                DictionaryValueType.Guid => XmlConvert.ToString((Guid)value),
                DictionaryValueType.Short or DictionaryValueType.Int16 => XmlConvert.ToString((short)value),
                DictionaryValueType.Int or DictionaryValueType.Int32 => XmlConvert.ToString((int)value),
                DictionaryValueType.Long or DictionaryValueType.Int64 => XmlConvert.ToString((long)value),
                DictionaryValueType.SByte => XmlConvert.ToString((sbyte)value),
                DictionaryValueType.Float or DictionaryValueType.Single => XmlConvert.ToString((float)value),
                DictionaryValueType.String => (string)value,
                DictionaryValueType.Timespan => XmlConvert.ToString((TimeSpan)value),
                DictionaryValueType.UInt16 or DictionaryValueType.UShort => XmlConvert.ToString((ushort)value),
                DictionaryValueType.UInt or DictionaryValueType.UInt32 => XmlConvert.ToString((uint)value),
                DictionaryValueType.ULong or DictionaryValueType.UInt64 => XmlConvert.ToString((ulong)value),
                _ => this.SerializeValue(value)
            };
    }

    /// <summary>
    /// Serializes the whole value as an XML document string; WriteXml writes it as escaped text,
    /// and ReadContentAsString later unescapes it.
    /// </summary>
    protected string? SerializeValue(object value)
    {
        using StringWriter stringWriter = new StringWriter();
        this.ValueSerializer.Serialize(stringWriter, value);
        return stringWriter.ToString();
    }

    /// <summary>
    /// Writes only the entries; the caller writes the wrapper element around them, as XmlSerializer
    /// does for IXmlSerializable types.
    /// </summary>
    public virtual void WriteXml(XmlWriter writer)
    {
        if (writer == null)
            throw new ArgumentNullException(nameof(writer));

            foreach (var key in this.Keys)
            {
                writer.WriteStartElement(this.SerializeKey(key));
                // A null tag becomes an empty attribute, which fails to parse on reading and so
                // selects the same XmlSerializer fallback.
                var type = this.GetType(this[key]);
                writer.WriteAttributeString(TypeTag, type.ToString());
                writer.WriteString(this.SerializeValue(type, this[key]));
                writer.WriteEndElement();
            }
    }
}
