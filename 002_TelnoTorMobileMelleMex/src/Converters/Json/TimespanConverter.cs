/*
 * Json.NET converter for TimeSpan and nullable TimeSpan. ReadJson accepts ISO 8601 duration text
 * through XmlConvert, and any other text through TimeSpan.Parse with the invariant culture.
 * WriteJson always emits the duration form.
 */
using System;
using System.Globalization;
using System.Xml;
using Newtonsoft.Json;

namespace TelnoTor.Mobile.MelleMex.Converters.Json
{
    /// <summary>
    /// Reads and writes TimeSpan values as the service sends them: ISO 8601 durations such as
    /// "PT8H30M". Text in the "hh:mm:ss" form is read too.
    /// </summary>
    public class TimespanConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeSpan) || objectType == typeof(TimeSpan?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes null for TimeSpan? but TimeSpan.Zero for a plain TimeSpan, since
            // that type cannot hold null.
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == typeof(TimeSpan?) ? (object)null : default(TimeSpan);
            }

            // The invariant culture keeps a numeric token from picking up the device's number
            // format.
            var text = Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(text))
            {
                return objectType == typeof(TimeSpan?) ? (object)null : default(TimeSpan);
            }

            // Example: "PT8H30M" and "08:30:00" both read as 8 hours 30 minutes. Text that fits
            // neither form throws a FormatException.
            return text.StartsWith("P", StringComparison.Ordinal) || text.StartsWith("-P", StringComparison.Ordinal)
                ? XmlConvert.ToTimeSpan(text)
                : TimeSpan.Parse(text, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // A boxed TimeSpan? with a value unboxes as TimeSpan here. For example, 8 hours 30
            // minutes is written as "PT8H30M".
            writer.WriteValue(XmlConvert.ToString((TimeSpan)value));
        }
    }
}
