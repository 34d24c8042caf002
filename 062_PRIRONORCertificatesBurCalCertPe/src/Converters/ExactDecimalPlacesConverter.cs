using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Converters;

// Пока не придумал как с другой стороны отправлять число decimal в JsonConvert так,
// чтобы достаточное количество знаков после точки оставалось в строке вида "0.0000000000000000123456".
// При этом и "неограиценное" количество знаков после точки оставалось после сериализации.
// [JsonConverter(typeof(ExactDecimalPlacesConverter))] ставим над каждым таким decimal.
public class ExactDecimalPlacesConverter : JsonConverter
{
    /// <summary>
    /// Both decimal and nullable decimal are accepted, so the attribute also works on decimal?
    /// properties.
    /// </summary>
    public override bool CanConvert(Type objectType) => objectType == typeof(decimal)
        || objectType == typeof(decimal?);
    
    /// <summary>
    /// The invariant text of the decimal is written as a raw number without quotes, so trailing
    /// zeros and the dot separator survive. For example 1.2300M is written as 1.2300.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // No special serialization is required.
        writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            // A JSON null becomes 0 for a non-nullable decimal and null for decimal?.
            return objectType == typeof(decimal) ? 0M : null;
        }
        
        // The token value goes through invariant text before parsing, so a value already read as a
        // double or an integer still ends up as a decimal; a small double's text is in exponent
        // form (-3.92E-05), which the float style reads.
        return decimal.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture)!, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
