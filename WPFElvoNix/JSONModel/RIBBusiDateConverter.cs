/*
 * Reads and writes dates as text in the fixed MM/dd/yyyy pattern under the invariant culture, so
 * the result does not depend on the machine's regional settings. ReadJson turns the token value
 * into text and parses it exactly. A value in any other layout throws FormatException, and the
 * time of a parsed date is midnight.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WPFElvoNix.JSONModel
{
    public class RIBBusiDateConverter : IsoDateTimeConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return DateTime.ParseExact(reader.Value.ToString(), "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Formats with the invariant culture, as ReadJson parses it.
            writer.WriteValue(((DateTime)value).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
