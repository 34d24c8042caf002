/*
 * Json.NET converter that only writes decimals. It emits each value's invariant-culture text as a
 * raw JSON number, keeping the decimal's scale, so 1.500m is written as 1.500 and 2m as 2.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Converters
{
    public sealed class ExactDecimalPlacesConverter : JsonConverter
    {
        /// <inheritdoc />
        public override bool CanRead { get { return false; } }

        /// <inheritdoc />
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal);
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // CanRead is false, so Json.NET reads these properties with its own decimal handling
            // and does not call this method.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer?.WriteRawValue(((decimal)value).ToString(CultureInfo.InvariantCulture));
        }
    }
}
