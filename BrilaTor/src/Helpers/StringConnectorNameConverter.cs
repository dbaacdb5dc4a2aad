/*
 * Converts connector names to and from JSON. On write, a single value becomes one string and an
 * array or list becomes a JSON array of strings, each item given by its ToString. On read, a
 * string or integer token gives one eConnectorName, and an array token gives a
 * List<eConnectorName>. Any failure during reading is reported as a JsonSerializationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrilaTor.Enums;

namespace BrilaTor.Helpers
{
    /// <summary>
    /// eConnectorName <-> string converter
    /// </summary>
    public class StringConnectorNameConverter : JsonConverter
    {
        /// <summary>S<see cref="JsonConverter"/></summary>
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
            {

                // A typed eConnectorName array is checked before the general IList case and gives
                // the same output: a JSON array with one string per element.
                if (value is eConnectorName[])
                {
                    writer.WriteStartArray();
                    eConnectorName[] list = value as eConnectorName[];
                    foreach (eConnectorName station in list)
                    {
                        writer.WriteValue(station.ToString());
                    }
                    writer.WriteEndArray();
                }
                else if (value is IList)
                {
                    writer.WriteStartArray();
                    IList list = value as IList;
                    foreach (object station in list)
                    {
                        writer.WriteValue(station.ToString());
                    }
                    writer.WriteEndArray();
                }
                else
                    writer.WriteValue(value.ToString());
            }


        }

        /// <summary>S<see cref="JsonConverter"/></summary>
        public override object? ReadJson(JsonReader reader, Type objectType, Object? existingValue, JsonSerializer serializer)
        {

            // A JSON null token becomes a null result.
            if (reader.TokenType == JsonToken.Null)
                return null;

            // Any exception raised while converting is replaced by a JsonSerializationException
            // that names the reader's current value and the target type.
            try
            {
                if (reader.TokenType == JsonToken.String)
                {
                    string? stationString = reader.Value?.ToString();

                    if (string.IsNullOrEmpty(stationString))
                        return null;

                    // The string is turned into an eConnectorName by that type's explicit
                    // conversion from string.
                    return (eConnectorName)stationString;
                }
                else if (reader.TokenType == JsonToken.Integer)
                {
                    // The integer token is read through ToString and int.Parse, so a token of 3
                    // gives (eConnectorName)3.
                    return (eConnectorName)int.Parse((reader.Value ?? 0).ToString());
                }
                else if (reader.TokenType == JsonToken.StartArray)
                {
                    // JToken.Load reads the whole array, which moves the reader past its closing
                    // token.
                    JToken array = JToken.Load(reader);
                    List<eConnectorName> ret = new List<eConnectorName>();

                    foreach (JToken entry in array.Values())
                    {
                        // Entries that are neither strings nor integers are skipped.
                        if (entry.Type == JTokenType.String)
                        {
                            string? stationString = entry.Value<string>();

                            // One empty string entry makes the whole result null, and any entries
                            // already collected are dropped.
                            if (string.IsNullOrEmpty(stationString))
                                return null;

                            ret.Add((eConnectorName)stationString);

                            // If existingValue is a List<eConnectorName>, each entry is also
                            // appended to it, but the newly built list is what gets returned.
                            if(existingValue is List<eConnectorName>)
                            {
                                (existingValue as List<eConnectorName>).Add((eConnectorName)stationString);
                            }

                        }
                        else if (entry.Type == JTokenType.Integer)
                        {
                            int i = entry.Value<int>();
                            ret.Add((eConnectorName)i);
                            if (existingValue is List<eConnectorName>)
                            {
                                (existingValue as List<eConnectorName>).Add((eConnectorName)i);
                            }
                        }
                    }

                    return ret;
                }
            }
            catch (Exception)
            {
                throw new JsonSerializationException(String.Format("Error converting value {0} to type '{1}'.", reader.Value, objectType));
            }

            // This is reached for any token other than null, string, integer or the start of an
            // array.
            throw new JsonSerializationException(String.Format("Unexpected token {0} when parsing enum.", reader.TokenType));
        }

        /// <summary>S<see cref="JsonConverter"/></summary>
        public override bool CanConvert(Type objectType)
        {
            // Returns true for every type, so the serializer uses this converter for any type it
            // is given.
            return true;


        }

    }
}
